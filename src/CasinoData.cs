using System.Collections.Generic;

/// <summary>
/// Lucky-wheel store. turnInfoList[0] is the wheel before the spin(s) (table, spins counted
/// towards the next table); each later entry is one spin's result: the table it was rolled on,
/// the grid, the prize, and the table and count after it. The dialogs drop entry 0 (one spin) or
/// all but the last (ten spins) once shown, so entry 0 is again the wheel as it stands.
/// </summary>
public class CasinoData : BaseData
{
    public enum TurnTableType
    {
        Common,
        Gold,
    }

    public class TrunTableInfo
    {
        public TurnTableType tableType;
        public TurnTableType next_tableType;
        public int spendsTimes;
        public int winnerGrid;
        public int itemCode;
        public int itemCount;
        public int daysLimit;
        public int timesLimit;
        public StateExtraItemNode extraNode = new StateExtraItemNode();
    }

    public List<TrunTableInfo> turnInfoList = new List<TrunTableInfo>();
    /// <summary>Seconds to the next free spin when the reply came in (0: a free spin is there).</summary>
    public int updateTime;
    /// <summary>Seconds to the end of the event when the reply came in.</summary>
    public int activeRemindTime;
    /// <summary>Spin tickets held; a ticket replaces the diamond cost.</summary>
    public int exchangeItemCount;
    public int cur_Diamond_num;
    /// <summary>True when the last spin request was a single one.</summary>
    public bool isTurnOneAck;
    public int rank_self_ranking;
    public string rank_self_nickName = string.Empty;
    public int rank_self_cost;
    public Dictionary<int, StateExtraItemNode> extraItemNodeDictionary = new Dictionary<int, StateExtraItemNode>();

    /// <summary>Sets the wheel as it stands: one entry, no result.</summary>
    public void SetTableState(TurnTableType tableType, int spendsTimes)
    {
        turnInfoList.Clear();
        TrunTableInfo info = new TrunTableInfo();
        info.tableType = tableType;
        info.next_tableType = tableType;
        info.spendsTimes = spendsTimes;
        turnInfoList.Add(info);
    }

    /// <summary>Appends one spin's result, rolled on the table the previous entry ends on.</summary>
    public void AddTurnResult(TrunTableInfo info)
    {
        info.tableType = turnInfoList[turnInfoList.Count - 1].next_tableType;
        turnInfoList.Add(info);
        if (info.extraNode.itemCode != 0)
        {
            StateExtraItemNode node;
            if (!extraItemNodeDictionary.TryGetValue(info.extraNode.itemCode, out node))
            {
                node = new StateExtraItemNode();
                node.itemCode = info.extraNode.itemCode;
                extraItemNodeDictionary.Add(node.itemCode, node);
            }
            node.itemCount += info.extraNode.itemCount;
        }
    }

    public void RemoveOneTableInfo()
    {
        if (turnInfoList.Count > 1)
        {
            turnInfoList.RemoveAt(0);
        }
    }

    public void RemoveTenTableInfo()
    {
        if (turnInfoList.Count > 1)
        {
            turnInfoList.RemoveRange(0, turnInfoList.Count - 1);
        }
    }

    /// <summary>Drops what the wheel screen showed; the next login reply fills it again.</summary>
    public void Clear()
    {
        turnInfoList.Clear();
        extraItemNodeDictionary.Clear();
        isTurnOneAck = false;
    }

    public void Reset()
    {
        Clear();
        updateTime = 0;
        activeRemindTime = 0;
        exchangeItemCount = 0;
        cur_Diamond_num = 0;
        rank_self_ranking = 0;
        rank_self_nickName = string.Empty;
        rank_self_cost = 0;
    }
}
