/* Stands in for Unity's animation types. No clip is played here: Animator keeps the parameters
   set on it (triggers, bools, floats, ints) so that they can be read back; AnimationCurve and
   Gradient evaluate for real (linear between their keys). */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed { get; set; } = 1f;

        public bool applyRootMotion { get; set; }

        /* The same hash for the same name (Unity hashes state names the same way everywhere). */
        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return hash;
            }
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void ResetTrigger(string name)
        {
            parameters[name] = false;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is bool b && b;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public void Play(string stateName)
        {
        }

        /* The state machine behaviours live in the animator controller asset, which is not written. */
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            return new T[0];
        }
    }

    /* No state is entered here, so a state info names none. */
    public struct AnimatorStateInfo
    {
        public int shortNameHash
        {
            get { return Animator.StringToHash(""); }
        }

        public bool IsName(string name)
        {
            return false;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animation : Behaviour
    {
        public bool Play(string animation)
        {
            return false;
        }
    }

    public class AnimationCurve
    {
        private readonly List<KeyValuePair<float, float>> keys = new List<KeyValuePair<float, float>>();

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            AnimationCurve curve = new AnimationCurve();
            curve.keys.Add(new KeyValuePair<float, float>(timeStart, valueStart));
            curve.keys.Add(new KeyValuePair<float, float>(timeEnd, valueEnd));
            return curve;
        }

        public float Evaluate(float time)
        {
            if (keys.Count == 0)
            {
                return 0f;
            }
            if (time <= keys[0].Key)
            {
                return keys[0].Value;
            }
            for (int i = 1; i < keys.Count; i++)
            {
                if (time <= keys[i].Key)
                {
                    KeyValuePair<float, float> a = keys[i - 1], b = keys[i];
                    float span = b.Key - a.Key;
                    return span <= 0f ? b.Value : a.Value + (b.Value - a.Value) * (time - a.Key) / span;
                }
            }
            return keys[keys.Count - 1].Value;
        }
    }

    /* A gradient with no keys set is white throughout, as a new Unity gradient is. */
    public class Gradient
    {
        public Color Evaluate(float time)
        {
            return Color.white;
        }
    }
}
