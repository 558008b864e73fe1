/*
 * Row of the activity task table plus the runtime state of one task: progress text, claim state
 * and up to four parsed rewards. Table fields arrive first. InsertRewardID then turns the
 * rewardN/countN pairs into item codes and display counts, which GetRewardCount and GetRewardInfo
 * hand to the cell. SetProgress and SetActTaskState are fed from server data.
 */
using System;
using UnityEngine;

public class ActivityTaskInformation
{
    public int ID;
    public string content;
    public byte limitedtype;
    public byte limitedprep;
    public byte getlimitedtype;
    public byte getlimitedprep;
    public byte timeType;
    public string period;
    public string trigTypeS;
    public string trigValue;
    public string param1;
    public string value1;
    public string param2;
    public string value2;
    public string param3;
    public string value3;
    public string param4;
    public string value4;
    public string reward1;
    public int count1;
    public string reward2;
    public int count2;
    public string reward3;
    public int count3;
    public string reward4;
    public int count4;

    private int m_Progress;
    private ActivityTaskState m_State = ActivityTaskState.DontReceived;
    private string m_FormatContent;

    /// <summary>
    /// Slot N holds the parsed item code for rewardN; 0 means empty or not yet parsed.
    /// </summary>
    private int[] m_ItemCodes = new int[4];
    /// <summary>
    /// Display count text for each slot; it may be empty.
    /// </summary>
    private string[] m_ItemCodeCounts = new string[4];

    public void SetProgress(int value)
    {
        m_Progress = value;
        // content is a format string: with content "Win {0} games" and value 3 the text becomes
        // "Win 3 games".
        m_FormatContent = string.Format(content, value);
    }

    public string M_FormatContent
    {
        get
        {
            // Before any SetProgress, the text is formatted with 0.
            if (string.IsNullOrEmpty(m_FormatContent))
            {
                m_FormatContent = string.Format(content, 0);
            }
            return m_FormatContent;
        }
    }

    public void SetActTaskState(ActivityTaskState state)
    {
        m_State = state;
    }

    /// <summary>
    /// 是否可领取奖励
    /// </summary>
    public bool M_CanReceive
    {
        get
        {
            // Only Unreceived is claimable; DontReceived, the default, is neither claimable nor
            // done.
            return m_State == ActivityTaskState.Unreceived;
        }
    }

    /// <summary>
    /// 是否已经领取奖励
    /// </summary>
    public bool M_DoneReceive
    {
        get
        {
            return m_State == ActivityTaskState.Received;
        }
    }

    public void InsertRewardID()
    {
        for (int i = 0; i < 4; i++)
        {
            string reward = string.Empty;
            int count = 0;
            switch (i)
            {
                case 0:
                    reward = reward1;
                    count = count1;
                    break;
                case 1:
                    reward = reward2;
                    count = count2;
                    break;
                case 2:
                    reward = reward3;
                    count = count3;
                    break;
                case 3:
                    reward = reward4;
                    count = count4;
                    break;
            }
            // Slots whose reward string is empty stay 0. A slot that is already parsed is not
            // parsed again, so repeated calls do no extra work.
            if (!string.IsNullOrEmpty(reward) && m_ItemCodes[i] == 0)
            {
                ParseReward(reward, count, out m_ItemCodes[i], out m_ItemCodeCounts[i]);
            }
        }
    }

    public int GetRewardCount()
    {
        // Counts the non-zero slots wherever they sit among the four.
        int count = 0;
        for (int i = 0; i < m_ItemCodes.Length; i++)
        {
            if (m_ItemCodes[i] != 0)
            {
                count++;
            }
        }
        return count;
    }

    public void GetRewardInfo(int index, out int itemCode, out string strCount, out byte quaily, out int starFashion)
    {
        itemCode = m_ItemCodes[index];
        strCount = m_ItemCodeCounts[index];
        // Quality and star come from the item table entry for the code.
        var item = Singleton<ItemInformationManager>.instance[itemCode];
        quaily = item.quality;
        starFashion = item.star;
    }

    public void AddLabaCount()
    {
        // Only the first three slots are checked; matching items add their countN to the bag's
        // item times.
        if (ItemHelper.IsDALABA(m_ItemCodes[0]))
        {
            DataShortcut.M_BagData.AddItemTimes(m_ItemCodes[0], count1);
        }
        if (ItemHelper.IsDALABA(m_ItemCodes[1]))
        {
            DataShortcut.M_BagData.AddItemTimes(m_ItemCodes[1], count2);
        }
        if (ItemHelper.IsDALABA(m_ItemCodes[2]))
        {
            DataShortcut.M_BagData.AddItemTimes(m_ItemCodes[2], count3);
        }
    }

    public int GetRewardItemCode(int index)
    {
        return m_ItemCodes[index];
    }

    /// <summary>
    /// 是否有奖励物品
    /// </summary>
    public bool HasRewardItem(int index)
    {
        // Any index at or beyond 4 gives false.
        return (index < m_ItemCodes.Length) && (m_ItemCodes[index] != 0);
    }

    private void ParseReward(string reward, int count, out int rewardID, out string rewardCount)
    {
        string[] rewardArray = reward.Split(';');
        // A single code is used as it is; "A;B" holds two codes, one per gender.
        if (rewardArray.Length == 1)
        {
            rewardID = int.Parse(reward);
        }
        else
        {
            int codeA = int.Parse(rewardArray[0]), codeB = int.Parse(rewardArray[1]);
            // codeA's item (codeA % 100000000) maps to 1 when its smallType is below 100, else 0.
            // codeA is kept when that matches the player's gender value, otherwise codeB is used.
            byte codeASex = (byte)(Singleton<ItemInformationManager>.instance[codeA % 100000000].smallType < 100 ? 1 : 0);
            rewardID = codeASex == (byte)DataShortcut.GetMyDatail().M_Gender ? codeA : codeB;
        }

        // Codes above 100000000 name shop entries. Their count text comes from the shop limits,
        // and the code is then reduced to the item code, e.g. 100012345 gives 12345.
        if (rewardID > 100000000)
        {
            ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[rewardID];
            if (shopInfo.timesLimit != -1)
            {
                // A times limit of 1 shows no text.
                rewardCount = shopInfo.timesLimit > 1 ? shopInfo.timesLimit.ToString() : string.Empty;
            }
            else if (shopInfo.dayLimit != -1)
            {
                rewardCount = shopInfo.dayLimit + UserMgr.getInstance.languageReader[LanguageKey.ACTIVITY_TASK_INFO_REWRD_TIP1];
            }
            else
            {
                rewardCount = UserMgr.getInstance.languageReader[LanguageKey.ACTIVITY_TASK_INFO_REWRD_TIP2];
            }
            rewardID = rewardID % 100000000;
        }
        else
        {
            // Plain items show their count only when it is above 1. The int.Parse calls above
            // throw on non-numeric reward text.
            rewardCount = count > 1 ? count.ToString() : string.Empty;
        }
    }
}
