/*
 * Resizes a target collection to match a source list, then copies each element pair through a
 * public static CopyTo method that T itself must declare, looked up by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Runtime.CompilerServices;
using Slash.Unity.DataBind.Core.Data;


public class CollectionUtil
{
    public static void CopyTo<T>(List<T> source, Collection<T> target) where T : new()
    {
        // more items to copy
        for (var i = target.Count; i < source.Count; i++)
        {
            // Non-null defaults (value types) are used as they are; a null default (reference
            // types) is replaced by new T().
            target.Add(default(T) != null ? default(T) : new T());
        }

        // more items to remove
        if (target.Count > source.Count)
        {
            // Removes from the end backwards; for example, with 5 target items and 3 source items
            // it removes index 4, then index 3.
            for (var i = target.Count - 1; i >= source.Count; i--)
            {
                target.RemoveAt(i);
            }
        }

        var copyToMethod = typeof(T).GetMethod("CopyTo", BindingFlags.Static | BindingFlags.Public);

        for (var i = 0; i < source.Count; i++)
        {
            copyToMethod.Invoke(null, new object[] { source[i], target[i] });

        }
    }
}
