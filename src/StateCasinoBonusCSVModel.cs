using System.Collections.Generic;

/// <summary>
/// Row of the casino turntable table. Public fields are the table's columns, in order.
/// </summary>
public class StateCasinoBonusCSV
{
    public int id;
    public int myItemCode;
    public int number;
    public int productID = -1;          // -1: not a shop product
    public int productDaysLimit = -1;   // -1: no time limit
    public int rank;
}

/// <summary>
/// Casino turntable grids (Casino_zhuanpan_bonus), keyed by id: the common table's grids first,
/// then the gold table's, the same number of each.
/// </summary>
public class StateCasinoBonusCSVModel : CollectionSingleton<StateCasinoBonusCSVModel, StateCasinoBonusCSV, int>
{
    /// <summary>
    /// The grid indexes whose item differs between the common and the gold table.
    /// </summary>
    public List<int> itemDiffrentBetween = new List<int>();

    protected override int indexerFieldID { get { return 1; } }

    protected override void AllInformationHanlder()
    {
        int grids = count / 2;
        for (int i = 0; i < grids; i++)
        {
            if (GetDataValueAt(i).myItemCode != GetDataValueAt(i + grids).myItemCode) itemDiffrentBetween.Add(i);
        }
    }

    /// <summary>
    /// The rank of a grid of the common or the gold table.
    /// </summary>
    public int getRankFromRollIndex(int grid, CasinoData.TurnTableType tableType)
    {
        StateCasinoBonusCSV info = GetDataValueAt(tableType == CasinoData.TurnTableType.Gold ? grid + count / 2 : grid);
        return info == null ? 0 : info.rank;
    }
}
