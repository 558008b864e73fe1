// Stand-in for NGUI's UISprite: holds its atlas and sprite name.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    UIAtlas.Sprite mSprite;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { if (mAtlas != value) { mAtlas = value; mSprite = null; } }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { if (mSpriteName != value) { mSpriteName = value; mSprite = null; } }
    }

    /// <summary>The atlas entry for spriteName.</summary>
    public UIAtlas.Sprite sprite
    {
        get
        {
            if (mSprite == null && mAtlas != null) mSprite = mAtlas.GetSprite(mSpriteName);
            return mSprite;
        }
    }

    /// <summary>Looks the sprite up again in the (possibly replaced) atlas.</summary>
    public void UpdateAtlas()
    {
        mSprite = null;
        mSprite = sprite;
    }

    /// <summary>Scales the widget to the sprite's pixel size when the atlas knows it.</summary>
    public override void MakePixelPerfect()
    {
        UIAtlas.Sprite sp = sprite;
        if (sp != null && sp.outer.width > 0f && sp.outer.height > 0f)
        {
            Vector3 scale = cachedTransform.localScale;
            cachedTransform.localScale = new Vector3(sp.outer.width, sp.outer.height, scale.z);
        }
        base.MakePixelPerfect();
    }
}

/// <summary>Stand-in for NGUI's UISlicedSprite: a sprite drawn in nine slices; its size is its scale.</summary>
public class UISlicedSprite : UISprite
{
    public override void MakePixelPerfect()
    {
        Vector3 pos = cachedTransform.localPosition;
        cachedTransform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
    }
}
