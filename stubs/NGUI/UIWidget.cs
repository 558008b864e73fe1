// Stand-in for NGUI's UIWidget: the base of labels, sprites and textures; holds color, depth and its panel.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mDepth;
    protected UIPanel mPanel;
    Transform mTrans;
    bool mStarted;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    /// <summary>Hidden: alpha 0; set false shows it (alpha 1).</summary>
    public bool transparent { get { return alpha == 0f; } set { alpha = value ? 0f : 1f; } }
    /// <summary>Shown: alpha 1; set false hides it (alpha 0).</summary>
    public bool opaque { get { return alpha == 1f; } set { alpha = value ? 1f : 0f; } }

    /// <summary>The widget's size in units of its transform's scale (labels measure their text).</summary>
    public virtual Vector2 relativeSize { get { return Vector2.one; } }

    /// <summary>Fits the scale to the widget's art; blank art has no size, so the scale stays.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = cachedTransform.localPosition;
        cachedTransform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
    }

    /// <summary>Registers the widget with the panel above it.</summary>
    protected void CreatePanel()
    {
        if (mPanel == null && enabled && gameObject.activeInHierarchy)
        {
            mPanel = UIPanel.Find(cachedTransform, true);
            if (mPanel != null) mPanel.AddWidget(this);
        }
    }

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
        if (mStarted) CreatePanel();
    }

    protected virtual void Start()
    {
        mStarted = true;
        CreatePanel();
    }

    protected virtual void OnDisable()
    {
        if (mPanel != null) mPanel.RemoveWidget(this);
        mPanel = null;
    }

    protected virtual void OnDestroy()
    {
        if (mPanel != null) mPanel.RemoveWidget(this);
        mPanel = null;
    }
}
