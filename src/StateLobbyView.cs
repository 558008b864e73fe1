/*
 * Lobby screen view. It announces itself to the lobby control on Start and builds and rotates the
 * player's 3D role group. It also exposes toggles the control calls for the ladder button, its GS
 * marker, the password dialog, the waiting panel and the VIP popup.
 */
using UnityEngine;

public class StateLobbyView : BaseView
{
		[SerializeField]
		private GameObject m_ShowPasswordDlg;
		[SerializeField]
		private RoleShowRule m_RoleShowRule;
		[SerializeField]
		private RenderShow m_RenderShow;
		[SerializeField]
		private UIEventListener m_BtnAvatarRotate;
		[SerializeField]
		private GameObject m_LadderIntroBtn;						//天梯入口
		[SerializeField]
		private Popup m_FriendPopup;										//好友列表
		[SerializeField]
		private GameObject m_BagPanel;									//背包
		[SerializeField]
		private Popup m_ButtonVIP;										//加入房间按钮
		[SerializeField]
		private UISprite	m_LadderGSSprite;								//天梯加速标记
		[SerializeField]
		private GameObject m_PanelWaiting;							//等待房间界面
		[SerializeField]
		private float m_Offset = 1f;

		private RoleGroup roleGroup;

		void Start ()
		{
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.LOBBY_VIEW_OPEN, this);
		}
	
		void OnEnable ()
		{		
				// Dragging on the rotate button turns the model. The handler is removed in
				// OnDisable, so re-enabling does not add it twice.
				m_BtnAvatarRotate.onDrag += OnAvatarDrag;
		}
	
		void OnDisable ()
		{
				m_BtnAvatarRotate.onDrag -= OnAvatarDrag;
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.LOBBY_VIEW_CLOSE, this);
				SetGameObjectActive (m_ShowPasswordDlg, false, string.Empty);
		}

		public void ShowPasswordDlg ()
		{
				SetGameObjectActive (m_ShowPasswordDlg, true, string.Empty);
		}

		public void CreatePlayer ()
		{		
				RoleInfo mRoleInfo = DataShortcut.M_UserData.GetMyRoleInfo (false);
				// Any existing role group is deleted first, so the view holds only one model at a
				// time.
				if (roleGroup != null) {
						SingletonBehaviour<RoleFactory>.instance.DeleteRole (roleGroup);
				}
				roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRoles (mRoleInfo, null, m_RoleShowRule, this);
				roleGroup.AllowScale ();
        RoleShowHelper.Link (roleGroup, m_RenderShow, null);
		}

		/// <summary>
		/// 设置天梯是否开启
		/// </summary>
		/// <param name="isShow">If set to <c>true</c> is show.</param>
		public void SetLadderBtnState(bool isShow)
		{
				m_LadderIntroBtn.gameObject.SetActive(isShow);
		}

		public void RefreshLadderGSState( bool show)
		{
			// Only alpha changes, so the marker stays active: 1 shows it and 0 hides it.
			m_LadderGSSprite.alpha = show ? 1.0f : 0.0f;
		}

		/// <summary>
		/// 打开天梯说明界面
		/// </summary>	
		public void ClickLadderBtn()
		{
				Singleton<SwitchSceneManager>.instance.GotoNextScene (State.StateLadderPanel);
		}

		public void ResetAvatar ()
		{
				// With no model yet, the full model is built. Otherwise the main and baby avatars
				// are swapped in place from fresh role info, keeping the current group.
				if (roleGroup == null) {
						CreatePlayer ();
				} else {
						RoleInfo roleInfo = SingletonBehaviour<GameMainControl>.instance.GetGameData ().GetUserData ().GetMyRoleInfo (false);
						roleGroup.ChangeAvatarInfo (RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, roleInfo.M_MainAvatar, false);
						roleGroup.ChangeAvatarInfo (RoleGroup.PLAYER_TYPE.BABY_1, roleInfo.M_BabyAvatar, true);
				}
		}

		//打开VIP界面
		public void OpenPanelVip ()
		{
				m_ButtonVIP.Open ();
		}
		
		//好友列表
		void OnClickFriend ()
		{
				// The player info panel is told to show the social page before the friend popup
				// opens.
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.PLAYERINFO_BASE_OPEN, CommonData.ShowPanelType.Social, string.Empty);
				m_FriendPopup.Open ();
		}
		//手势-换装
		void OnAvatarDrag (GameObject obj, Vector2 delta)
		{
				// The horizontal drag is negated and scaled by m_Offset, so a delta.x of 10 with
				// an offset of 1 rotates by -10.
				roleGroup.RotatePlayer (-delta.x * m_Offset);
		}

		//尝试打开提示所有人可加入的窗口
		public void OnOpenAddMemberPanel()
		{
				// Shows the same room-created notice as LobbyControl, with OpenPanelVip as its
				// callback.
				SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem ().PopUpNoticeDlg (string.Empty,
                                UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_ROOMCREATEOK_ACK_TIP],
                                OpenPanelVip);
		}
		//打开背包
		void OnOpenBagView()
		{
				m_BagPanel.SetActive (true);
		}
		public void OnRefreshPanelWaiting(bool active)
		{
				m_PanelWaiting.SetActive (active);
		}
}
