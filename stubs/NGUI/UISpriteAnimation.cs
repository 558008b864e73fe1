// Stand-in for NGUI's UISpriteAnimation: steps its sprite through the atlas sprites named with a prefix.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] int mFPS = 30;
    [SerializeField] string mPrefix = "";
    [SerializeField] bool mLoop = true;

    UISprite mSprite;
    readonly List<string> mSpriteNames = new List<string>();
    float mDelta;
    int mIndex;
    bool mActive = true;

    /// <summary>The sprite being animated (on the same object).</summary>
    public UISprite sprite { get { if (mSprite == null) mSprite = GetComponent<UISprite>(); return mSprite; } }

    /// <summary>The frames are the atlas sprites whose names start with it (a blank atlas gives one frame: the prefix).</summary>
    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix == value) return;
            mPrefix = value;
            RebuildSpriteList();
        }
    }

    /// <summary>Whether it is still running (a looping animation always is).</summary>
    public bool isPlaying { get { return mActive; } }

    /// <summary>Whether the animation and its sprite are on.</summary>
    public bool isEnabled
    {
        get { return enabled; }
        set
        {
            enabled = value;
            if (sprite != null) sprite.enabled = value;
        }
    }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (!mActive || mSpriteNames.Count == 0 || mFPS <= 0) return;
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                if (mLoop)
                {
                    mIndex = 0;
                }
                else
                {
                    mIndex = mSpriteNames.Count - 1;
                    mActive = false;
                }
            }
            ShowFrame();
        }
    }

    void ShowFrame()
    {
        if (sprite == null || mSpriteNames.Count == 0) return;
        sprite.spriteName = mSpriteNames[mIndex];
        sprite.MakePixelPerfect();
    }

    void RebuildSpriteList()
    {
        mSpriteNames.Clear();
        if (sprite != null && sprite.atlas != null)
        {
            foreach (UIAtlas.Sprite s in sprite.atlas.spriteList)
            {
                if (s.name != null && (string.IsNullOrEmpty(mPrefix) || s.name.StartsWith(mPrefix))) mSpriteNames.Add(s.name);
            }
            mSpriteNames.Sort(System.StringComparer.Ordinal);
        }
        if (mSpriteNames.Count == 0 && !string.IsNullOrEmpty(mPrefix)) mSpriteNames.Add(mPrefix);
        if (mIndex >= mSpriteNames.Count) mIndex = 0;
    }

    /// <summary>Plays again from the first frame.</summary>
    public void Reset()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        ShowFrame();
    }

    /// <summary>Takes in the current prefix's frames, switches on and plays from the first frame.</summary>
    public void Restart()
    {
        RebuildSpriteList();
        isEnabled = true;
        Reset();
    }

    /// <summary>Shows the last frame and stops.</summary>
    public void EndFrame()
    {
        if (mSpriteNames.Count == 0) RebuildSpriteList();
        mIndex = Mathf.Max(mSpriteNames.Count - 1, 0);
        mActive = false;
        ShowFrame();
    }
}
