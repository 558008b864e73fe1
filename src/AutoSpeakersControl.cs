/*
 * Drives the auto speaker panel. It handles the panel's GameEvents and checks the bag before
 * sending. It stores the player's input in AutoSpeakersData, sends the request and reacts to the
 * server's result code. Opening the view queries the server's broadcast list and tracks the owned
 * count through ChatManager's SpeakersChanged, which Reset unsubscribes. Each frame OnUpdate plays
 * the queued server broadcasts into chat and removes finished ones.
 */
using UnityEngine;

public class AutoSpeakersControl : BaseViewControl<AutoSpeakersView>
{
    #region 服务器定义常量
    /// <summary>
    /// Values match the result code the server returns in its ack; 0 means success.
    /// </summary>
    private enum eAutoHornClientError
    {
        eAutoHornClientError_Succeed = 0,
        eAutoHornClientError_LABA_NoUnough = 1,	    // 腊叭不足以购买
        eAutoHornClientError_MaxCount = 2,	        // 超过最大响应数
        eAutoHornClientError_UserMaxCount = 3,	    // 超过最大参与人数
        eAutoHornClientError_IsUsing = 4,	        // 正在使用
    };
    #endregion

    private const int maxChars = 60;
    /// <summary>
    /// Bag item whose count is the number of speakers owned; the message and view code use the same
    /// id.
    /// </summary>
    private const int LabaItemId = 900001;
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        SetActive(true);

