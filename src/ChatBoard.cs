/*
 * Runs the chat input board, which has four states: speaker broadcast, enlarged speaker
 * (SpeakerPlus), room chat and voice. Each state change happens in two steps. A *Changing method
 * sets changeState and hides the view being left, often starting a tween. Later, a *ChangeFinish
 * handler or an immediate call runs the *Changed method, which shows the new view and commits
 * chatState. Between the two steps changeState holds the pending state and chatState the current
 * one. The board also sends typed text by mode, fills the input from the expression and
 * common-language popups, and turns clicks on other players' messages into a details popup that
 * leads to private chat, flowers or the player view.
 */
using UnityEngine;

public class ChatBoard : MonoBehaviour
{
    /// <summary>
    /// Used as indexes into itemGroup, so the inspector order must match.
    /// </summary>
    private enum ItemFlag
    {
        Input,
        Submit,
        Speakers,
        Hint,
    }

    /// <summary>
    /// Used as indexes into popupDialogGroup, so the inspector order must match.
    /// </summary>
    private enum PopupFlag
    {
        Expression,
        SpeakerDialog,
        Details,
        PlayerInfo,
        ChatDialog,
    }

    private enum ChatState
    {
        Speaker,
        Room,
        Voice,
        SpeakerPlus
    }

    /// <summary>
    /// Passed to the buy panel when a speaker send fails.
    /// </summary>
    private const int SPEAKER_BUY_ITEM_ID = 900001;

    [SerializeField]
    private Transform[] itemGroup; 
    [SerializeField]
    private Popup[] popupDialogGroup;
    [SerializeField]
    private ChatInfoView speakerViewSmall;
    [SerializeField]
    private ChatInfoView speakerViewBig;
    [SerializeField]
    private ChatInfoView roomView;

    [SerializeField]
    private UIButtonTween switchChatState;
    [SerializeField]
    private UIButtonTween  switchCommonLanguage;
    [SerializeField]
    private UIPopupGrid commonLanguageGrid;
    [SerializeField]
    private UIButton commonLanguageTrigger;
    [SerializeField]
    private UICheckbox talkSwitch;

    /// <summary>
    /// Serialized so the inspector sets the starting state; OnInitData copies it into changeState
    /// so both start equal.
    /// </summary>
    [SerializeField]
    private ChatState chatState;

    [SerializeField]
    private int speakerInputWidth;
    [SerializeField]
    private int roomInputWidth;

    [SerializeField]
    private UIButtonCD buttonCDSend;

    private UIInput input;
    private UICheckbox submitSwitch;
    private UILabel speakersLabel;
    private UISprite hint;
    private Popup popupExpression;
    private Popup popupSpeakerDialog;
    private Popup popupDetails;
    private Popup popupPlayerInfo;
    private Popup popupChatDialog;

    private bool commonLanguageOpen;

    /// <summary>
    /// Pending state of a running transition; it equals chatState whenever no transition is in
    /// progress.
    /// </summary>
    private ChatState changeState;

    void Awake()
    {
        OnInitComponent();
        OnInitData();
    }

    private void OnInitComponent()
    {
        input = itemGroup[(int)ItemFlag.Input].GetComponent<UIInput>();
        submitSwitch = itemGroup[(int)ItemFlag.Submit].GetComponent<UICheckbox>();
        speakersLabel = itemGroup[(int)ItemFlag.Speakers].GetComponent<UILabel>();
        hint = itemGroup[(int)ItemFlag.Hint].GetComponent<UISprite>();

        popupExpression = popupDialogGroup[(int)PopupFlag.Expression];
        popupSpeakerDialog = popupDialogGroup[(int)PopupFlag.SpeakerDialog];
        popupDetails = popupDialogGroup[(int)PopupFlag.Details];
        popupPlayerInfo = popupDialogGroup[(int)PopupFlag.PlayerInfo];
        popupChatDialog = popupDialogGroup[(int)PopupFlag.ChatDialog];

        input.onInputChanged += OnInputChanged;
        popupExpression.PopupFinished += OnExpressionPopupFinished;
        popupDetails.PopupFinished += OnDetailsOpen;
        
        // The common-language grid, talk switch and room view are optional here and are only wired
        // when assigned.
        if (commonLanguageGrid != null)
        {
            commonLanguageGrid.enabled = false;
            // The grid stays disabled until SwitchCommonLanguage opens it.
            commonLanguageGrid.ItemSelected = OnCommonLanguageSelected;
        }

        if (talkSwitch != null)
        {
            talkSwitch.onStateChange = OnRoomChatStateHasChange;
        }

        speakerViewSmall.ChatInfoClicked += HandleChatInfoClicked;
        speakerViewBig.ChatInfoClicked += HandleChatInfoClicked;
        if (roomView != null)
        {
            roomView.ChatInfoClicked += HandleChatInfoClicked;
        }
    }

