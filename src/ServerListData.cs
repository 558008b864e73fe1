/// <summary>
/// Holds no state of its own; the constructor and Reset do nothing.
/// </summary>
public class ServerListData : BaseData
{
    public ServerListData()
    {
        return;
    }

    public void Reset()
    {
        return;
    }
}
