/* Stands in for Unity's GameObject: a named node with a Transform, components, a tag, a layer
   and an active flag. Blank placeholders (scene and prefab content that is not written here)
   supply the components asked of them, see Placeholders. */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool activeSelfField = true;
        internal bool isPlaceholder;
        internal bool isAsset;
        internal bool keepOnLoad;
        private string tagField = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool placeholder)
        {
            this.name = name;
            isPlaceholder = placeholder || PlayerLoop.building > 0;
            // A placeholder gets a RectTransform from the start here, while Unity gives a new
            // GameObject a plain Transform.
            transformField = isPlaceholder ? new RectTransform() : new Transform();
            transformField.gameObjectField = this;
            components.Add(transformField);
            PlayerLoop.objects.Add(this);
        }

        public Transform transform
        {
            get { return transformField; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is kept here, while Unity rejects layers outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return tagField; }
            // Any string is accepted here, while Unity throws for a tag that is not defined in the
            // project.
            set { tagField = value; }
        }

        public bool CompareTag(string tag)
        {
            return tagField == tag;
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed)
                {
                    return false;
                }
                for (Transform t = transformField; t != null; t = t.parentField)
                {
                    if (!t.gameObjectField.activeSelfField || t.gameObjectField.isAsset)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            // A destroyed object is ignored here, while Unity throws MissingReferenceException
            // when SetActive is called on it.
            if (value == activeSelfField || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (now && !was)
            {
                PlayerLoop.Activate(this);
            }
            else if (was && !now)
            {
                PlayerLoop.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return transformField;
            }
            if (type == typeof(RectTransform))
            {
                return EnsureRectTransform();
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent asking for invalid type " + type.Name);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type need in new[] { req.m_Type0, req.m_Type1 })
                {
                    if (need == typeof(RectTransform))
                    {
                        EnsureRectTransform();
                    }
                    else if (need != null && FindComponent(need) == null)
                    {
                        AddComponent(need);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            PlayerLoop.Attach(this, c);
            return c;
        }

        internal RectTransform EnsureRectTransform()
        {
            RectTransform rt = transformField as RectTransform;
            if (rt == null)
            {
                rt = new RectTransform();
                rt.gameObjectField = this;
                transformField.MoveTo(rt);
                components[0] = rt;
                transformField = rt;
            }
            return rt;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            // For a blank placeholder, a missing component is asked of Placeholders.Supply where
            // Unity would return null.
            if (c == null && isPlaceholder && !destroyed)
            {
                c = Placeholders.Supply(this, type);
            }
            return c;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T found = default(T);
            if (Search(transformField, typeof(T), includeInactive, ref found))
            {
                return found;
            }
            // This is the same placeholder fallback as in GetComponent, used when nothing in the
            // searched tree matches.
            if (isPlaceholder && !destroyed)
            {
                return (T)(object)Placeholders.Supply(this, typeof(T));
            }
            return default(T);
        }

        private static bool Search<T>(Transform t, Type type, bool includeInactive, ref T found)
        {
            GameObject go = t.gameObjectField;
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            Component c = go.FindComponent(type);
            if (c != null)
            {
                found = (T)(object)c;
                return true;
            }
            foreach (Transform child in t.children)
            {
                if (Search(child, type, includeInactive, ref found))
                {
                    return true;
                }
            }
            return false;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectTree(transformField, list, includeInactive);
            return list.ToArray();
        }

        private static void CollectTree<T>(Transform t, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !t.gameObjectField.activeInHierarchy)
            {
                return;
            }
            Collect(t.gameObjectField, list);
            foreach (Transform child in t.children)
            {
                CollectTree(child, list, includeInactive);
            }
        }

        private static void Collect<T>(GameObject go, List<T> list)
        {
            foreach (Component c in go.components)
            {
                if (!c.destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformField; t != null; t = t.parentField)
            {
                Component c = t.gameObjectField.FindComponent(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (!go.destroyed && go.name == path[path.Length - 1] && go.activeInHierarchy && MatchesPath(go.transformField, path, rooted))
                {
                    return go;
                }
            }
            return null;
        }

        private static bool MatchesPath(Transform t, string[] path, bool rooted)
        {
            for (int i = path.Length - 2; i >= 0; i--)
            {
                if (path[i] == "" && i == 0)
                {
                    break;
                }
                t = t.parentField;
                if (t == null || t.name != path[i])
                {
                    return false;
                }
            }
            return !rooted || t.parentField == null;
        }
    }
}
