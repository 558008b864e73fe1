/*
 * Shared store for the seven-day gift panel: a SevenDayGiftInfo collection keyed by day, the day
 * last sent to the server and the reward type to show. Entries 0 to 6 are the daily gifts and
 * entry 7 is the all-sign reward. Most getters and setters forward to the entry at a day index.
 */
using UnityEngine;
using VeComponent;

public class SevenDayGiftData : BaseData
{
    private RewardType m_RewardType;
    private SevenDayGiftCollection dataCollection;
    private int m_DayIndexSent;

    public SevenDayGiftData()
    {
        this.dataCollection = new SevenDayGiftCollection();
        // A value of -1 marks that no day has been sent yet.
        this.m_DayIndexSent = -1;
        return;
    }

    public void AcceptDataChanges()
    {
        this.dataCollection.AcceptChanges();
        return;
    }

    public void AddDayInfo(int dayIndex, SevenDayGiftInfo dayInfo)
    {
        dayInfo.SetDayIndex(dayIndex);
        this.dataCollection.AddInformation(dayIndex, dayInfo);
        return;
    }

    public void ClearListData()
    {
        this.dataCollection.Clear();
        return;
    }

    public SevenDayGiftCollection GetGiftListDataCollection()
    {
        return this.dataCollection;
    }

    public SevenDayGiftState GetGiftState(int dayIndex)
    {
        return this.dataCollection.GetDataValueAt(dayIndex).GetGiftState();
    }

    public int GetGiftItemCode(int dayIndex, int giftIndex)
    {
        return this.dataCollection.GetDataValueAt(dayIndex).GetGiftItemCode(giftIndex);
    }

    public string GetGiftDesc(int dayIndex, int giftIndex)
    {
        return this.dataCollection.GetDataValueAt(dayIndex).GetGiftDesc(giftIndex);
    }

    public int GetResignCost(int dayIndex)
    {
        return this.dataCollection.GetDataValueAt(dayIndex).GetResignCost();
    }

    public bool IsAllSigned()
    {
        // An empty collection counts as all signed; otherwise only the Signed state of entry 7
        // decides.
        return this.dataCollection.count == 0 || this.dataCollection.GetDataValueAt(7).GetGiftState() == SevenDayGiftState.Signed;
    }

    public bool IsSignedToday()
    {
        // Entry 7 is included in this loop, so while it is NotSigned the result is false even if
        // every daily entry is Signed. Example: all days Signed and entry 7 NoSign gives true.
        for (int index = 0; index < this.dataCollection.count; index++)
        {
            if (this.dataCollection.GetDataValueAt(index).GetGiftState() == SevenDayGiftState.NotSigned || this.dataCollection.GetDataValueAt(index).GetGiftState() == SevenDayGiftState.Resign)
            {
                return false;
            }
        }
        return true;
    }

    public void Reset()
    {
        return;
    }

    public void SetDaySent(int dayIndex)
    {
        this.m_DayIndexSent = dayIndex;
        return;
    }

    public void SetGiftState(int dayIndex, int state)
    {
        // The raw int is cast to SevenDayGiftState, so the acknowledgements' value 1 means Signed.
        this.dataCollection.GetDataValueAt(dayIndex).SetGiftState(state);
        return;
    }

    public void SetPanelRewardType(RewardType rewardType)
    {
        this.m_RewardType = rewardType;
        return;
    }

    public int M_DaySent
    {
        get
        {
            return this.m_DayIndexSent;
        }
    }

    public RewardType M_PanelRewardType
    {
        get
        {
            return this.m_RewardType;
        }
    }

    /// <summary>
    /// The parsed server integers are cast straight to these values, so the numbers must stay as
    /// they are.
    /// </summary>
    public enum SevenDayGiftState
    {
        Resign = 2,
        Signed = 1,
        NoSign = 3,
        NotSigned = 0
    }

    public enum RewardType
    {
        Today = 0,
        AllSign = 2,
        Tomorrow = 1
    }
}
