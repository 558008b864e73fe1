// Stand-in for NGUI's UIImageButton: a button that shows its normal sprite on a target sprite.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;

    void OnEnable()
    {
        if (target != null && !string.IsNullOrEmpty(normalSprite)) target.spriteName = normalSprite;
    }
}
