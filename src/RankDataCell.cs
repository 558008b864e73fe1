/*
 * Holds one wedding ranking row and derives its icon and rank label.
 */
using UnityEngine;
using System;

public class RankDataCell
{
    public string m_NickName = string.Empty;
    public string m_NickNameCouple = string.Empty;
    public int m_Blessing = 0;
    public int m_Index = 0;
    public string m_WeddingTime = string.Empty;
    /// <summary>
    /// Rows 0 to 2 get a medal icon; m_Index 1 gives G_icon_no2.
    /// </summary>
    public string Icon { get { return m_Index < 3 ? "G_icon_no" + (m_Index + 1) : "G_dengjidi"; } }
    /// <summary>
    /// Empty for the top three, which show an icon; m_Index 3 shows 4.
    /// </summary>
    public string Index { get { return m_Index >= 3 ? (m_Index + 1).ToString() : string.Empty; } }

}

public class RankDataCollection : DataCollection<RankDataCell, string> { }
