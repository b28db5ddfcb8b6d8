/*
 * Extension and static helpers for the scene hierarchy: listing and destroying children,
 * reparenting a child while resetting its position and scale, building a slash-separated path from
 * the root, setting a layer on a whole subtree, finding a descendant by exact name, and turning a
 * world point into screen coordinates measured from the screen centre. Each helper works directly
 * on the transform hierarchy and keeps no state between calls.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// GameObject扩展函数集
/// </summary>
public static class GameObjectExtendUtil
{
    /// <summary>
    /// GetFullPath puts this separator before every name, so every path it returns starts with it.
    /// </summary>
    public const string DIR_SEP = "/";

    // Get all childs as a new array.
    public static GameObject[] GetChilds(this GameObject root)
    {
        int count = root.transform.childCount;
        GameObject[] array = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            Transform tf = root.transform.GetChild(i);
            array[i] = tf.gameObject;
        }
        return array;
    }

    // Remove all children
    public static void RemoveAllChildren(this GameObject go)
    {
        // The loop runs from the last index down because DestroyImmediate removes the child at
        // once and shifts later indices. A forward loop would skip every other child.
        for (int i = go.transform.childCount - 1; i >= 0; --i)
        {
            UnityEngine.Object.DestroyImmediate(go.transform.GetChild(i).gameObject);
        }
    }

    // Add child to parent and set it's local position/rotation/scale
    public static GameObject AddChildToParent(this GameObject parent, GameObject child, string childName = null)
    {
        // Local rotation is kept, while local scale and position are reset. The child therefore
        // sits at the parent's origin with its own orientation.
        Vector3 oldRotation = child.transform.localEulerAngles;

        child.transform.SetParent(parent.transform, false);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.transform.localEulerAngles = oldRotation;

        if (childName != null) child.name = childName;
        // Only the child's own layer is copied from the parent, not its descendants' layers. Use
        // SetLayerRecursive for a whole subtree.
        child.layer = parent.layer;

        return child;
    }

    // Return GameObejct full path in Hierarchy
    public static string GetFullPath(Transform tr)
    {
        StringBuilder builder = new StringBuilder();
        // Walks up to the root, inserting the name and then the separator at the front each time.
        // A child "B" under root "A" gives "/A/B".
        while (tr != null)
        {
            builder.Insert(0, tr.name);
            builder.Insert(0, DIR_SEP);
            tr = tr.parent;
        }
        return builder.ToString();
    }

    // Set Gameobject layer recursive
    public static void SetLayerRecursive(this Transform tr, int layer)
    {
        if (tr == null)
            return;

        tr.gameObject.layer = layer;
        foreach (Transform t in tr)
            SetLayerRecursive(t, layer);
    }

    // find transform with child name exactly(small and caps) same.
    public static Transform FindChild(Transform parent, string childName)
    {
        // Passing true includes inactive objects. The array also holds the parent itself, so the
        // parent is returned if its own name matches. Otherwise the first match in hierarchy order
        // wins.
        Transform[] trans = parent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trans.Length; i++)
        {
            if (trans[i].name == childName)
            {
                return trans[i];
            }
        }

        return null;
    }

    public static Vector2 WorldToScenePoint(Vector3 vecWorld)
    {
        Vector2 vecScreen = Camera.main.WorldToScreenPoint(vecWorld);
        // Half the pixel size is taken off so that (0,0) is the screen centre. The halves use
        // integer division: on a 1920x1080 view, screen point (960,540) gives (0,0).
        vecScreen = new Vector2(vecScreen.x - Camera.main.pixelWidth / 2, vecScreen.y - Camera.main.pixelHeight / 2);
        return vecScreen;
    }
}
