/// <summary>
/// One row of a conversation list: a channel (Speaker, Room, Family), the couple or a user, with
/// the id of its latest line. The empty row (type None) stands for "no conversation yet".
/// </summary>
public class ChatListNode
{
    public string nickname = string.Empty;
    public int lateChatID;
    public ChatListType chatListType = ChatListType.User;
    public bool unread;

    public bool IsEmpty
    {
        get { return chatListType == ChatListType.None; }
    }

    public float unreadAlpha
    {
        get { return unread ? 1 : 0; }
    }

    /// <summary>
    /// The latest line as HTML, or empty.
    /// </summary>
    public string chatInfoText
    {
        get
        {
            ChatInfo chatInfo = Singleton<ChatInfoManager>.instance[lateChatID];
            return chatInfo != null ? chatInfo.chatInfoText : string.Empty;
        }
    }
}
