/// <summary>
/// 等级魅力对应表  --》 每次都是通过该表的方式来进行查找获取魅力值
/// </summary>
public class CharmTableData : CollectionSingleton<CharmTableData, CharmInfomation, byte>
{
    #region 键值

    /// <summary>
    /// Read by the CollectionSingleton base; GetCharm expects its entries to be keyed by charm
    /// level.
    /// </summary>
    protected override int indexerFieldID
    {
        get { return 1; }
    }

    #endregion

    /// <summary>
    /// 获取魅力
    /// </summary>
    public int GetCharm(byte charmLv)
    {
        // A level missing from the table gives 0 rather than an exception.
        if (_informations.ContainsKey(charmLv))
        {
            return _informations[charmLv].m_Charm;
        }
        return 0;
    }

    public int M_MaxCharmLv 
    {
        get
        {
            GlobalManager.GlobalData GV = Singleton<GlobalManager>.instance["present_charm_lvup"];
            // Falls back to 80 when the global value is missing; a non-numeric value makes
            // int.Parse throw.
            return GV == null ? 80 : int.Parse(GV.value);
        }
    }
}
