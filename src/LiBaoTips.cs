/*
 * When the object is clicked while the component is enabled, it shows the item tips for the item
 * code of the PropsBorder on the same object.
 */
using UnityEngine;

public class LiBaoTips : MonoBehaviour
{
    private PropsBorder m_Prop;

    void Start()
    {
        // Cached once in Start. OnClick relies on this lookup having found a PropsBorder.
        m_Prop = GetComponent<PropsBorder>();
    }

    private void ShowLiBaoTips()
    {
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(m_Prop.nItemCode, "Notice", 0f);
    }

    private void OnClick()
    {
        if (enabled)
        {
            ShowLiBaoTips();
        }
    }
}
