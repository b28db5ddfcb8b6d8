/*
 * Helpers for the game's data and scene objects: text to numbers, bools, enums, arrays and lists,
 * a search for a child by name at any depth below a transform, a walk up the parents for a
 * component, and a point on a circle. ToInt, ToBool and ToFloat here are plain static methods
 * that hand on to the string extensions in StringExt, so `s.ToInt()` means the same in every file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CustomET
{
    public static class ExtensionTool
    {
        public static int ToInt(string str)
        {
            return StringExt.ToInt(str);
        }

        public static bool ToBool(string str)
        {
            return StringExt.ToBool(str);
        }

        public static float ToFloat(string str)
        {
            return StringExt.ToFloat(str);
        }

        /// <summary>
        /// Parses each piece between separators, e.g. "100|0.5|2" with '|' gives {100, 0.5, 2}
        /// as float[].
        /// </summary>
        public static T[] ToArray<T>(this string str, char separator)
        {
            string[] pieces = str.Split(separator);
            T[] rs = new T[pieces.Length];
            for (int i = 0; i < pieces.Length; i++)
            {
                rs[i] = (T)Convert.ChangeType(pieces[i], typeof(T));
            }
            return rs;
        }

        public static List<T> ToList<T>(this string str, char separator)
        {
            return new List<T>(str.ToArray<T>(separator));
        }

        /// <summary>
        /// Reads a member name (or its number) of the enum T, e.g. "G_Jump" as SoundName.G_Jump.
        /// </summary>
        public static T ToEnum<T>(this string str)
        {
            return (T)Enum.Parse(typeof(T), str);
        }

        /// <summary>
        /// Searches the whole hierarchy below parent, depth first, and returns the first transform
        /// with that name; parent itself is not tested.
        /// </summary>
        public static Transform FindChildByName(this Transform parent, string name)
        {
            Transform found = FindBelow(parent, name);
            if (found != null)
            {
                return found;
            }
            // Nothing below holds the name: answer as the engine answers for a missing direct
            // child.
            return parent.Find(name);
        }

        public static GameObject FindChildByName(this GameObject parent, string name)
        {
            Transform found = parent.transform.FindChildByName(name);
            return found == null ? null : found.gameObject;
        }

        private static Transform FindBelow(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                Transform found = FindBelow(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first T on this transform or on one of its parents, going up, e.g. the
        /// ItemBase of an item whose collider sits on a child; null when none holds one.
        /// </summary>
        public static T FindComponentInParents<T>(this Transform trans) where T : Component
        {
            for (Transform t = trans; t != null; t = t.parent)
            {
                T component = t.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// The point at radius from center in the x-y plane, angle in radians from the x axis:
        /// angle 0 gives center + (radius, 0, 0) and PI / 2 gives center + (0, radius, 0).
        /// </summary>
        public static Vector3 CalculateAngleToPoint(Vector3 center, float radius, float angle)
        {
            return new Vector3(center.x + radius * Mathf.Cos(angle), center.y + radius * Mathf.Sin(angle), center.z);
        }
    }
}
