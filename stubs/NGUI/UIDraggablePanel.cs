// Stand-in for NGUI's UIDraggablePanel: a clipped panel whose content is dragged, kept within the clip area by a spring.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
    public delegate void OnDragFinished();
    /// <summary>Told the offset that would bring the content back inside the clip area after each drag step.</summary>
    public delegate bool OnDrag(Vector3 constraint);

    /// <summary>How a drag moves the content on each axis (0 locks an axis).</summary>
    public Vector3 scale = Vector3.one;
    /// <summary>When the content fits inside the clip area, it does not move.</summary>
    public bool disableDragIfFit;
    public OnDragFinished onDragFinished;
    public OnDrag onDrag;

    UIPanel mPanel;
    Bounds mBounds;
    bool mCalculatedBounds;
    bool mPressed;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

    /// <summary>Whether bounds holds the current widget bounds; set false after the content changes.</summary>
    public bool calculatedBounds { get { return mCalculatedBounds; } set { mCalculatedBounds = value; } }

    /// <summary>The bounds of the content in the panel's space (worked out again after calculatedBounds is cleared).</summary>
    public Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
            }
            return mBounds;
        }
    }

    /// <summary>Whether the content is larger than the clip area on an axis it may move along.</summary>
    bool shouldMove
    {
        get
        {
            if (!disableDragIfFit) return true;
            Vector4 clip = panel.clipRange;
            Bounds b = bounds;
            return scale.x != 0f && b.size.x > clip.z || scale.y != 0f && b.size.y > clip.w;
        }
    }

    /// <summary>Moves the content by relative and the clip area the other way, so the view scrolls.</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector4 cr = panel.clipRange;
        cr.x -= relative.x;
        cr.y -= relative.y;
        panel.clipRange = cr;
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    /// <summary>Brings the content back inside the clip area, at once or by a spring; false when it is inside.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        return RestrictWithinBounds(bounds, instant);
    }

    /// <summary>Like RestrictWithinBounds(bool), for the given bounds (panel space) instead of the content's.</summary>
    public bool RestrictWithinBounds(Bounds b, bool instant)
    {
        Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
        if (constraint.magnitude <= 0.001f) return false;
        if (instant)
        {
            MoveRelative(constraint);
        }
        else
        {
            SpringPanel.Begin(gameObject, transform.localPosition + constraint, 13f);
        }
        return true;
    }

    /// <summary>Scrolls back to the start: the content's top-left corner at the clip area's top-left.</summary>
    public void ResetPosition()
    {
        DisableSpring();
        mCalculatedBounds = false;
        Bounds b = bounds;
        Vector4 clip = panel.clipRange;
        float x = scale.x != 0f ? (clip.x - clip.z * 0.5f) - b.min.x : 0f;
        float y = scale.y != 0f ? (clip.y + clip.w * 0.5f) - b.max.y : 0f;
        MoveRelative(new Vector3(x, y, 0f));
        mCalculatedBounds = false;
    }

    /// <summary>A press on the content starts a drag; letting go springs it back inside and reports the end of the drag.</summary>
    public void Press(bool pressed)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        if (pressed)
        {
            mPressed = shouldMove;
            if (mPressed) DisableSpring();
            return;
        }
        if (!mPressed) return;
        mPressed = false;
        RestrictWithinBounds(false);
        if (onDragFinished != null) onDragFinished();
    }

    /// <summary>Moves the content by a drag of delta (in UI units), then tells onDrag what offset would bring it back inside.</summary>
    public void Drag(Vector2 delta)
    {
        if (!enabled || !mPressed) return;
        MoveRelative(Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale));
        if (onDrag != null)
        {
            mCalculatedBounds = false;
            Bounds b = bounds;
            onDrag(panel.CalculateConstrainOffset(b.min, b.max));
        }
    }
}
