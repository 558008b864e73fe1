/*
 * Refill rebuilds the view from ChatInfoManager whenever it is enabled or its channel changes, and
 * the DataEnqueued handler then appends each new matching line while the view stays enabled. The
 * lines list holds every line object the view created, so Refill and the trim step can destroy
 * them. Each line is copied from the template under the table and gets its click listeners, and
 * the table is told to lay out again after each change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lines of one channel or conversation, newest last, each an NGUIHTML copy of the line
/// template in the table. Only an enabled view follows new lines. A click on a line's "role"
/// child raises ChatInfoClicked with "role" (the writer was tapped), anywhere else with
/// "content".
/// </summary>
public class ChatInfoView : MonoBehaviour
{
    public event Action<ChatInfo, string> ChatInfoClicked;

    [SerializeField]
    private UITable table;
    [SerializeField]
    private GameObject lineTemplate;
    [SerializeField]
    private int maxLines = 50;
    [SerializeField]
    private ChatInfoType chatInfoType = ChatInfoType.SPEAKER;
    private string nickname;
    private readonly List<GameObject> lines = new List<GameObject>();

    public void ChangeChatState(ChatInfoType chatInfoType)
    {
        // A null nickname skips the nickname check in both Shows and FillData, so the whole
        // channel is shown.
        ChangeChatState(chatInfoType, null);
    }

    /// <summary>A nickname shows only that private or flower conversation.</summary>
    public void ChangeChatState(ChatInfoType chatInfoType, string nickname)
    {
        this.chatInfoType = chatInfoType;
        this.nickname = nickname;
        // A disabled view refills in OnEnable instead.
        if (enabled)
        {
            Refill();
        }
    }

    void OnEnable()
    {
        Singleton<ChatInfoManager>.instance.DataEnqueued += HandleChatInfoEnqueued;
        // Refilling after subscribing picks up the lines that were enqueued while the view was
        // off.
        Refill();
    }

    void OnDisable()
    {
        Singleton<ChatInfoManager>.instance.DataEnqueued -= HandleChatInfoEnqueued;
    }

    private bool Shows(ChatInfo chatInfo)
    {
        return chatInfo.chatInfoType == chatInfoType && (nickname == null || chatInfo.nickname == nickname);
    }

    private void Refill()
    {
        foreach (var line in lines)
        {
            Destroy(line);
        }
        lines.Clear();

        List<int> ids = Singleton<ChatInfoManager>.instance.FillData(chatInfoType, nickname, nickname != null);
        // With 120 ids and maxLines 50, i runs from 70 to 119, which gives the newest 50, oldest
        // first.
        for (int i = Math.Max(0, ids.Count - maxLines); i < ids.Count; ++i)
        {
            AddLine(Singleton<ChatInfoManager>.instance[ids[i]]);
        }
        Reposition();
    }

    private void HandleChatInfoEnqueued(ChatInfo chatInfo)
    {
        if (!Shows(chatInfo)) return;

        AddLine(chatInfo);
        if (lines.Count > maxLines)
        {
            // Lines are only appended, so index 0 is always the oldest.
            Destroy(lines[0]);
            lines.RemoveAt(0);
        }
        Reposition();
    }

    private void AddLine(ChatInfo chatInfo)
    {
        if (lineTemplate == null || table == null) return;

        GameObject line = NGUITools.AddChild(table.gameObject, lineTemplate);
        // The name is the count before the add, zero-padded: the eighth line gets "0007".
        line.name = lines.Count.ToString("D4");
        line.SetActive(true);
        NGUIHTML html = line.GetComponentInChildren<NGUIHTML>();
        if (html != null)
        {
            html.html = chatInfo.chatInfoText;
        }

        UIEventListener.Get(line).onClick = go => OnClicked(chatInfo, "content");
        Transform role = line.transform.Find("role");
        if (role != null)
        {
            // The role child has its own listener, so a tap there reports "role".
            UIEventListener.Get(role.gameObject).onClick = go => OnClicked(chatInfo, "role");
        }
        lines.Add(line);
    }

    private void Reposition()
    {
        if (table != null)
        {
            // The UITable lays out its children on its next update, not at once.
            table.repositionNow = true;
        }
    }

    private void OnClicked(ChatInfo chatInfo, string message)
    {
        if (ChatInfoClicked != null)
        {
            ChatInfoClicked(chatInfo, message);
        }
    }
}
