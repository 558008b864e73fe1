/// <summary>
/// Collection singleton of GuideCsv records, with indexerFieldID fixed at 0.
/// </summary>
public class GuideCsvManager : CollectionSingleton<GuideCsvManager, GuideCsv, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 0;
        }
    }
}
