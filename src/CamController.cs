using UnityEngine;

/// <summary>
/// The camera popup for taking a head photo: one at a time, reached through GetInstance while it
/// is open.
/// </summary>
public class CamController : MonoBehaviour
{
    private static CamController instance;

    [SerializeField]
    private PopupClose m_PopupClose;

    public static CamController GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>Stops the camera preview.</summary>
    public void myDestroy()
    {
        UITexture preview = GetComponentInChildren<UITexture>();
        if (preview != null)
        {
            preview.mainTexture = null;
        }
    }

    public void OnPopupClose()
    {
        if (m_PopupClose != null)
        {
            m_PopupClose.Close();
        }
    }
}