        AddOpenViewEvent(GameEvent.AUTOSPEAKERS_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.AUTOSPEAKERS_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.AUTOSPEAKERS_MSG_AUTOLABA_ACK, OnAutoSpeakersAck);
        AddSingleViewEvent(GameEvent.AUTOSPEAKERS_BUTTONSEND_CLICK, OnButtonSendClick);
        AddSingleViewEvent(GameEvent.AUTOSPEAKERS_BUTTONSENDCONFIM_CLICK, OnButtonConfirmClick);
        AddSingleViewEvent(GameEvent.AUTOSPEAKERS_CB_CONFIRM_SELECT, OnCheckboxNoConfirmClick);
    }

    protected override void OnInitView(params object[] objs)
    {
        // Nothing is set up when kg is null, including the SpeakersChanged subscription.
        if (kg == null)
        {
            return;
        }
        QuerySpeakersListReq();

        // 订阅喇叭更改
        Singleton<ChatManager>.instance.SpeakersChanged += HandleSpeakersChanged;
        // 初始喇叭数目
        DataShortcut.M_AutoSpeakeresData.iOwnedSpeakersCount = DataShortcut.M_BagData.GetItemTimes(LabaItemId);
        kg.SetLabelLabaCount(DataShortcut.M_AutoSpeakeresData.iOwnedSpeakersCount);

        InitUseCnt();
    }

    public override void Reset()
    {
        // Pairs with the subscription in OnInitView; without it the handler stays registered on
        // the ChatManager singleton.
        Singleton<ChatManager>.instance.SpeakersChanged -= this.HandleSpeakersChanged;
    }

    protected override void OnUpdate()
    {
        AutoSendSpeakers();
    }

    #region handler

    /// <summary>
    /// Keeps the stored owned count and the label in step with ChatManager.
    /// </summary>
    void HandleSpeakersChanged(int speakers)
    {
        AutoSpeakersData asdata = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetAutoSpeakersData();
        asdata.iOwnedSpeakersCount = speakers;
        kg.SetLabelLabaCount(speakers);
    }

    void OnButtonSendClick(params object[] objs)
    {
        // objs carries the text, the count label's string and the add-number checkbox, in the
        // order OnOKClick raises them.
        string speakerContent = objs[0].ToString();
        int speakerCount = int.Parse(objs[1].ToString());

        // Checked against the bag, not the stored owned count; on shortage a prompt and buy panel
        // appear and nothing is saved.
        if (DataShortcut.M_BagData.GetItemTimes(LabaItemId) < speakerCount)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["CHAT_AUTOSPEAKERS_INSUFFICIENT"], "Notice");
            kg.ShowPanelBuy();
            return;
        }

        bool bCheckBox = (bool)objs[2];

        // 保存玩家输入
        SetSpeakerDataFromMessage(speakerContent, speakerCount, bCheckBox);

        // Sends of 10 or more ask for confirmation unless the player turned the tip off; the
        // confirm path reads the data saved above, so both paths send the same request.
        bool popupTip = DataShortcut.M_GetGameSettingData.IsPopupTip();

        if (speakerCount >= 10 && popupTip)
        {
            kg.ShowSendConfirmDlg(speakerContent, speakerCount);
        }
        else
        {
            SendSpeakersReq();
        }
    }

    void OnButtonConfirmClick(params object[] objs)
    {
        // 发送喇叭请求
        kg.HideSendConfirmDlg();

        SendSpeakersReq();
    }

    void OnCheckboxNoConfirmClick(params object[] objs)
    {
        // 设置是否弹出提示
        bool isChecked = (bool)objs[0];
        // A checked box means do not ask again, so the tip state is its inverse.
        DataShortcut.M_GetGameSettingData.SetTipState(!isChecked);
    }

    void OnAutoSpeakersAck(params object[] objs)
    {
        // 接受发送喇叭的结果
        int iResult = (int)objs[0];

        switch ((eAutoHornClientError)iResult)
        {
            // The bag was already reduced in the ack message handler; here ChatManager's count
            // drops by the same stored amount and the panel closes.
            case eAutoHornClientError.eAutoHornClientError_Succeed:
                Singleton<ChatManager>.instance.MinusSpeakers(DataShortcut.M_AutoSpeakeresData.iSpeakersCount);
                kg.CloseSpeakerPanel();
                break;
            case eAutoHornClientError.eAutoHornClientError_LABA_NoUnough:
                kg.OpenPopupDialog(UserMgr.getInstance.languageReader[LanguageKey.CHAT_AUTOSPEAKERS_INSUFFICIENT]);
                break;
            case eAutoHornClientError.eAutoHornClientError_MaxCount:
                kg.OpenPopupDialog(UserMgr.getInstance.languageReader[LanguageKey.CHAT_AUTOSPEAKERS_LIMITATION]);
                break;
            case eAutoHornClientError.eAutoHornClientError_UserMaxCount:
                kg.OpenPopupDialog(UserMgr.getInstance.languageReader[LanguageKey.CHAT_AUTOSPEAKERS_TOO_MANY_USERS]);
                break;
            case eAutoHornClientError.eAutoHornClientError_IsUsing:
                kg.OpenPopupDialog(UserMgr.getInstance.languageReader[LanguageKey.CHAT_AUTOSPEAKERS_IS_USING]);
                break;
            // Unknown codes are ignored.
            default:
                return;
        }
    }

    #endregion

    #region UGL

    /// <summary>
    /// 请求自动喇叭列表。
    /// </summary>
    public void QuerySpeakersListReq(params object[] objs)
    {
        AutoSpeakersMessage.AutoLabaListReq();
    }

    #endregion

    #region 发送喇叭

    // 向服务器发送喇叭请求
    void SendSpeakersReq()
    {
        // Sends the data saved by SetSpeakerDataFromMessage, so it must run after that; the add-on
        // flag goes as byte 1 or 0.
        AutoSpeakersData asData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetAutoSpeakersData();
        byte bAddOn = (byte)(asData.bSendSpeakersAddon ? 1 : 0);

        AutoSpeakersMessage.XgAutoLabaReq(bAddOn, asData.iSpeakersCount, asData.strSendingMessage);
    }

    // 玩家发送喇叭
    void SetSpeakerDataFromMessage(string strText, int iCount, bool bAddNumber)
    {
        AutoSpeakersData asData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetAutoSpeakersData();

        // Text over 60 characters is cut, e.g. 75 characters become the first 60.
        if (strText.Length > maxChars)
        {
            strText = strText.Substring(0, maxChars);
        }

        asData.strSendingMessage = strText;
        asData.iSpeakersCount = iCount;
        asData.bSendSpeakersAddon = bAddNumber;
        // Resets progress and records the start time for the new send.
        asData.iCurrentSpeaker = 0;
        asData.fLastSendingTime = Time.time;
    }

    #endregion

    #region 自动喇叭

    // 自动发送喇叭
    void AutoSendSpeakers()
    {
        // i advances only for kept entries, since RemoveAt shifts the next entry into slot i.
        for (int i = 0; i < DataShortcut.M_AutoSpeakeresData.ms_vAutoSpeakersData.Count;)
        {
            AutoSpeakersServerData asss = DataShortcut.M_AutoSpeakeresData.ms_vAutoSpeakersData[i];

            // IsDead also counts the entry's clock down by this frame's deltaTime, so it must run
            // once per frame per entry.
            if (asss.IsDead())
            {
                DataShortcut.M_AutoSpeakeresData.ms_vAutoSpeakersData.RemoveAt(i);
                continue;
            }

            if (asss.IsSend())
            {
                // SendSpeaker uses up one of the entry's remaining broadcasts and returns the chat
                // text.
                Singleton<ChatManager>.instance.AddChatByManual(asss.strNick, asss.SendSpeaker(), asss.m_SendColor);
            }

            ++i;
        }
    }

    #endregion

    #region 使用量
    void InitUseCnt()
    {
        kg.InitMaxCnt();
    }
    #endregion
}
