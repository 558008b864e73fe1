/*
 * Keeps a collection singleton of RedInfoData entries keyed by int, and reads a single string
 * payload out of a broadcast Message for callers such as RedpackMessage.
 */
using LitJson;
using LanlaLix;

public class RedpacketManager : CollectionSingleton<RedpacketManager, RedpacketManager.RedInfoData, int>
{
    private RedpacketManager.RedInfoData data = new RedpacketManager.RedInfoData();

    public class RedInfoData {}

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    public string MSG_REDPACKET_BROADCAST_ACK(Message msg)
    {
        msg.Clear();
        // Starts empty and is passed by ref so Pop can fill it; the method returns whatever Pop
        // leaves there.
        string text = string.Empty;
        msg.Pop(ref text);
        return text;
    }
}
