using UnityEngine;

/// <summary>
/// Rolls the number shown by the labels under this object from one value to another over the
/// tween's duration. Setting changeTo rolls from the value shown now to the new one.
/// </summary>
public class TweenRoll : UITweener
{
    public int from;
    public int to;
    private int m_Value;

    public int value
    {
        get { return m_Value; }
    }

    public int changeTo
    {
        set
        {
            from = m_Value;
            to = value;
            Reset();
            Play(true);
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        m_Value = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
        foreach (UILabel label in GetComponentsInChildren<UILabel>())
        {
            label.text = m_Value.ToString();
        }
    }
}
