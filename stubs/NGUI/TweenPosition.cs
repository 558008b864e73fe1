// Stand-in for NGUI's TweenPosition: tweens the local position from one point to another.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        position = from * (1f - factor) + to * factor;
    }

    /// <summary>Tweens go from where it is to pos over duration seconds (at once when duration is 0).</summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.position;
        comp.to = pos;
        comp.EndIfNoDuration();
        return comp;
    }
}
