/// <summary>
/// Items that the capsule machine holds (Lottery), keyed by row number.
/// </summary>
public class NiuDanContainsTable : CollectionSingleton<NiuDanContainsTable, NiuDanContainsTable.NiuDanContains, int>
{
    protected override int indexerFieldID { get { return 0; } }

    /// <summary>
    /// Row of the table. Public fields are the table's columns, in order.
    /// </summary>
    public class NiuDanContains
    {
        public int itemCode;
        public int number;
    }
}
