/* Stands in for the Unity player's loop (engine internals, not an API the game calls): the
   lifecycle of scripts (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy),
   Invokes, deferred destruction and scene loading. EngineHost drives it frame by frame. */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /* The Unity messages a script type declares, found once per type by reflection. */
    internal sealed class Messages
    {
        private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        private readonly Type type;
        private readonly Dictionary<string, MethodInfo> other = new Dictionary<string, MethodInfo>();
        internal readonly MethodInfo Awake, Start, Update, FixedUpdate, OnEnable, OnDisable, OnDestroy, OnTriggerEnter, OnTriggerExit;

        private Messages(Type type)
        {
            this.type = type;
            Awake = Find(type, "Awake", 0);
            Start = Find(type, "Start", 0);
            Update = Find(type, "Update", 0);
            FixedUpdate = Find(type, "FixedUpdate", 0);
            OnEnable = Find(type, "OnEnable", 0);
            OnDisable = Find(type, "OnDisable", 0);
            OnDestroy = Find(type, "OnDestroy", 0);
            OnTriggerEnter = Find(type, "OnTriggerEnter", 1);
            OnTriggerExit = Find(type, "OnTriggerExit", 1);
        }

        internal static Messages For(Type type)
        {
            Messages m;
            if (!cache.TryGetValue(type, out m))
            {
                m = new Messages(type);
                cache[type] = m;
            }
            return m;
        }

        internal MethodInfo Get(string name, int parameters)
        {
            string key = name + "/" + parameters;
            MethodInfo m;
            if (!other.TryGetValue(key, out m))
            {
                m = Find(type, name, parameters);
                other[key] = m;
            }
            return m;
        }

        /* The most derived instance method of that name, any access level; parameters -1: none or one. */
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo best = null;
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (n == parameters || (parameters < 0 && n <= 1 && (best == null || n == 0)))
                    {
                        best = m;
                    }
                }
                if (best != null)
                {
                    return best;
                }
            }
            return null;
        }

        internal static object Call(MonoBehaviour target, MethodInfo method, params object[] args)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }
    }

    internal sealed class InvokeEntry
    {
        internal MonoBehaviour target;
        internal string method;
        internal float time;
        internal float repeat;
    }

    internal static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> deferredList = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static int building;
        internal static int deferring;
        internal static string sceneName = "";
        internal static string pendingScene;
        internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        private static bool anyDestroyed;

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObjectField = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            mb.messages = Messages.For(mb.GetType());
            behaviours.Add(mb);
            if (deferring > 0)
            {
                mb.deferred = true;
                deferredList.Add(mb);
            }
            else if (go.activeInHierarchy)
            {
                AwakeAndEnable(mb);
            }
        }

        /* Holds back Awake/OnEnable of the components added until the outermost EndDefer, as Unity
           deserialises a whole scene or prefab (with its fields) before the first Awake. */
        internal static void BeginDefer()
        {
            deferring++;
        }

        internal static void EndDefer()
        {
            if (--deferring > 0)
            {
                return;
            }
            List<MonoBehaviour> list = new List<MonoBehaviour>(deferredList);
            deferredList.Clear();
            foreach (MonoBehaviour mb in list)
            {
                mb.deferred = false;
            }
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    AwakeAndEnable(mb);
                }
            }
        }

        private static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (mb.deferred || mb.destroyed)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                startQueue.Add(mb);
                Messages.Call(mb, mb.messages.Awake);
            }
            if (mb.enabledField && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Messages.Call(mb, mb.messages.OnEnable);
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Messages.Call(mb, mb.messages.OnDisable);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && go.activeInHierarchy)
                {
                    AwakeAndEnable(mb);
                }
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                if (child.gameObjectField.activeSelfField)
                {
                    Activate(child.gameObjectField);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                if (child.gameObjectField.activeSelfField)
                {
                    Deactivate(child.gameObjectField);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.gameObject == null || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.enabledField)
            {
                AwakeAndEnable(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        internal static void RunStarts()
        {
            for (int i = 0; i < startQueue.Count; i++)
            {
                MonoBehaviour mb = startQueue[i];
                if (mb.destroyed)
                {
                    startQueue.RemoveAt(i--);
                }
                else if (mb.isActiveAndEnabled)
                {
                    startQueue.RemoveAt(i--);
                    mb.started = true;
                    object result = Messages.Call(mb, mb.messages.Start);
                    if (result is System.Collections.IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        internal static void RunUpdates(bool fixedStep)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                MethodInfo m = fixedStep ? mb.messages.FixedUpdate : mb.messages.Update;
                if (m != null && mb.started && mb.isActiveAndEnabled)
                {
                    Messages.Call(mb, m);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.time > Time.time || !invokes.Contains(e))
                {
                    continue;
                }
                if (e.target.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (e.repeat > 0f)
                {
                    e.time += e.repeat;
                }
                else
                {
                    invokes.Remove(e);
                }
                MethodInfo m = e.target.messages.Get(e.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                }
                Messages.Call(e.target, m);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void RunDestroys()
        {
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                KeyValuePair<Object, float> e = destroyQueue[i];
                if (e.Value <= Time.time)
                {
                    destroyQueue.RemoveAt(i--);
                    DestroyNow(e.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            anyDestroyed = true;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                Transform parent = go.transformField.parentField;
                if (parent != null)
                {
                    parent.children.Remove(go.transformField);
                    go.transformField.parentField = null;
                }
                DestroyTree(go);
                return;
            }
            Component c = obj as Component;
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
                return;
            }
            if (c != null && c.gameObjectField != null)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    EndScript(mb);
                }
                c.gameObjectField.components.Remove(c);
            }
            obj.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    EndScript(mb);
                }
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                DestroyTree(child.gameObjectField);
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        private static void EndScript(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            invokes.RemoveAll(e => e.target == mb);
            if (mb.awoken && !mb.destroyed)
            {
                Messages.Call(mb, mb.messages.OnDestroy);
            }
            mb.destroyed = true;
        }

        internal static void Compact()
        {
            if (anyDestroyed)
            {
                anyDestroyed = false;
                objects.RemoveAll(o => o.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
            }
        }

        internal static void RunSceneLoads()
        {
            string scene = pendingScene;
            pendingScene = null;
            AsyncOperation ready = pendingLoads.Find(op => op.allowSceneActivation);
            if (ready != null)
            {
                pendingLoads.Clear();
                scene = ready.sceneName;
            }
            if (scene != null)
            {
                LoadScene(scene);
            }
            if (ready != null)
            {
                ready.Finish();
            }
        }

        /* Destroys every root object that is not kept, then builds the named scene. */
        internal static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transformField.parentField == null && !go.keepOnLoad && !go.isAsset)
                {
                    DestroyNow(go);
                }
            }
            destroyQueue.RemoveAll(e => e.Key.destroyed);
            Compact();
            sceneName = name;
            // Unity writes no such line to the log when it loads a scene.
            Debug.Log("Loading scene " + name);
            BeginDefer();
            building++;
            try
            {
                if (EngineHost.SceneBuilder != null)
                {
                    EngineHost.SceneBuilder(name);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                building--;
                EndDefer();
            }
        }
    }
}
