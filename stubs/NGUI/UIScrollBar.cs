// Stand-in for NGUI's UIScrollBar: holds a scroll value from 0 to 1 and reports its changes.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public delegate void OnScrollBarChange(UIScrollBar sb);

    /// <summary>Called with the scroll bar when scrollValue changes.</summary>
    public OnScrollBarChange onChange;

    [SerializeField] float mScroll;

    public float scrollValue
    {
        get { return mScroll; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mScroll) return;
            mScroll = v;
            if (onChange != null) onChange(this);
        }
    }
}
