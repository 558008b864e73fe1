/// <summary>
/// The flower tab's conversations, one row per user flowers went to or came from.
/// </summary>
public class SendFlowerListManager : ChatListManager<SendFlowerListManager>
{
}
