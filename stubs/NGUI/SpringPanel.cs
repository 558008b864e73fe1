// Stand-in for NGUI's SpringPanel: eases a clipped panel to a target position, moving its clip area with it.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    /// <summary>Called each time the panel arrives.</summary>
    public OnFinished onFinished;
    /// <summary>Called the next time the panel arrives, then cleared.</summary>
    public OnFinished onFinishedOnce;

    UIPanel mPanel;
    UIDraggablePanel mDrag;

    void Start()
    {
        mPanel = GetComponent<UIPanel>();
        mDrag = GetComponent<UIDraggablePanel>();
    }

    void Update()
    {
        Transform trans = transform;
        Vector3 before = trans.localPosition;
        Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(strength * Time.deltaTime));
        bool arrived = (after - target).magnitude < 0.01f;
        if (arrived) after = target;
        trans.localPosition = after;

        Vector3 offset = after - before;
        if (mPanel != null)
        {
            Vector4 cr = mPanel.clipRange;
            cr.x -= offset.x;
            cr.y -= offset.y;
            mPanel.clipRange = cr;
        }

        if (arrived)
        {
            enabled = false;
            if (onFinished != null) onFinished();
            if (onFinishedOnce != null)
            {
                OnFinished once = onFinishedOnce;
                onFinishedOnce = null;
                once();
            }
        }
    }

    /// <summary>Starts (or retargets) the spring on go toward pos.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
