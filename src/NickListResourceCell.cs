/*
 * Grid cell for a name list in the baby tree scene; the grid content is a name. The type field
 * picks the lookup. As a friend, the cell shows photo, vip sprites, level, sex and a red dot. As a
 * visitor, it shows one line of text telling how long ago that visitor came, bucketed by
 * ShowStateTime from the visitor's recorded time.
 */
using UnityEngine;

public class NickListResourceCell : ResourceCell
{
    public enum StateType
    {
        BabyTreeFriend,
        BabyTreeVisitor,
    };

    public UIPhoto photo;
    public UISprite vip;
    public UISprite huiyuan;
    public UISprite xiaoHongDian;
    public UILabel level;
    public UILabel sex;
    public UILabel nickName;

    /// <summary>
    /// Set per cell instance; decides which manager lookup RefreshWidgetsByName performs and which
    /// widgets it writes.
    /// </summary>
    public StateType type = StateType.BabyTreeFriend;

    protected string _name = string.Empty;

    public override void RefreshValue ()
	{
        string name = (string)_ResourceGridReadReceiver.content;
		RefreshWidgetsByName(name);
	}

	protected void RefreshWidgetsByName(string name) 
	{
        switch (type)
        {
            case StateType.BabyTreeFriend:
                BabyTreeManager.Friend friend = Singleton<BabyTreeManager>.instance.getFriend(name);

                photo.textureName = friend.photo;
                vip.spriteName = "vipnew" + friend.vipLevel;
                huiyuan.spriteName = "vip" + friend.vipNew;
                level.text = "Lv." + friend.level;
                nickName.text = friend.name;
                sex.text = friend.sex == 0 ? UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_270] : UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_271];

                // The red dot is hidden when isNeedWater is 1 and shown for any other value.
                xiaoHongDian.alpha = friend.isNeedWater == 1 ? 0 : 1;

                break;
            case StateType.BabyTreeVisitor:
                BabyTreeManager.Visitor visitor = Singleton<BabyTreeManager>.instance.getVisitor(name);

                // The visitor time is parsed with the current culture and measured against local
                // Now, so both must use the same clock.
                System.DateTime lastTime = System.DateTime.Parse(visitor.time);
                System.TimeSpan span = System.DateTime.Now - lastTime;

                // Format arguments are the time bucket text, the visitor name and the fixed text
                // "TA", in that order.
                string timeState = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_OTHERGOWATER], ShowStateTime( span ), visitor.name, "TA");

                nickName.text = timeState;

                break;
            default:
                break;
        }
        name = _name;
	}


    /// <summary>
    /// Bounds are inclusive: exactly 1 hour gives the first text and 2.5 hours the third. Past 24
    /// hours, only a whole-day count of 2 or 3 picks ONEDAYSOUT. Every other span, such as 30 hours
    /// where Days is 1, returns the last text.
    /// </summary>
    private string ShowStateTime(System.TimeSpan span)
    {
        if (span.TotalHours <= 1)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_ONEHOURSIN];
        }
        else if (span.TotalHours <= 2)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_TWOHOURSIN];
        }
        else if (span.TotalHours <= 3)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_THREEHOURSIN];
        }
        else if (span.TotalHours <= 24)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_THREEHOURSOUT];
        }
        else if (span.Days > 1 && span.Days <= 3)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_ONEDAYSOUT];
        }
        else
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_OTHERDAYSOUT];
        }
    }
}
