using UnityEngine;

/// <summary>
/// Transform helpers: child lookup by path and single-axis local moves.
/// </summary>
public static class TransformKit
{
    /// <summary>
    /// Path names are joined by "->"; each name is the first descendant of that name, depth first,
    /// below the last match, so a path may skip levels. Null when a name is not found.
    /// </summary>
    public static Transform findChild(this Transform root, string path)
    {
        Transform current = root;
        foreach (string name in path.Split(new string[] { "->" }, System.StringSplitOptions.None))
        {
            current = FindDescendant(current, name);
            if (current == null)
            {
                return null;
            }
        }
        return current;
    }

    private static Transform FindDescendant(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindDescendant(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static void SetLocalPosX(this Transform t, float x)
    {
        Vector3 pos = t.localPosition;
        pos.x = x;
        t.localPosition = pos;
    }

    public static void SetLocalPosY(this Transform t, float y)
    {
        Vector3 pos = t.localPosition;
        pos.y = y;
        t.localPosition = pos;
    }
}
