/*
 * Keeps the wedding blessing ranking as a collection of cells keyed by nickname, which server
 * replies clear and then refill row by row.
 */
using UnityEngine;

public class RankData
{
    private RankDataCollection m_WeddingRankDataCollection = new RankDataCollection();
    /// <summary>
    /// Only RANKKIND.WEDDING maps to a collection; any other kind returns null, so callers must
    /// check.
    /// </summary>
    public RankDataCollection this[RANKKIND rankKind]
    {
        get
        {
            if (rankKind == RANKKIND.WEDDING) return m_WeddingRankDataCollection;
            return null;
        }
    }
    public RankDataCollection M_WeddingRankDataCollection { get { return m_WeddingRankDataCollection; } }

    public void ClearWeddingRank()
    {
        m_WeddingRankDataCollection.Clear();
    }

    /// <summary>
    /// Reuses a cell already stored under either partner's name, so one couple updates one row;
    /// otherwise a new cell is stored under nickName. All fields are then overwritten.
    /// </summary>
    public void AddWeddingRankInfo(string nickName,string coupleName,int blessing,string weddingTime,int index)
    {
        RankDataCell dataCell;
        if (m_WeddingRankDataCollection.ContainsKey(nickName)) dataCell = m_WeddingRankDataCollection[nickName];
        else if (m_WeddingRankDataCollection.ContainsKey(coupleName)) dataCell = m_WeddingRankDataCollection[coupleName];
        else
        {
            dataCell = new RankDataCell();
            m_WeddingRankDataCollection.AddInformation(nickName, dataCell);
        }

        dataCell.m_Index = index;
        dataCell.m_NickName = nickName;
        dataCell.m_NickNameCouple = coupleName;
        dataCell.m_Blessing = blessing;
        dataCell.m_WeddingTime = weddingTime;
    }
}
