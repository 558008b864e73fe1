/// <summary>
/// Hands a received Message to the RedpacketManager singleton, which reads one string from it.
/// </summary>
public class RedpackMessage
{
    private void REDPACKET_BROADCAST_ACK(Message msg)
    {
        string redData = Singleton<RedpacketManager>.instance.MSG_REDPACKET_BROADCAST_ACK(msg);
    }
}
