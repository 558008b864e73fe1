/// <summary>
/// Baby copy entry purchases (BabyCopyBuy), keyed by the purchase number.
/// </summary>
public class CopyBuyCsvManager : CollectionSingleton<CopyBuyCsvManager, CopyBuyCsvManager.CopyBuyInfo, int>
{
    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Row of the table. Public fields are the table's columns, in order.
    /// </summary>
    public class CopyBuyInfo
    {
        public int buyTimes;
        public int cost;
    }
}
