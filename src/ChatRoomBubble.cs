/*
 * Shows a fading chat bubble for whichever room user sits in one fixed slot. Room events bind the
 * bubble to that user's nickname and subscribe it to new chat messages, loaded voice records and
 * anchor repositioning; a leave event or destruction undoes those subscriptions through OnRelease.
 * A matching message sets the bubble's text, fades it in and starts a coroutine that fades it out
 * after disappearDuration. chatID remembers that message so later record loads, clicks and
 * collider updates can look it up.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIPanelAlpha))]
public class ChatRoomBubble : MonoBehaviour
{
    #region inspector fields
    [SerializeField]
    private NGUIHTML nguiHtml;
    [SerializeField]
    private UIExAnchor anchor;
    [SerializeField]
    private byte slot;
    [SerializeField]
    private float disappearDuration;
    #endregion

    #region fields
    private UIPanelAlpha panelAlpha;
    private string nickname;

    private int chatID;
    #endregion

    #region inited
    /// <summary>
    /// inited marks that the chat subscriptions are active, so OnDestroy and a leave event release
    /// them only then; isHandleRoomUserCreated stops repeated room-user updates from subscribing
    /// twice.
    /// </summary>
    private bool inited;
    private bool isHandleRoomUserCreated = false;
    #endregion

    #region get/set
    public byte GetSlot()
    {
        return slot;
    }

    private UIPanelAlpha PanelAlpha
    {
        get
        {
            if (panelAlpha == null)
            {
                panelAlpha = GetComponent<UIPanelAlpha>();
            }
            return panelAlpha;
        }
    }
    #endregion

    #region MonoBehaviour events
    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.ROOM_UPDATEROOMUSERINFO, new EventHandler(HandleRoomUserCreated));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.ROOM_USER_LEAVE, new EventHandler(HandleRoomUserLeaved));

        // Binds at once when the room already has a user in this slot, so the bubble does not have
        // to wait for the next update event for that slot.
        RoomData roomData = DataShortcut.M_RoomData;

        if (roomData.M_HasRoom)
        {
            UserDetail userDetail = roomData.GetUserDetailBySlot(slot);

            if (userDetail != null)
            {
                HandleRoomUserCreated(slot, userDetail);
            }
        }

        // Reading PanelAlpha here also fills the cached panelAlpha field that BubbleAppear uses
        // directly.
        PanelAlpha.inactiveWhenHide = false;
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.ROOM_UPDATEROOMUSERINFO, new EventHandler(HandleRoomUserCreated));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.ROOM_USER_LEAVE, new EventHandler(HandleRoomUserLeaved));

        if (inited)
        {
            OnRelease();
        }
    }
    #endregion

    #region register & release
    void OnRelease()
    {
        nickname = null;

        Singleton<ChatInfoManager>.instance.DataEnqueued -= HandleChatInfoEnqueued;
        Singleton<ChatRecordManager>.instance.DataLoadSuccessed -= HandleRecordLoadSuccessed;
        
        anchor.RepositionFinished -= HandleRepositionFinished;

        inited = false;
        isHandleRoomUserCreated = false;
    }
    #endregion

    #region events
    void HandleRoomUserCreated(params object[] objs)
    {
        // Event arguments are the slot byte followed by the UserDetail; updates for other slots
        // are ignored.
        byte f_slot = (byte)objs[0];
        UserDetail userDetail = (UserDetail)objs[1];
        if (slot == f_slot)
        {
            if (userDetail == null || isHandleRoomUserCreated) { return; }
            isHandleRoomUserCreated = true;

            // The guard above ensures userDetail is not null here.
            nickname = userDetail.M_NickName;

            Singleton<ChatInfoManager>.instance.DataEnqueued += HandleChatInfoEnqueued;
            Singleton<ChatRecordManager>.instance.DataLoadSuccessed += HandleRecordLoadSuccessed;

            anchor.RepositionFinished += HandleRepositionFinished;

            inited = true;
        }
    }

    void HandleRoomUserLeaved(params object[] objs)
    {
        byte f_slot = (byte)objs[0];
        if (slot == f_slot && inited)
        {
            OnRelease();
            StopAllCoroutines();
            BubbleDisappearNow();
        }
    }

    void HandleChatInfoEnqueued(ChatInfo chatInfo)
    {
        // Text messages (recordID 0) and voice records that have already loaded show at once;
        // chatID is kept either way, so a record that finishes loading later can still show
        // through HandleRecordLoadSuccessed.
        if (chatInfo.chatInfoType == ChatInfoType.ROOM && chatInfo.nickname == nickname)
        {
            if (chatInfo.recordID == 0 || (chatInfo.chatRecord != null && chatInfo.chatRecord.chatRecordState == ChatRecordState.Success))
            {
                BubbleAppear(chatInfo.chatInfoText);
            }
            chatID = chatInfo.id;
        }
    }

    void HandleRecordLoadSuccessed(ChatRecord chatRecord)
    {
        // chatID 0 means there is no current message, so the lookup is skipped.
        ChatInfo chatInfo = chatID == 0 ? null : Singleton<ChatInfoManager>.instance[chatID];
        if (chatInfo != null && chatInfo.recordID == chatRecord.id)
        {
            // Voice messages show the text HtmlWord builds for "/vo" instead of the message text.
            string chatText = HtmlWord.ProcessSystemText("/vo", 0, true, 0);
            BubbleAppear(chatText);
        }
    }

    void HandleRepositionFinished()
    {
        ChatInfo chatInfo = chatID == 0 ? null : Singleton<ChatInfoManager>.instance[chatID];
        // Only bubbles that hold a voice record get an enabled collider, so OnClick can play them;
        // other bubbles have theirs turned off.
        if (chatInfo != null && chatInfo.chatRecord != null)
        {
            NGUITools.AddWidgetCollider(gameObject);
            if (collider != null)
            {
                collider.enabled = true;
            }
        }
        else if (collider != null)
        {
            collider.enabled = false;
        }
    }
    #endregion

    #region panel alpha
    void BubbleAppear(string html)
    {
        nguiHtml.html = html;
        anchor.RepositionNow();

        panelAlpha.Reset(1f);
        BubbleAppear();
    }

    void BubbleAppear()
    {
        // Stopping coroutines cancels the pending fade-out, so each new message restarts the
        // disappearDuration timer.
        StopAllCoroutines();

        TweenAlpha.Begin(gameObject, 0.2f, 1f).method = UITweener.Method.EaseInOut;
        StartCoroutine(BubbleDisappear());
    }

    void BubbleDisappearNow()
    {
        TweenAlpha.Begin(gameObject, 0.2f, 0f).method = UITweener.Method.EaseInOut;

        if (chatID != 0)
        {
            ChatInfo chatInfo = Singleton<ChatInfoManager>.instance[chatID];
            // Record data is cleared only when ChatUserListManager.LockedIndex is -1; resetting
            // chatID afterwards makes OnClick and HandleRepositionFinished treat the bubble as
            // empty.
            if (chatInfo != null && chatInfo.chatRecord != null && Singleton<ChatUserListManager>.instance.LockedIndex == -1)
            {
                Singleton<ChatRecordManager>.instance.ClearData(chatInfo.recordID);
            }
            chatID = 0;
        }

        if (collider != null)
        {
            collider.enabled = false;
        }
    }
    #endregion

    #region click
    void OnClick()
    {
        ChatInfo chatInfo = chatID == 0 ? null : Singleton<ChatInfoManager>.instance[chatID];
        // Plays only records whose state is Success; CreateAudioClip builds the clip from the
        // record id.
        if (chatInfo != null && chatInfo.chatRecord != null && chatInfo.chatRecord.chatRecordState == ChatRecordState.Success)
        {
            AudioClip audioClip = Singleton<ChatRecordManager>.instance.CreateAudioClip(chatInfo.chatRecord.id);
            Singleton<ChatManager>.instance.OnRecordPlay(audioClip);
        }
    }
    #endregion

    #region Coroutines
    IEnumerator BubbleDisappear()
    {
        yield return new WaitForSeconds(disappearDuration);
        BubbleDisappearNow();
    }
    #endregion
}
