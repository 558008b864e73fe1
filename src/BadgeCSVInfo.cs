/*
 * Describes one badge table row and derives the rest of a badge's view from other managers.
 * Quality level, star, name and tip text come from ItemInformationManager, ownership state and
 * expiry from BadgeSystemManager, and upgrade text from the next row in BadgeCSVData. State drives
 * most outputs: 3 means not held, states below 2 count toward bonuses, and lower states sort
 * first. ListCompare gives the list order used by BadgeCSVData.MakeBadgeOrder, and CompareTo gives
 * an order that ignores BadgeOrder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BadgeCSVInfo : System.IComparable<BadgeCSVInfo> {
    #region member
    public int BadgeId = 0; //装饰ID
    /// <summary>
    /// ListCompare uses this as its second sort key, after state.
    /// </summary>
    public int BadgeOrder = 0;// 插入顺序
    public int badgeAttributeType = 0;//装饰类型
    public int changeValue = 0;//装饰加成值
    /// <summary>
    /// activestyle selects the unlock condition as a BadgeActiveStyle value. activevalue is the
    /// amount that condition needs; badgeLandTips reads it from the next tier. For the star style
    /// it is a tier from 1 to 4.
    /// </summary>
    public int activestyle = 0;
    public int activevalue = 0;
    public int updateConsume = 0;//装饰升级需要的消耗
    public int updateBadgeId = 0;//需要升级取得到的更高级的装饰
    /// <summary>
    /// Rows with the same value compete for one head position, and a value of 0 or less means no
    /// position.
    /// </summary>
    public int HeadShowPos = 0;//装饰显示的图片的位置
    public int badgeInitJust = 0;// 第一次进入游戏是否需要装扮这个装饰（1.0），如果服务端发过来
    public string badgeTips = string.Empty;// 装饰加成Tips
    #endregion


    #region Propetry

    public int getbadgeQualityLevel  {
        get {
            // The item's subtype, or 0 when the item table has no entry; BadgeCSVData uses it as
            // the style key.
            if (Singleton<ItemInformationManager>.instance[BadgeId] == null) {
                return 0;
            }
            return Singleton<ItemInformationManager>.instance[BadgeId].smallType;
        }
    }


    public string badgeMsgTips {
        get {
            // A tip of "--" means none. Otherwise {0} in the tip takes changeValue, so "+{0}" with
            // 5 gives "+5".
            if ("--" == badgeTips) {
                return string.Empty;
            }
            return string.Format(badgeTips,changeValue);
        }
    }

    public string badgeMsgUpTips {
        get {
            // Empty for the top tier. Otherwise it returns a prefix text plus the next tier's own
            // tip filled with that tier's value, and updateBadgeId must be a loaded row.
            if (updateBadgeId == 0) {
                return string.Empty;
            }


            string ok = UserMgr.getInstance.languageReader[LanguageKey.SCENE_MARRY_RING_UP_TIP1];
            BadgeCSVInfo badge = Singleton<BadgeCSVData>.instance[updateBadgeId];
            string result = string.Format(badge.badgeTips, badge.changeValue);
            return ok + result;
        }
    }

    public string badgeIdName {
        get {
            // For example, 1203 gives "1203_s".
            return BadgeId.ToString() + "_s";
        }
    }
    public void ToLogString() {
        Singleton<LogManager>.instance.DebugLog(BadgeId + "_" + badgeAttributeType + "_" + changeValue + "_" + updateConsume + "_" + updateBadgeId + "_" + getbadgeQualityLevel  + "_" + badgeTips);
    }

	/// <summary>
	/// Maps the unlock condition to its tip key and falls back to the level key for unknown styles.
	/// The parameter hides the field activestyle, but activevalue here is the field. For the star
	/// style it picks one of four keys, so 3 gives the third, and out-of-range values are logged
	/// and fall back.
	/// </summary>
	private LanguageKey CanNotActiveTips(int activestyle){
		LanguageKey result = LanguageKey.BADGE_KEY_DENGJIHUIZHANG;
		if (activestyle == (int)BadgeActiveStyle.RankStyle) {
			result = LanguageKey.BADGE_KEY_DENGJIHUIZHANG;
		} else if (activestyle == (int)BadgeActiveStyle.CharmIndex) {
			result = LanguageKey.BADGE_KEY_MEILIHUIZHANG;
		} else if (activestyle == (int)BadgeActiveStyle.HeartLover) {
			result = LanguageKey.BADGE_KEY_QINGLVHUIZHANG;
		} else if (activestyle == (int)BadgeActiveStyle.PerfertCount) {
			result = LanguageKey.BADGE_KEY_PDIANHUIZHANG;
		} else if (activestyle == (int)BadgeActiveStyle.StarFashion) {
			LanguageKey[] textKey = new LanguageKey[]{
				LanguageKey.BADGE_KEY_XUANYINHUIZHANG,
				LanguageKey.BADGE_KEY_HUANGJINHUIZHANG,
				LanguageKey.BADGE_KEY_BAIJINHUIZHANG,
				LanguageKey.BADGE_KEY_ZUANSHIHUIZHANG
			};
			if (activevalue < 1 || activevalue > 4) {
				Singleton<LogManager>.instance.DebugLogError("LanguageKey.BADGE_KEY_DENGJIHUIZHANG isnot exist!!!");
				return LanguageKey.BADGE_KEY_DENGJIHUIZHANG;
			}
			return textKey[activevalue-1];
		} else if (activestyle == (int)BadgeActiveStyle.VIPLevel) {
			result = LanguageKey.BADGE_KEY_DENGJIHUIZHANG;
		}
		return result;
	}

    /// <summary>
    /// 获得条件tips 
    /// </summary>
    public string badgeLandTips {
        get {
			// Unheld or not-yet-activated badges of quality level 1 show only their unlock
			// condition.
			if (badgestate == 2 || badgestate == 3) {
				if (getbadgeQualityLevel == 1) {
					LanguageKey key = CanNotActiveTips(activestyle);
					return UserMgr.getInstance.languageReader[key];
				}
			}
            if (Singleton<ItemInformationManager>.instance[BadgeId] == null) {
                return "Empty";
            }
            int badgeAttribetValue = 0;

            // Progress is the server value named by activestyle, and it stays 0 for a badge the
            // manager does not hold.
            if (Singleton<BadgeSystemManager>.instance.ContainKey(BadgeId)) {
                //status  0 可使用  1已使用  2可激活状态  3未获得 
                int styleType = activestyle;
                badgeAttribetValue = getBadgeAttributeValueFromServer(styleType);
            }

            int needValue = 0;
            string nowBadgeAttributeValue = string.Empty;
            string needorhaveAttributeValue = string.Empty;
            string needValueText = string.Empty;
            // With a next tier, the target is that tier's activevalue, and progress is coloured
            // green when reached and red otherwise, using [RRGGBB]…[-] colour tags. For example,
            // progress 4 and target 6 give "[FF0000]6[-]", "[FF0000]4[-]" and "[00FF00]/6[-]". At
            // the top tier all three stay empty.
            if (updateBadgeId != 0) {
                needValue = Singleton<BadgeCSVData>.instance[updateBadgeId].activevalue;
                needorhaveAttributeValue = "/" + needValue;

                string tipColor = string.Empty;
                if (badgeAttribetValue >= needValue) {
                    tipColor = "00FF00";
                } else {
                    tipColor = "FF0000";
                }
                //need now /need
                needValueText = "[" + tipColor + "]" + needValue + "[-]";
                nowBadgeAttributeValue = "[" + tipColor + "]" + badgeAttribetValue + "[-]";
                needorhaveAttributeValue = "[" + "00FF00" + "]" + needorhaveAttributeValue + "[-]";
            }
            string keyString = Singleton<ItemInformationManager>.instance[BadgeId].tips;
            // The item's tips text takes {0} as the target, {1} as the progress and {2} as the
            // slash-prefixed target.
            return string.Format(keyString, needValueText, nowBadgeAttributeValue, needorhaveAttributeValue);
        }
    }


    private int getBadgeAttributeValueFromServer(int style) {
        BadgeActiveStyle styleE = (BadgeActiveStyle)style;
        switch (styleE) {
            case BadgeActiveStyle.RankStyle:
                return Singleton<BadgeSystemManager>.instance.roleLevel;
            case BadgeActiveStyle.VIPLevel:
                return Singleton<BadgeSystemManager>.instance.memberLevel;
            case BadgeActiveStyle.HeartLover:
                return Singleton<BadgeSystemManager>.instance.SameHeartValue;
            case BadgeActiveStyle.CharmIndex:
                return Singleton<BadgeSystemManager>.instance.CharmingPoint;
            case BadgeActiveStyle.StarFashion:
                return Singleton<BadgeSystemManager>.instance.StarValue;
            case BadgeActiveStyle.PerfertCount:
                return Singleton<BadgeSystemManager>.instance.PlayerPpoint;
            // Unknown styles read the role level, as RankStyle does.
            default:
                return Singleton<BadgeSystemManager>.instance.roleLevel;

        }
    }
    public int headShowPos
    {
        get
        {
            return HeadShowPos;
        }
    }

    public string headPosLand {
        get {
            return headShowPos.ToString();
        }
    }

    public BadgeTickEquip badgeTickShow { get; set; }
    public int badgeSelfTimed {
        get {
            return 0;
        }
    }
    public string badgeExpireTime {
        get {
            // States 3 and 2 show status text instead of a time; in state 3, level 1 badges get
            // the not-activated text.
            if (badgestate == 3) {
                if (getbadgeQualityLevel != 1) {
                    return UserMgr.getInstance.languageReader[LanguageKey.BADGE_KEY_WEIHUODE];
                } else {
                    return UserMgr.getInstance.languageReader[LanguageKey.BADGE_KEY_WEIJIHUO];
                }
            }else if (badgestate == 2) {
                return UserMgr.getInstance.languageReader[LanguageKey.BADGE_KEY_KEJIHUO];
            }
            if (Singleton<BadgeSystemManager>.instance[BadgeId] != null) {
                
                // A time of "-1" maps to its own text key, longer values are cut to their first 10
                // characters, and a missing server record gives an empty string.
                if (Singleton<BadgeSystemManager>.instance[BadgeId].badgeTime == "-1") {
                    return UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_17];
                }
                if (Singleton<BadgeSystemManager>.instance[BadgeId].badgeTime.Length > 10) {
                    return Singleton<BadgeSystemManager>.instance[BadgeId].badgeTime.Substring(0, 10);
                }
                return Singleton<BadgeSystemManager>.instance[BadgeId].badgeTime;
            } else {
                return string.Empty;
            }
        }
    }

    public int starFashion
    {
        get
        {
            if (Singleton<ItemInformationManager>.instance[BadgeId] == null)
            {
                return 0;
            }
            return Singleton<ItemInformationManager>.instance[BadgeId].star;
        }
    }
    ///<summary> 
    ///徽章状态
    ///</summary>
    public int badgestate
    {
        get
        {
            // A badge that is not held gives 3. The setter writes straight to the manager's
            // record, so the badge must be held, and the value is cast to byte.
            if (!Singleton<BadgeSystemManager>.instance.ContainKey(BadgeId))
            {
                return 3;
            }
            return Singleton<BadgeSystemManager>.instance[BadgeId].badgeState;
        }
        set
        {
            Singleton<BadgeSystemManager>.instance[BadgeId].badgeState = (byte)value;
        }
    }
    /// <summary>
    /// 0表示没有使用的装饰 1表示已经使用的装饰
    /// 2表示过期的装饰
    /// </summary>
    public int badgeusedState
    {
        get
        {
            // Gives 0 when the manager has no record.
            if (!Singleton<BadgeSystemManager>.instance.ContainKey(BadgeId))
            {
                return 0;
            }
            return Singleton<BadgeSystemManager>.instance[BadgeId].isUsedBadge;
        }
    }

    public Color badgeHighlight
    {
        get
        {
            // States 0 to 2 are drawn white and state 3 grey.
            return badgestate < 3 ? Color.white : Color.gray;
        }
    }

    public BadgeQualityLevelBG1 badgeQualityLevelBG1
    {
        // Quality level 1 maps to enum value 0, and a badge without item data gives -1.
        get { return (BadgeQualityLevelBG1)(getbadgeQualityLevel - 1); }
    }
    public BadgeQualityLevelBG2 badgeQualityLevelBG2
    {
        get { return (BadgeQualityLevelBG2)(getbadgeQualityLevel - 1); }
    }
    public BadgeQualityLevelBG3 badgeQualityLevelBG3
    {
        get { return (BadgeQualityLevelBG3)(getbadgeQualityLevel - 1); }
    }

    /// <summary>
    /// 现在已经不再使用csv的名字进行采用表的名字
    /// </summary>
    public string badgeName
    {
        get {
            if (Singleton<ItemInformationManager>.instance[BadgeId] == null) {
                Singleton<LogManager>.instance.DebugLogError("Badge isnot in badge_attribute_table!!!");
                return string.Empty;
            }
            return Singleton<ItemInformationManager>.instance[BadgeId].itemName;
        }
    }

    #endregion

    /// <summary> 
    /// CompareTo接口方法
    /// </summary> 
    public int CompareTo(BadgeCSVInfo badge) {

        // Orders by state, then id.
        int temp1 = badgestate, temp2 = badge.badgestate;
        if (temp1 < temp2) 
            return -1;
        if (temp1 > temp2) 
            return 1;

        if (BadgeId < badge.BadgeId) return -1;
        if (BadgeId > badge.BadgeId) return 1;
        return 0;
    }

}

public class ListCompare : IComparer<BadgeCSVInfo> {
    /// <summary>
    /// For example, two badges in state 0 with BadgeOrder 2 and 5 sort with 2 first whatever their
    /// ids; ties on both fall to the smaller id.
    /// </summary>
    public int Compare(BadgeCSVInfo badge1, BadgeCSVInfo badge2) {
        int temp1 = badge1.badgestate, temp2 = badge2.badgestate;
        if (temp1 < temp2)
            return -1;
        if (temp1 > temp2)
            return 1;

        temp1 = badge1.BadgeOrder;temp2 = badge2.BadgeOrder;
        if (temp1 < temp2) 
            return -1;
        if (temp1 > temp2) 
            return 1;

        if (badge1.BadgeId < badge2.BadgeId) return -1;
        if (badge1.BadgeId > badge2.BadgeId) return 1;
        return 0;
    }
}
