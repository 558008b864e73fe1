using UnityEngine;

/// <summary>
/// A button that shows another sprite while it is disabled; isEnabled also turns the button's
/// clicks on and off.
/// </summary>
public class UIChangeButton : MonoBehaviour
{
    [SerializeField]
    private UISprite m_Sprite;
    [SerializeField]
    private string m_NormalSprite;
    [SerializeField]
    private string m_DisableSprite;

    private bool m_IsEnabled = true;

    public bool isEnabled
    {
        get { return m_IsEnabled; }
        set
        {
            m_IsEnabled = value;
            UIButton button = GetComponent<UIButton>();
            if (button != null)
            {
                button.isEnabled = value;
            }
            if (m_Sprite != null && !string.IsNullOrEmpty(m_DisableSprite))
            {
                m_Sprite.spriteName = value ? m_NormalSprite : m_DisableSprite;
            }
        }
    }
}
