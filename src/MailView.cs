/*
 * Wires the mail list and the attachment strip to the collections MailData hands out, then
 * announces itself so a controller can drive it through the public methods. That controller fills
 * the labels, picks the panel mode and turns on the buttons a mail type allows; taps on rows and
 * buttons go back out as MAIL_* events. Accept, refuse and follow clicks carry the sender kept in
 * m_Sender, so they only name a mail after RefreshSelectedMail has run. OnDestroy undoes the row
 * subscriptions and announces the close.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mailbox: the mail list (MailData's collection), the read and unread counts, the open mail
/// with its attachments and the buttons its type allows. It raises MAIL_VIEW_OPEN with itself and
/// the MAIL_*_CLICK events; MailControl drives it.
/// </summary>
public class MailView : BaseView
{
    [SerializeField]
    private UILabel m_HasReadLabel;
    [SerializeField]
    private UILabel m_NoReadLabel;
    [SerializeField]
    private UILabel m_SenderLabel;
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_ContentLabel;
    [SerializeField]
    private UIDataView m_MailListView;
    [SerializeField]
    private UIDataView m_AttachmentView;
    [SerializeField]
    private GameObject m_MailInfo;
    [SerializeField]
    private GameObject m_AttachmentNode;
    [SerializeField]
    private GameObject m_GetButton;
    [SerializeField]
    private GameObject m_AcceptButton;
    [SerializeField]
    private GameObject m_RefuseButton;
    [SerializeField]
    private GameObject m_AttentionButton;
    [SerializeField]
    private GameObject m_DeleteButton;
    [SerializeField]
    private GameObject m_DivorceButton;
    [SerializeField]
    private Popup m_VIPTipPopup;

    private string m_Sender = string.Empty;

    void Awake()
    {
        // The list's rows come from MailData's collection, so the mail list replies that fill
        // MailData are what the list shows.
        m_MailListView.DataCollection = DataShortcut.M_MailData.GetMailDataCollection();
        m_MailListView.ItemSelected += OnMailSelected;
        m_MailListView.ItemTouched += OnMailTouched;
        // The attachment strip is optional in the prefab; without it only the list is bound.
        if (m_AttachmentView != null)
        {
            m_AttachmentView.DataCollection = DataShortcut.M_MailData.GetMailAttachCollection();
        }
        // Raised last, after both views are bound and the row handlers added, so a listener handed
        // this view finds it ready.
        Trigger(GameEvent.MAIL_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        m_MailListView.ItemSelected -= OnMailSelected;
        m_MailListView.ItemTouched -= OnMailTouched;
        Trigger(GameEvent.MAIL_VIEW_CLOSE, this);
    }

    private void Trigger(GameEvent gameEvent, params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, objs);
    }

    #region 控制
    public void RefreshReadInfo(string hasRead, string noRead)
    {
        m_HasReadLabel.text = hasRead;
        m_NoReadLabel.text = noRead;
    }

    /// <summary>
    /// Also clears m_Sender, so a later accept, refuse or follow click carries an empty name until
    /// another mail is shown.
    /// </summary>
    public void ClearnMailInfo()
    {
        m_Sender = string.Empty;
        m_SenderLabel.text = string.Empty;
        m_TitleLabel.text = string.Empty;
        m_ContentLabel.text = string.Empty;
        m_MailInfo.SetActive(false);
        HideAllButton();
    }

    /// <summary>true shows the attachment row and the take button.</summary>
    public void SetMailModel(bool hasAttachment)
    {
        m_MailInfo.SetActive(true);
        m_AttachmentNode.SetActive(hasAttachment);
        m_GetButton.SetActive(hasAttachment);
    }

    public void RefreshSelectedMail(string sender, string title, string content)
    {
        m_Sender = sender;
        m_SenderLabel.text = sender;
        m_TitleLabel.text = title;
        m_ContentLabel.text = content;
    }

    /// <summary>The open mail's attachments, by their positions in its list.</summary>
    public void SetAttachmentList(List<int> attachments)
    {
        // The indices are positions in the open mail's attachment list. For example, [0, 2] puts
        // that mail's first and third attachments into MailData's shared attachment list, which is
        // emptied first and then flagged as changed.
        MailInfo mailInfo = DataShortcut.M_MailData.GetMailInfo(DataShortcut.M_MailData.GetSelectId());
        DataShortcut.M_MailData.ClearAttachment();
        foreach (int index in attachments)
        {
            MailAttachment attachment = mailInfo.GetMailAttachmentInfo(index);
            DataShortcut.M_MailData.AddAttachment(attachment.M_Count, attachment.M_ItemCode, attachment.M_DateLimit);
        }
        DataShortcut.M_MailData.MailAttachAccpetChange();
    }

    public void HideAllButton()
    {
        m_AcceptButton.SetActive(false);
        m_RefuseButton.SetActive(false);
        m_AttentionButton.SetActive(false);
        m_DivorceButton.SetActive(false);
        // The delete button is the one button turned on here, so a reset panel offers only delete.
        // HideDeleteButton has to come after this call to take effect.
        m_DeleteButton.SetActive(true);
    }

    public void ShowAcceptButton() { m_AcceptButton.SetActive(true); }
    public void ShowRefuseButton() { m_RefuseButton.SetActive(true); }
    public void ShowAttentionButton() { m_AttentionButton.SetActive(true); }
    public void HideDeleteButton() { m_DeleteButton.SetActive(false); }
    public void ShowDivorceButton() { m_DivorceButton.SetActive(true); }

    public void ShowGetTip()
    {
        PromptDlg.getInstance.initSimple(LanguageKey.NEWMAIL_DLG_ML_MAILREAD_ACK_TIP2, -250f);
    }

    /// <summary>key is a language key (a text with no key shows as it is).</summary>
    public void PopupNoticeDlg(string key, NoticeDlgControl.NoticeBtnClick confirm, NoticeDlgState state)
    {
        // The key is looked up through the language reader, and the title is left empty.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[key], state, confirm, false);
    }

    public string getMailSend()
    {
        // Gives back whatever RefreshSelectedMail last stored, or empty after ClearnMailInfo.
        return m_Sender;
    }

    public void OpenVIPTip()
    {
        if (m_VIPTipPopup != null)
        {
            m_VIPTipPopup.Open();
        }
    }

    public void ResetView()
    {
        m_MailListView.ViewReset();
    }
    #endregion

    #region 点击
    private void OnMailSelected(int cellIndex, int dataIndex, string message)
    {
        // The data index is the row's position in MailData's collection; the cell index is not
        // passed on.
        Trigger(GameEvent.MAIL_READ_CLICK, dataIndex);
    }

    /// <summary>The row touched tells how far the list was scrolled, for paging.</summary>
    private void OnMailTouched(int cellIndex, int dataIndex, string message)
    {
        Trigger(GameEvent.MAIL_TOUCH_LIST_CLICK, dataIndex);
    }

    void OnClickGetAttachment() { Trigger(GameEvent.MAIL_GET_ATTACHMENT_CLICK); }
    void OnClickGetAllAttachment() { Trigger(GameEvent.MAIL_GET_ALL_ATTACHMENT_CLICK); }
    void OnClickDelete() { Trigger(GameEvent.MAIL_DELETE_CLICK); }
    void OnClickDeleteAll() { Trigger(GameEvent.MAIL_DELETEALL_CLICK); }
    void OnClickDivorce() { Trigger(GameEvent.MAIL_MARRYDIVORCE_CLICK); }
    void OnClickAttention() { Trigger(GameEvent.MAIL_ADDFRIEND_MARRYDIVORCE_CLICK, m_Sender); }
    void OnClickAccept() { Trigger(GameEvent.MAIL_ACCEPT_CLICK, m_Sender); }
    void OnClickRefuse() { Trigger(GameEvent.MAIL_REFUSE_CLICK, m_Sender); }
    #endregion
}
