/*
 * Drives the mail window. AddEvent subscribes handlers to game events, and user clicks become
 * MailMessage requests. On each server acknowledgement the handlers read DataShortcut.M_MailData
 * and push the results to kg. The selection is shared through MailData, both as a position in the
 * key list (selectIndex) and as a mail id (GetSelectId), and most handlers act on whichever mail
 * is currently selected. Opening the view clears cached mail and requests page 1, and later pages
 * are requested as the list is scrolled.
 */
using UnityEngine;


using System.Collections.Generic;


public class MailControl : BaseViewControl<MailView>
{
  /// <summary>
  /// Time.time of the last confirmed get-all-attachments request. It starts at 0, so clicks during
  /// the first m_LimitSendTime seconds of play are also rejected.
  /// </summary>
  float m_SendTime;
  /// <summary>
  /// Cooldown in seconds between get-all-attachments requests.
  /// </summary>
  float m_LimitSendTime = 3;

  public MailControl() { }

  protected override void OnInit()
  {
  }

  protected override void AddEvent()
  {
    AddOpenViewEvent(GameEvent.MAIL_VIEW_OPEN);
    AddCloseViewEvent(GameEvent.MAIL_VIEW_CLOSE);

    // ACK handlers run when the matching server event is raised, and CLICK handlers run on a user
    // action. objs carries that event's arguments, which the handlers cast by position.
    AddSingleViewEvent(GameEvent.MAIL_GET_MAIL_LIST_ACK, OnGetMailListACK);
    AddSingleViewEvent(GameEvent.MAIL_READ_CLICK, OnReadMailClick);
    AddSingleViewEvent(GameEvent.MAIL_REFRESH_SELECTED_MAIL_ACK, OnRefreshSelectMailACK);
    AddSingleViewEvent(GameEvent.MAIL_GET_ATTACHMENT_CLICK, OnRequestMailAttachmentClick);
    AddSingleViewEvent(GameEvent.MAIL_GET_ATTACHMENT_ACK, OnGetMailAttachmentACK);
    AddSingleViewEvent(GameEvent.MAIL_DELETE_CLICK, OnRequestDeleteMailClick);
    AddSingleViewEvent(GameEvent.MAIL_DELETE_ACK, OnDeleteMailACK);
    AddSingleViewEvent(GameEvent.MAIL_DELETEALL_CLICK, OnRequestDeleteAllMailClick);
    AddSingleViewEvent(GameEvent.MAIL_DELETEALL_ACK, OnDeleteAllMailACK);
    AddSingleViewEvent(GameEvent.MAIL_UPDATE_STATE_ACK, OnMailStateACK);
    AddSingleViewEvent(GameEvent.MAIL_GET_ALL_ATTACHMENT_CLICK, OnRequestGetAllAttachmentClick);
    AddSingleViewEvent(GameEvent.MAIL_MARRYDIVORCE_CLICK, OnRequestMarryDivorceClick);
    AddSingleViewEvent(GameEvent.MAIL_ADDFRIEND_MARRYDIVORCE_CLICK, OnRequestAddFriendMarryDivorceClick);
    AddSingleViewEvent(GameEvent.MAIL_REFUSE_CLICK, OnRefuseClick);
    AddSingleViewEvent(GameEvent.MAIL_ACCEPT_CLICK, OnAccpetFunClick);
    AddSingleViewEvent(GameEvent.MAIL_SHOW_POPUP_ACK, ShowPopupDialogACK);
    AddSingleViewEvent(GameEvent.MAIL_TOUCH_LIST_CLICK, OnCheckNeedLoadNextPageClick);
    AddSingleViewEvent(GameEvent.MAIL_VIEW_RESET_ACK, ResetDataViewACK);
  }

  protected override void OnInitView(params object[] objs)
  {
    // When kg is null, only an error is logged, and no mail data is cleared or requested.
    if (kg != null)  
    {
      // Cached mails are dropped before page 1 is requested, so the new list is not mixed with
      // entries left from an earlier opening.
      DataShortcut.M_MailData.ClearMailData();
      MailMessage.RequestMailList(1);
    }
    else
      Singleton<LogManager>.instance.DebugLogError("Mail View Missing!");
  }

  protected override void OnUpdate()
  {
  }

  public override void Reset()
  {
      DataShortcut.M_MailData.ClearMailData();
  }

