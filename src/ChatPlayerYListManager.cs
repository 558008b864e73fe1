/*
 * Keeps chat player lists keyed by nickname, with a nickname list that is sorted lazily when it is
 * read. Update stores a node and flags the list as changed. Reading keys then sorts it, highest
 * state first, then highest svip first. The playmate variant trims entries past the chat top limit
 * after that ordering.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChatPlayerListManager<T> : CollectionSingleton<T, ChatPlayerNode, string> where T : new()
{
    /// <summary>
    /// Holds each nickname once; it is in display order after keys has been read.
    /// </summary>
    public List<string> nicknames = new List<string>();
    protected bool hasChange = false;

    public override List<string> keys
    {
        get
        {
            if (hasChange)
            {
                // Example: states 2 and 1 put the state-2 player first. Equal states fall back to
                // svip, so svip 3 comes before svip 1.
                nicknames.Sort((x, y) =>
                {
                    ChatPlayerNode chatPlayerNodeX = _informations[x];
                    ChatPlayerNode chatPlayerNodeY = _informations[y];
                    int result = -chatPlayerNodeX.state.CompareTo(chatPlayerNodeY.state);
                    return result == 0 ? -chatPlayerNodeX.svip.CompareTo(chatPlayerNodeY.svip) : result;
                });

                hasChange = false;
            }
            return nicknames;
        }
    }

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    public override void Clear()
    {
        base.Clear();
        nicknames.Clear();
    }

    public void Update(ChatPlayerNode chatPlayerNode)
    {
        string nickname = chatPlayerNode.nickname;
        // Replaces any earlier node for the same nickname; the name list grows only when the name
        // is new.
        AddInformation(nickname, chatPlayerNode);
        hasChange = true;
        if (!nicknames.Contains(nickname))
        {
            nicknames.Add(nickname);
        }
    }
}

public class ChatFriendListManager : ChatPlayerListManager<ChatFriendListManager> { }

public class ChatPlaymateListManager : ChatPlayerListManager<ChatPlaymateListManager>
{
    public void CleanUp()
    {
        // Reading keys sorts first, so the entries dropped are the lowest ranked. With a limit of
        // 50 and 53 names, indices 50 to 52 are removed from both the dictionary and the list.
        if (keys.Count > ChatManager.chat_top_limit)
        {
            for (int i = ChatManager.chat_top_limit; i != keys.Count; ++i)
            {
                _informations.Remove(keys[i]);
            }

            nicknames.RemoveRange(ChatManager.chat_top_limit, keys.Count - ChatManager.chat_top_limit);
            hasChange = true;
        }
    }
}

public class ChatPlayerNode
{
    public string nickname = string.Empty;
    public byte sex;
    public ushort level;
    public byte vip;
    public byte svip;
    public string photo = string.Empty;
    public string family = string.Empty;
    /// <summary>
    /// Defaults to 1, the value read back through chatPlayerState.
    /// </summary>
    public byte state = 1;

    public Gender gender
    {
        get { return (Gender)sex; }
    }

    public string vipString
    {
        get { return "vipnew" + vip; }
    }

    public string svipString
    {
        get { return "vip" + svip; }
    }

    public ChatPlayerState chatPlayerState
    {
        get
        {
            return (ChatPlayerState)state;
        }
    }

    public bool online
    {
        get { return chatPlayerState == ChatPlayerState.Online; }
    }

    public bool offline
    {
        get { return chatPlayerState == ChatPlayerState.Offline; }
    }

    public bool gold
    {
        // Looks up the VIP manager's table using svip as the index.
        get { return Singleton<VIPManager>.instance.isListBack[svip]; }
    }

    public string colorString
    {
        get { return gold ? "6e3c16" : "4c1a88"; }
    }

    public string viewNickname
    {
        get { return "[" + colorString + "]" + nickname + "[-]"; }
    }

    public string viewLevel
    {
        get { return "[" + colorString + "]Lv." + level + "[-]"; }
    }

    public Color viewColor
    {
        // Online players are drawn white; all others in 70% grey.
        get { return online ? Color.white : new Color(0.7f, 0.7f, 0.7f); }
    }

    public Color normalColor
    {
        // normalColor and goldColor take opposite alpha values from gold, so exactly one of the
        // two is visible.
        get { Color normalColor = viewColor; normalColor.a = gold ? 0 : 1; return normalColor; }
    }

    public Color goldColor
    {
        get { Color goldColor = viewColor; goldColor.a = gold ? 1 : 0; return goldColor; }
    }
}
