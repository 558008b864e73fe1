/*
 * Handles two game events. Opening a player-info panel records the panel type and nickname in
 * CommonData, then raises PLAYERINFO_BASE_OPEN_CHILD with that type. A ladder team invite shows a
 * notice dialog whose OK and Cancel buttons send an accept request for the inviter's team.
 */
using UnityEngine;

public class CommonControl : BaseControl
{

	protected override void OnInit()
	{
	}
	
	protected override void AddEvent()
	{
		AddCustomerEvent(GameEvent.PLAYERINFO_BASE_OPEN, BaseOpenDialog);
		AddCustomerEvent(GameEvent.LADDER_INVITE_MSG_TEAM_ADD, LadderNoticeOpen);
	}
	
	public override void Reset()
	{
		
	}
	
	protected override void OnUpdate()
	{
		
	}
	
	void BaseOpenDialog(params object[] objs)
	{
		// objs[0] arrives as a boxed int and is unboxed before the enum cast; objs[1] is the
		// nickname, which the hall's friend button sends as empty.
		CommonData.ShowPanelType type = (CommonData.ShowPanelType)((int)objs[0]);
		string name = (string)objs [1];
		
		CommonData comData = DataShortcut.M_CommonData;
		comData.AddOpenPanelType(type, name);
		
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_OPEN_CHILD, new object[]{
			type
		});
	}

	void LadderNoticeOpen(params object[] objs)
	{
		string msg = (string)objs [0];
		string content = string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Invite],msg);
		SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem ().PopUpNoticeDlg (string.Empty , content, OnLadderOkClick , OnLadderCancelClick , false);
	}

	void OnLadderOkClick()
	{
		int teamId = DataShortcut.M_LadderData.M_inviter.teamId;
		// The first argument is 0 on OK and 1 on Cancel; both handlers read the team id from the
		// stored inviter at click time.
		LadderMessage.LM_INVITE_TEAM_ACCEPT_REQ (0, teamId);
	}

	void OnLadderCancelClick()
	{
		int teamId = DataShortcut.M_LadderData.M_inviter.teamId;
		LadderMessage.LM_INVITE_TEAM_ACCEPT_REQ (1, teamId);
	}
}
