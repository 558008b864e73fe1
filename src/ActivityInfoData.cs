/*
 * Activity collection whose display order lives in intKeys, separate from the ID dictionary.
 * AddInfo ignores duplicate IDs and leaves the order alone, so Sort must run to rebuild it.
 */
using System.Collections.Generic;
public class ActivityInfoData : DataCollection<ActivityInformation, int>
{
    private int m_SelectIndex;
    private List<int> intKeys = new List<int>();

    public override int selectIndex
    {
        get
        {
            return m_SelectIndex;
        }
        set
        {
            m_SelectIndex = value;
        }
    }

    public override List<int> keys
    {
        get
        {
            return intKeys;
        }
    }

    public override void Clear()
    {
        base.Clear();
        intKeys.Clear();
        m_SelectIndex = 0;
    }

    public void AddInfo(int actID, ActivityInformation info)
    {
        if (!_informations.ContainsKey(actID))
        {
            _informations.Add(actID, info);
        }
    }

    /// <summary>
    /// 列表排序
    /// </summary>
    public void Sort()
    {
        intKeys.Clear();
        intKeys = new List<int>(_informations.Keys);
        intKeys.Sort(delegate(int s1, int s2)
        {
            // The order is descending, and claimable activities get 1000 added. Since weight is a
            // byte of at most 255, they always sort before the rest, e.g. a claimable weight 5
            // (1005) comes before an unclaimable weight 200 (200).
            int b = _informations[s2].weight + (_informations[s2].pleaseReceive ? 1000 : 0);
            int a = _informations[s1].weight + (_informations[s1].pleaseReceive ? 1000 : 0);
            return b.CompareTo(a);
        });
    }
}
