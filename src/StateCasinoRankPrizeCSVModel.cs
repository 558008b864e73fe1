/// <summary>
/// Casino turntable rank prizes (Casino_zhuanpan_rank), keyed by rank.
/// </summary>
public class StateCasinoRankPrizeCSVModel : CollectionSingleton<StateCasinoRankPrizeCSVModel, StateCasinoRankPrizeCSVModel.RankPrize, int>
{
    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Row of the table. Public fields are the table's columns, in order.
    /// </summary>
    public class RankPrize
    {
        public int rank;
        public int itemCode;
        public int number;
    }
}
