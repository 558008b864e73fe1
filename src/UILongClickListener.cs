using UnityEngine;

/// <summary>
/// Button that fires onLongClick once on a click and again and again while it is held down.
/// </summary>
public class UILongClickListener : MonoBehaviour
{
    public UIEventListener.VoidDelegate onLongClick;
    public float delay = 0.5f;
    public float interval = 0.1f;
    private bool m_Pressed;
    private bool m_Repeated;
    private float m_NextTime;

    void OnPress(bool isPressed)
    {
        m_Pressed = isPressed;
        if (isPressed)
        {
            m_Repeated = false;
            m_NextTime = Time.realtimeSinceStartup + delay;
        }
    }

    void OnClick()
    {
        if (!m_Repeated && onLongClick != null) onLongClick(gameObject);
    }

    void Update()
    {
        if (m_Pressed && Time.realtimeSinceStartup >= m_NextTime)
        {
            m_Repeated = true;
            m_NextTime = Time.realtimeSinceStartup + interval;
            if (onLongClick != null) onLongClick(gameObject);
        }
    }
}
