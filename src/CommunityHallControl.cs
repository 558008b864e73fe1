/*
 * Drives CommunityHallView. When the view opens, it requests family, channel, seven-day gift and
 * own user detail data, and the replies come back as events that refresh the view. The seven-day
 * gift button shows only while some day is unsigned, and its effect is on only while today is
 * unsigned. After the new-player guide finishes, a month-gift request is sent with a guide flag
 * set. The reply then arrives as COMMUNITYHALL_NEW_GUILD_ACK, which clears the flag and opens
 * either sign-in or the one-year activity.
 */
using UnityEngine;
using LitJson;

public class CommunityHallControl : BaseViewControl<CommunityHallView>
{

	protected override void OnInit ()
	{
	
	}

	protected override void AddEvent ()
	{
		AddOpenViewEvent(GameEvent.COMMUNITYHALL_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.COMMUNITYHALL_VIEW_CLOSE); 
		AddCustomerEvent (GameEvent.GET_USER_DETAIL_ACK, UpdateUserDetail);
		AddCustomerEvent (GameEvent.COMMUNITYHALL_CLOSE_ACTIVITY, OpenSignInWhenActivityClose);
		AddSingleViewEvent(GameEvent.SHOW_CHANNELNAME, ShowChannelName);
		AddSingleViewEvent( GameEvent.CHASEROOM_START , ChaseRoomStart);
		AddSingleViewEvent(GameEvent.SEVENDAY_GET_INFO_ACK, OnSevenDayGetInfoAck);
		AddSingleViewEvent(GameEvent.SEVENGIFTREWARD_SHOWANI, ShowSevenGiftAni);
		AddSingleViewEvent(GameEvent.SEVENDAYGIFT_VIEW_CLOSE, OnSevenDayGiftPanelClose);
		AddSingleViewEvent(GameEvent.COMMUNITYHALL_NEW_GUILD_FINISH, OnNewGuildFinish);
		AddSingleViewEvent(GameEvent.COMMUNITYHALL_NEW_GUILD_ACK, OnCheckMonthSignAck);
	}
	
	protected override void OnInitView( params object[] objs )
	{
		// Every request below is skipped when kg is null.
		if (kg != null) {
			Singleton<ClientSocket>.instance.still = false;

			FamilyMessage.IN_TOP_FAMILY_REQ();
			ShowChannelName ();

			Singleton<ClientSocket>.instance.SendMessage(4500, 4);

			SevenDayGiftMessage.SevenDayGetInfoReq();

			var keys = new System.Collections.Generic.List<string>();
			keys.Add (DataShortcut.GetMyDetail().M_NickName);

			// The key list and this controller travel with the request, and UpdateUserDetail uses
			// the controller to recognise its own reply.
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
				GameEvent.GET_USER_DETAIL,
				new object[]{keys,this});
			kg.RefreshLadderGSState(DataShortcut.M_UserData.HasLadderGSState());
		}
	}

	public override void Reset()
	{
	}
	
	protected override void OnUpdate()
	{

	}

	private void ShowSevenGiftAni(params object[] objs)
	{
		kg.ShowSevenGiftAni();
	}

	private void OnSevenDayGiftPanelClose(params object[] objs)
	{
		if(DataShortcut.M_SevenGiftRewardData.IsAllSigned())
		{
			kg.SevenGiftEnable(false);
		}
		else
		{
			kg.SevenGiftEnable(true);
			kg.SevenGiftEffectEnable(!DataShortcut.M_SevenGiftRewardData.IsSignedToday());
		}
	}

	private void OnSevenDayGetInfoAck(params object[] objs)
	{
		// Reuses the close logic with no arguments, so button visibility follows the freshly
		// received gift data.
		OnSevenDayGiftPanelClose();
	}

	private void ShowChannelName(params object[] objs)
	{
		kg.RefreshChannel ();
	}

	void UpdateUserDetail(params object[] objs)
	{
		var keys = (System.Collections.Generic.List<string>)objs[0];
		object targetTab = objs [1];
		// Only a reply asked for here about the player's own detail refreshes.
		if (targetTab != this || keys.Count < 1 || keys [0] != DataShortcut.M_UserData.M_MyDetail.M_NickName) return;

		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
			GameEvent.PLAYERINFOMAIN_REFRESH);
	}

	private void OnNewGuildFinish(params object[] objs)
	{
		// Set before the request so CommunityHallMessage routes the month-gift reply to
		// COMMUNITYHALL_NEW_GUILD_ACK instead of GET_MONTH_SING_ACK.
		SingletonBehaviour<NewPlayerGuideManager>.instance.isNewGuildFinishSend = true;
		CommunityHallMessage.MONTH_GIFT_GET_INGO_REQ();
	}

	private void OnCheckMonthSignAck(params object[] objs)
	{
		// Cleared first, so later month-gift replies go through the normal event again.
		SingletonBehaviour<NewPlayerGuideManager>.instance.isNewGuildFinishSend = false;
		if (!SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().M_isGetSignInfoOnce) return;

		// The one-year activity opens instead of sign-in whenever Activity_Init_Show is set.
		if(!Singleton<GlobalManager>.instance.Activity_Init_Show)
		{
			kg.OpenSignIn();
		}
		else
		{
			kg.OpenOneYearActivity();
		}
	}


	protected void OpenSignInWhenActivityClose(params object[] objs)
	{
		if(kg)
			kg.OneYearCloseClicked();
	}

	private void ChaseRoomStart( params object[] objs )
	{
		Singleton<SwitchSceneManager>.instance.GotoNextScene (State.StateLobby);
	}
}
