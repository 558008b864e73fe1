/*
 * RoomControl runs a multiplayer room screen. AddEvent binds game events to handlers that read
 * shared state from DataShortcut.M_RoomData and its sibling data objects, then either send a
 * RoomMessage request or pass values on to kg. Most actions are split in two: a click handler
 * sends a request, and a separate ack handler refreshes from room data when the reply event
 * arrives. OnInitView rebuilds the screen through RefreshView and then issues start-up requests.
 * Three fields carry state across events: m_NextState from a leave request to its ack,
 * m_ClickPlayerSlot from a model click to the friend-list reply, and m_RoomWacthView while the
 * look-on list is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomControl : BaseViewControl<RoomView>
{
	private const string m_ChangeModelEffectPath = "ScenePrefabs/Transfiguration/";

	/// <summary>
	/// Written by OutOfRoom and read by GotoNextScene when ROOM_OUTOF_ACK arrives. If the ack comes
	/// with no earlier OutOfRoom call, the lobby is the target.
	/// </summary>
	private State m_NextState = State.StateLobby;

	/// <summary>
	/// Set by WacthViewOpen and cleared by WacthViewClose, so it is null whenever the look-on list
	/// is not open. RemoveRole and RefreshWacthData check it for null before calling it.
	/// </summary>
	private RoomLookOnListView m_RoomWacthView;

	/// <summary>
	/// Slot of another player whose model was clicked, kept until the friend list is ready. -1
	/// means nothing is pending, and OnFriendListAck then ignores the reply.
	/// </summary>
	private int m_ClickPlayerSlot = -1;

	protected override void AddEvent ()
	{
		this.AddOpenViewEvent (GameEvent.ROOM_VIEW_OPEN);
		this.AddCloseViewEvent (GameEvent.ROOM_VIEW_CLOSE);
		// OutOfRoom and GotoNextScene work as a pair: the first records the target state and sends
		// the leave request, and the second acts only once the server ack arrives.
		this.AddCustomerEvent (GameEvent.ROOM_OUTOF, new EventHandler (this.OutOfRoom));
		this.AddCustomerEvent (GameEvent.ROOM_OUTOF_ACK, new EventHandler (this.GotoNextScene));
		this.AddCustomerEvent (GameEvent.ROOM_INIT_SETTING, new EventHandler (this.InitSetting));
		this.AddCustomerEvent (GameEvent.ROOM_SLOT_REMOVE_PLAYER, new EventHandler (this.RoomRemovePlayer));
		this.AddCustomerEvent (GameEvent.ROOM_X_START_ACK, new EventHandler (this.StartAck));
		this.AddCustomerEvent (GameEvent.NEWGUIDE_ADDFAKEROLEINFO, new EventHandler (this.AddFakeRoleInfo));
		this.AddSingleViewEvent (GameEvent.ROOM_XG_ROOM_RENAME_ACK, new EventHandler (this.RefreshRoomName));
		// This event and ROOM_BABY_AVATAR_INFO_ACK share UpdateRole, so both payloads must start
		// with a boxed byte slot; a boxed int would fail to unbox.
		this.AddSingleViewEvent (GameEvent.ROOM_UPDATEROOMUSERINFO, new EventHandler (this.UpdateRole));
		this.AddSingleViewEvent (GameEvent.ROOM_BABY_AVATAR_INFO_ACK, new EventHandler (this.UpdateRole));
		this.AddSingleViewEvent (GameEvent.ROOM_UPDATE_ROOM_BABY_INFO, new EventHandler (this.UpdateBaby));
		// RemoveRole also unboxes a byte slot; UserChange raises this event with that shape.
		this.AddSingleViewEvent (GameEvent.ROOM_USER_LEAVE, new EventHandler (this.RemoveRole));
		this.AddSingleViewEvent (GameEvent.ROOM_MSG_SLOT_BADGE_INFO, new EventHandler (this.RefreshRoomBadge));
		this.AddSingleViewEvent (GameEvent.ROOM_ROOMTYPE_CHANGE, new EventHandler (this.ChangeScene));
		this.AddSingleViewEvent (GameEvent.ROOM_START_GAME_CLICK, new EventHandler (this.StartGame));
		this.AddSingleViewEvent (GameEvent.ROOM_READY_CLICK, new EventHandler (this.ReadyClick));
		this.AddSingleViewEvent (GameEvent.ROOM_USER_STATE, new EventHandler (this.RefreshUserStateWidget));
		this.AddSingleViewEvent (GameEvent.ONCLICK_PLAYER_MODEL, new EventHandler (this.OnClickPlayerModel));
		this.AddSingleViewEvent (GameEvent.ROOM_MSG_BATTLE_CHANGE_TEAM, new EventHandler (this.MSGBattleChangeTeam));
		this.AddSingleViewEvent (GameEvent.ROOM_MSG_BATTLE_ONE_TEAM, new EventHandler (this.MSGBattleOneTeam));
		this.AddSingleViewEvent (GameEvent.ROOM_MSG_BATTLE_ALL_TEAM, new EventHandler (this.MSGBattleAllTeam));
		this.AddSingleViewEvent (GameEvent.ROOM_CLICK_TEAM_CHANGE, new EventHandler (this.OnClickTeamChange));
		this.AddSingleViewEvent (GameEvent.ROOM_REVERT_CHANGE, new EventHandler (this.RefreshRevertChange));
		this.AddSingleViewEvent (GameEvent.ROOM_REVERT_INTO, new EventHandler (this.MSGRevertInto));
		this.AddSingleViewEvent (GameEvent.ROOM_REVERT_SELECT, new EventHandler (this.RefreshRevertSelect));
		this.AddSingleViewEvent (GameEvent.ROOM_INIT_SETTING_VIEW, new EventHandler (this.InitSettingView));
		this.AddSingleViewEvent (GameEvent.ROOM_OPEN_SETTING_VIEW, new EventHandler (this.OpenSetting));
		this.AddSingleViewEvent (GameEvent.ROOM_CONFIRM_SETTING, new EventHandler (this.ConfirmSetting));
		this.AddSingleViewEvent (GameEvent.ROOM_SONG_STAR_GET_REWARD_CLICK, new EventHandler (this.GetSongStarReward));
		this.AddSingleViewEvent (GameEvent.ROOM_SONG_STAR_GET_REWARD_ACK, new EventHandler (this.SongStarRewarResult));
		this.AddSingleViewEvent (GameEvent.ROOM_SEL_MAP_ACK, new EventHandler (this.RefreshMap));
		this.AddSingleViewEvent (GameEvent.ROOM_MSG_SEL_MODE_ACK, new EventHandler (this.RefreshMode));
		this.AddSingleViewEvent (GameEvent.ROOM_SEL_MUSIC_ACK, new EventHandler (this.RefreshSongInfo));
		this.AddSingleViewEvent (GameEvent.ROOM_USER_CHANGE, new EventHandler (this.UserChange));
		this.AddSingleViewEvent (GameEvent.ROOM_CLICKSLOT_CLOSE, new EventHandler (this.RefreshSlotClose));
		this.AddSingleViewEvent (GameEvent.ROOM_CLICKSLOT_OPEN, new EventHandler (this.RefreshSlotOpen));
		this.AddSingleViewEvent (GameEvent.ROOM_SLOT_STATE_CHANGE, new EventHandler (this.RefreshSlotChange));
		this.AddSingleViewEvent (GameEvent.ROOM_KICKOUT, new EventHandler (this.RefreshKickOut));
		this.AddSingleViewEvent (GameEvent.ROOM_CHARMISCHANGE, new EventHandler (this.RefreshCharmChange));
		this.AddSingleViewEvent (GameEvent.ROOM_LEVELISCHANGE, new EventHandler (this.RefreshLevelChange));
		// WacthViewOpen registers two more handlers directly on the event singleton, outside this
		// list, and WacthViewClose removes them again.
		this.AddSingleViewEvent (GameEvent.ROOM_WACTH_VIEW_OPEN, new EventHandler (this.WacthViewOpen));
		this.AddSingleViewEvent (GameEvent.ROOM_WACTH_VIEW_CLOSE, new EventHandler (this.WacthViewClose));
		this.AddSingleViewEvent (GameEvent.ROOM_REFRESH_WACTH_DATA, new EventHandler (this.RefreshWacthData));
		this.AddSingleViewEvent (GameEvent.SOCIAL_FRIEND_ACK, new EventHandler (this.OnFriendListAck));
		this.AddSingleViewEvent (GameEvent.ONE_YEAR_REWARD, new EventHandler (this.OnOneYearReward));
		this.AddSingleViewEvent (GameEvent.ONE_YEAR_GET_REWARD, new EventHandler (this.OnGetOneYearReward));
		this.AddSingleViewEvent (GameEvent.ONE_YEAR_REWARD_OPEN, new EventHandler (this.OnOneYearRewardOpen));
		this.AddSingleViewEvent (GameEvent.ONE_YEAR_REWARD_CLICKED, new EventHandler (this.OnOneYearRewardClicked));
		this.AddSingleViewEvent (GameEvent.FAMILY_ACCEPT_INVITE_CLICK, new EventHandler (this.OnAcceptInviteClick));
		this.AddSingleViewEvent (GameEvent.FAMILY_POPUP_INVITE_CLICK, new EventHandler (this.OnPopupInvite));
		this.AddSingleViewEvent (GameEvent.PANELTRANSFIGURATION_CHANGEMODEL_NTF, new EventHandler (this.OnChangeModelBroadCastAck));
	}

	protected override void OnInit ()
	{
	}

	/// <summary>
	/// Does nothing while kg is null. Once the screen is built, a banned player is routed to
	/// RefreshKickOut in place of the usual start-up requests.
	/// </summary>
	protected override void OnInitView (params object[] objs)
	{
		if (this.kg != null) {
			this.RefreshView ();
			// Revert difficulty is sent only outside heartbeat mode, which matches RefreshMode
			// turning the revert icons off in that mode.
			if (DataShortcut.M_RoomData.M_DanceMode != DANCE_MODE.DANCEMODE_HEARTBEAT) {
				RoomMessage.RM_CHANGE_REVERTMODE_REQ (DataShortcut.M_DanceData.M_RevertModeDiff);
			}
			if (DataShortcut.M_RoomData.GetBan ()) {
				this.RefreshKickOut (new object[] {});
			} else {
				// Talk path, reward query, both time syncs, the player-info refresh event and the
				// MB request are only issued for players who are not banned.
				RoomMessage.RM_TALK_PATH_REQ ();
				this.OnOneYearReward (new object[] {});
				Singleton<TimeUtils>.instance.SynTime ();
				Singleton<TimeUtils>.instance.SynTime_battle ();
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.PLAYERINFOMAIN_REFRESH, new object[] {});
				GameCommonMessage.XG_GET_NOW_MB_REQ ();
			}
			// Set on both branches, banned or not.
			HideSceneLoad.ShowScene = true;
		}
	}

	/// <summary>
	/// Rebuilds everything from room data, in this order: scene, number and name, watch count, then
	/// map and song. A value of -1 means map or song is not chosen yet, and its widget is left
	/// alone.
	/// </summary>
	private void RefreshView ()
	{
		RoomData roomData = DataShortcut.M_RoomData;
		this.ChangeScene (new object[] {});
		this.kg.RefreshRoomNum (roomData.GetRoomNum ());
		this.kg.RefreshRoomName (roomData.GetRoomName ());
		this.RefreshWacthData (new object[] {});
		if (roomData.M_RoomMapID != -1) {
			this.RefreshMap (new object[] {});
		}
		if (roomData.M_SongTitle != -1) {
			this.RefreshSongInfo (new object[] {});
		}
		this.RefreshMode (new object[] {});
		this.kg.LoadPlayerCharm ();
		this.kg.HideOneYearButton ();
		// Walks slots 0 to M_RoomLimit-1. Slots below M_RoomSlotNum are player positions: occupied
		// ones go through UpdateRole and empty ones get their slot state. Higher slots only reach
		// RefreshUserStateWidget. Example: limit 8 and slot count 4 draw slots 0-3 as players,
		// while slots 4-7 matter only if one of them is the player's own.
		byte slot = 0;
		while ((int)slot < roomData.M_RoomLimit) {
			if ((int)slot < roomData.M_RoomSlotNum) {
				if (roomData.IsHaveUserBySlot (slot)) {
					this.UpdateRole (new object[] { slot });
				} else {
					this.kg.RefreshSlotState (slot, roomData.GetRoomSlotState (slot));
				}
			} else {
				this.RefreshUserStateWidget (new object[] { slot, roomData.GetRoomUserStateBySlot (slot) });
			}
			slot += 1;
		}
		// The level-up and charm handlers clear their flags in room data, so a later rebuild does
		// not show the same popup again.
		if (roomData.IsLevelUp ()) {
			this.RefreshLevelChange (new object[] {});
		}
		if (roomData.IsCharm ()) {
			this.RefreshCharmChange (new object[] {});
		}
	}

	public override void Reset ()
	{
	}

	protected override void OnUpdate ()
	{
	}

	/// <summary>
	/// Redraws one occupied slot: the role itself, its revert icon, its state widget, and then the
	/// revert panel, which is shown only when the local player is not looking on.
	/// </summary>
	private void UpdateRole (params object[] objs)
	{
		byte slot = (byte)objs[0];
		RoomData roomData = DataShortcut.M_RoomData;
		this.kg.UpdateRole (slot);
		this.kg.ChangeRevertIcon (slot, roomData.GetRevertDiff (slot));
		this.RefreshUserStateWidget (new object[] { slot, roomData.GetRoomUserStateBySlot (slot) });
		this.RefreshRevertDiffInfo (!roomData.SelfIsLootOn ());
	}

	/// <summary>
	/// Unlike UpdateRole, the slot here is a boxed int, followed by the BabyDetail.
	/// </summary>
	private void UpdateBaby (params object[] objs)
	{
		int slot = (int)objs[0];
		BabyDetail babyDetail = (BabyDetail)objs[1];
		this.kg.UpdateBaby (slot, babyDetail);
	}

	/// <summary>
	/// Expects a boxed int slot and a List&lt;int&gt; of badge ids, in that order.
	/// </summary>
	private void RefreshRoomBadge (params object[] args)
	{
		int slot = (int)args[0];
		List<int> badgeList = (List<int>)args[1];
		this.kg.UpdateBadge (slot, badgeList);
	}

	/// <summary>
	/// Slots 0-3 are the player positions; any higher slot counts as a spectator, so only the watch
	/// count changes. Example: slot 5 refreshes the watch data, while slot 2 removes the role and
	/// re-evaluates the team button.
	/// </summary>
	public void RemoveRole (params object[] objs)
	{
		byte slot = (byte)objs[0];
		RoomData roomData = DataShortcut.M_RoomData;
		if (slot < 4) {
			this.kg.RemoveRole (slot);
			this.RefreshTeamBtn ();
		} else {
			this.RefreshWacthData (new object[] {});
		}
		this.RefreshRevertDiffInfo (!roomData.SelfIsLootOn ());
		if (this.m_RoomWacthView != null) {
			this.m_RoomWacthView.UserLeave (slot);
		}
	}

	/// <summary>
	/// Keeps only the first source: while M_FakeRoleData is set, later calls do nothing. Each fake
	/// field becomes a level-0 user in slot index+1, so slot 0 stays free; two fields fill slots 1
	/// and 2. Every field's parts array needs at least five entries for the default avatar.
	/// </summary>
	private void AddFakeRoleInfo (params object[] objs)
	{
		if (DataShortcut.M_RoomData.M_FakeRoleData == null) {
			IFakeRoleDataSource fakeRoleDataSource = objs[0] as IFakeRoleDataSource;
			DataShortcut.M_RoomData.M_FakeRoleData = fakeRoleDataSource;
			PlayerField[] fakePlayerField = fakeRoleDataSource.GetFakePlayerField ();
			for (byte index = 0; (int)index < fakePlayerField.Length; index += 1) {
				UserDetail userDetail = new UserDetail ();
				userDetail.Init ((byte)fakePlayerField[(int)index].gender, fakePlayerField[(int)index].name);
				userDetail.SetMemberLevel (0);
				userDetail.SetVIPLevel (0);
				userDetail.SetLevel (0);
				userDetail.InitDefaultAvatar (fakePlayerField[(int)index].parts[0], fakePlayerField[(int)index].parts[1], fakePlayerField[(int)index].parts[2], fakePlayerField[(int)index].parts[3], fakePlayerField[(int)index].parts[4]);
				DataShortcut.M_RoomData.AddRoomUserData ((byte)((int)index + 1), userDetail, 1, 0);
			}
		}
	}

	/// <summary>
	/// A result of 0 means success and refreshes the name for everyone. Prompts, for success or
	/// failure, go only to the room master, so other players see nothing when a rename fails.
	/// </summary>
	private void RefreshRoomName (params object[] objs)
	{
		int result = (int)objs[0];
		RoomData roomData = DataShortcut.M_RoomData;
		if (result == 0) {
			this.kg.RefreshRoomName (roomData.GetRoomName ());
			if (roomData.SelfIsRoomMaster ()) {
				PromptDlg.getInstance.initSimple (LanguageKey.ROOM_RENAME_TRUE, -250f);
			}
		} else if (roomData.SelfIsRoomMaster ()) {
			PromptDlg.getInstance.initSimple (LanguageKey.ROOM_RENAME_FALSE, -250f);
		}
	}

	private void ReadyClick (params object[] objs)
	{
		RoomMessage.GX_READY_REQ ();
	}

	/// <summary>
	/// objs[1] is a boxed int cast to RoomUserState. Spectator slots skip the per-slot state but
	/// still reach RefreshSelfWidget, which covers a local player who is looking on.
	/// </summary>
	private void RefreshUserStateWidget (params object[] objs)
	{
		byte slot = (byte)objs[0];
		RoomUserState stateType = (RoomUserState)((int)objs[1]);
		if ((int)slot < DataShortcut.M_RoomData.M_RoomSlotNum) {
			this.kg.RefreshSlotPlayerState (slot, stateType);
		}
		this.RefreshSelfWidget ((int)slot);
	}

	/// <summary>
	/// Acts only on the local player's slot. The rename button is active only while the player is
	/// master.
	/// </summary>
	private void RefreshSelfWidget (int slot)
	{
		RoomData roomData = DataShortcut.M_RoomData;
		if (slot == roomData.GetMySlot ()) {
			RoomUserState roomUserState = roomData.M_SelfUserState ();
			this.kg.RefreshSelfButtons (roomUserState);
			this.kg.RefreshRenameButton (roomUserState == RoomUserState.IsMaster);
		}
	}

	/// <summary>
	/// objs[0] is a boxed int converted to State. The scene switch waits for the ack.
	/// </summary>
	private void OutOfRoom (params object[] objs)
	{
		this.m_NextState = (State)((int)objs[0]);
		RoomMessage.RM_OUTOF_REQ ();
	}

	private void MSG_OUTOF_BROADCAST_ACK (params object[] objs)
	{
		int slot = (int)objs[0];
		this.kg.UpdateRole (slot);
	}

	/// <summary>
	/// Ignores its arguments and reads M_RoomType, so the same method serves the room-type event
	/// and RefreshView.
	/// </summary>
	public void ChangeScene (params object[] objs)
	{
		this.kg.RefreshScene (DataShortcut.M_RoomData.M_RoomType);
	}

	/// <summary>
	/// Room data is reset before the switch so the next scene starts without room state.
	/// </summary>
	private void GotoNextScene (params object[] objs)
	{
		DataShortcut.M_RoomData.Reset ();
		Singleton<SwitchSceneManager>.instance.GotoNextScene (this.m_NextState);
	}

	private void StartGame (params object[] objs)
	{
		RoomMessage.GX_START_REQ ();
	}

	/// <summary>
	/// A result of 0 chooses the game scene by dance mode: heartbeat goes to StateClubGame, battle
	/// to StateBattleGame, and every other mode to StateGame. Codes 1-4 show prompts; any other
	/// non-zero code shows nothing. Codes 1 and 2 resolve their text through languageReader first,
	/// while 3 and 4 pass the key itself.
	/// </summary>
	private void StartAck (params object[] objs)
	{
		int result = (int)objs[0];
		if (result == 0) {
			RoomData roomData = DataShortcut.M_RoomData;
			if (roomData.M_DanceMode == DANCE_MODE.DANCEMODE_HEARTBEAT) {
				Singleton<SwitchSceneManager>.instance.GotoNextScene (State.StateClubGame);
			} else if (roomData.M_DanceMode == DANCE_MODE.DANCEMODE_BATTLE) {
				Singleton<SwitchSceneManager>.instance.GotoNextScene (State.StateBattleGame);
			} else {
				Singleton<SwitchSceneManager>.instance.GotoNextScene (State.StateGame);
			}
		}
		if (result == 1) {
			PromptDlg.getInstance.initSimple (UserMgr.getInstance.languageReader [LanguageKey.LANGUUAGE_KEY_229], -250f);
		} else if (result == 2) {
			PromptDlg.getInstance.initSimple (UserMgr.getInstance.languageReader [LanguageKey.GAME_START_ERROR_2], -250f);
		} else if (result == 3) {
			PromptDlg.getInstance.initSimple (LanguageKey.BATTLEMODE_NEED_TWO, -250f);
		} else if (result == 4) {
			PromptDlg.getInstance.initSimple (LanguageKey.BattleMode_Team_Imballance, -250f);
		}
	}

	/// <summary>
	/// Called from RefreshMode. It refreshes the team button and then passes each slot and team
	/// pair reported by TeamAction to SetTeamLights.
	/// </summary>
	private void SwitchTeam (bool isShow)
	{
		RoomData roomData = DataShortcut.M_RoomData;
		bool showTeam = roomData.SelfHasTeam () && isShow;
		this.RefreshTeamBtn ();
		roomData.TeamAction (delegate(int slot, int team) {
			this.kg.SetTeamLights (slot, team);
		});
	}

	/// <summary>
	/// The team button is active only in battle mode and only when the local player is not looking
	/// on. The own-team sprite is updated before the button is enabled.
	/// </summary>
	private void RefreshTeamBtn ()
	{
		RoomData roomData = DataShortcut.M_RoomData;
		if (roomData.M_DanceMode == DANCE_MODE.DANCEMODE_BATTLE && !roomData.SelfIsLootOn ()) {
			this.ChangeSelfTeamSprite ();
			this.kg.SetTeamBtnActive (true);
		} else {
			this.kg.SetTeamBtnActive (false);
		}
	}

	private void ChangeSelfTeamSprite ()
	{
		RoomData roomData = DataShortcut.M_RoomData;
		this.kg.ChangeTeamSprite (roomData.GetMyTeam ());
	}

	/// <summary>
	/// Only sends the request. The lights change later, when ROOM_MSG_BATTLE_CHANGE_TEAM arrives.
	/// </summary>
	private void OnClickTeamChange (params object[] obj)
	{
		int team = (int)obj[0];
		RoomMessage.DW_CHANGE_TEAM_REQ (team);
	}

	/// <summary>
	/// Maps the nickname to a slot for the lights, and also redraws the own-team sprite when the
	/// nickname is the local player's.
	/// </summary>
	private void MSGBattleChangeTeam (params object[] objs)
	{
		string nickname = (string)objs[0];
		byte team = (byte)objs[1];
		RoomData roomData = DataShortcut.M_RoomData;
		int slotByNickName = roomData.GetSlotByNickName (nickname);
		if (nickname == DataShortcut.GetMyDatail ().M_NickName) {
			this.ChangeSelfTeamSprite ();
		}
		this.kg.SetTeamLights (slotByNickName, (int)team);
	}

	/// <summary>
	/// Same payload as MSGBattleChangeTeam, but it re-evaluates the whole team button in place of
	/// the sprite.
	/// </summary>
	private void MSGBattleOneTeam (params object[] objs)
	{
		string nickname = (string)objs[0];
		byte team = (byte)objs[1];
		RoomData roomData = DataShortcut.M_RoomData;
		int slotByNickName = roomData.GetSlotByNickName (nickname);
		this.RefreshTeamBtn ();
		this.kg.SetTeamLights (slotByNickName, (int)team);
	}

	/// <summary>
	/// Redraws the team lights from every entry in the room detail map, using each entry's own slot
	/// and team.
	/// </summary>
	private void MSGBattleAllTeam (params object[] objs)
	{
		DataShortcut.M_RoomData.ForeachRoomDataDetail (delegate(KeyValuePair<string, RoomUserDetail> o) {
			this.kg.SetTeamLights (o.Value.m_Slot, (int)o.Value.m_Team);
		});
	}

	/// <summary>
	/// Only sends the chosen difficulty. The display follows when ROOM_REVERT_CHANGE arrives.
	/// </summary>
	private void RefreshRevertSelect (params object[] args)
	{
		int revertDiff = (int)args[0];
		RoomMessage.RM_CHANGE_REVERTMODE_REQ (revertDiff);
	}

	/// <summary>
	/// false hides the panel and leaves dance data untouched. true first recomputes M_RevertState
	/// through UpdateRevertState, so the panel uses the fresh value.
	/// </summary>
	private void RefreshRevertDiffInfo (bool state)
	{
		if (state) {
			DataShortcut.M_DanceData.UpdateRevertState ();
		}
		this.kg.SetRevertPanelState (state ? DataShortcut.M_DanceData.M_RevertState : false);
	}

	/// <summary>
	/// The panel content changes only for the local player. The slot icon changes only when that
	/// slot is not looking on.
	/// </summary>
	private void RefreshRevertChange (params object[] objs)
	{
		RoomData roomData = DataShortcut.M_RoomData;
		string nickName = (string)objs[0];
		int revertDiff = (int)objs[1];
		int slotByNickName = roomData.GetSlotByNickName (nickName);
		if (nickName == DataShortcut.GetMyDatail ().M_NickName) {
			this.kg.RefreshRevertPanelContent (revertDiff);
		}
		if (!roomData.SlotIsLootOn (slotByNickName)) {
			this.kg.ChangeRevertIcon (slotByNickName, revertDiff);
		}
	}

	/// <summary>
	/// Clears icons for slots 0-3 first, so positions without a user end up with none, then sets
	/// each user's icon from its slotRevert.
	/// </summary>
	private void MSGRevertInto (params object[] objs)
	{
		RoomData roomData = DataShortcut.M_RoomData;
		for (int i = 0; i < 4; i++) {
			this.kg.SetRevertIcon (false, i);
		}
		roomData.ForeachRoomDataDetail (delegate(KeyValuePair<string, RoomUserDetail> o) {
			this.kg.ChangeRevertIcon (o.Value.m_Slot, o.Value.m_RevertData.slotRevert);
		});
	}

	private void InitSettingView (params object[] objs)
	{
		RoomMessage.GX_SONG_STAR_INFO_REQ ();
	}

	private void OpenSetting (params object[] objs)
	{
		this.kg.OpenRoomSettingView ();
	}

	/// <summary>
	/// Argument order: int scene index, int scene count, byte mode, int song key, byte tab type.
	/// Each Select method sends a request only when its value differs from room data.
	/// </summary>
	private void ConfirmSetting (params object[] args)
	{
		int sceneIndex = (int)args[0];
		int maxSceneIndex = (int)args[1];
		byte danceMode = (byte)args[2];
		int songKey = (int)args[3];
		byte songTabType = (byte)args[4];
		this.SelectScene (sceneIndex, maxSceneIndex);
		this.SelectMode (danceMode);
		this.SelectMusic (songKey, songTabType);
	}

	/// <summary>
	/// Defaults: a random map among indices 0-7, mode 0, and a random song using tab type 3.
	/// </summary>
	private void InitSetting (params object[] args)
	{
		this.SelectScene (0, 8);
		this.SelectMode (0);
		this.SelectMusic (0, 3);
	}

	/// <summary>
	/// -1 leaves the map unchanged, 0 asks for a random map, and other values are 1-based.
	/// Random.Range with int bounds excludes the upper one, so a count of 8 yields 0-7. Example:
	/// sceneIndex 3 sends map 2 with flag 0, unless map 2 is already set without random.
	/// </summary>
	private void SelectScene (int sceneIndex, int maxSceneIndex)
	{
		if (sceneIndex != -1) {
			bool isRandom = sceneIndex == 0;
			byte mapRandFlag = (byte)(isRandom ? 1 : 0);
			int mapIndex = isRandom ? UnityEngine.Random.Range (0, maxSceneIndex) : (sceneIndex - 1);
			RoomData roomData = DataShortcut.M_RoomData;
			if (roomData.M_RoomMapID != mapIndex || roomData.MapIsRand != isRandom) {
				RoomMessage.GX_SELMAP_REQ (mapIndex, mapRandFlag);
			}
		}
	}

	/// <summary>
	/// The enum is cast to byte so it can be compared with the value from the settings view.
	/// </summary>
	private void SelectMode (byte danceMode)
	{
		if ((byte)DataShortcut.M_RoomData.M_DanceMode != danceMode) {
			RoomMessage.GX_SELMODE_REQ (danceMode);
		}
	}

	/// <summary>
	/// A song key of 0 means random, with the tab type kept as randType; a fixed song sends
	/// randType 0. DIFF keeps difficulty 4 and up. Otherwise a player at or below musicRandomLimit
	/// gets difficulty below 3 whatever the tab; a higher-level player on EASY gets below 4. NEW
	/// then also requires the "new" tag.
	/// </summary>
	private void SelectMusic (int songKey, byte songTabType)
	{
		bool isRandom = songKey == 0;
		byte randType = isRandom ? songTabType : (byte)0;
		int songId = songKey;
		if (isRandom) {
			SONG_TYPE songType = (SONG_TYPE)randType;
			List<int> list = Singleton<MusicInfoManager>.instance.keys;
			if (songType == SONG_TYPE.DIFF) {
				list = list.FindAll ((int o) => Singleton<MusicInfoManager>.instance.GetSongDiffByID (o) >= 4);
			} else {
				// Low level takes precedence over the EASY filter; the NEW filter is applied after
				// either one.
				bool isLowLevel = DataShortcut.GetMyDatail ().M_Level <= Singleton<GlobalManager>.instance.musicRandomLimit;
				if (isLowLevel) {
					list = list.FindAll ((int o) => Singleton<MusicInfoManager>.instance.GetSongDiffByID (o) < 3);
				} else if (songType == SONG_TYPE.EASY) {
					list = list.FindAll ((int o) => Singleton<MusicInfoManager>.instance.GetSongDiffByID (o) < 4);
				}
				if (songType == SONG_TYPE.NEW) {
					list = list.FindAll ((int o) => Singleton<MusicInfoManager>.instance.GetSongNewHotByID (o).Contains ("new"));
				}
			}
			// If the filters leave the list empty, no song is picked and the id stays 0, so
			// nothing is sent.
			if (list.Count > 0) {
				songId = list [UnityEngine.Random.Range (0, list.Count)];
			}
		}
		RoomData roomData = DataShortcut.M_RoomData;
		// Skipped when the same song and the same random type are already set.
		if (songId != 0) {
			if (roomData.M_SongTitle != songId || roomData.M_SongRandType != (int)randType) {
				RoomMessage.GX_SELMUSIC_REQ (songId, randType);
			}
		}
	}

	private void GetSongStarReward (params object[] args)
	{
		byte iGetStar = (byte)args[0];
		RoomMessage.GX_SONG_STAR_PRIZE_REQ (iGetStar);
	}

	private void SongStarRewarResult (params object[] args)
	{
		int result = (int)args[0];
		byte star = (byte)args[1];
		this.kg.SongStarRewarResult (result, star);
	}

	/// <summary>
	/// Reads room data, not event arguments, so it works both as the ack handler and from
	/// RefreshView.
	/// </summary>
	private void RefreshMap (params object[] objs)
	{
		RoomData roomData = DataShortcut.M_RoomData;
		this.kg.RefreshMap (roomData.M_RoomMapID, roomData.MapIsRand);
	}

	private void RefreshSongInfo (params object[] objs)
	{
		RoomData roomData = DataShortcut.M_RoomData;
		// Passes the stored song name and random type to kg.RefreshSongWidget, not the song id.
		this.kg.RefreshSongWidget (roomData.M_SongName, roomData.M_SongRandType);
	}

	/// <summary>
	/// Team display follows battle mode, and revert is off in heartbeat. In other modes the
	/// revert-mode entry request is sent, and its reply feeds MSGRevertInto.
	/// </summary>
	private void RefreshMode (params object[] objs)
	{
		RoomData roomData = DataShortcut.M_RoomData;
		this.SwitchTeam (roomData.M_DanceMode == DANCE_MODE.DANCEMODE_BATTLE);
		this.RefreshRevertDiffInfo (roomData.M_DanceMode != DANCE_MODE.DANCEMODE_HEARTBEAT);
		if (roomData.M_DanceMode != DANCE_MODE.DANCEMODE_HEARTBEAT) {
			RoomMessage.RM_INTO_REVERTMODE_REQ ();
		} else {
			this.kg.RefreshRevertIconState (false);
		}
		this.kg.RefreshModeWidget (roomData.M_DanceMode);
	}

	/// <summary>
	/// Removing a player, closing a slot and opening a slot all go through SlotEvent with their own
	/// SLOT_EVENT.
	/// </summary>
	private void RoomRemovePlayer (params object[] args)
	{
		byte slot = (byte)args[0];
		this.SlotEvent (slot, SLOT_EVENT.SLOT_BAN);
	}

	private void RefreshSlotClose (params object[] args)
	{
		byte slot = (byte)args[0];
		this.SlotEvent (slot, SLOT_EVENT.SLOT_CLOSE);
	}

	private void RefreshSlotOpen (params object[] args)
	{
		byte slot = (byte)args[0];
		this.SlotEvent (slot, SLOT_EVENT.SLOT_OPEN);
	}

	/// <summary>
	/// Only the room master sends the request. Anyone else gets a prompt, and no request is sent.
	/// </summary>
	private void SlotEvent (byte slot, SLOT_EVENT slotEvent)
	{
		if (DataShortcut.M_RoomData.SelfIsRoomMaster ()) {
			RoomMessage.RM_SLOTCTRL_REQ (slot, slotEvent);
		} else {
			PromptDlg.getInstance.initSimple (LanguageKey.LANGUUAGE_KEY_234, -250f);
		}
	}

	/// <summary>
	/// The slot is a boxed int, and only player positions 0-3 are redrawn.
	/// </summary>
	private void RefreshSlotChange (params object[] args)
	{
		int slot = (int)args[0];
		SLOT_STATE slotState = (SLOT_STATE)((int)args[1]);
		if (slot < 4) {
			this.kg.RefreshSlotState (slot, slotState);
		}
	}

	/// <summary>
	/// Also called from OnInitView for a banned player. Room data is cleared before RefreshBeBaned.
	/// </summary>
	private void RefreshKickOut (params object[] args)
	{
		DataShortcut.M_RoomData.Reset ();
		this.kg.RefreshBeBaned ();
	}

	/// <summary>
	/// Leaving a player position (old slot below 4) raises ROOM_USER_LEAVE for the old slot, which
	/// RemoveRole handles. Any other move raises ROOM_UPDATEROOMUSERINFO for the new slot, which
	/// UpdateRole handles. Example: old 6 and new 2 update slot 2.
	/// </summary>
	private void UserChange (params object[] args)
	{
		byte oldSlot = (byte)args[0];
		byte newSlot = (byte)args[1];
		RoomData roomData = DataShortcut.M_RoomData;
		if (oldSlot < 4) {
			UserDetail userDetailBySlot = roomData.GetUserDetailBySlot (oldSlot);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.ROOM_USER_LEAVE, new object[] { oldSlot, userDetailBySlot });
		} else {
			UserDetail userDetailBySlot2 = roomData.GetUserDetailBySlot (newSlot);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.ROOM_UPDATEROOMUSERINFO, new object[] { newSlot, userDetailBySlot2 });
		}
	}

	/// <summary>
	/// The charm flag is reset before the popup opens on the player's own slot.
	/// </summary>
	private void RefreshCharmChange (params object[] args)
	{
		DataShortcut.M_RoomData.ResetCharm ();
		int mySlot = DataShortcut.M_RoomData.GetMySlot ();
		this.kg.OpenMeiLi (mySlot);
	}

	private void RefreshLevelChange (params object[] args)
	{
		DataShortcut.M_RoomData.ResetLevelUp ();
		this.kg.OpenLevelUp ();
	}

	/// <summary>
	/// Only a positive id shows the button; RefreshView hides it beforehand.
	/// </summary>
	private void OnOneYearRewardOpen (params object[] args)
	{
		int rewardId = (int)args[0];
		if (rewardId > 0) {
			this.kg.ShowOneYearButton (rewardId);
		}
	}

	/// <summary>
	/// An empty message shows no prompt. The button is closed and shown again only if the server
	/// gives a positive next reward id.
	/// </summary>
	private void OnGetOneYearReward (params object[] args)
	{
		string message = (string)args[0];
		int nextRewardId = (int)args[1];
		if (message.Length > 0) {
			PromptDlg.getInstance.initSimple (message, -250f);
		}
		this.kg.ShowOneYearButtonClose ();
		if (nextRewardId > 0) {
			this.kg.ShowOneYearButton (nextRewardId);
		}
	}

	private void OnOneYearRewardClicked (params object[] args)
	{
		RoomMessage.RM_ONEYEAR_GET_REWARD_REQ ();
	}

	/// <summary>
	/// Also sent from OnInitView at start-up; the reply arrives as ONE_YEAR_REWARD_OPEN.
	/// </summary>
	private void OnOneYearReward (params object[] args)
	{
		RoomMessage.RM_ONEYEAR_REWARD_REQ ();
	}

	/// <summary>
	/// Fills ROOM_WATCH_COUNT with WacthCount() as the first argument and count as the second, then
	/// lets the open list view reload.
	/// </summary>
	private void RefreshWacthData (params object[] args)
	{
		int wacthCount = Singleton<WacthDataCollection>.instance.WacthCount ();
		int count = Singleton<WacthDataCollection>.instance.count;
		string message = string.Format (UserMgr.getInstance.languageReader [LanguageKey.ROOM_WATCH_COUNT], wacthCount, count);
		this.kg.RefreshLookOnLabel (message);
		if (this.m_RoomWacthView != null) {
			this.m_RoomWacthView.RefreshLookData ();
		}
	}

	/// <summary>
	/// Clicking an open spectator slot closes it and clicking a closed one opens it, both through
	/// SlotEvent, so only the master can do it. A user slot is forwarded to the list view, and
	/// other states are ignored.
	/// </summary>
	private void OnClickWacthSlot (params object[] args)
	{
		byte slot = (byte)args[0];
		RoomData roomData = DataShortcut.M_RoomData;
		SLOT_STATE roomSlotState = roomData.GetRoomSlotState (slot);
		switch (roomSlotState) {
		case SLOT_STATE.SLOT_OPEN:
			this.RefreshSlotClose (new object[] { slot });
			return;
		case SLOT_STATE.SLOT_USER:
			this.m_RoomWacthView.OnClickWacthPlayer ();
			return;
		case SLOT_STATE.SLOT_CLOSE:
			this.RefreshSlotOpen (new object[] { slot });
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// args[0] is the list view. Both extra handlers stay registered until WacthViewClose.
	/// </summary>
	private void WacthViewOpen (params object[] args)
	{
		this.m_RoomWacthView = (RoomLookOnListView)args[0];
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler (GameEvent.ROOM_CLICK_WACTH_SLOT, new EventHandler (this.OnClickWacthSlot));
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler (GameEvent.ROOM_CLICK_WACTH_IN_OUT, new EventHandler (this.OnClickWacth));
	}

	/// <summary>
	/// Does nothing when no list is open; otherwise it removes both handlers and drops the
	/// reference.
	/// </summary>
	private void WacthViewClose (params object[] args)
	{
		if (this.m_RoomWacthView != null) {
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler (GameEvent.ROOM_CLICK_WACTH_SLOT, new EventHandler (this.OnClickWacthSlot));
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler (GameEvent.ROOM_CLICK_WACTH_IN_OUT, new EventHandler (this.OnClickWacth));
			this.m_RoomWacthView = null;
		}
	}

	private void OnClickWacth (params object[] objs)
	{
		RoomMessage.RM_CHANGE_STATE_REQ ();
	}

	/// <summary>
	/// Finds the slot from the group's main-role nickname and marks it selected. For the local
	/// player this opens the player panel. For anyone else it stores the slot and needs the friend
	/// list: when SendFriendMsg returns false the list is requested, otherwise the menu is built at
	/// once.
	/// </summary>
	private void OnClickPlayerModel (params object[] args)
	{
		RoleGroup roleGroup = (RoleGroup)args[0];
		RoomData roomData = DataShortcut.M_RoomData;
		string mainRoleNickName = roleGroup.GetMainRoleNickName ();
		int slotByNickName = roomData.GetSlotByNickName (mainRoleNickName);
		roomData.SetSlotSelected (slotByNickName);
		if (roomData.IsSelfSlot (slotByNickName)) {
			UserDetail myDatail = DataShortcut.GetMyDatail ();
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.PLAYERINFO_BASE_OPEN, new object[] { CommonData.ShowPanelType.Player, myDatail.M_NickName });
			this.kg.SelfDetailOpen ();
		} else {
			this.m_ClickPlayerSlot = slotByNickName;
			SocialData socialData = DataShortcut.M_SocialData;
			if (!socialData.SendFriendMsg ()) {
				SocialMessage.XG_FRIENDLIST_REQ ();
			} else {
				this.OnFriendListAck (new object[] {});
			}
		}
	}

	/// <summary>
	/// SOCIAL_FRIEND_ACK can also arrive for unrelated requests, so it only acts while a slot is
	/// pending. It offers Add when the nickname is not in social data and Delete otherwise, then
	/// clears the pending slot.
	/// </summary>
	private void OnFriendListAck (params object[] args)
	{
		if (this.m_ClickPlayerSlot >= 0) {
			this.kg.RefreshPlayerMenu (this.m_ClickPlayerSlot);
			SocialData socialData = DataShortcut.M_SocialData;
			RoomData roomData = DataShortcut.M_RoomData;
			string nickName = roomData.GetNickName (this.m_ClickPlayerSlot);
			if (!socialData.ContainKey (nickName)) {
				this.kg.RefreshMenuWidget (PlayerMenuState.AddFriend);
			} else {
				this.kg.RefreshMenuWidget (PlayerMenuState.DeleteFriend);
			}
			this.m_ClickPlayerSlot = -1;
		}
	}

	private void OnAcceptInviteClick (params object[] args)
	{
		int familyID = (int)args[0];
		FamilyMessage.FAMILY_ACCEPT_INVITE_REQ (familyID);
	}

	private void OnPopupInvite (params object[] args)
	{
		this.kg.PopupInvite ();
	}

	/// <summary>
	/// Payload: four boxed ints, namely user slot, target slot, item code and effect item code.
	/// </summary>
	private void OnChangeModelBroadCastAck (params object[] objs)
	{
		int userSlot = (int)objs[0];
		int targetSlot = (int)objs[1];
		int itemCode = (int)objs[2];
		int effectItemCode = (int)objs[3];
		this.PlayChangeModelEffect (userSlot, targetSlot, itemCode, effectItemCode);
	}

	/// <summary>
	/// The effect item's directIds is parsed as an int to find a DirectModel entry, whose param is
	/// the prefab name. For another player's target, "_00" and the 1-based slot are appended;
	/// target slot 2 adds "_003". The four values ride along to the load callback.
	/// </summary>
	private void PlayChangeModelEffect (int userSlot, int targetSlot, int itemCode, int effectItemCode)
	{
		ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance [effectItemCode];
		string text = Singleton<DirectModel>.instance [int.Parse (itemInformation.directIds)].param;
		if (!DataShortcut.M_RoomData.IsSelfSlot (targetSlot)) {
			text = text + "_00" + (targetSlot + 1);
		}
		Singleton<AssetManager<GameObject>>.instance.folder = "Data";
		Singleton<AssetManager<GameObject>>.instance.LoadAsset (SingletonBehaviour<AssetUpdate>.instance, "ScenePrefabs/Transfiguration/" + text, text, new AssetManager<GameObject>.OnLoadFinish (this.OnChangeModelEffectLoadFinish), new object[] { userSlot, targetSlot, itemCode, effectItemCode });
	}

	/// <summary>
	/// param2 holds two seconds values separated by ';': the delay before the model change and the
	/// delay before the effect is removed. Example: "1.5;3" changes after 1.5 s and destroys after
	/// 3 s. Both timers start together.
	/// </summary>
	private void OnChangeModelEffectLoadFinish (GameObject asset, params object[] objs)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate (asset) as GameObject;
		UnityEngine.Debug.LogWarning (gameObject.name);
		int userSlot = (int)objs[0];
		int targetSlot = (int)objs[1];
		int itemCode = (int)objs[2];
		int effectItemCode = (int)objs[3];
		ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance [effectItemCode];
		DirectInfo directInfo = Singleton<DirectModel>.instance [int.Parse (itemInformation.directIds)];
		string[] array = directInfo.param2.Split (new char[] { ';' });
		float durationTimeOfChange = float.Parse (array [0]);
		float durationTimeOfEffect = float.Parse (array [1]);
		this.kg.SetChangeModelEffect (gameObject);
		UnityEngine.Debug.LogWarning (gameObject.name);
		this.kg.StartCoroutine (this.WaitToChangeModel (durationTimeOfChange, userSlot, targetSlot, itemInformation.itemName));
		this.kg.StartCoroutine (this.WaitToUnloadEffect (durationTimeOfEffect, itemInformation.itemName, gameObject));
	}

	/// <summary>
	/// After the delay, raises ROOM_UPDATEROOMUSERINFO with a byte slot so UpdateRole redraws the
	/// target. It then shows CHANGE_MODEL_TIP3 filled with the user's nickname, the target's
	/// nickname and the item name.
	/// </summary>
	private IEnumerator WaitToChangeModel (float duration, int userSlot, int targetSlot, string itemName)
	{
		yield return new WaitForSeconds (duration);
		RoomData roomData = DataShortcut.M_RoomData;
		UserDetail userDetailBySlot = roomData.GetUserDetailBySlot (targetSlot);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.ROOM_UPDATEROOMUSERINFO, new object[] { (byte)targetSlot, userDetailBySlot });
		string content = string.Format (UserMgr.getInstance.languageReader ["CHANGE_MODEL_TIP3"], roomData.GetUserDetailBySlot (userSlot).M_NickName, roomData.GetUserDetailBySlot (targetSlot).M_NickName, itemName);
		PromptDlg.getInstance.initSimple (content, "Notice");
		yield break;
	}

	/// <summary>
	/// After the delay, destroys the instance at once and asks the asset manager to unload under
	/// the item name.
	/// </summary>
	private IEnumerator WaitToUnloadEffect (float duration, string itemName, GameObject obj)
	{
		yield return new WaitForSeconds (duration);
		UnityEngine.Object.DestroyImmediate (obj);
		Singleton<AssetManager<GameObject>>.instance.Unload (itemName, new AssetManager<GameObject>.OnLoadFinish (this.OnChangeModelEffectLoadFinish));
		yield return 0;
	}
}
