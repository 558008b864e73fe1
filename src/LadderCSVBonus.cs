/*
 * Turns ladder reward tier rows, each with a season, medal level and rank range, into values a
 * reward list binds to: image names, range text, highlight alphas and up to eight reward slots.
 * Reward items come from RewardSimpleCSVModel by rewardSimplekey and the player's gender. They are
 * fetched again on every read of M_itemCodeList, so each slot property triggers its own lookups.
 * The player-relative members recompute the player's level from score through LadderCSVLevel and
 * compare it with the row's level. They fall back to neutral values while M_IsSwitchToNextSeason
 * is set. LadderCSVBonus holds all rows, and LadderBonusSeasonData.SetSeasonInfo selects one
 * season's rows out of it into its own collection.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// One reward tier row; an end_Num of -1 marks an open-ended range, which myRank checks for and
/// M_RankWord prints as blank.
/// </summary>
public class LadderCSVBonusNode
{
    public int id ;    //天梯奖励的编号
    public int season_id;   //赛季编号
    public int level;   //天梯奖励 查看舞皇风采显示的勋章ICON
    public int start_Num;    //勋章挑战排名   勋章taunt的排名
    public int end_Num;    //勋章挑战排名   勋章taunt的排名
    public int rewardSimplekey;    

    List<RewardSimpleCSVModel.RewardNode> m_itemCodeList = new List<RewardSimpleCSVModel.RewardNode>();
    public List<RewardSimpleCSVModel.RewardNode> M_itemCodeList
    {
        get
        {
            // Queried again on every read with the player's current gender, so each slot property
            // and GetItemCode call does fresh lookups, and this field holds only the latest
            // result.
            m_itemCodeList = RewardSimpleCSVModel.instance.GetItemCodeByID(rewardSimplekey,DataShortcut.GetMyDatail().M_Gender);
            return m_itemCodeList;
        }
    }

    public string rankPngStr
    {
        get
        {
            // Built from the range start: start_Num 2 gives WordNO2.
            return "WordNO" + start_Num;
        }
    
    }

    public int FirstThree
    {
        get
        {
            // 1 only for a one-place range with a non-zero start of at most 3: 2..2 gives 1, while
            // 1..3 gives 0 because the ends differ.
            int a = 0;
            // 是否为1-3 的编号 如果是 就显示两个播放的光粒效果
            if (start_Num <= 3 && start_Num == end_Num && start_Num != 0)
            {
                a = 1;
            }
            else
            {
                a = 0;
            }

            return a;
        }
    
    }

  

    // 勋章地图显示图片是均为固定图片 随着天梯等级的升高而改变的
    public String titlePng
    {
        get
        {
            return LadderData.GetDanceBadgePngNameByLevel(level);
        }
    }
  

    // 首尾不相同时显示排名区间
    public int M_showRankWord
    {
        get
        {
            int showRankWord = 0;
            // 4..10 gives 1; an open 11..-1 also gives 1 since -1 is non-zero; 2..2 gives 0.
            if (start_Num != end_Num && start_Num != 0 && end_Num != 0)
            {
                showRankWord = 1;
            }
            else
            {
                showRankWord = 0;
            }
            return showRankWord;
        }
    }

    /// <summary>
    /// 排名描述 如 1-3
    /// </summary>
    /// <value>The rank description.</value>
    public string M_RankWord
    {
        get
        {
            // The open end -1 formats as an empty second argument; the first argument is always
            // start_Num.
            return string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Bonus_Rank], start_Num, end_Num < 0 ? string.Empty : end_Num.ToString());
        }
    }

    public float myBgAlpha
    {
        get
        {
            // The player's level is derived from score on every read, and the row matching it is
            // highlighted only while the current season is shown.
            LadderData myLadderData = DataShortcut.M_LadderData;
            int myRank = myLadderData.GetMyRank();
            int myScore = myLadderData.GetMyScore();
            int myLevel;
            int myStar;
            LadderCSVLevel.instance.GetLevelStarByScore(myScore, out myLevel, out myStar);

            if (!myLadderData.M_IsSwitchToNextSeason)
            {
                if (myLevel == level)
                {
                    return 1;
                }
            }

            return 0;
        }
    }

    /// <summary>
    /// Exact complement of myBgAlpha.
    /// </summary>
    public float otherBgAlpha
    {
        get
        {
            LadderData myLadderData = DataShortcut.M_LadderData;
            int myRank = myLadderData.GetMyRank();
            int myScore = myLadderData.GetMyScore();
            int myLevel;
            int myStar;
            LadderCSVLevel.instance.GetLevelStarByScore(myScore, out myLevel, out myStar);

            if (!myLadderData.M_IsSwitchToNextSeason)
            {
                if (myLevel == level)
                {
                    return 0;
                }
            }

            return 1;
        }
    }


   
    /// <summary>
    /// 显示自己的名次 
    /// </summary>
    /// <value>The rank.</value>
    public string myRank
    {
        get
        {
            string strMyRank = string.Empty;

            LadderData myLadderData = DataShortcut.M_LadderData;
            int myRank = myLadderData.GetMyRank();
            int myScore = myLadderData.GetMyScore();
            int myLevel;
            int myStar;
            // Below level 7 the MyLevel text is given whatever the rank; from level 7 the rank
            // must fall in this row's range, with end_Num -1 as no upper bound. For level 7, range
            // 4..10 and rank 6 the result is the MyRank text with 6, while rank 12 gives an empty
            // string.
            LadderCSVLevel.instance.GetLevelStarByScore(myScore, out myLevel, out myStar);

            //如果是非第1-7的等级 则显示自己的等级和排名
            if (!myLadderData.M_IsSwitchToNextSeason)
            {
                if (myLevel == level )
                {
                    if (myLevel < 7)
                    {
                        strMyRank = string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Bonus_MyLevel]);
                    }
                    else if (myRank >= start_Num && (end_Num == -1))//如果10名以后的话
                    {
                        strMyRank = string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Bonus_MyLevel]);
                    }
                    else if (myRank >= start_Num && myRank <= end_Num)
                    {
                        strMyRank = string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Bonus_MyRank], myRank);
                    }
                }
            }
            return strMyRank;
        }
    }

    public int GetItemCount()
    {
        return M_itemCodeList.Count;
    }

    public int GetItemCode(int itemId)
    {
        // Out-of-range indexes return 0; the count and the item each come from a fresh list
        // lookup.
        if (itemId >= 0 && itemId < GetItemCount())
        {
            int itmeCode = M_itemCodeList[itemId].itemCode;
            // Codes at or above 100000000 are replaced by the itemCode of their
            // ShopInformationManager entry; smaller codes pass through unchanged.
            if (itmeCode >= 100000000)
            {
                ShopInformationManager.ShopInformation shopInfo  = ShopInformationManager.instance[itmeCode];
                return shopInfo.itemCode;

            }
            else
                return itmeCode;
        }
        return 0;
    }

    public int GetRewardCount(int itemId)
    {
        // Same bounds rule as GetItemCode, without the shop lookup.
        if (itemId >= 0 && itemId < GetItemCount())
        {
            return M_itemCodeList[itemId].itemCount;
        }
        return 0;
    }

    /// <summary>
    /// Slots One to Eight share one pattern: slot n reads index n-1 and exists when the list holds
    /// at least n items. A missing slot gives empty code and count text and alpha 0.3, and a filled
    /// one alpha 1. A count of 1 shows no number, so only counts above 1 appear.
    /// </summary>
    public bool M_hasOne
    {
        get
        {
            return GetItemCount() > 0;
        }
    }


    public string M_itemCode_One
    {
        get
        {
            return M_hasOne ? GetItemCode(0).ToString() : string.Empty;
        }
    }

    public string M_itemCount_One
    {
        get
        {
            return M_hasOne && GetRewardCount(0) > 1 ? GetRewardCount(0).ToString() : string.Empty;
        }
    }

    public float M_BgAlpha_One
    {
        get
        {
            return M_hasOne ? 1 : 0.3f;
        }
    }

    public bool M_hasTwo
    {
        get
        {
            return GetItemCount() > 1;
        }
    }


    public string M_itemCode_Two
    {
        get
        {
            return M_hasTwo ? GetItemCode(1).ToString() : string.Empty;
        }
    }

    public string M_itemCount_Two
    {
        get
        {
            return M_hasTwo && GetRewardCount(1) > 1 ? GetRewardCount(1).ToString() : string.Empty;
        }
    }

    public float M_BgAlpha_Two
    {
        get
        {
            return M_hasTwo ? 1 : 0.3f;
        }
    }

    public bool M_hasThree
    {
        get
        {
            return GetItemCount() > 2;
        }
    }


    public string M_itemCode_Three
    {
        get
        {
            return M_hasThree ? GetItemCode(2).ToString() : string.Empty;
        }
    }

    public string M_itemCount_Three
    {
        get
        {
            return M_hasThree && GetRewardCount(2) > 1 ? GetRewardCount(2).ToString() : string.Empty;
        }
    }

    public float M_BgAlpha_Three
    {
        get
        {
            return M_hasThree ? 1 : 0.3f;
        }
    }

    public bool M_hasFour
    {
        get
        {
            return GetItemCount() > 3;
        }
    }
   
    public string M_itemCode_Four
    {
        get
        {
            return M_hasFour ? GetItemCode(3).ToString() : string.Empty;
        }
    }

    public string M_itemCount_Four
    {
        get
        {
            return M_hasFour && GetRewardCount(3) > 1 ? GetRewardCount(3).ToString() : string.Empty;
        }
    }

    public float M_BgAlpha_Four
    {
        get
        {
            return M_hasFour ? 1 : 0.3f;
        }
    }

    public bool M_hasFive
    {
        get
        {
            return GetItemCount() > 4;
        }
    }
   
    public string M_itemCode_Five
    {
        get
        {
            return M_hasFive ? GetItemCode(4).ToString() : string.Empty;
        }
    }

    public string M_itemCount_Five
    {
        get
        {
            return M_hasFive && GetRewardCount(4) > 1 ? GetRewardCount(4).ToString() : string.Empty;
        }
    }

    public float M_BgAlpha_Five
    {
        get
        {
            return M_hasFive ? 1 : 0.3f;
        }
    }

    public bool M_hasSix
    {
        get
        {
            return GetItemCount() > 5;
        }
    }


    public string M_itemCode_Six
    {
        get
        {
            return M_hasSix ? GetItemCode(5).ToString() : string.Empty;
        }
    }

    public string M_itemCount_Six
    {
        get
        {
            return M_hasSix && GetRewardCount(5) > 1 ? GetRewardCount(5).ToString() : string.Empty;
        }
    }

    public float M_BgAlpha_Six
    {
        get
        {
            return M_hasSix ? 1 : 0.3f;
        }
    }

    public bool M_hasSeven
    {
        get
        {
            return GetItemCount() > 6;
        }
    }


    public string M_itemCode_Seven
    {
        get
        {
            return M_hasSeven ? GetItemCode(6).ToString() : string.Empty;
        }
    }

    public string M_itemCount_Seven
    {
        get
        {
            return M_hasSeven && GetRewardCount(6) > 1 ? GetRewardCount(6).ToString() : string.Empty;
        }
    }

    public float M_BgAlpha_Seven
    {
        get
        {
            return M_hasSeven ? 1 : 0.3f;
        }
    }

    public bool M_hasEight
    {
        get
        {
            // Eighth and last slot; items at index 8 or later have no property.
            return GetItemCount() > 7;
        }
    }


    public string M_itemCode_Eight
    {
        get
        {
            return M_hasEight ? GetItemCode(7).ToString() : string.Empty;
        }
    }

    public string M_itemCount_Eight
    {
        get
        {
            return M_hasEight && GetRewardCount(7) > 1 ? GetRewardCount(7).ToString() : string.Empty;
        }
    }

    public float M_BgAlpha_Eight
    {
        get
        {
            return M_hasEight ? 1 : 0.3f;
        }
    }


}

/// <summary>
/// Every bonus row of every season; LadderBonusSeasonData selects one season's rows from it.
/// </summary>
public class LadderCSVBonus : CollectionSingleton<LadderCSVBonus, LadderCSVBonusNode, int>
{

    #region implemented abstract members of CollectionSingleton
    protected override int indexerFieldID { get { return 1; } }

    #endregion
}

public class LadderBonusSeasonData : CollectionSingleton<LadderBonusSeasonData, LadderCSVBonusNode, int>
{
    #region implemented abstract members of CollectionSingleton

    protected override int indexerFieldID { get { return 1; } }

    #endregion

    /// <summary>
    /// Rows whose season_id equals seasonID are stored in the order LadderCSVBonus.keys lists them,
    /// under new keys 1, 2, 3 and so on; matching rows keyed 5, 9 and 12 become 1, 2 and 3.
    /// Clearing first drops the previous season's rows, and an unmatched season leaves this
    /// collection empty.
    /// </summary>
    public void SetSeasonInfo( byte seasonID)
    {
        _informations.Clear();
        int index = 1;

        List<int> keys = LadderCSVBonus.instance.keys;
        foreach (int key in keys)
        {
            var ladderInfo = LadderCSVBonus.instance[key];
            if (seasonID == ladderInfo.season_id)
            {
                _informations[index] = ladderInfo;
                index++;
            }
        }

    }
}
