/* Stands in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject). The phone is a
   device that is not here: each call is logged and answers the default (0, false, null; an object
   result is a handle for the device's object, on which further calls are logged the same way).
   The billing SDK's "pay" answers unpaid, as the phone does when no payment is made: when its pay
   dialog closes, a second (30 frames) later, it sends "Fail" to CallBack on the pay manager's
   object (named "PayManage"), the way UnitySendMessage would. */
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /* The frames the phone's pay dialog stays up before it answers (a second at 30 frames). */
        private const int PayDialogFrames = 30;

        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        internal AndroidJavaObject(string className, bool quiet)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject " + className + "." + methodName + Describe(args));
            if (methodName == "pay")
            {
                int frames = PayDialogFrames;
                Action answer = null;
                answer = () =>
                {
                    if (--frames > 0)
                    {
                        PlayerLoop.nextFrame.Add(answer);
                    }
                    else
                    {
                        AnswerUnpaid();
                    }
                };
                PlayerLoop.nextFrame.Add(answer);
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject " + className + "." + methodName + Describe(args));
            return Answer<T>(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject " + className + "." + methodName + Describe(args));
            return Answer<T>(methodName);
        }

        public T Get<T>(string fieldName)
        {
            Debug.Log("AndroidJavaObject " + className + "." + fieldName);
            return Answer<T>(fieldName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJavaObject " + className + "." + fieldName);
            return Answer<T>(fieldName);
        }

        private static T Answer<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(member, true);
            }
            return default(T);
        }

        private static string Describe(object[] args)
        {
            return "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a is Array ? "[array]" : Convert.ToString(a))) + ")";
        }

        private static void AnswerUnpaid()
        {
            GameObject manager = GameObject.Find("PayManage");
            if (manager == null)
            {
                return;
            }
            foreach (Component c in manager.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    MethodInfo m = mb.messages.Get("CallBack", 1);
                    if (m != null)
                    {
                        Messages.Call(mb, m, "Fail");
                    }
                }
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
