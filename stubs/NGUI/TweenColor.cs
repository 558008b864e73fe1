// Stand-in for NGUI's TweenColor: tweens the color of the widget on (or under) its object.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;
    UIWidget mWidget;

    UIWidget widget { get { return FindWidget(ref mWidget); } }

    Color color
    {
        get { return widget != null ? widget.color : Color.white; }
        set { if (widget != null) widget.color = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        color = Color.Lerp(from, to, factor);
    }

    /// <summary>Tweens go's widget from its color to color over duration seconds (at once when duration is 0).</summary>
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.color;
        comp.to = color;
        comp.EndIfNoDuration();
        return comp;
    }
}
