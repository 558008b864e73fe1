/*
 * Caches user profile info by nickname and notifies listeners on each update. An incoming record
 * for a known nickname refreshes the stored one; a record for an unknown nickname is stored as
 * given.
 */
using UnityEngine;
using System;

public class ChatUserInfoManager : CollectionSingleton<ChatUserInfoManager, ChatUserInfo, string>
{
    public Action<ChatUserInfo> DataUpdated;

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    public void Update(ChatUserInfo chatUserInfo)
    {
        if (_informations.ContainsKey(chatUserInfo.nickname))
        {
            // Copies only vip, svip and photo; the stored family value stays as it was.
            _informations[chatUserInfo.nickname].Update(chatUserInfo);
        }
        else
        {
            _informations.Add(chatUserInfo.nickname, chatUserInfo);
        }

        // Raised with the incoming object, not the stored one.
        OnDataUpdate(chatUserInfo);
    }

    private void OnDataUpdate(ChatUserInfo chatUserInfo)
    {
        if (DataUpdated != null)
        {
            DataUpdated(chatUserInfo);
        }
    }
}

public class ChatUserInfo
{
    public string nickname = string.Empty;
    public byte vip;
    public byte svip;
    public string photo = string.Empty;
    public string family = string.Empty;

    public string userInfoText
    {
        get
        {
            string svipText = ChatManager.FormatSVipString(svip);
            string vipText = ChatManager.FormatVipString(vip);
            // Joins the SVIP text, the nickname and the VIP text, then passes the result through
            // HtmlWord.
            return HtmlWord.ProcessText(svipText + nickname + vipText, false);
        }
    }

    public void Update(ChatUserInfo chatUserInfo)
    {
        vip = chatUserInfo.vip;
        svip = chatUserInfo.svip;
        photo = chatUserInfo.photo;
    }
}
