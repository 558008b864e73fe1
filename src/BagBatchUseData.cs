/*
 * Holds the batch-use selection: the item code, a maximum taken from the bag's remaining times and
 * capped at 1000, and a count that starts at 1.
 */
using UnityEngine;

public class BagBatchUseData : BaseData
{
    private const int MaxCount = 1000;
    private int m_CurBatchUseItem;
    private int m_MaxUseCount;
    private int m_UseCount = 1;

    public int M_CurBatchUseItem { get { return m_CurBatchUseItem; } }
    public int M_UseCount { get { return m_UseCount; } }
    public int M_MaxUseCount { get { return m_MaxUseCount; } }

    public void Reset()
    {
        m_UseCount = 1;
    }

    public void SetCurBatchUseItem(int value)
    {
        m_CurBatchUseItem = value;
        // For example, 2500 remaining times gives a maximum of 1000, and 12 gives 12. Reset does
        // not change this maximum.
        m_MaxUseCount = DataShortcut.M_BagData.GetItemTimes(m_CurBatchUseItem);
        if (m_MaxUseCount > MaxCount)
            m_MaxUseCount = MaxCount;
    }

    public void SetCurUseCount(int value)
    {
        m_UseCount = value;
    }
}