    private void OnInitData()
    {
        changeState = chatState;
        // Static hook cleared again in OnDestroy, so it only points at this board's chat dialog
        // while the board exists.
        ChatManager.DefaultPopupChatDialog = popupChatDialog;
        
        Singleton<ChatManager>.instance.UnreadMessageChanged += HandleUnreadMessageChanged;
        Singleton<ChatManager>.instance.SpeakersChanged += HandleSpeakersChanged;
        Singleton<ChatManager>.instance.GetItem(true);
        // The hint dot starts visible only when messages are already unread;
        // HandleUnreadMessageChanged keeps it updated.
        hint.alpha = Singleton<ChatManager>.instance.HasUnreadMessage ? 1 : 0;

        // The send button's cooldown follows the speaker limit set in ChatManager.
        buttonCDSend.m_CDTime = ChatManager.speaker_limit_CD;
        AutoSpeakersMessage.AutoLabaListReq();
    }

    void OnDestroy()
    {
        // Unsubscribing from the singleton keeps it from calling handlers on the destroyed board.
        ChatManager.DefaultPopupChatDialog = null;
        Singleton<ChatManager>.instance.SpeakersChanged -= HandleSpeakersChanged;
        Singleton<ChatManager>.instance.UnreadMessageChanged -= HandleUnreadMessageChanged;
    }

    void OnInputChanged(string inputString)
    {
        bool blankInput = string.IsNullOrEmpty(inputString);
        // The submit checkbox is checked exactly when there is text to send.
        submitSwitch.isChecked = !blankInput;
    }

    void OnInputSubmit(GameObject submit)
    {
        if (string.IsNullOrEmpty(input.text))
        {
            return;
        }

        // If PreloadSend refuses, nothing is sent and a prompt is shown instead.
        if (!Singleton<ChatManager>.instance.PreloadSend())
        {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_311, -250);
            return;
        }