  void OnGetMailListACK(params object[] objs)
  {
    // Commits pending changes on the attachment and mail collections and refreshes the read and
    // unread counters. The detail area is cleared when the list came back empty.
    DataShortcut.M_MailData.MailAttachAccpetChange();
    kg.RefreshReadInfo(DataShortcut.M_MailData.GetHasReadCount().ToString(), DataShortcut.M_MailData.GetNoReadCount().ToString());
    if (DataShortcut.M_MailData.GetMailDataCollectionCount() == 0)
      kg.ClearnMailInfo();
    DataShortcut.M_MailData.MailCollectionAccpetChange();

  }
  /// <summary>
  /// Marks only the mail with mailId as selected by clearing every entry first, and SetSelect(true)
  /// also clears that mail's new flag. An id not in the list leaves nothing selected.
  /// </summary>
  void ResetSelect(int mailId)
  {
    List<int> ids = DataShortcut.M_MailData.GetMailDataCollectionKeys();
    for (int i = 0; i < ids.Count; i++)
    {
      MailInfo mailInfo = DataShortcut.M_MailData.GetMailInfo(ids[i]);
      mailInfo.SetSelect(false);
      if (mailId == mailInfo.GetMailId())
        mailInfo.SetSelect(true);
    }
    DataShortcut.M_MailData.MailCollectionAccpetChange();
  }
  void OnReadMailClick(params object[] objs)
  {
    // The argument is a position in the key list, not a mail id. A value of -1 means nothing is
    // selected, which is what DealWithRemove sets when the last mail goes.
    int index = (int)objs[0];
    if (index == -1)
    {
      kg.ClearnMailInfo();
      return;
    }
    // GetMailIdByIndex also stores index as the collection's selectIndex.
    int mailId = DataShortcut.M_MailData.GetMailIdByIndex(index);

    //选中消息时 重置消息被选中标记
    ResetSelect(mailId);

    // The body is requested from the server only the first time. Once MailInfo.RefreshMail has
    // stored it, M_IsRequest is true and the cached content is shown directly.
    if (!DataShortcut.M_MailData.GetMailInfo(mailId).M_IsRequest)
      MailMessage.RequestMailToHasRead(mailId);
    else
      RefreshMail(mailId);
  }
  void OnRefreshSelectMailACK(params object[] objs)
  {
    int mailId = (int)objs[0];
    RefreshMail(mailId);
  }
  /// <summary>
  /// Stores nMailId as the selected id, fills the detail area from the cached MailInfo, hides all
  /// buttons, then shows some again by mail type. Pay mails never use the attachment layout, even
  /// when they carry attachments. Types with empty cases, and a type of 0 left on a mail whose body
  /// has not been loaded, show no extra buttons.
  /// </summary>
  void RefreshMail(int nMailId)
  {
    DataShortcut.M_MailData.SetSelectId(nMailId);
    MailInfo mailInfo = DataShortcut.M_MailData.GetMailInfo(nMailId);
    bool hasAtt = mailInfo.M_HasAttachment && mailInfo.M_MailType != MailInfo.MailType.Pay;
    kg.SetMailModel(hasAtt);
    kg.RefreshSelectedMail(mailInfo.M_Sender, mailInfo.M_Title, mailInfo.M_MailContent);
    if (mailInfo.M_HasAttachment)
      kg.SetAttachmentList(mailInfo.GetMailAttListKey());
    DataShortcut.M_MailData.MailCollectionAccpetChange();

    kg.HideAllButton();
    switch (mailInfo.M_MailType)
    {
      case MailInfo.MailType.Normal:
        {
          break;
        }
      case MailInfo.MailType.Pay:
        {
          kg.ShowAcceptButton();
          kg.ShowRefuseButton();
          break;
        }
      case MailInfo.MailType.System:
        {
          break;
        }
      case MailInfo.MailType.Friend:
        {
          break;
        }
      case MailInfo.MailType.DivorceByAgreement:
        {
          kg.ShowAcceptButton();
          kg.ShowAttentionButton();
          kg.ShowRefuseButton();
          kg.HideDeleteButton();
          break;
        }
      case MailInfo.MailType.MarrySucceed:
        {
          // Couple state 2 is kept and any other value becomes 1, e.g. 0 becomes 1 and 2 stays 2.
          byte nCoupleState = DataShortcut.GetMyDatail().GetCoupleState();
          DataShortcut.GetMyDatail().SetCoupleState(nCoupleState == 2 ? (byte)2 : (byte)1);
          break;
        }
      case MailInfo.MailType.MarryEscape:
        {
          DataShortcut.GetMyDatail().SetCoupleState(0);
          break;
        }
      case MailInfo.MailType.Unknown:
        {
          kg.HideDeleteButton();
          break;
        }
      case MailInfo.MailType.Flower:
        {
          break;
        }
      case MailInfo.MailType.Divorce:
        {
          kg.ShowDivorceButton();
          break;
        }
    }

  }
  /// <summary>
  /// 请求获取全部附件
  /// </summary>
  /// <param name="objs"></param>
  void OnRequestGetAllAttachmentClick(params object[] objs)
  {
    // Example: with the last request at 10.0 s and a click at 12.5 s, the difference is 2.5, which
    // is below 3, so only a prompt is shown.
    if ((Time.time - m_SendTime) < m_LimitSendTime)
    {
      PromptDlg.getInstance.initSimple(LanguageKey.XU_YUAN_LOGIC_OK_BUTTON_CLICK_TIP, -250);
      return;
    }
    if (DataShortcut.M_MailData.GetMailDataCollectionCount() < 1)
    {
      PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_373, -250);
      return;
    }
    // The timestamp is set inside the confirm callback, so cancelling the dialog does not start
    // the cooldown.
    SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader["Mailbox_Confirm"],
                                            delegate()
                                            {
                                                m_SendTime = Time.time;
                                                MailMessage.RequestGetAllMailAttach();
                                            },
                                            null, false);
  }
  /// <summary>
  /// 请求获取附件
  /// </summary>
  /// <param name="objs"></param>
  void OnRequestMailAttachmentClick(params object[] objs)
  {
    // Acts on the selected mail id, not on a mail passed with the event.
    MailMessage.RequestGetMailAttach(DataShortcut.M_MailData.GetSelectId());
  }
  void OnGetMailAttachmentACK(params object[] objs)
  {
    // err 0 means success, and err 1 uses key 382. Any other code builds the key as 371 + err,
    // e.g. err 2 gives LANGUUAGE_KEY_373.
    int err = (int)objs[0];
    if (err == 0)
    {
      kg.ShowGetTip();
      // With a mail id present, the mail is removed locally and the entry now at the adjusted
      // selectIndex is opened. If none remain, the detail area is cleared instead.
      if (objs.Length > 1)
      {
        int nMailId = (int)objs[1];
        DataShortcut.M_MailData.DealWithRemove(nMailId);
        OnReadMailClick(DataShortcut.M_MailData.GetMailDataCollection().selectIndex);
        DataShortcut.M_MailData.MailAttachAccpetChange();
      }
    }
    else if (err == 1)
    {
      kg.PopupNoticeDlg("LANGUUAGE_KEY_382", null, NoticeDlgState.STATE_CHOOSE);
    }
    else
      kg.PopupNoticeDlg("LANGUUAGE_KEY_" + (371 + err), null, NoticeDlgState.STATE_CHOOSE);
  }
  /// <summary>
  /// 请求删除
  /// </summary>
  /// <param name="objs"></param>
  void OnRequestDeleteMailClick(params object[] objs)
  {
    // Deletion goes to a confirm dialog only for Pay mails or mails with no attachment entries,
    // and other mails get a prompt instead. The callback reads GetSelectId again at the moment the
    // user confirms.
    MailInfo info = DataShortcut.M_MailData.GetMailInfo(DataShortcut.M_MailData.GetSelectId());
    if (info.M_MailType == MailInfo.MailType.Pay || DataShortcut.M_MailData.GetMailInfo(DataShortcut.M_MailData.GetSelectId()).GetMailAttachmentCnt() == 0)
    {
        kg.PopupNoticeDlg("NEWMAIL_DLG_DEL_MAIL_TIP", delegate()
        {
            MailMessage.RequestDeleteMail(DataShortcut.M_MailData.GetSelectId());
        }, NoticeDlgState.STATE_CHOOSE);
    }
    else
    {
      PromptDlg.getInstance.initSimple(LanguageKey.NEWMAIL_DLG_ML_MAILDELETE_ACK_TIP, -250f);
    }
  }
  void OnDeleteMailACK(params object[] objs)
  {
    // Both arguments are read for every result, so the acknowledgement must carry an error code
    // and a mail id. Codes other than 0 and 3 map to key 367 + err, e.g. err 1 gives
    // LANGUUAGE_KEY_368.
    int err = (int)objs[0];
    int nMailId = (int)objs[1];
    //删除成功
    if (err == 0)
    {
        DataShortcut.M_MailData.DealWithRemove(nMailId);
        OnReadMailClick(DataShortcut.M_MailData.GetMailDataCollection().selectIndex);
    }
    //有附件
    else if (err == 3)
    {
      PromptDlg.getInstance.initSimple(LanguageKey.NEWMAIL_DLG_ML_MAILDELETE_ACK_TIP, -250f);
    }
    else
      PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["LANGUUAGE_KEY_" + (367 + err)], -250f);
  }
  void OnRequestDeleteAllMailClick(params object[] objs)
  {
    // With no cached mail, no request is sent.
    if (DataShortcut.M_MailData.GetMailDataCollectionCount() > 0)
    {
      MailMessage.RequestDeleteAllHasReadMail();
    }
  }
  void OnDeleteAllMailACK(params object[] objs)
  {
    // The detail area is cleared only when the list is empty after the server's reply.
    if (DataShortcut.M_MailData.GetMailDataCollectionCount() == 0)
      kg.ClearnMailInfo();
  }
  void OnMailStateACK(params object[] objs)
  {
    kg.RefreshReadInfo(DataShortcut.M_MailData.GetHasReadCount().ToString(), DataShortcut.M_MailData.GetNoReadCount().ToString());
  }
  /// <summary>
  /// 离婚
  /// </summary>
  /// <param name="objs"></param>
  void OnRequestMarryDivorceClick(params object[] objs)
  {
    // The divorce request is sent only when the player's coupleName equals the value returned by
    // kg.getMailSend(). Otherwise a prompt is shown.
    if (DataShortcut.GetMyDatail().coupleName == kg.getMailSend())
      MailMessage.RequestDivorce();
    else
      PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_448, -250f);
  }
  /// <summary>
  /// 请求添加好友
  /// </summary>
  /// <param name="objs"></param>
  void OnRequestAddFriendMarryDivorceClick(params object[] objs)
  {
    MailMessage.RequestAttentionIt(objs[0].ToString());
  }
  /// <summary>
  /// 请求拒绝
  /// </summary>
  /// <param name="objs"></param>
  void OnRefuseClick(params object[] objs)
  {
    // Only Pay and DivorceByAgreement mails have a refuse action, and other types do nothing. For
    // the divorce reply, objs[0] supplies the name, and the flag is 0 when the couple state is 0,
    // otherwise 1.
    MailInfo info = DataShortcut.M_MailData.GetMailInfo(DataShortcut.M_MailData.GetSelectId());
    if (info.M_MailType == MailInfo.MailType.Pay)
    {
      MailMessage.RequestRefusePay();
    }
    else if (info.M_MailType == MailInfo.MailType.DivorceByAgreement)
    {
      string name = objs[0].ToString();
      MailMessage.RequestRefuseDivorceByAgreement(name, DataShortcut.GetMyDatail().GetCoupleState() == 0 ? (byte)0 : (byte)1);
    }
  }
  /// <summary>
  /// 请求同意
  /// </summary>
  /// <param name="objs"></param>
  void OnAccpetFunClick(params object[] objs)
  {
    // A Pay mail is accepted only if isPaid is true for the player's membership level; otherwise
    // the VIP tip opens.
    MailInfo info = DataShortcut.M_MailData.GetMailInfo(DataShortcut.M_MailData.GetSelectId());
    if (info.M_MailType == MailInfo.MailType.Pay)
    {
      if (Singleton<VIPManager>.instance.isPaid[DataShortcut.GetMyDetail().M_Membership])
        MailMessage.RequestAcceptPay();
      else
          kg.OpenVIPTip();
    }
    else if (info.M_MailType == MailInfo.MailType.DivorceByAgreement)
    {
      string name = objs[0].ToString();
      MailMessage.RequestAcceptDivorceByAgreement(name, DataShortcut.GetMyDatail().GetCoupleState() == 0 ? (byte)0 : (byte)1);
    }
  }
  static NoticeDlgControl.NoticeBtnClick md;
  void ShowPopupDialogACK(params object[] objs)
  {
    // err 1 shows objs[1] in a choice dialog, err 2 in an OK-only dialog, and err 3 opens the VIP
    // tip. Any other code does nothing, and without objs[1] the text is empty.
    int err = (int)objs[0];
    string name = string.Empty;
    if (objs.Length > 1)
      name = objs[1].ToString();
    if (err == 1) 
          kg.PopupNoticeDlg(name, null, NoticeDlgState.STATE_CHOOSE);
    else if (err == 2)
          kg.PopupNoticeDlg(name, null, NoticeDlgState.STATE_OK_ONLY);
    else if (err == 3)
        kg.OpenVIPTip();
  }
  /// <summary>
  /// 检查是否需要请求下一页
  /// </summary>
  /// <param name="objs"></param>
  void OnCheckNeedLoadNextPageClick(params object[] objs)
  {
    // ypos is compared with a threshold halfway into the current page. With page 1 and 40 mails
    // per page it is 0 * 40 + 20 = 20, so passing 20 requests page 2 while the server reports more
    // pages.
    int ypos = (int)objs[0];
    if (DataShortcut.M_MailData.GetHasMore() && ypos > DataShortcut.M_MailData.GetCurPageSendLimitCount())
      MailMessage.RequestMailList(DataShortcut.M_MailData.GetNextPage());
  }
  void ResetDataViewACK(params object[] objs)
  {
    kg.ResetView();
  }
}
