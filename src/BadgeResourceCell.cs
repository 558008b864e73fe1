/*
 * A grid cell that shows one badge: its content is the badge id, and RefreshWidgetsByItemID fills
 * the icon, name, star roll and two quality backgrounds from that row.
 */
using UnityEngine;

public class BadgeResourceCell : ResourceCell
{
    [SerializeField]
    private ResourceLoad m_avatar2D;
    [SerializeField]
    private UISprite m_bgSprite;
    [SerializeField]
    private TweenRoll m_tweenRoll;
    [SerializeField]
    private UILabel m_badgeName;
    [SerializeField]
    private UISprite m_zhaungshiSprite;

    public override void RefreshValue()
    {
        int itemID = (int)_ResourceGridReadReceiver.content;
        RefreshWidgetsByItemID(itemID);
    }

    protected void RefreshWidgetsByItemID(int itemID)
    {
        BadgeCSVInfo badge = Singleton<BadgeCSVData>.instance[itemID];
        m_avatar2D.resourceName = itemID.ToString();
        m_badgeName.text = badge.badgeName;
        m_tweenRoll.changeTo = badge.starFashion;
        // The sprite names are the enum names picked by quality level minus 1.
        m_bgSprite.spriteName = badge.badgeQualityLevelBG2.ToString();
        m_zhaungshiSprite.spriteName = badge.badgeQualityLevelBG3.ToString();
    }
}
