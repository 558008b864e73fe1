/// <summary>
/// Holds one day's entry in the seven-day gift list: its gift state, resign cost, day index and
/// four reward slots, each with an item code, a times limit and a days limit. Message parsing fills
/// it through the setters, and the M_ properties give the list cells their texts, flags and sprite
/// names. All four slots share one description rule. Slots that are never filled keep code 0 and
/// both limits 0.
/// </summary>
public class SevenDayGiftInfo
{
    private SevenDayGiftData.SevenDayGiftState m_GiftState;
    private int m_ResignCost;
    private int m_DayIndex;
    private int[] m_ItemCodes;
    private int[] m_ItemTimesLimit;
    private int[] m_ItemDaysLimit;

    public SevenDayGiftInfo()
    {
        // There are exactly four slots, so SetReward and the item getters throw for an index
        // outside 0 to 3.
        this.m_ItemCodes = new int[] { 0, 0, 0, 0 };
        this.m_ItemTimesLimit = new int[] { 0, 0, 0, 0 };
        this.m_ItemDaysLimit = new int[] { 0, 0, 0, 0 };
        return;
    }

    public int GetGiftItemCode(int itemIndex)
    {
        return this.m_ItemCodes[itemIndex];
    }

    public string GetGiftDesc(int itemIndex)
    {
        return this.GetItemTipDes(itemIndex);
    }

    public SevenDayGiftData.SevenDayGiftState GetGiftState()
    {
        return this.m_GiftState;
    }

    /// <summary>
    /// A limit of -1 means that limit does not apply. Both -1 gives the localized DES_1 text; days
    /// -1 with times 5 gives "×5"; times -1 with days 7 gives "7" followed by the localized DES_3
    /// text. Any other pair, including the default 0 and 0, gives null.
    /// </summary>
    private string GetItemTipDes(int itemIndex)
    {
        if ((this.m_ItemDaysLimit[itemIndex] == -1) && (this.m_ItemTimesLimit[itemIndex] == -1))
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_DES_1];
        }
        if (this.m_ItemDaysLimit[itemIndex] == -1)
        {
            return ("×" + this.m_ItemTimesLimit[itemIndex].ToString());
        }
        if (this.m_ItemTimesLimit[itemIndex] == -1)
        {
            return (this.m_ItemDaysLimit[itemIndex] + UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_DES_3]);
        }
        return null;
    }

    public void SetDayIndex(int dayIndex)
    {
        this.m_DayIndex = dayIndex;
        return;
    }

    public void SetGiftState(int giftState)
    {
        this.m_GiftState = (SevenDayGiftData.SevenDayGiftState)giftState;
        return;
    }

    /// <summary>
    /// The parser passes each reward's position in the reply as itemIndex, so it must stay within 0
    /// to 3.
    /// </summary>
    public void SetReward(int itemIndex, int itemCode, int timesLimit, int dayLimit)
    {
        this.m_ItemCodes[itemIndex] = itemCode;
        this.m_ItemTimesLimit[itemIndex] = timesLimit;
        this.m_ItemDaysLimit[itemIndex] = dayLimit;
        return;
    }

    public int GetResignCost()
    {
        return this.m_ResignCost;
    }

    public void SetResignCost(int cost)
    {
        this.m_ResignCost = cost;
        return;
    }

    /// <summary>
    /// Maps day index 0 to 6 to localized day names and 7, the all-sign entry, to the ALL_SIGN
    /// text; any other value gives an empty string.
    /// </summary>
    public string M_DayIndex
    {
        get
        {
            switch (this.m_DayIndex)
            {
                case 0:
                    return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_ONE"];
                case 1:
                    return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_TWO"];
                case 2:
                    return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_THREE"];
                case 3:
                    return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_FOUR"];
                case 4:
                    return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_FIVE"];
                case 5:
                    return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_SIX"];
                case 6:
                    return UserMgr.getInstance.languageReader["PANEL_SEVENGIFT_PANELDRAG_SEVEN"];
                case 7:
                    return UserMgr.getInstance.languageReader["ALL_SIGN"];
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// These three flags select the cell's look; the NoSign state makes all of them false.
    /// </summary>
    public bool M_IsNotSigned
    {
        get
        {
            return (this.m_GiftState == SevenDayGiftData.SevenDayGiftState.NotSigned);
        }
    }

    public bool M_IsResign
    {
        get
        {
            return (this.m_GiftState == SevenDayGiftData.SevenDayGiftState.Resign);
        }
    }

    public bool M_IsSigned
    {
        get
        {
            return (this.m_GiftState == SevenDayGiftData.SevenDayGiftState.Signed);
        }
    }

    public string M_Item1Desc
    {
        get
        {
            return this.GetItemTipDes(0);
        }
    }

    /// <summary>
    /// The item code, written as a string, is used directly as the sprite name.
    /// </summary>
    public string M_Item1SpriteName
    {
        get
        {
            return this.m_ItemCodes[0].ToString();
        }
    }

    public string M_Item2Desc
    {
        get
        {
            return this.GetItemTipDes(1);
        }
    }

    public string M_Item2SpriteName
    {
        get
        {
            return this.m_ItemCodes[1].ToString();
        }
    }

    public string M_Item3Desc
    {
        get
        {
            return this.GetItemTipDes(2);
        }
    }

    public string M_Item3SpriteName
    {
        get
        {
            return this.m_ItemCodes[2].ToString();
        }
    }

    public string M_Item4Desc
    {
        get
        {
            return this.GetItemTipDes(3);
        }
    }

    public string M_Item4SpriteName
    {
        get
        {
            return this.m_ItemCodes[3].ToString();
        }
    }
}
