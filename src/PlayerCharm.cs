/*
 * Shows a player's charm and VIP marks on four NGUI sprites, each visible only when its value is
 * above zero, with the level added to a sprite-name prefix.
 */
using UnityEngine;

/// <summary>
/// The charm level and VIP marks shown over a player (prefab PlayerCharm/PlayerCharm).
/// </summary>
public class PlayerCharm : MonoBehaviour
{
    [SerializeField]
    private UISprite m_Charm;
    [SerializeField]
    private UISprite m_VIP;
    [SerializeField]
    private UISprite m_PlatformVIP;
    [SerializeField]
    private UISprite m_DiamondVIP;

    public void SetOtherPlayerData(byte charmLv)
    {
        m_Charm.gameObject.SetActive(charmLv > 0);
        // The name is set even while hidden, e.g. charmLv 3 gives "meili3".
        m_Charm.spriteName = "meili" + charmLv;
    }

    public void SetVIPIcon(byte vip, byte platformVip, int diamondVip)
    {
        m_VIP.gameObject.SetActive(vip > 0);
        m_VIP.spriteName = "vip" + vip;
        // The platform mark keeps its sprite and only toggles visibility.
        m_PlatformVIP.gameObject.SetActive(platformVip > 0);
        m_DiamondVIP.gameObject.SetActive(diamondVip > 0);
        m_DiamondVIP.spriteName = "vipnew" + diamondVip;
    }
}
