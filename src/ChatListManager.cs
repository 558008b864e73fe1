using System;
using System.Collections.Generic;

/// <summary>
/// A conversation list shown in a UIDataView: one row per channel or user, keyed by nickname
/// (channel rows by "#" and their type, the empty row by ""). Rows keep their place while one is
/// locked (open); Sort puts channels first, then the couple, then users by their latest line.
/// A row gets unread when a received line arrives while it is not the locked one.
/// </summary>
public class ChatListManager<T> : CollectionSingleton<T, ChatListNode, string>, IChatListManager where T : ChatListManager<T>, new()
{
    /// <summary>true when a row turns unread, false when it turns read.</summary>
    public Action<bool> UnreadMessageChanged;
    /// <summary>The number of unread rows, on each change.</summary>
    public Action<int> ChatListUnreadChanged;

    protected readonly List<string> orders = new List<string>();
    private int lockedIndex = -1;
    private int unreadCount;

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    public override List<string> keys
    {
        get { return orders; }
    }

    public int LockedIndex
    {
        get { return lockedIndex; }
        set
        {
            lockedIndex = value;
            if (lockedIndex >= 0 && lockedIndex < orders.Count)
            {
                SetUnread(_informations[orders[lockedIndex]], false);
            }
        }
    }

    public override int selectIndex
    {
        get { return lockedIndex; }
        set { }
    }

    public bool HasUnreadMessage
    {
        get { return unreadCount > 0; }
    }

    protected static string ChannelKey(ChatListType chatListType)
    {
        return "#" + chatListType;
    }

    /// <summary>The type of a user's row.</summary>
    protected virtual ChatListType TypeOf(string nickname)
    {
        return ChatListType.User;
    }

    public bool ContainsNickname(string nickname)
    {
        return !string.IsNullOrEmpty(nickname) && _informations.ContainsKey(nickname);
    }

    /// <summary>Adds the user's row if it is missing, without a line.</summary>
    public void Update(string nickname)
    {
        if (!ContainsNickname(nickname))
        {
            AddRow(nickname, new ChatListNode { nickname = nickname, chatListType = TypeOf(nickname) });
        }
    }

    /// <summary>Puts the node's latest line on the user's row, adding the row if needed.</summary>
    public void Update(ChatListNode chatListNode)
    {
        Update(chatListNode.nickname);
        UpdateRow(chatListNode.nickname, chatListNode.lateChatID);
    }

    protected void UpdateRow(string key, int chatID)
    {
        ChatListNode node = _informations[key];
        node.lateChatID = chatID;

        ChatInfo chatInfo = Singleton<ChatInfoManager>.instance[chatID];
        bool locked = lockedIndex >= 0 && lockedIndex < orders.Count && orders[lockedIndex] == key;
        if (chatInfo != null && chatInfo.chatDirection == ChatDirection.Receive && !locked)
        {
            SetUnread(node, true);
        }
    }

    protected void AddRow(string key, ChatListNode node)
    {
        AddInformation(key, node);
        // New rows go after the others, before the empty row, so locked positions stay.
        int at = orders.Count > 0 && orders[orders.Count - 1] == string.Empty ? orders.Count - 1 : orders.Count;
        orders.Insert(at, key);
        RefreshEmpty();
    }

    protected void RemoveRow(string key)
    {
        if (!_informations.ContainsKey(key)) return;

        SetUnread(_informations[key], false);
        Remove(key);
        orders.Remove(key);
        RefreshEmpty();
    }

    /// <summary>The empty row stands in the list only while it holds no user.</summary>
    private void RefreshEmpty()
    {
        bool hasUser = orders.Exists(x => { var node = _informations[x]; return node.chatListType == ChatListType.User || node.chatListType == ChatListType.Couple; });
        bool hasEmpty = _informations.ContainsKey(string.Empty);
        if (hasUser && hasEmpty)
        {
            Remove(string.Empty);
            orders.Remove(string.Empty);
        }
        else if (!hasUser && !hasEmpty)
        {
            AddInformation(string.Empty, new ChatListNode { chatListType = ChatListType.None });
            orders.Add(string.Empty);
        }
    }

    private void SetUnread(ChatListNode node, bool unread)
    {
        if (node.unread == unread) return;

        node.unread = unread;
        unreadCount += unread ? 1 : -1;
        if (UnreadMessageChanged != null)
        {
            UnreadMessageChanged(unread);
        }
        if (ChatListUnreadChanged != null)
        {
            ChatListUnreadChanged(unreadCount);
        }
    }

    private static int Rank(ChatListType chatListType)
    {
        switch (chatListType)
        {
            case ChatListType.Speaker: return 0;
            case ChatListType.Room: return 1;
            case ChatListType.Family: return 2;
            case ChatListType.Couple: return 3;
            case ChatListType.User: return 4;
        }
        return 5;
    }

    /// <summary>Orders the rows; a locked list keeps its order.</summary>
    public void Sort()
    {
        if (lockedIndex != -1) return;

        orders.Sort((x, y) =>
        {
            ChatListNode nodeX = _informations[x];
            ChatListNode nodeY = _informations[y];
            int result = Rank(nodeX.chatListType).CompareTo(Rank(nodeY.chatListType));
            return result == 0 ? -nodeX.lateChatID.CompareTo(nodeY.lateChatID) : result;
        });
    }

    /// <summary>
    /// Drops the oldest user rows past chat_top_limit (never the couple or the locked row) and
    /// returns their nicknames, or null when none went.
    /// </summary>
    public List<string> CleanUp()
    {
        string locked = lockedIndex >= 0 && lockedIndex < orders.Count ? orders[lockedIndex] : null;
        var users = orders.FindAll(x => _informations[x].chatListType == ChatListType.User && x != locked);
        if (users.Count <= ChatManager.chat_top_limit) return null;

        users.Sort((x, y) => -_informations[x].lateChatID.CompareTo(_informations[y].lateChatID));
        var removed = users.GetRange(ChatManager.chat_top_limit, users.Count - ChatManager.chat_top_limit);
        foreach (var nickname in removed)
        {
            RemoveRow(nickname);
        }
        lockedIndex = locked != null ? orders.IndexOf(locked) : lockedIndex;
        return removed;
    }

    public override void Clear()
    {
        base.Clear();
        orders.Clear();
        lockedIndex = -1;
        unreadCount = 0;
    }
}
