/// <summary>
/// Login runs a chain of requests, each reply accepted only in the stage that sent it: Inactive,
/// Prepare, Loading, RequestChannel, RequestVersionShiled, then Finish.
/// </summary>
public class LoginControl : BaseViewControl<LoginView>
{		
		/// <summary>
		/// Current login step. Each ack handler acts only when this matches the step that sent its
		/// request and then advances it, so repeated or out-of-order acks are ignored.
		/// </summary>
		private LoginState m_CurState;
		/// <summary>
		/// Starts at 1 and is set to 0 when the new-player event fires.
		/// </summary>
		private int m_PlayerState = 1;

		protected override void OnInit ()
		{
		}
	
		protected override void AddEvent ()
		{
				AddOpenViewEvent (GameEvent.LOGIN_VIEW_OPEN);
				AddCloseViewEvent (GameEvent.LOGIN_VIEW_CLOSE);
				AddCustomerEvent (GameEvent.NEWPLAYER_CREATE, OnCreateNewPlayer);
				AddCustomerEvent (GameEvent.LOGIN_FINISH, LoginFinish);
				AddCustomerEvent (GameEvent.MSG_CHARINFO_ACK, OnCharInfoOK);
				AddCustomerEvent (GameEvent.MSG_PLANETLIST_ACK, OnPlanetListAck);
				AddCustomerEvent (GameEvent.GW_CHANNELLIST_ACK, OnChannelAck);
				AddCustomerEvent (GameEvent.SERVERLIST_VIEW_CLOSE, OnServerListClose);
				AddCustomerEvent (GameEvent.GET_VERSION_SHIELD_ACK, OnVersionShiledAck);
		}

		protected override void OnInitView (params object[] objs)
		{
				//登陆界面
				if (kg != null) {
						// Pending messages are cleared before the login chain starts. Default baby
						// data, the server list and a device-info log entry are then prepared
						// before the version and server labels are filled.
						SingletonBehaviour<GameMainControl>.instance.ClearMsgs ();

						AvatarUtil.InitDefaultBabyData ();
						Singleton<ServerManager>.instance.LoadData ();
						Singleton<LoginLog>.instance.AddDeviceInfo ();
						kg.InitVersionWidgets (SingletonBehaviour<AssetUpdate>.instance.versionCode);
						kg.RefreshWebLabel (Msg.name);
				} else {
						Singleton<LogManager>.instance.DebugLogError ("Login View Missing!");			
				}
		}
	
		protected override void OnUpdate ()
		{
		}
	
		public override void Reset ()
		{
		}
		
		#region Messages
		void OnCreateNewPlayer (params object[] args)
		{
				m_PlayerState = 0;		
		}
		#endregion
		#region Msg
		//版本面板initMSG完成
		void LoginFinish (params object[] args)
		{
				Singleton<LogManager>.instance.DebugLogError ("LoginFinish 0");
				// Only the first LOGIN_FINISH moves out of Inactive and sends the character info
				// request; later ones do nothing.
				if (m_CurState == LoginState.Inactive) {
						Singleton<LogManager>.instance.DebugLogError ("LoginFinish 1");
						m_CurState = LoginState.Prepare;
						UserMessage.XG_CHARINFO_REQ ();
				}
		}
		//获取角色信息成功(有和无)
		void OnCharInfoOK (params object[] args)
		{
				Singleton<LogManager>.instance.DebugLogError ("CharInfo is OK ...");

				if (m_CurState == LoginState.Prepare) {
						m_CurState = LoginState.Loading;
						ChannelMessage.OnGWPlanetListReq ();
						Singleton<LogManager>.instance.DebugLogError ("Waiting for Planet List ..... ");
				}
		}
		//获取星球成功
		void OnPlanetListAck (params object[] objs)
		{			
				Singleton<LogManager>.instance.DebugLogError (" Planet List is OK..... ");
				if (m_CurState == LoginState.Loading) {
						ChannelMessage.OnGWChannelListReq ();

						m_CurState = LoginState.RequestChannel;
						Singleton<LogManager>.instance.DebugLogError ("Waiting for Channel List ..... ");
				}
		}
		//请求服务器分布
		void OnChannelAck (params object[] objs)
		{
				Singleton<LogManager>.instance.DebugLogError (" Channel List is OK..... ");
				if (m_CurState == LoginState.RequestChannel) {
						// Each step's request is sent from the previous step's ack handler, so the
						// chain advances one reply at a time.
						GameCommonMessage.OnRequestVersionShiled ();

						m_CurState = LoginState.RequestVersionShiled;
						Singleton<LogManager>.instance.DebugLogError ("Waiting for VersionShiled..... ");
				}
		}

		//VersionShiled接收成功-->进游戏
		void OnVersionShiledAck (params object[] objs)
		{
				Singleton<LogManager>.instance.DebugLogError (" VersionShiled is OK..... ");
				if (m_CurState == LoginState.RequestVersionShiled) {
						// The game control is initialised before the scene switch, and Finish is
						// set before LoginEnd so any later version-shield ack is ignored.
						SingletonBehaviour<GameMainControl>.instance.InitGameControl ();
						Singleton<SwitchSceneManager>.instance.GotoNextScene (State.StateCommunityHall);
						m_CurState = LoginState.Finish;
						LoginEnd ();	
						Singleton<LogManager>.instance.DebugLogError ("Go 3D CommunityHall.... ");
				}

		}
		//登陆结束整理数据
		void LoginEnd ()
		{
				// Post-login requests cover two raw socket messages, the floating bar, offline
				// group chat messages and badge data; the activity list is requested only when
				// InitNewFlag returns false.
				Singleton<ClientSocket>.instance.SendMessage (5000, 64, 0);
				Singleton<Platform>.instance.platform.showFloatBar ();//显示游戏内浮层功能栏
				Singleton<ChatManager>.instance.OnXGOfflineMessageReq ();//群聊录音信息
				Singleton<ClientSocket>.instance.SendMessage (5000, 84);
				BadgeMessage.BadgeGetLoginReq ();//头衔数据
				if (!DataShortcut.M_ActivityData.InitNewFlag ()) {
						ActivityMessage.OnActivityGetListReq ();
				}
		}

		void OnServerListClose (params object[] objs)
		{			
				// Re-reads Msg.name into the server label whenever the server list view closes.
				kg.RefreshWebLabel (Msg.name);//刷新下服务器名称
		}
		#endregion
}
