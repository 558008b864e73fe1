using UnityEngine;

/// <summary>
/// Cooldown of a send button: a click disables the button for m_CDTime seconds, showing the
/// seconds left on the label when one is set. A disabled component gives no cooldown.
/// </summary>
public class UIButtonCD : MonoBehaviour
{
    public float m_CDTime;

    [SerializeField]
    private UILabel m_CDLabel;

    private float m_Remain;
    private UIButton m_Button;

    void OnClick()
    {
        // SendMessage reaches disabled components too.
        if (!enabled || m_CDTime <= 0 || m_Remain > 0) return;

        m_Remain = m_CDTime;
        SetButton(false);
    }

    void Update()
    {
        if (m_Remain <= 0) return;

        m_Remain -= Time.deltaTime;
        if (m_Remain <= 0)
        {
            m_Remain = 0;
            SetButton(true);
        }
        else if (m_CDLabel != null)
        {
            m_CDLabel.text = Mathf.CeilToInt(m_Remain).ToString();
        }
    }

    void OnDisable()
    {
        if (m_Remain > 0)
        {
            m_Remain = 0;
            SetButton(true);
        }
    }

    private void SetButton(bool isEnabled)
    {
        if (m_Button == null) m_Button = GetComponent<UIButton>();
        if (m_Button != null) m_Button.isEnabled = isEnabled;
        if (m_CDLabel != null)
        {
            m_CDLabel.text = string.Empty;
            m_CDLabel.enabled = !isEnabled;
        }
    }
}
