/*
 * Drives the lobby view from game events. When the view opens it requests the ladder start view
 * and its own player's details, refreshes player info, and carries out a pending room-follow
 * request. Replies then steer the view: the user detail ack builds the player model, the ladder
 * reply toggles the ladder button, avatar acks reset the outfit, and room events show the
 * create-room notice or hide the waiting panel.
 */
using System.Collections.Generic;

public class LobbyControl : BaseViewControl<StateLobbyView>
{
		private StateLobby stateLobby;
	
		protected override void OnInit ()
		{
		}

		protected override void AddEvent ()
		{
				AddOpenViewEvent (GameEvent.LOBBY_VIEW_OPEN);
				AddCloseViewEvent (GameEvent.LOBBY_VIEW_CLOSE);
				AddCustomerEvent (GameEvent.LOBBY_STATELOBBY_OPEN, InitStateLobby);
				AddCustomerEvent (GameEvent.LOBBY_STATELOBBY_CLOSE, CloseStateLobby);
				AddSingleViewEvent (GameEvent.ROOM_CREATE_ROOM_ONLY_MENBER, RefreshCreateRoomPanel);
				AddSingleViewEvent (GameEvent.LADDER_INTRO_MSG_STARTVIEW, LadderStateHanle);
				AddSingleViewEvent (GameEvent.GET_USER_DETAIL_ACK, OnUserDetailAck);
				AddSingleViewEvent (GameEvent.BACKPACK_DBLCLICK_ACK, OnDBLClickAck);
				AddSingleViewEvent (GameEvent.BABY_AVATARCHANGE_ACK, OnDBLClickAck);
				//追人进入场景
				AddSingleViewEvent (GameEvent.CHASEROOM_START, ChaseRoomStart);
                AddSingleViewEvent (GameEvent.ROOM_INTO_BEFORE_ACK, RoomIntoBefore);
		}
	
		public override void Reset ()
		{
		}

		protected override void OnInitView (params object[] objs)
		{		
				//主界面
				kg = (StateLobbyView)objs [0];
				
				if (kg != null) {

						LadderMessage.LM_STARTVIEW_REQ ();
					
						// The request carries this control as its second argument, so
						// OnUserDetailAck can tell its own reply apart from other requesters'.
						List<string> list = new List<string> ();
						list.Add (DataShortcut.GetMyDatail ().M_NickName);
						Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.GET_USER_DETAIL, list, this);

						Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.PLAYERINFOMAIN_REFRESH);
						//追人行为
						ChaseRoomData chaseRoomData = DataShortcut.M_ChaseRoomData;
						// A follow request made before the lobby existed is carried out here, and
						// the state is cleared with the join so it runs only once.
						if (chaseRoomData.M_iChaseRoomState == (int)ChaseRoomEnum.ChaseRoomStateEnum.LOBBY_CHASEROOM_STARTENTER) {
								// With a password the chase stays on until the password panel
								// closes, so its join goes to the friend's room.
								if (chaseRoomData.M_playerIsPwd) {
										kg.ShowPasswordDlg ();
								} else {
										chaseRoomData.M_iChaseRoomState = (int)ChaseRoomEnum.ChaseRoomStateEnum.LOBBY_CHASEROOM_NONE;
										RoomMessage.RM_INTO_REQ (chaseRoomData.M_playerRoomID, string.Empty);
								}
						}
				}
		}

		void InitStateLobby (params object[] objs)
		{	
				stateLobby = (StateLobby)objs [0];
		}

		void CloseStateLobby (params object[] objs)
		{
		}
	
		protected override void OnUpdate ()
		{		
		}

		//跟随进入房间
		void ChaseRoomStart (params object[] objs)
		{
				ChaseRoomData chaseRoomData = DataShortcut.M_ChaseRoomData;				
				// Mirrors the pending-follow branch in OnInitView, for a follow request that
				// arrives while the lobby is already open.
				if (chaseRoomData.M_playerIsPwd) {
						kg.ShowPasswordDlg ();
				} else {
						chaseRoomData.M_iChaseRoomState = (int)ChaseRoomEnum.ChaseRoomStateEnum.LOBBY_CHASEROOM_NONE;
						RoomMessage.RM_INTO_REQ (chaseRoomData.M_playerRoomID, string.Empty);
				}
		}
		//获取角色信息
		void OnUserDetailAck (params object[] objs)
		{
				List<string> userList = (List<string>)objs [0];
				object obj = this;
				// Replies meant for other requesters and empty lists are ignored, and the model is
				// built only when the first name is the local player's nickname.
				if (objs [1] != obj || userList.Count == 0)
						return;
				if (userList [0] == DataShortcut.GetMyDatail ().M_NickName) {
						kg.CreatePlayer ();
				}
		}

		//天梯开关
		void LadderStateHanle (params object[] objs)
		{
				if (kg != null) {
						LadderData _LadderData = DataShortcut.M_LadderData;
						// The ladder button shows only while the season's game has started, and
						// the GS marker is refreshed only then; otherwise the button is hidden.
						if (_LadderData.M_CurSeasonInfo.IsGameStart ()) {
								kg.SetLadderBtnState (true);
								kg.RefreshLadderGSState (DataShortcut.M_UserData.HasLadderGSState ());
						} else {
								kg.SetLadderBtnState (false);
						}
				}
		}

		//背包双击换装
		void OnDBLClickAck (params object[] objs)
		{
				int cellIndex = (int)objs [0];
				// The same handler serves backpack double-click and baby avatar acks, and only a
				// cell index of 0 rebuilds the avatar.
				if (cellIndex == 0) {
						kg.ResetAvatar ();
				}
		}

		/// <summary>
		/// 创建房间后刷新提示
		/// </summary>
		/// <param name="objs">Objects.</param>
		void RefreshCreateRoomPanel(params object[] objs)
		{
				// The notice is given the view's OpenPanelVip as its callback.
				SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem ().PopUpNoticeDlg (string.Empty,
				                UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_ROOMCREATEOK_ACK_TIP],
		                 		kg.OpenPanelVip);
		}

		//进入真正房间之前
		void RoomIntoBefore(params object[] objs)
		{
				// Hides the waiting panel once the reply that comes before entering the room
				// arrives.
				kg.OnRefreshPanelWaiting (false);
		}
}
