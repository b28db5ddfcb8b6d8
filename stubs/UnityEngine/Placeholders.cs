/* Engine stand-in internals (no Unity API): blank placeholders for the scene and prefab content
   that is not written here. A placeholder GameObject supplies the components asked of it, going
   by names and types alone: an engine or asset type is added blank; a game type is added when
   the object's name is or ends with its name (or the name of a concrete subclass; the longest
   such name wins), or when nothing says the object is another kind of thing (it holds no kin of
   the type, nor the game component that its name names). */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    internal static class Placeholders
    {
        private static readonly Dictionary<Assembly, Type[]> assemblyTypes = new Dictionary<Assembly, Type[]>();

        /* A blank placeholder object in the current scene, under parent if one is given. */
        internal static GameObject Create(string name, Transform parent)
        {
            GameObject go = new GameObject(name, true);
            if (parent != null)
            {
                go.transformField.SetParent(parent, false);
            }
            return go;
        }

        /* A blank prefab: in no scene (its scripts don't run) until it is instantiated. */
        internal static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name, true);
            go.isAsset = true;
            EngineHost.PrefabBuilder?.Invoke(go);
            return go;
        }

        /* The name without "(Clone)", a trailing " (n)" or trailing digits. */
        internal static string BaseName(string name)
        {
            string s = name.Replace("(Clone)", "").Trim();
            s = Regex.Replace(s, @"\s*\(\d+\)$", "");
            return Regex.Replace(s, @"\d+$", "").Trim();
        }

        /* The component of that type that the missing asset would have held, added to go; or null. */
        internal static Component Supply(GameObject go, Type type)
        {
            Assembly stubs = typeof(GameObject).Assembly;
            if (type == typeof(Collider))
            {
                type = typeof(BoxCollider);
            }
            else if (type == typeof(Renderer))
            {
                type = typeof(MeshRenderer);
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.ContainsGenericParameters)
            {
                return null;
            }
            if (type.Assembly == stubs)
            {
                return type.IsAbstract ? null : go.AddComponent(type);
            }
            string baseName = BaseName(go.name);
            Type named = null;
            foreach (Type t in TypesOf(type.Assembly))
            {
                if (baseName.EndsWith(t.Name, StringComparison.Ordinal) && (named == null || t.Name.Length > named.Name.Length)
                    && !t.IsAbstract && type.IsAssignableFrom(t) && typeof(MonoBehaviour).IsAssignableFrom(t))
                {
                    named = t;
                }
            }
            if (named != null)
            {
                return go.AddComponent(named);
            }
            if (type.IsAbstract || HoldsKin(go, type) || HoldsNamed(go, baseName))
            {
                return null;
            }
            return go.AddComponent(type);
        }

        /* Whether go holds the game component that its name names: then it is that thing. */
        private static bool HoldsNamed(GameObject go, string baseName)
        {
            Assembly stubs = typeof(GameObject).Assembly;
            foreach (Component c in go.components)
            {
                if (c.GetType().Assembly != stubs && baseName.EndsWith(c.GetType().Name, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        /* Whether go holds a game component that shares a game-defined base class with type. */
        private static bool HoldsKin(GameObject go, Type type)
        {
            Assembly stubs = typeof(GameObject).Assembly;
            HashSet<Type> bases = new HashSet<Type>();
            for (Type t = type; t != null && t.Assembly != stubs; t = t.BaseType)
            {
                bases.Add(t);
            }
            foreach (Component c in go.components)
            {
                for (Type t = c.GetType(); t != null && t.Assembly != stubs; t = t.BaseType)
                {
                    if (bases.Contains(t))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static Type[] TypesOf(Assembly assembly)
        {
            Type[] types;
            if (!assemblyTypes.TryGetValue(assembly, out types))
            {
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                assemblyTypes[assembly] = types;
            }
            return types;
        }
    }
}
