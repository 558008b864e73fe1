// Stand-in for NGUI's NGUITools: helpers for children, activation, parents, cameras, colliders and depth.
using System.Text;
using UnityEngine;

public static class NGUITools
{
    /// <summary>Instantiates prefab under parent, with a reset local transform and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>The first T on go or above it.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static bool IsChild(Transform parent, Transform child)
    {
        if (parent == null || child == null) return false;
        for (Transform t = child; t != null; t = t.parent)
        {
            if (t == parent) return true;
        }
        return false;
    }

    /// <summary>The object's path from its root, names joined by '/'.</summary>
    public static string PathOfObj(GameObject go)
    {
        if (go == null) return "";
        StringBuilder path = new StringBuilder(go.name);
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path.Insert(0, t.name + "/");
        }
        return path.ToString();
    }

    /// <summary>The first active camera whose culling mask holds the layer.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
        {
            Camera cam = (Camera)o;
            if ((cam.cullingMask & mask) != 0) return cam;
        }
        return null;
    }

    /// <summary>Gives go a box collider (or resizes its own) covering its widgets.</summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        Collider col = go.GetComponent<Collider>();
        BoxCollider box = col as BoxCollider;
        if (box == null)
        {
            if (col != null) Object.DestroyImmediate(col);
            box = go.AddComponent<BoxCollider>();
        }
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
        return box;
    }

    /// <summary>One more than the highest widget depth under go.</summary>
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
        {
            if (w.depth > depth) depth = w.depth;
        }
        return depth + 1;
    }
}