        switch (chatState)
        {
            case ChatState.SpeakerPlus:
            case ChatState.Speaker:
                // Both speaker modes send the same way; a false result opens the buy-only panel
                // for the speaker item.
                if (!Singleton<ChatManager>.instance.OnXGDalabaReq(input.text))
                {
                    SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(SPEAKER_BUY_ITEM_ID, ShopType.Normal, PanelBuySystem.PanelBuyType.BuyOnly, "Dialog1", null);
                }
                break;
            case ChatState.Room:
                // Only room mode clears the input after sending; voice mode sends nothing here.
                Singleton<ChatManager>.instance.OnRMChatTReq(input.text);
                InputHasChange(string.Empty);
                break;
        }
    }

    private void InputHasChange(string inputString)
    {
        // Sets the text and the submit switch together, so code-driven edits keep the same state
        // as typed ones.
        input.text = inputString;
        submitSwitch.isChecked = !string.IsNullOrEmpty(inputString);
    }

    private void HandleUnreadMessageChanged(int unreadMessage)
    {
        hint.alpha = unreadMessage == 0 ? 0 : 1;
    }

    private void HandleSpeakersChanged(int speakers)
    {
        speakersLabel.text = speakers.ToString();
    }

    private void OnExpressionPopupFinished(GameObject popup)
    {
        UIPopupGrid uiPopupGrid = popup.GetComponent<UIPopupGrid>();
        // The second group entry is shown only to players whose membership is above zero.
        uiPopupGrid.group[1].SetActive(DataShortcut.GetMyDetail().M_Membership > 0 ? true : false);
        uiPopupGrid.ItemSelected += OnExpressionSelected;
        // In room mode the common-language trigger is blocked while the expression popup is open;
        // OnExpressionSelected unblocks it.
        if (commonLanguageTrigger != null && chatState == ChatState.Room)
        {
            commonLanguageTrigger.collider.enabled = false;
        }
    }

    private void OnExpressionSelected(GameObject selection)
    {
        if (selection != null)
        {
            string expression = "/" + selection.name;
            // Appends only if the result fits; with 10 characters typed, "smile" adds 6 for 16,
            // which is accepted when maxChars is 20 or more.
            if (input.text.Length + expression.Length <= input.maxChars)
            {
                InputHasChange(input.text + "/" + selection.name);
            }
        }
        // Runs even when selection is null, so the trigger is unblocked however the popup ends.
        if (commonLanguageTrigger != null && chatState == ChatState.Room)
        {
            commonLanguageTrigger.collider.enabled = true;
        }
    }

    private void OnCommonLanguageSwitch()
    {
        SwitchCommonLanguage(!commonLanguageOpen);
    }

    private void OnCommonLanguageSelected(GameObject selection)
    {
        if (selection != null)
        {
            UILabel uiLabel = selection.GetComponent<UILabel>();
            // Uses the label's processed text, which replaces whatever the input held.
            InputHasChange(uiLabel.processedText);
        }

        SwitchCommonLanguage(false);
    }

    private void SwitchCommonLanguage(bool open)
    {
        commonLanguageOpen = open;
        // While the list is open, the input and the expression popup stop taking touches, so only
        // the list can fill the input.
        input.enabled = !commonLanguageOpen;
        switchCommonLanguage.Play(true);
        commonLanguageGrid.enabled = open;
        popupExpression.collider.enabled = !open;
        if (open)
        {
            // Opening clears the input so the chosen phrase replaces any draft.
            InputHasChange(string.Empty);
        }
    }

    #region 扩音

    private void OnSpeakerZoomHasChange()
    {
        // Toggles between Speaker and SpeakerPlus based on the pending state, so a second toggle
        // during a tween reverses the first.
        if (changeState == ChatState.Speaker)
        {
            OnSpeakerZoomChanging(ChatState.SpeakerPlus);
        }
        else
        {
            OnSpeakerZoomChanging(ChatState.Speaker);
        }
    }

    private void OnSpeakerZoomChangeFinish()
    {
        OnSpeakerZoomChanged(changeState);
    }

    /// <summary>
    /// Hides the view being left and records the target; the view being entered stays off until
    /// OnSpeakerZoomChanged.
    /// </summary>
    private void OnSpeakerZoomChanging(ChatState state)
    {
        if (changeState == state)
        {
            return;
        }

        switch (state)
        {
            case ChatState.Speaker:
                speakerViewBig.enabled = false;
                break;
            case ChatState.SpeakerPlus:
                speakerViewSmall.enabled = false;
                break;
        }

        changeState = state;
    }

    /// <summary>
    /// Shows the target view and commits chatState, which ends the zoom transition.
    /// </summary>
    private void OnSpeakerZoomChanged(ChatState state)
    {
        switch (state)
        {
            case ChatState.Speaker:
                speakerViewSmall.enabled = true;
                break;
            case ChatState.SpeakerPlus:
                speakerViewBig.enabled = true;
                break;
        }

        chatState = state;
    }

    #endregion

    #region 房间与广播切换

    private void OnChatStateHasChange()
    {
        // Any pending state other than Speaker, Voice included, switches to Speaker.
        if (changeState == ChatState.Speaker)
        {
            OnChatStateChanging(ChatState.Room);
        }
        else
        {
            OnChatStateChanging(ChatState.Speaker);
        }
    }

    private void OnChatStateChangeFinish()
    {
        OnChatStateChanged(changeState);
    }

    #endregion

    #region 语音

    private void OnRoomChatStateHasChange(bool check)
    {
        // Ignored while a speaker state is pending; otherwise a checked switch means Voice and an
        // unchecked one means Room.
        if (changeState == ChatState.Speaker)
        {
            return;
        }

        if (check)
        {
            OnChatStateChanging(ChatState.Voice);
        }
        else
        {
            OnChatStateChanging(ChatState.Room);
        }
    }

    private void OnChatStateChanging(ChatState state)
    {
        // Returns early when the target is already pending, so repeated calls don't replay the
        // tween.
        if (changeState == state)
        {
            return;
        }

        changeState = state;
        // True when no tween is needed, so the state is committed directly below instead of by
        // OnChatStateChangeFinish.
        bool immediate = false;

        switch (state)
        {
            case ChatState.Speaker:
                commonLanguageTrigger.isEnabled = false;
                talkSwitch.isEnabled = false;
                input.label.lineWidth = speakerInputWidth;
                input.DefaultText = UserMgr.getInstance.languageReader[LanguageKey.SCENE_CHATINPUT_INPUT2];
                roomView.enabled = false;
                speakerViewSmall.enabled = false;
                switchChatState.Play(true);
                buttonCDSend.enabled = true;
                break;
            case ChatState.Room:
                commonLanguageTrigger.isEnabled = true;
                talkSwitch.isEnabled = true;
                input.label.lineWidth = roomInputWidth;
                input.DefaultText = UserMgr.getInstance.languageReader[LanguageKey.SCENE_CHATINPUT_INPUT1];
                // Coming back from Voice leaves the room layout in place, so no tween plays;
                // otherwise the big speaker view is hidden and the tween runs in reverse.
                if (chatState != ChatState.Voice)
                {
                    speakerViewBig.enabled = false;
                    switchChatState.Play(false);
                }
                else
                {
                    immediate = true;
                }
                buttonCDSend.enabled = false;
                break;
            case ChatState.Voice:
                immediate = true;
                break;
        }

        // Every mode switch clears the input, because the input width and default text change.
        InputHasChange(string.Empty);

        if (immediate)
        {
            OnChatStateChanged(changeState);
        }
    }

    private void OnChatStateChanged(ChatState state)
    {
        // Compares against the committed state so a repeated commit does nothing.
        if (chatState == state)
        {
            return;
        }

        switch (state)
        {
            case ChatState.Speaker:
                speakerViewBig.enabled = true;
                break;
            case ChatState.Room:
                // A Voice to Room change keeps the room views as they are; for example, unchecking
                // the talk switch in Voice commits Room immediately without touching any view.
                if (chatState != ChatState.Voice)
                {
                    roomView.enabled = true;
                    speakerViewSmall.enabled = true;
                }
                break;
            case ChatState.Voice:
                break;
        }

        chatState = state;
    }

    #endregion

    #region 信息详情

    private void HandleChatInfoClicked(ChatInfo chatInfo, string message)
    {
        // Messages from the system or from the player's own nickname open no details popup.
        if (chatInfo.chatInfoType != ChatInfoType.SYSTEM && chatInfo.nickname != DataShortcut.GetMyDatail().M_NickName)
        {
            OnDetailsPopup(chatInfo.nickname);
        }
    }

    #endregion

    #region 录音

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            Singleton<ChatManager>.instance.OnRecordStart();
        }
        else
        {
            // Releasing ends the recording as a room message, with null as the second argument.
            Singleton<ChatManager>.instance.OnRecordEnd(ChatInfoType.ROOM, null);
        }
    }
    #endregion

    #region 玩家详情

    void OnDetailsPopup(string nickname)
    {
        Vector3 position = UICamera.currentTouch.pressedCam.ScreenToWorldPoint(UICamera.currentTouch.pos);
        // Places the popup at the touch point, but never lower than -0.88 on the y axis.
        popupDetails.transform.position = new Vector3(position.x, Mathf.Max(position.y, -0.88f), popupDetails.transform.position.z);
        popupDetails.Open(nickname);
    }

    void OnDetailsOpen(GameObject popup)
    {
        ChatDetails chatDetails = popup.GetComponent<ChatDetails>();
        // Subscribed each time the details popup opens, so its buttons reach this board.
        chatDetails.onPrivateChat += OnPrivateChat;
        chatDetails.onFlowerSend += OnFlowerSend;
        chatDetails.onPlayerWatch += OnPlayerWatch;
    }

    #endregion

    #region 私聊

    void OnPrivateChat(string nickname)
    {
        Singleton<ChatManager>.instance.OpenChatDialog(popupChatDialog, nickname);
    }

    #endregion

    #region 专属鲜花
    
    void OnFlowerSend(string nickname)
    {
        Singleton<ChatManager>.instance.OpenChatFlowerDialog(popupChatDialog, nickname);
    }

    #endregion

    #region 观看玩家
    
    void OnPlayerWatch(string nickname)
    {
        // Raises the base-info event with the player's nickname before opening the player info
        // popup.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_OPEN, new object[] { CommonData.ShowPanelType.Player, nickname });
        popupPlayerInfo.Open(nickname);
    }

    #endregion
}
