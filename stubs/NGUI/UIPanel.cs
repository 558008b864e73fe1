// Stand-in for NGUI's UIPanel: holds its widgets and clipping values, draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public delegate void OnClipRangeChange(Vector4 clipRange);

    /// <summary>Called when clipRange changes (as a dragged panel moves).</summary>
    public OnClipRangeChange onClipRangeChange;

    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = Vector4.zero;
    readonly List<UIWidget> mWidgets = new List<UIWidget>();
    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

    /// <summary>The clip area in the panel's space: center x, y and size z (width), w (height).</summary>
    public Vector4 clipRange
    {
        get { return mClipRange; }
        set
        {
            if (mClipRange == value) return;
            mClipRange = value;
            if (onClipRangeChange != null) onClipRangeChange(mClipRange);
        }
    }

    /// <summary>The clip area in world space.</summary>
    public Rect clipRect
    {
        get
        {
            Vector3 center = cachedTransform.TransformPoint(new Vector3(mClipRange.x, mClipRange.y, 0f));
            return new Rect(center.x - mClipRange.z * 0.5f, center.y - mClipRange.w * 0.5f, mClipRange.z, mClipRange.w);
        }
    }

    public void AddWidget(UIWidget w)
    {
        if (w != null && !mWidgets.Contains(w)) mWidgets.Add(w);
    }

    public void RemoveWidget(UIWidget w)
    {
        mWidgets.Remove(w);
    }

    /// <summary>Takes in the widgets now under the panel.</summary>
    public void Refresh()
    {
        mWidgets.Clear();
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            if (UIPanel.Find(w.cachedTransform, false) == this) mWidgets.Add(w);
        }
    }

    /// <summary>Whether a world point lies inside the clip area; always true without clipping. The flag changes nothing (its callers pass false).</summary>
    public bool IsVisible(Vector3 worldPos, bool unused)
    {
        if (mClipping == UIDrawCall.Clipping.None) return true;
        Vector3 p = cachedTransform.InverseTransformPoint(worldPos);
        return Mathf.Abs(p.x - mClipRange.x) <= mClipRange.z * 0.5f && Mathf.Abs(p.y - mClipRange.y) <= mClipRange.w * 0.5f;
    }

    /// <summary>Whether any part of the widgets under t lies inside the clip area.</summary>
    public bool IsVisible(Transform t)
    {
        if (mClipping == UIDrawCall.Clipping.None) return true;
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, t);
        Bounds clip = new Bounds(new Vector3(mClipRange.x, mClipRange.y, b.center.z), new Vector3(mClipRange.z, mClipRange.w, b.size.z + 1f));
        return clip.Intersects(b);
    }

    /// <summary>The offset that moves the rectangle min..max (panel space) into the clip area.</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        float halfX = mClipRange.z * 0.5f, halfY = mClipRange.w * 0.5f;
        float x = ConstrainAxis(min.x, max.x, mClipRange.x - halfX, mClipRange.x + halfX, true);
        float y = ConstrainAxis(min.y, max.y, mClipRange.y - halfY, mClipRange.y + halfY, false);
        return new Vector3(x, y, 0f);
    }

    /// <summary>
    /// Content smaller than the area is moved inside it; larger content is moved so that it covers the
    /// area, its left (x) or top (y) edge first.
    /// </summary>
    static float ConstrainAxis(float min, float max, float areaMin, float areaMax, bool leftFirst)
    {
        if (max - min <= areaMax - areaMin)
        {
            if (min < areaMin) return areaMin - min;
            if (max > areaMax) return areaMax - max;
            return 0f;
        }
        if (leftFirst)
        {
            if (min > areaMin) return areaMin - min;
            if (max < areaMax) return areaMax - max;
        }
        else
        {
            if (max < areaMax) return areaMax - max;
            if (min > areaMin) return areaMin - min;
        }
        return 0f;
    }

    /// <summary>Moves target so its widgets sit inside the clip area, at once or by a spring; false when already inside.</summary>
    public bool ConstrainTargetToBounds(Transform target, bool immediate)
    {
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, target);
        Vector3 offset = CalculateConstrainOffset(b.min, b.max);
        if (offset.magnitude <= 0f) return false;
        if (immediate)
        {
            target.localPosition += offset;
        }
        else
        {
            SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
        }
        return true;
    }

    /// <summary>The panel that draws t: the first one at or above it, or (createIfMissing) one added to its root.</summary>
    public static UIPanel Find(Transform trans, bool createIfMissing)
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            UIPanel p = t.GetComponent<UIPanel>();
            if (p != null) return p;
        }
        if (!createIfMissing || trans == null) return null;
        return trans.root.gameObject.AddComponent<UIPanel>();
    }

    public static UIPanel Find(Transform trans)
    {
        return Find(trans, true);
    }
}
