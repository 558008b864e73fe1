/*
 * NGUI panel for composing an auto speaker broadcast: the player types text, picks a count with
 * step buttons, a Max button, a scrollbar or a typed number, and toggles the add-number checkbox.
 * The view raises GameEvents on clicks. It also offers methods the controller calls back, such as
 * the confirm dialog, prompts and the owned count label. Awake raises AUTOSPEAKERS_VIEW_OPEN and
 * OnDestroy raises AUTOSPEAKERS_VIEW_CLOSE. m_CurUseCnt holds the chosen count and is mirrored
 * into the label, scrollbar and button sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AutoSpeakersView : BaseView {
    private enum eAutoHornClientError
    {
        eAutoHornClientError_LABA_NoUnough = 1,
        eAutoHornClientError_MaxCount = 2,
        eAutoHornClientError_UserMaxCount = 3,
        eAutoHornClientError_IsUsing = 4,
    };

    private const int LabaItemId = 900001;

    public UIButton btnOK;
    public UIButton btnClose;
    public UIInput inputText;
    public UILabel txtOwnedCount;
    public UICheckbox cbAddNumber;

    [SerializeField]
    private PopupClose m_PopupClose;
    [SerializeField]
    private GameObject m_PanelConfirm;
    [SerializeField]
    private UICheckbox m_CheckboxNoConfirm;
    [SerializeField]
    private UILabel m_PanelConfirmContent;
    [SerializeField]
    private UILabel m_PanelCOnfirmCount;
    [SerializeField]
    private UIEventListener m_ButtonCloseConfirmPanel;
    [SerializeField]
    private UILabel m_CntLabel;
    [SerializeField]
    private UISprite m_AddBtn;
    [SerializeField]
    private UISprite m_PlusBtn;
    [SerializeField]
    private UISprite m_MaxBtn;
    [SerializeField]
    private UIScrollBar m_Scrollbar;
    [SerializeField]
    private UIInput m_InputCnt;

    private UISprite m_SpriteButtonOk;
    private int m_CurUseCnt;
    private int m_MaxUseCnt;
    /// <summary>
    /// Set in Awake, so GetInstance returns the most recently awoken view.
    /// </summary>
    private static AutoSpeakersView ms_Instance;
    private int m_iMaxSpeakerCount = 99;

    public static AutoSpeakersView GetInstance()
    {
        return ms_Instance;
    }

    /// <summary>
    /// Called from AutoSpeakersConfirmDialog; parses the count label, so it must hold digits, and
    /// lowers both the stored owned count and ChatManager's count by it.
    /// </summary>
    public void OnConfirmClick()
    {
        int speakerCount = Convert.ToInt32(m_CntLabel.text);
        AutoSpeakersData asdata = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetAutoSpeakersData();
        asdata.iOwnedSpeakersCount -= speakerCount;
        Singleton<ChatManager>.instance.MinusSpeakers(speakerCount);

        CloseDialog();
    }

    void OnOKClick(GameObject obj)
    {
        // Arguments go in the order OnButtonSendClick reads them; the count travels as the label's
        // string.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.AUTOSPEAKERS_BUTTONSEND_CLICK, inputText.text.ToString(), m_CntLabel.text, cbAddNumber.isChecked);
    }

    void Awake()
    {
        this.m_SpriteButtonOk = btnOK.tweenTarget.GetComponent<UISprite>();
        ms_Instance = this;
        m_CheckboxNoConfirm.onStateChange += this.OnCheckboxNoConfirm;
        m_ButtonCloseConfirmPanel.onClick += this.HideSendConfirmDlg;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.AUTOSPEAKERS_VIEW_OPEN, this);
        // All three buttons share CntOperate, which tells them apart by GameObject.
        UIEventListener.Get(m_AddBtn.gameObject).onClick = CntOperate;
        UIEventListener.Get(m_PlusBtn.gameObject).onClick = CntOperate;
        UIEventListener.Get(m_MaxBtn.gameObject).onClick = CntOperate;
        m_Scrollbar.onChange = OnScrollBarChange;
        m_InputCnt.onInputChanged = OnInputDataChange;
    }

    void CntOperate(GameObject btn)
    {
        if (btn == m_AddBtn.gameObject)
        {
            // m_AddBtn steps up to m_MaxUseCnt and m_PlusBtn down to 0; Max jumps to the limit.
            if (m_CurUseCnt >= m_MaxUseCnt)
            {
                return;
            }
            m_CurUseCnt++;
        }
        else if (btn == m_PlusBtn.gameObject)
        {
            if (m_CurUseCnt <= 0)
            {
                return;
            }
            m_CurUseCnt--;
        }
        else if (btn == m_MaxBtn.gameObject)
        {
            m_CurUseCnt = m_MaxUseCnt;
        }

        // Setting the scrollbar can call OnScrollBarChange, which recomputes the count with
        // CeilToInt; saving and restoring keeps the exact button result.
        int saveData = m_CurUseCnt;
        SetScrollBarVal();
        m_CurUseCnt = saveData;
        SetCntLabelVal();
        SetBtnColor();
    }

    void SetBtnColor()
    {
        // Sprites switch to their alternate names at the limits: at 0 for m_PlusBtn, at the
        // maximum for the other two.
        m_PlusBtn.spriteName = m_CurUseCnt == 0 ? "plusan" : "plus";
        m_AddBtn.spriteName = m_CurUseCnt == m_MaxUseCnt ? "addan" : "add";
        m_MaxBtn.spriteName = m_CurUseCnt == m_MaxUseCnt ? "Maxan" : "Max";
    }

    void OnScrollBarChange(UIScrollBar sb)
    {
        // Rounds up, so any nonzero position picks at least 1: with a max of 20, 0.51 gives 10.2
        // and then 11.
        m_CurUseCnt = Mathf.CeilToInt(sb.scrollValue * m_MaxUseCnt);
        SetCntLabelVal();
        SetBtnColor();

    }

    public void InitMaxCnt()
    {
        // The count starts at the maximum that GlobalManager allows.
        m_MaxUseCnt = Singleton<GlobalManager>.instance.AutoHornMaxCount;
        m_CurUseCnt = m_MaxUseCnt;
        SetCntLabelVal();
        SetScrollBarVal();
        SetBtnColor();
    }

    void OnInputDataChange(string str)
    {
        int saveData = 0;
        // TryParse leaves saveData at 0 on failure, so bad input clears the field and the count
        // becomes 0.
        if (!int.TryParse(str, out saveData))
        {
            m_CurUseCnt = 0;
            m_InputCnt.text = string.Empty;
        }

        // As in CntOperate, the value is restored after the scrollbar update.
        m_CurUseCnt = saveData;
        SetScrollBarVal();
        m_CurUseCnt = saveData;
        SetCntLabelVal();
        SetBtnColor();
    }

    public void SetCntLabelVal()
    {
        m_CntLabel.text = m_CurUseCnt.ToString();
        // Red marks a count above the owned speakers.
        m_CntLabel.color = m_CurUseCnt > DataShortcut.M_AutoSpeakeresData.iOwnedSpeakersCount ? Color.red : Color.white;
    }

    public void SetScrollBarVal()
    {
        // Fraction of the maximum, e.g. 5 of 20 gives 0.25.
        m_Scrollbar.scrollValue = m_CurUseCnt / (m_MaxUseCnt * 1.0f);
    }

    void OpenBuySpeakerCntPanel(GameObject btn)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAGBATCHUSE_VIEW_CREATE, LabaItemId);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.AUTOSPEAKERS_VIEW_CLOSE);
        this.m_CheckboxNoConfirm.onStateChange -= this.OnCheckboxNoConfirm;
        this.m_ButtonCloseConfirmPanel.onClick -= this.HideSendConfirmDlg;
    }

    void Start()
    {
        // Replaces the default of 99 with the configured limit.
        m_iMaxSpeakerCount = Singleton<GlobalManager>.instance.autoHornLimit;
        AutoSpeakersData asdata = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetAutoSpeakersData();
    }

    void Update()
    {
        // OK is enabled only with text and a count above 0; the count label is parsed as an
        // integer every frame.
        btnOK.isEnabled = inputText.text.Length > 0 && m_CntLabel.text.Length > 0 && int.Parse(m_CntLabel.text) > 0;
        m_SpriteButtonOk.spriteName = btnOK.isEnabled ? "G_Bt_Bt2" : "G_HuiSeBt";

    }

    void OnSendConfirmClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.AUTOSPEAKERS_BUTTONSENDCONFIM_CLICK);
    }
    
    void OnCheckboxNoConfirm(bool check)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.AUTOSPEAKERS_CB_CONFIRM_SELECT, check);
    }

    public void SetLabelLabaCount(int count)
    {
        txtOwnedCount.text = count.ToString();
    }

    public void ShowSendConfirmDlg(string speakerContent, int speakerCount)
    {
        m_PanelConfirm.SetActive(true);
        // The open panel is registered with PopupMask under its layer's name; HideSendConfirmDlg
        // removes it.
        PopupMask.instance.Add(m_PanelConfirm.transform, LayerMask.LayerToName(m_PanelConfirm.layer));
        m_PanelConfirmContent.text = speakerContent;
        m_PanelCOnfirmCount.text = speakerCount.ToString();
    }

    /// <summary>
    /// The optional GameObject fits the click delegate, so both the close button and the controller
    /// can call it.
    /// </summary>
    public void HideSendConfirmDlg(GameObject obj = null)
    {
        m_PanelConfirm.SetActive(false);
        PopupMask.instance.Remove(m_PanelConfirm.transform);
    }

    public void OpenPopupDialog(string message)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, message, NoticeDlgState.STATE_OK_ONLY, null, false);
    }

    public void CloseSpeakerPanel()
    {
        m_PopupClose.Close();
    }

    public void ShowPanelBuy()
    {
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(LabaItemId, ShopType.Normal, "Dialog1", null);
    }

    void OnPurchaseClick()
    {
        ShowPanelBuy();
    }

    void CloseDialog()
    {
        // Closes the popup that owns the close button's PopupClose.
        Popup parent = btnClose.GetComponent<PopupClose>().popupParent;
        parent.ClosePopup();
    }

    public void SetUseCnt(int cnt)
    {
        // Sets only the label text; m_CurUseCnt and the scrollbar keep their values.
        m_CntLabel.text = cnt.ToString();
    }
}
