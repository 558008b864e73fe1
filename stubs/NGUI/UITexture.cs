// Stand-in for NGUI's UITexture: holds its texture, UV rectangle, shader and the material made for them.
using UnityEngine;

public class UITexture : UIWidget
{
    [SerializeField] protected Material mMat;
    [SerializeField] protected Texture mTexture;
    [SerializeField] Shader mShader;
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
    protected Material mDynamicMat;

    public Rect uvRect { get { return mRect; } set { mRect = value; } }

    public Texture mainTexture
    {
        get { return mTexture; }
        set
        {
            if (mPanel != null) mPanel.RemoveWidget(this);
            mPanel = null;
            mTexture = value;
            if (mMat == null) CreateDynamicMat();
            mMat.mainTexture = value;
            if (enabled) CreatePanel();
        }
    }

    public Shader shader
    {
        get { return mShader; }
        set
        {
            if (mShader == value) return;
            mShader = value;
            if (mMat != null) UpdateShader(mMat, value);
        }
    }

    /// <summary>Puts the shader on the material.</summary>
    protected virtual void UpdateShader(Material mat, Shader value)
    {
        mat.shader = value;
    }

    /// <summary>Makes this widget's own material, showing its texture with its shader.</summary>
    protected virtual void CreateDynamicMat()
    {
        mDynamicMat = new Material(mShader);
        mDynamicMat.hideFlags = HideFlags.DontSave;
        mDynamicMat.mainTexture = mTexture;
        mMat = mDynamicMat;
    }

    protected override void OnDestroy()
    {
        if (mDynamicMat != null) Destroy(mDynamicMat);
        mDynamicMat = null;
        base.OnDestroy();
    }
}
