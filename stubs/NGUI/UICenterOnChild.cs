// Stand-in for NGUI's UICenterOnChild: springs its draggable panel so the child nearest the clip center is centered.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    /// <summary>Called when the panel has arrived on the centered child.</summary>
    public SpringPanel.OnFinished onFinished;

    UIDraggablePanel mDrag;
    GameObject mCenteredObject;

    /// <summary>The child last centered on.</summary>
    public GameObject centeredObject { get { return mCenteredObject; } }

    void OnEnable()
    {
        Recenter();
    }

    void OnDragFinished()
    {
        if (enabled) Recenter();
    }

    /// <summary>Finds the active child nearest the clip area's center and springs the panel to it.</summary>
    public void Recenter()
    {
        if (mDrag == null)
        {
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
            if (mDrag == null) return;
            mDrag.onDragFinished += OnDragFinished;
        }
        UIPanel panel = mDrag.panel;
        Transform panelTrans = panel.cachedTransform;
        Vector4 clip = panel.clipRange;
        Vector3 center = panelTrans.TransformPoint(new Vector3(clip.x, clip.y, 0f));

        Transform closest = null;
        float min = float.MaxValue;
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform t = trans.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float d = (t.position - center).sqrMagnitude;
            if (d < min)
            {
                min = d;
                closest = t;
            }
        }
        if (closest == null) return;

        mCenteredObject = closest.gameObject;
        Vector3 offset = panelTrans.InverseTransformPoint(closest.position) - panelTrans.InverseTransformPoint(center);
        if (mDrag.scale.x == 0f) offset.x = 0f;
        if (mDrag.scale.y == 0f) offset.y = 0f;
        offset.z = 0f;
        SpringPanel.Begin(mDrag.gameObject, panelTrans.localPosition - offset, 8f).onFinished = onFinished;
    }
}
