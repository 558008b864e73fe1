// Stand-in for the HTML engine's NGUI component: holds its markup and shows it as plain text on
// the UILabel on its object, when there is one. It draws no images.
using UnityEngine;

public class NGUIHTML : MonoBehaviour
{
    [SerializeField]
    private string m_Html = string.Empty;
    [SerializeField]
    private int maxLineWidth;

    public string html
    {
        get { return m_Html; }
        set
        {
            m_Html = value ?? string.Empty;
            UILabel label = GetComponent<UILabel>();
            if (label != null)
            {
                label.text = HTMLEngine.Core.Reader.PlainText(m_Html);
            }
        }
    }
}
