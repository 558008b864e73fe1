// Stand-in for NGUI's NGUIMath: the bounds of widgets and a framerate-independent lerp.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>Lerp whose factor is not clamped to 0..1.</summary>
    public static float Lerp(float from, float to, float factor)
    {
        return from * (1f - factor) + to * factor;
    }

    /// <summary>Bounds, in world space, of the widgets at and under trans.</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans, bool considerInactive)
    {
        return WidgetBounds(trans, null, considerInactive);
    }

    /// <summary>As above; callers pass a second flag whose meaning they do not show, and it changes nothing.</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans, bool considerInactive, bool unused)
    {
        return WidgetBounds(trans, null, considerInactive);
    }

    /// <summary>Bounds, in trans's own space, of the widgets at and under it.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return WidgetBounds(trans, trans, false);
    }

    /// <summary>Bounds, in root's space, of the widgets at and under child.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        return WidgetBounds(child, root, false);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child, bool considerInactive)
    {
        return WidgetBounds(child, root, considerInactive);
    }

    /// <summary>As above; callers pass a second flag whose meaning they do not show, and it changes nothing.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child, bool considerInactive, bool unused)
    {
        return WidgetBounds(child, root, considerInactive);
    }

    /// <summary>
    /// Each enabled widget covers relativeSize times its world scale, centred on its position. The result
    /// is in world space, or in relativeTo's space when given; zero-sized at the origin without widgets.
    /// </summary>
    static Bounds WidgetBounds(Transform content, Transform relativeTo, bool considerInactive)
    {
        if (content == null) return new Bounds(Vector3.zero, Vector3.zero);
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in widgets)
        {
            if (!considerInactive && !w.enabled) continue;
            Transform t = w.cachedTransform;
            Vector2 size = w.relativeSize;
            Vector3 scale = t.lossyScale;
            Vector3 half = new Vector3(size.x * scale.x * 0.5f, size.y * scale.y * 0.5f, 0f);
            Vector3 center = t.position;
            if (relativeTo != null) center = relativeTo.InverseTransformPoint(center);
            Vector3 lo = Vector3.Min(center - half, center + half), hi = Vector3.Max(center - half, center + half);
            if (!any)
            {
                min = lo;
                max = hi;
                any = true;
            }
            else
            {
                min = Vector3.Min(min, lo);
                max = Vector3.Max(max, hi);
            }
        }
        if (!any) return new Bounds(Vector3.zero, Vector3.zero);
        Bounds b = new Bounds(min, Vector3.zero);
        b.Encapsulate(max);
        return b;
    }
}
