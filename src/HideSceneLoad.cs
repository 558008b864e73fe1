using UnityEngine;

/// <summary>
/// The full-screen cover over a scene while it loads. A scene sets ShowScene once it is ready to
/// be seen and the cover hides; Preload clears it when a switch begins. NetBreak is set by Msg when
/// the connection breaks while no cover stands, so the next cover hides at once and the
/// disconnect notice stays visible.
/// </summary>
public class HideSceneLoad : MonoBehaviour
{
    public static HideSceneLoad instance;
    public static bool NetBreak;
    public static bool ShowScene;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (ShowScene || NetBreak)
        {
            NetBreak = false;
            gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
