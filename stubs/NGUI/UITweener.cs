// Stand-in for NGUI's UITweener: the base of tweens, run each frame on the engine's time; calls onFinished at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public Style style = Style.Once;
    /// <summary>Seconds from 0 to 1.</summary>
    public float duration = 1f;
    /// <summary>Seconds to wait after starting before moving.</summary>
    public float delay;
    /// <summary>Lets UIButtonTween and others play only the tweens of one group.</summary>
    public int tweenGroup;
    /// <summary>Receives callWhenFinished (with this tween) when a Once tween ends.</summary>
    public GameObject eventReceiver;
    public string callWhenFinished;
    /// <summary>Called each time a Once tween ends.</summary>
    public OnFinished onFinished;
    /// <summary>Called the next time a Once tween ends, then cleared.</summary>
    public OnFinished onFinishedOnce;

    float mFactor;
    float mAmountPerDelta = 1f;
    bool mStarted;
    float mStartTime;

    /// <summary>How far along the tween is, 0 to 1 (before easing).</summary>
    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    /// <summary>Change of the factor per second; negative when playing backwards.</summary>
    float amountPerDelta
    {
        get
        {
            float rate = duration > 0f ? 1f / duration : 1000f;
            return mAmountPerDelta < 0f ? -rate : rate;
        }
    }

    /// <summary>Plays forwards (toward to) or backwards (toward from) from where it is.</summary>
    public void Play(bool forward)
    {
        mAmountPerDelta = forward ? 1f : -1f;
        enabled = true;
    }

    public void Play()
    {
        Play(true);
    }

    /// <summary>Back to the start of the current direction; it starts again (after its delay) on the next frame.</summary>
    public void Reset()
    {
        mStarted = false;
        mFactor = mAmountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Turns the direction around and plays.</summary>
    public void Toggle()
    {
        mAmountPerDelta = mFactor > 0f ? -1f : 1f;
        enabled = true;
    }

    /// <summary>Applies the eased factor to what the tween moves.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
        }
        else if (method == Method.EaseInOut)
        {
            val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
        }
        OnUpdate(val, isFinished);
    }

    /// <summary>With a duration of 0, puts the tween at its end at once and stops it (for Begin).</summary>
    protected void EndIfNoDuration()
    {
        if (duration <= 0f)
        {
            Sample(1f, true);
            enabled = false;
        }
    }

    /// <summary>cache, or else the widget on this object, or else the first under it.</summary>
    protected UIWidget FindWidget(ref UIWidget cache)
    {
        if (cache == null) cache = GetComponent<UIWidget>();
        if (cache == null) cache = GetComponentInChildren<UIWidget>();
        return cache;
    }

    /// <summary>Moves the tweened value to factor (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    void Update()
    {
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime) return;

        mFactor += amountPerDelta * Time.deltaTime;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
            else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        // A small tolerance so that duration / deltaTime frames end it despite rounding.
        if (style == Style.Once && (mFactor >= 1f - 1e-4f && mAmountPerDelta > 0f || mFactor <= 1e-4f && mAmountPerDelta < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (onFinished != null) onFinished(this);
            if (onFinishedOnce != null)
            {
                OnFinished once = onFinishedOnce;
                onFinishedOnce = null;
                once(this);
            }
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>Gets or adds T on go and plays it once from its start over duration seconds.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = 1f;
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished = null;
        comp.enabled = true;
        return comp;
    }
}
