/// <summary>
/// Mailbox messages (ML_BASE) and the answers to marriage and divorce mails (MG_BASE). Replies
/// fill MailData and raise the MAIL_* events MailControl handles.
/// </summary>
public static class MailMessage
{
	private static void Send(ML_BASE minor, params object[] objects)
	{
		Singleton<ClientSocket>.instance.SendMessage((int)Major.ML_BASE, (int)minor, objects);
	}

	private static void Send(MG_BASE minor, params object[] objects)
	{
		Singleton<ClientSocket>.instance.SendMessage((int)Major.MG_BASE, (int)minor, objects);
	}

	private static void Trigger(GameEvent gameEvent, params object[] objs)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, objs);
	}

	private static string SelectedSender()
	{
		MailInfo mailInfo = DataShortcut.M_MailData.GetMailInfo(DataShortcut.M_MailData.GetSelectId());
		return mailInfo != null ? mailInfo.M_Sender : string.Empty;
	}

	#region 请求
	/// <summary>[int: page], from 1.</summary>
	public static void RequestMailList(int page)
	{
		Send(ML_BASE.ML_MAILLIST_REQ, page);
	}

	public static void RequestMailToHasRead(int mailId)
	{
		Send(ML_BASE.ML_MAILREAD_REQ, mailId);
	}

	public static void RequestGetMailAttach(int mailId)
	{
		Send(ML_BASE.ML_MAILGETATTACH_REQ, mailId);
	}

	public static void RequestGetAllMailAttach()
	{
		Send(ML_BASE.ML_MAIL_ALL_GET_REQ);
	}

	public static void RequestDeleteMail(int mailId)
	{
		Send(ML_BASE.ML_MAILDELETE_REQ, mailId);
	}

	public static void RequestDeleteAllHasReadMail()
	{
		Send(ML_BASE.ML_MAILDELETEALL_REQ);
	}

	/// <summary>The divorce a divorce mail asks for (the plain one, as the lovers station's).</summary>
	public static void RequestDivorce()
	{
		LoversMessage.MG_MRGDIV_REQ(0);
	}

	/// <summary>Follows the sender of a mail.</summary>
	public static void RequestAttentionIt(string nickname)
	{
		SocialMessage.XG_FRIENDADD_REQ(nickname);
	}

	/// <summary>Answers the paid proposal in the open mail: [cstring: sender] [byte: 1 yes, 0 no].</summary>
	public static void RequestAcceptPay()
	{
		Send(MG_BASE.MG_MRGACP_REQ, SelectedSender(), (byte)1);
	}

	public static void RequestRefusePay()
	{
		Send(MG_BASE.MG_MRGACP_REQ, SelectedSender(), (byte)0);
	}

	/// <summary>
	/// Answers a divorce by agreement: [cstring: couple] [byte: 1 yes, 0 no] [byte: married (1) or
	/// not (0)].
	/// </summary>
	public static void RequestAcceptDivorceByAgreement(string nickname, byte coupleState)
	{
		Send(MG_BASE.MG_MRGWAITACP_REQ, nickname, (byte)1, coupleState);
	}

	public static void RequestRefuseDivorceByAgreement(string nickname, byte coupleState)
	{
		Send(MG_BASE.MG_MRGWAITACP_REQ, nickname, (byte)0, coupleState);
	}
	#endregion

	#region 回复
	/// <summary>
	/// [int: page] [int: more pages 1/0] [int: per page] [int: read] [int: unread] [int: mails]
	/// {[int: id] [cstring: sender] [cstring: title] [cstring: date] [int: attachment,
	/// int.MaxValue for none] [byte: read]}. Page 1 starts the list afresh.
	/// </summary>
	public static void RespondMailList(Message msg)
	{
		msg.Clear();
		MailData data = DataShortcut.M_MailData;
		int page = 0, hasMore = 0, perPage = 0, hasRead = 0, noRead = 0, count = 0;
		msg.Pop(ref page).Pop(ref hasMore).Pop(ref perPage).Pop(ref hasRead).Pop(ref noRead).Pop(ref count);
		if (page <= 1)
		{
			data.ClearMailData();
		}
		for (int i = 0; i < count; ++i)
		{
			int mailId = 0, attachment = 0;
			string sender = string.Empty, title = string.Empty, date = string.Empty;
			byte isRead = 0;
			msg.Pop(ref mailId).Pop(ref sender).Pop(ref title).Pop(ref date).Pop(ref attachment).Pop(ref isRead);
			if (data.GetMailInfo(mailId) == null)
			{
				data.AddMail(mailId, sender, title, date, attachment, isRead, false);
			}
		}
		data.SetPageData(page, hasMore, perPage);
		data.SetMailReadState(hasRead, noRead);
		Trigger(GameEvent.MAIL_GET_MAIL_LIST_ACK);
	}

	/// <summary>
	/// [int: id] [byte: type] [cstring: content] [int: attachments] {[int: item code] [int: count]
	/// [int: date limit]} [int: read] [int: unread].
	/// </summary>
	public static void RespondMailToHasRead(Message msg)
	{
		msg.Clear();
		MailData data = DataShortcut.M_MailData;
		int mailId = 0, count = 0, hasRead = 0, noRead = 0;
		byte mailType = 0;
		string content = string.Empty;
		msg.Pop(ref mailId).Pop(ref mailType).Pop(ref content).Pop(ref count);

		MailInfo mailInfo = data.GetMailInfo(mailId);
		if (mailInfo != null)
		{
			data.UpdateMailInfo(mailId, mailType, content);
			mailInfo.ClearMailAttachment();
		}
		for (int i = 0; i < count; ++i)
		{
			int itemCode = 0, itemCount = 0, dateLimit = 0;
			msg.Pop(ref itemCode).Pop(ref itemCount).Pop(ref dateLimit);
			if (mailInfo != null) mailInfo.AddMailAttachment(itemCode, itemCount, dateLimit);
		}
		if (mailInfo != null && count == 0)
		{
			mailInfo.SetMailAttachment();
		}
		msg.Pop(ref hasRead).Pop(ref noRead);
		data.SetMailReadState(hasRead, noRead);

		if (mailInfo != null)
		{
			Trigger(GameEvent.MAIL_REFRESH_SELECTED_MAIL_ACK, mailId);
		}
		Trigger(GameEvent.MAIL_UPDATE_STATE_ACK);
	}

	/// <summary>[int: result] [int: id]</summary>
	public static void RespondDeleteMail(Message msg)
	{
		msg.Clear();
		int result = 0, mailId = 0;
		msg.Pop(ref result).Pop(ref mailId);
		Trigger(GameEvent.MAIL_DELETE_ACK, result, mailId);
	}

	/// <summary>[int: result] [int: id]; a taken mail leaves the list.</summary>
	public static void RespondMailAttach(Message msg)
	{
		msg.Clear();
		int result = 0, mailId = 0;
		msg.Pop(ref result);
		if (result == 0)
		{
			msg.Pop(ref mailId);
			Trigger(GameEvent.MAIL_GET_ATTACHMENT_ACK, result, mailId);
		}
		else
		{
			Trigger(GameEvent.MAIL_GET_ATTACHMENT_ACK, result);
		}
	}

	/// <summary>[int: result] [int: read] [int: unread]; the list is then asked for afresh.</summary>
	public static void RespondDeleteAllHasReadMail(Message msg)
	{
		msg.Clear();
		int result = 0, hasRead = 0, noRead = 0;
		msg.Pop(ref result);
		if (result == 0)
		{
			msg.Pop(ref hasRead).Pop(ref noRead);
			DataShortcut.M_MailData.SetMailReadState(hasRead, noRead);
			DataShortcut.M_MailData.ClearMailData();
			Trigger(GameEvent.MAIL_DELETEALL_ACK);
			Trigger(GameEvent.MAIL_UPDATE_STATE_ACK);
			RequestMailList(1);
		}
	}

	/// <summary>
	/// [int: result] [int: mails taken] {[int: id]} [int: items] {[int: item code] [int: count]
	/// [int: date limit]}: the taken mails leave the list, the items are shown.
	/// </summary>
	public static void RespondMailAllAttach(Message msg)
	{
		msg.Clear();
		MailData data = DataShortcut.M_MailData;
		int result = 0, mailCount = 0, itemCount = 0;
		msg.Pop(ref result);
		if (result == 0)
		{
			msg.Pop(ref mailCount);
			for (int i = 0; i < mailCount; ++i)
			{
				int mailId = 0;
				msg.Pop(ref mailId);
				data.DealWithRemove(mailId);
			}
			data.ClearAttachment();
			msg.Pop(ref itemCount);
			for (int i = 0; i < itemCount; ++i)
			{
				int itemCode = 0, count = 0, dateLimit = 0;
				msg.Pop(ref itemCode).Pop(ref count).Pop(ref dateLimit);
				data.AddAttachment(count, itemCode, dateLimit);
			}
			data.MailAttachAccpetChange();
			Trigger(GameEvent.MAIL_GET_ATTACHMENT_ACK, result);
			Trigger(GameEvent.MAIL_VIEW_RESET_ACK);
		}
		else
		{
			Trigger(GameEvent.MAIL_GET_ATTACHMENT_ACK, result);
		}
	}

	/// <summary>The answer to a proposal: [int: popup (1 choice, 2 notice, 3 VIP tip)] [cstring: text].</summary>
	public static void RespondMarry(Message msg)
	{
		RespondPopup(msg);
	}

	/// <summary>The answer to a paid mail: [int: popup] [cstring: text].</summary>
	public static void RespondPayRet(Message msg)
	{
		RespondPopup(msg);
	}

	private static void RespondPopup(Message msg)
	{
		msg.Clear();
		int code = 0;
		string text = string.Empty;
		msg.Pop(ref code).Pop(ref text);
		Trigger(GameEvent.MAIL_SHOW_POPUP_ACK, code, text);
	}
	#endregion
}
