/* Engine stand-in internals for Object.Instantiate: clones a GameObject's hierarchy with its
   components (public and [SerializeField] fields; references inside the clone point into the
   clone), named "<name>(Clone)", into the current scene; Awake/OnEnable run once the whole clone
   exists, as when Unity instantiates a prefab. */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original)
        {
            if (!Object.Alive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                // This is a shallow copy, so arrays, lists and other references stay shared with
                // the original, unlike Unity, which copies serialised data such as a
                // ScriptableObject's arrays.
                Object copy = (Object)CloneMemberwise(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? component.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            PlayerLoop.BeginDefer();
            GameObject clone;
            try
            {
                clone = CloneTree(source, null, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
            }
            finally
            {
                PlayerLoop.EndDefer();
            }
            return go != null ? clone : map[component];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.isPlaceholder);
            go.activeSelfField = source.activeSelfField;
            go.tag = source.tag;
            go.layer = source.layer;
            if (source.transformField is RectTransform rt)
            {
                go.EnsureRectTransform().sizeDelta = rt.sizeDelta;
            }
            Transform t = go.transformField;
            t.localPosition = source.transformField.localPosition;
            t.localRotation = source.transformField.localRotation;
            t.localScale = source.transformField.localScale;
            if (parent != null)
            {
                t.parentField = parent;
                parent.children.Add(t);
            }
            map[source] = go;
            map[source.transformField] = t;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    if (c is Behaviour b)
                    {
                        ((Behaviour)copy).enabledField = b.enabledField;
                    }
                    map[c] = copy;
                    PlayerLoop.Attach(go, copy);
                }
            }
            foreach (Transform child in source.transformField.children)
            {
                CloneTree(child.gameObjectField, t, map);
            }
            return go;
        }

        /* Public and [SerializeField] fields of script types; every field of the engine's own types
           (their state is what Unity serialises natively). The engine's bookkeeping is not copied. */
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in FieldsOf(from.GetType()))
            {
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        private static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            Assembly engine = typeof(Object).Assembly;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(SerializeField), true))
                        && !f.IsInitOnly && Serializable(f.FieldType);
                    if (serialized || (t.Assembly == engine && !f.IsInitOnly))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        /* The field types Unity's serialiser keeps: primitives, enums, strings, engine objects and
           values, arrays and lists of those, and [Serializable] classes and structs of the game. */
        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            if (t.Assembly == typeof(Object).Assembly)
            {
                return t.IsValueType || t == typeof(AnimationCurve) || t == typeof(Gradient) || t == typeof(RectOffset) || typeof(Events.UnityEventBase).IsAssignableFrom(t);
            }
            return !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array && !(value is string))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (value is Events.UnityEventBase)
            {
                // A UnityEvent field comes out empty in this stub, while Unity's clone keeps the
                // persistent listeners set in the Inspector.
                return Activator.CreateInstance(value.GetType());
            }
            // Instances of [Serializable] classes are shared with the original here, also inside
            // copied arrays and lists, while Unity gives the clone its own copies.
            return value;
        }

        private static object CloneMemberwise(object o)
        {
            MethodInfo m = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            Object copy = (Object)m.Invoke(o, null);
            copy.Renew();
            return copy;
        }
    }
}
