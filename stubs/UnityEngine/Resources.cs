/* Stands in for Unity's Resources, TextAsset and ScriptableObject. A file under
   Assets/Resources/<path>.<ext> loads as a text asset; art and prefabs are not written here, so
   anything else loads as a blank placeholder of the asked type, one per path. */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            string key = type.FullName + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset)
            {
                return asset;
            }
            string file = type.IsAssignableFrom(typeof(TextAsset)) ? FindFile(path) : null;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // Unity's Resources.Load gives null when no asset of the asked type exists at the
            // path. Here a missing asset becomes a new placeholder instead: a prefab, the
            // component of that type found on one, or a blank instance of a concrete type. It is
            // cached under type and path.
            if (file != null)
            {
                asset = new TextAsset { data = File.ReadAllBytes(file) };
            }
            else if (type == typeof(Object) || type == typeof(GameObject))
            {
                asset = Placeholders.CreatePrefab(name);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                asset = Placeholders.CreatePrefab(name).GetComponent(type);
            }
            else if (type.IsAbstract)
            {
                return null;
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
            }
            if (asset != null)
            {
                asset.name = name;
                loaded[key] = asset;
            }
            return asset;
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(EngineHost.DataPath ?? "", "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && !f.EndsWith(".meta"))
                {
                    return f;
                }
            }
            return null;
        }
    }
}
