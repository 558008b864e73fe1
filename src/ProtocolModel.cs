/// <summary>
/// Declares a protocol record type and a singleton collection of such records keyed by int.
/// </summary>
public class ProtocolInfo
{
    public int m_ID;
    public int m_MessageID;
}

public class ProtocolModel : CollectionSingleton<ProtocolModel, ProtocolInfo, int>
{
    protected override int indexerFieldID{get{return 2;}}
}
