// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget on (or under) its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    UIWidget mWidget;

    UIWidget widget { get { return FindWidget(ref mWidget); } }

    float alpha
    {
        get { return widget != null ? widget.alpha : 1f; }
        set { if (widget != null) widget.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        alpha = Mathf.Lerp(from, to, factor);
    }

    /// <summary>Tweens go's widget from its alpha to alpha over duration seconds (at once when duration is 0).</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        comp.EndIfNoDuration();
        return comp;
    }
}
