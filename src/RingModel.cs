/// <summary>
/// Collection of RingInfo rows whose highest level is the row count minus one.
/// </summary>
public class RingModel : CollectionSingleton<RingModel, RingInfo, int>
{

    protected override int indexerFieldID
    {
        get { return 1; }
    }
  
    public int GetMaxLevel()
    {
        return (Singleton<RingModel>.instance.count - 1);
    }
}
