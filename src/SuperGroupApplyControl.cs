/*
 * Handles the apply list of a group. On open it binds the apply data to the view. It turns per-row
 * and bulk agree or delete clicks into requests, and on each acknowledgement it shows a prompt and
 * then refreshes. Every refresh calls ApplyChangeAccept and then enables the bulk buttons
 * according to whether the list is full and whether any applies exist. Operation byte 0x00 means
 * agree and 0x01 means delete, matching the mapping in SuperGroupApplyView.
 */
using UnityEngine;

public class SuperGroupApplyControl : BaseViewControl<SuperGroupApplyView>
{
	protected override void OnInit()
	{

	}
	protected override void AddEvent()
	{
		AddOpenViewEvent(GameEvent.SUPERGROUPAPPLY_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.SUPERGROUPAPPLY_VIEW_CLOSE);

		AddSingleViewEvent(GameEvent.SUPERGROUPAPPLY_REFRESH_LIST, OnRefreshApplyList);
		AddSingleViewEvent(GameEvent.SUPERGROUPAPPLY_OPER_CLICK, OnApplyOperClick);
		AddSingleViewEvent(GameEvent.SUPERTEAMRANK_APPLY_OPER_ACK, OnApplyOperAck);
		AddSingleViewEvent(GameEvent.SUPERTEAMRANK_APPLY_OPER_ALL_ACK, OnApplyOperAllAck);
		AddSingleViewEvent(GameEvent.SUPERGROUPAPPLY_OPER_All_AGREE_CLICK, OnApplyOperAllAgreeClick);
		AddSingleViewEvent(GameEvent.SUPERGROUPAPPLY_OPER_All_DELETE_CLICK, OnApplyOperAllDeleteClick);
	}
	protected override void OnInitView(params object[] objs)
	{
		if (kg != null)
		{
			kg.InitDataView(DataShortcut.M_SuperGroupData.GetApplyData());
			OnRefreshApplyList();
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("SuperGroupApply View Missing!");
		}
	}
	protected override void OnUpdate()
	{

	}
	public override void Reset()
	{

	}

	private void OnRefreshApplyList(params object[] objs)
	{
		SuperGroupData sgda = DataShortcut.M_SuperGroupData;
		// ApplyChangeAccept runs before the flags are read, so RefreshWidget sees the updated
		// state.
		sgda.ApplyChangeAccept();
		kg.RefreshWidget(sgda.IsApplyFullInfo(), sgda.HasApply());
	}

	private void OnApplyOperClick(params object[] objs)
	{
		// The view sends the data index first and the operation second; the index is mapped to the
		// key that the request expects.
		int userIndex = (int)objs[0];
		byte oper = (byte)objs[1];
		int key = DataShortcut.M_SuperGroupData.GetUserIndex(userIndex);
		SuperGroupMessage.OnSuperGroupApplyOperReq(oper, key);
	}
	private void OnApplyOperAck(params object[] objs)
	{
		// The acknowledgement carries the operation first and the user index second, the reverse
		// of the click order.
		byte oper = (byte)objs[0];
		int userIndex = (int)objs[1];
		if (oper == 0x00)
		{
			string nickname = DataShortcut.M_SuperGroupData.GetNickname(userIndex);
			string message = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPLY_GROUP], nickname);
			PromptDlg.getInstance.initSimple(message, -250f);
		}
		else
		{
			PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_INFO_OPER, -250f);
		}
		OnRefreshApplyList();
	}

	private void OnApplyOperAllAgreeClick(params object[] objs)
	{
		// When ApplyListExceedMyUser holds, the agree-all request is sent only from the confirm
		// dialog's callback; otherwise it goes out at once.
		if (DataShortcut.M_SuperGroupData.ApplyListExceedMyUser())
		{
			string content = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_INFO_APPLY_LIST_NOTICE]);
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, content,
				OnCallAllApplyAgreeClick, null, false);
		}
		else
		{
			OnCallAllApplyAgreeClick();
		}
	}
	private void OnCallAllApplyAgreeClick()
	{
		SuperGroupMessage.OnSuperGroupApplyOperAllReq((byte)0x00);
	}
	private void OnApplyOperAllDeleteClick(params object[] objs)
	{
		SuperGroupMessage.OnSuperGroupApplyOperAllReq((byte)0x01);
	}
	private void OnApplyOperAllAck(params object[] objs)
	{
		byte oper = (byte)objs[0];
		string openOrRemove1502 = (string)objs[1];
		if (oper == 0x00)
		{
			// For agree-all, openOrRemove1502 fills the format placeholder; any other operation
			// shows a fixed text instead.
			string message = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPLY_ALL_GROUP],openOrRemove1502);
			PromptDlg.getInstance.initSimple(message, -250f);
		}
		else
		{
			PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_INFO_OPER, -250f);
		}
		OnRefreshApplyList();
	}
}
