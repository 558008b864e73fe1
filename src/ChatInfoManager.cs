using System;
using System.Collections.Generic;

/// <summary>
/// Every chat line of the session under an id given on enqueue (from 1, so 0 means none), kept in
/// arrival order.
/// </summary>
public class ChatInfoManager : Singleton<ChatInfoManager>
{
    public Action<ChatInfo> DataEnqueued;

    private readonly SortedDictionary<int, ChatInfo> _informations = new SortedDictionary<int, ChatInfo>();
    private int lastID;

    public ChatInfo this[int id]
    {
        get { return _informations.ContainsKey(id) ? _informations[id] : null; }
    }

    public void Enqueue(ChatInfo chatInfo)
    {
        chatInfo.id = ++lastID;
        _informations[chatInfo.id] = chatInfo;

        if (DataEnqueued != null)
        {
            DataEnqueued(chatInfo);
        }
    }

    /// <summary>
    /// The ids of one channel's lines, oldest first; byNickname keeps only the lines of that
    /// nickname (a private or flower conversation).
    /// </summary>
    public List<int> FillData(ChatInfoType chatInfoType, string nickname, bool byNickname)
    {
        var ids = new List<int>();
        foreach (var pair in _informations)
        {
            if (pair.Value.chatInfoType == chatInfoType && (!byNickname || pair.Value.nickname == nickname))
            {
                ids.Add(pair.Key);
            }
        }
        return ids;
    }

    public void Remove(int id)
    {
        _informations.Remove(id);
    }

    public void RemoveAll(ChatInfoType chatInfoType)
    {
        foreach (var id in FillData(chatInfoType, null, false))
        {
            _informations.Remove(id);
        }
    }

    public void Clear()
    {
        _informations.Clear();
    }

    /// <summary>
    /// Keeps the newest chat_top_limit lines of each channel and of each private or flower
    /// conversation.
    /// </summary>
    public void CleanUp()
    {
        var groups = new Dictionary<string, List<int>>();
        foreach (var pair in _informations)
        {
            ChatInfo chatInfo = pair.Value;
            bool conversation = chatInfo.chatInfoType == ChatInfoType.PRIVATE || chatInfo.chatInfoType == ChatInfoType.FLOWER;
            string group = chatInfo.chatInfoType + (conversation ? "/" + chatInfo.nickname : string.Empty);
            if (!groups.ContainsKey(group))
            {
                groups[group] = new List<int>();
            }
            groups[group].Add(pair.Key);
        }
        foreach (var ids in groups.Values)
        {
            for (int i = 0; i < ids.Count - ChatManager.chat_top_limit; ++i)
            {
                _informations.Remove(ids[i]);
            }
        }
    }
}
