/// <summary>
/// The chat tab's conversations: the channel rows set up by Initialize, the couple and the users
/// of private chat.
/// </summary>
public class ChatUserListManager : ChatListManager<ChatUserListManager>
{
    public string CoupleName { get; private set; }

    public ChatUserListManager()
    {
        CoupleName = string.Empty;
    }

    private static ChatListType TypeOf(ChatInfoType chatInfoType)
    {
        switch (chatInfoType)
        {
            case ChatInfoType.SPEAKER: return ChatListType.Speaker;
            case ChatInfoType.ROOM: return ChatListType.Room;
            case ChatInfoType.FAMILY: return ChatListType.Family;
        }
        return ChatListType.None;
    }

    protected override ChatListType TypeOf(string nickname)
    {
        return !string.IsNullOrEmpty(CoupleName) && nickname == CoupleName ? ChatListType.Couple : ChatListType.User;
    }

    /// <summary>Adds the channel's row once.</summary>
    public void Initialize(ChatInfoType chatInfoType)
    {
        ChatListType chatListType = TypeOf(chatInfoType);
        string key = ChannelKey(chatListType);
        if (chatListType != ChatListType.None && !ContainsKey(key))
        {
            AddRow(key, new ChatListNode { chatListType = chatListType });
        }
    }

    public void Remove(ChatInfoType chatInfoType)
    {
        RemoveRow(ChannelKey(TypeOf(chatInfoType)));
    }

    /// <summary>Puts a channel line on its row, when the channel has one.</summary>
    public void Update(ChatInfoType chatInfoType, int chatID)
    {
        string key = ChannelKey(TypeOf(chatInfoType));
        if (ContainsKey(key))
        {
            UpdateRow(key, chatID);
        }
    }

    /// <summary>Marks the couple's row (an empty name: no couple).</summary>
    public void SetCouple(string nickname)
    {
        CoupleName = nickname ?? string.Empty;
        foreach (var key in keys)
        {
            ChatListNode node = this[key];
            if (node.chatListType == ChatListType.User || node.chatListType == ChatListType.Couple)
            {
                node.chatListType = TypeOf(key);
            }
        }
    }
}
