/* The host side of the engine stand-in: what the Unity player does around the game's scripts.
   The console player and the tests drive the engine with it: paths, the scene builder, booting,
   frames, keys, UI clicks, application events and the log. */
using System;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static string dataPath;
        private static string persistentDataPath;
        private static float fixedAccumulator;

        /* Where Debug text goes. */
        public static Action<string> Log = Console.WriteLine;

        /* Called with the scene name when a scene loads; it creates the scene's objects. */
        public static Action<string> SceneBuilder;

        /* Called with each new blank prefab or pool instance, right after it is made and before its
           scripts wake; it adds what the missing asset held. */
        public static Action<GameObject> PrefabBuilder;

        /* Application.dataPath: by default the first folder named Assets found walking up from here. */
        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    {
                        if (d.Name == "Assets" || Directory.Exists(Path.Combine(d.FullName, "Assets")))
                        {
                            dataPath = d.Name == "Assets" ? d.FullName : Path.Combine(d.FullName, "Assets");
                            break;
                        }
                    }
                }
                return dataPath;
            }
            set { dataPath = value; }
        }

        /* Application.persistentDataPath; the folder is created when set (by default one in the temp folder). */
        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                {
                    PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-persistent-data");
                }
                return persistentDataPath;
            }
            set
            {
                persistentDataPath = value;
                if (value != null)
                {
                    Directory.CreateDirectory(value);
                }
            }
        }

        /* Loads the first scene now. */
        public static void Boot(string scene)
        {
            PlayerLoop.LoadScene(scene);
        }

        /* One frame of dt seconds. */
        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.frameDelta = Math.Max(dt, 0f);
            Time.frameTime += Time.frameDelta;
            Time.smoothDelta = Time.frameCount == 1 ? Time.frameDelta : Time.smoothDelta * 0.8f + Time.frameDelta * 0.2f;
            Input.NewFrame();
            Action[] calls = PlayerLoop.nextFrame.ToArray();
            PlayerLoop.nextFrame.Clear();
            foreach (Action call in calls)
            {
                call();
            }
            PlayerLoop.RunStarts();
            fixedAccumulator += Time.frameDelta;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                PlayerLoop.RunStarts();
                PlayerLoop.RunUpdates(true);
                Physics.Step();
                Coroutines.Resume(c => c.waitingFor is WaitForFixedUpdate);
                Time.inFixedStep = false;
            }
            PlayerLoop.RunStarts();
            PlayerLoop.RunUpdates(false);
            PlayerLoop.RunInvokes();
            Coroutines.Resume(Coroutines.ReadyInUpdate);
            Coroutines.Resume(c => c.waitingFor is WaitForEndOfFrame);
            PlayerLoop.RunDestroys();
            PlayerLoop.RunSceneLoads();
            PlayerLoop.Compact();
        }

        /* Frames of 1/30 s until that much time has passed. */
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 30f - 1e-3f);
            for (int i = 0; i < frames; i++)
            {
                Frame(1f / 30f);
            }
        }

        /* A key pressed (Input.GetKeyDown sees it during the next frame). */
        public static void KeyDown(KeyCode key)
        {
            Input.pendingDown.Add(key);
        }

        /* A key released (Input.GetKeyUp sees it during the frame after). */
        public static void KeyUp(KeyCode key)
        {
            Input.pendingUp.Add(key);
        }

        /* A tap on a UI object: pointer down, up and click to its handlers, in the order of its
           components, as the event system sends them (its Button's onClick among them); on an
           object with a collider, OnMouseDown to its scripts. */
        public static void Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            EventSystems.PointerEventData data = new EventSystems.PointerEventData(null);
            foreach (Component c in target.components.ToArray())
            {
                Try(() => (c as EventSystems.IPointerDownHandler)?.OnPointerDown(data));
            }
            foreach (Component c in target.components.ToArray())
            {
                Try(() => (c as EventSystems.IPointerUpHandler)?.OnPointerUp(data));
            }
            foreach (Component c in target.components.ToArray())
            {
                UI.Button button = c as UI.Button;
                if (button == null)
                {
                    Try(() => (c as EventSystems.IPointerClickHandler)?.OnPointerClick(data));
                }
                else if (button.interactable && button.isActiveAndEnabled)
                {
                    Try(() => button.onClick.Invoke());
                }
            }
            if (target.FindComponent(typeof(Collider)) is Collider collider && collider.enabled)
            {
                foreach (Component c in target.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.isActiveAndEnabled)
                    {
                        Messages.Call(mb, mb.messages.Get("OnMouseDown", 0));
                    }
                }
            }
        }

        private static void Try(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static void Pause(bool paused)
        {
            SendToAll("OnApplicationPause", paused);
        }

        public static void Focus(bool focused)
        {
            SendToAll("OnApplicationFocus", focused);
        }

        public static void Quit()
        {
            SendToAll("OnApplicationQuit", null);
        }

        private static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in PlayerLoop.behaviours.ToArray())
            {
                if (mb.isActiveAndEnabled)
                {
                    Messages.Call(mb, mb.messages.Get(message, arg == null ? 0 : 1), arg);
                }
            }
        }
    }
}
