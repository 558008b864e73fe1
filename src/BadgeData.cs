/*
 * BadgeDetail keeps one player's worn badge ids sorted by head position and resorts after each
 * change; BadgeData is an empty data holder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
  徽章装扮
 */



public class BadgeDetail
{
    private string m_UserName = string.Empty;
    private List<int> m_BadgesEquiped = new List<int>();


    public BadgeDetail(BadgeDetail badgeDetail)
    {
        m_BadgesEquiped = null;
        m_BadgesEquiped = new List<int>();
        // Copies the ids into a new list, so sorting the copy leaves the source untouched.
        for (int i = 0; i < badgeDetail.m_BadgesEquiped.Count; i++)
        {
            m_BadgesEquiped.Add(badgeDetail.m_BadgesEquiped[i]);
        }
        SortByPosition();
    }

    public BadgeDetail()
    {
    }

    void SortByPosition()
    {
        // List.Sort is not stable, so badges sharing a head position may come back in any order,
        // and every id must be a loaded row.
        m_BadgesEquiped.Sort(delegate(int item1, int item2)
        {
            int item1Pos = Singleton<BadgeCSVData>.instance[item1].headShowPos;
            int item2Pos = Singleton<BadgeCSVData>.instance[item2].headShowPos;
            if (item1Pos > item2Pos)
            {
                return 1;
            }
            if (item1Pos < item2Pos)
            {
                return -1;
            }
            return 0;
        });
    }

    public List<int> GetBadgesEquiped()
    {
        return m_BadgesEquiped;
    }

    public void Add(int value)
    {
        m_BadgesEquiped.Add(value);
        SortByPosition();
    }

    public int GetEquipCount()
    {
        return m_BadgesEquiped.Count;
    }

    public void ResetBadgesEquiped(List<int> value)
    {
        if (value != null)
        {
            // Keeps the caller's list itself, which the sort then reorders; null is ignored and
            // the old list stays.
            m_BadgesEquiped = value;
            SortByPosition();
        }
    }
}
//装饰数据
public class BadgeData :BaseData {

    public BadgeData() {
       
    }

    public void Reset() {
       
    }

}
