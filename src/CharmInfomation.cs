/// <summary>
/// 魅力等级表的一行
/// </summary>
public class CharmInfomation
{
    public byte m_CharmLv;
    /// <summary>
    /// The charm value that CharmTableData.GetCharm returns for this row's level.
    /// </summary>
    public int m_Charm;
    public string m_Data;
    public string m_Data2;
    public byte m_StarNum;
    public int m_Score;
}
