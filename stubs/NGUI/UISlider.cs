// Stand-in for NGUI's UISlider: holds a value from 0 to 1 and stretches its foreground to match.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    /// <summary>Scaled along x to the value's share of its full width.</summary>
    public Transform foreground;

    [SerializeField] float rawValue = 1f;
    Vector2 mFullSize = Vector2.zero;

    public float sliderValue
    {
        get { return rawValue; }
        set
        {
            rawValue = Mathf.Clamp01(value);
            UpdateForeground();
        }
    }

    void Awake()
    {
        if (foreground != null) mFullSize = foreground.localScale;
        UpdateForeground();
    }

    void UpdateForeground()
    {
        if (foreground == null) return;
        if (mFullSize == Vector2.zero) mFullSize = foreground.localScale;
        Vector3 scale = foreground.localScale;
        foreground.localScale = new Vector3(mFullSize.x * sliderValue, mFullSize.y, scale.z);
    }
}
