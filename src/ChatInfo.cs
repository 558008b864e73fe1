using System;

/// <summary>
/// One chat line: a speaker, room, family or system message, or a private or flower message with
/// the other party in nickname. A voice message carries its record (recordID above 0).
/// </summary>
public class ChatInfo
{
    public int id;
    public string nickname = string.Empty;
    public string content = string.Empty;
    public byte colorID;
    public ChatInfoType chatInfoType;
    public ChatDirection chatDirection;
    public DateTime datetime;
    public ChatRecord chatRecord;
    public int recordID;

    /// <summary>
    /// Who wrote the line: the local player for sent lines, the nickname otherwise.
    /// </summary>
    public string sender
    {
        get { return chatDirection == ChatDirection.SEND ? DataShortcut.GetMyDatail().M_NickName : nickname; }
    }

    /// <summary>
    /// The line as HTML for NGUIHTML: the writer with his VIP badges, then the text (or the voice
    /// marker) with its emotes, in the channel's colour. System content is HTML already.
    /// </summary>
    public string chatInfoText
    {
        get
        {
            if (chatInfoType == ChatInfoType.SYSTEM || chatInfoType == ChatInfoType.SYSTEM_ROOM)
            {
                return "<p><font color=#" + ChatManager.system_chat_color + ">" + nickname + ":" + content + "</font></p>";
            }

            ChatUserInfo userInfo = Singleton<ChatUserInfoManager>.instance[sender];
            byte svip = userInfo != null ? userInfo.svip : (byte)0;
            string name = userInfo != null ? userInfo.userInfoText : HtmlWord.ProcessText(sender, false);

            string text;
            if (recordID > 0)
            {
                text = HtmlWord.ProcessSystemText(recordMarker, 0, false, 0);
            }
            else
            {
                text = HtmlWord.ProcessText(content, svip, false);
            }
            return HtmlWord.ProcessTextSimple(name + ":" + text, colorString, true);
        }
    }

    /// <summary>
    /// colorID 1 is white and 2 the family colour (as HtmlWord.ParseSimpleLine reads them);
    /// otherwise the channel's colour from the config.
    /// </summary>
    private string colorString
    {
        get
        {
            switch (colorID)
            {
                case 1:
                    return "ffffff";
                case 2:
                    var family = Singleton<GlobalManager>.instance["family_no_1"];
                    return family != null ? int.Parse(family.value).ToString("x6") : "ffffff";
            }
            return chatInfoType == ChatInfoType.SPEAKER ? ChatManager.speaker_chat_board_color : ChatManager.normal_chat_board_color;
        }
    }

    /// <summary>
    /// The voice marker image: loading, failed, or ready to play.
    /// </summary>
    private string recordMarker
    {
        get
        {
            if (chatRecord == null) return "/vo";
            switch (chatRecord.chatRecordState)
            {
                case ChatRecordState.InProgress:
                    return "/ld";
                case ChatRecordState.Error:
                    return "/er";
            }
            return "/vo";
        }
    }
}
