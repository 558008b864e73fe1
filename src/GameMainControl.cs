/*
 * Runs the client's frame loop around one socket-fed message pump. Each frame it takes at most one
 * incoming Message from ClientSocket, clears the matching pending-request entry, and passes the
 * message to GameMessageControl's protocol switch and then to EventBehaviour. It then updates the
 * game controls and the system controls. Controls live in three lists: pre-game and system
 * controls are built in OnAwake, and game controls are built when InitGameControl is called; in
 * each list every control gets Init only after the whole list is filled. A MsgInfo list tracks
 * requests awaiting answers: AddWaiting records them, an answer with protocol N removes the entry
 * for N-1, a disconnected frame empties the list, and an optional interval expires stale entries.
 */
using UnityEngine;
using System.Collections.Generic;
using welbefen;
using GameCasino;
using Game;
using GameUserControl;
using GameDefine;

/// <summary>
/// Owns the game data, the four system wrappers and the three control lists, and pumps incoming
/// socket messages from Update each frame.
/// </summary>
public class GameMainControl : SingletonBehaviour<GameMainControl> {

    /// <summary>
    /// Holds the last value read from ClientSocket.message in Update. It is overwritten on every
    /// frame where the still flag is false, including with null, so readers outside Update may see
    /// null.
    /// </summary>
    public static Message message;

    /// <summary>
    /// Created and initialised in OnAwake. On each socket connect it is re-initialised rather than
    /// replaced, so a reference returned by GetGameData stays the same object.
    /// </summary>
    private GameData m_GameData;
    /// <summary>
    /// The four system fields stay null until InitSystemControl runs from OnAwake. Each one wraps
    /// one control from m_SystemControlGroup.
    /// </summary>
    private NoticeSystem m_Noticesystem;
    private BGMusicSystem m_BGMusicSystem;
    private TipsSystem m_TipsSystem;
    private PanelBuySystem m_PanelBuySystem;
    /// <summary>
    /// Has no fields, so one instance is reused for every message.
    /// </summary>
    private GameMessageControl m_GameMessageControl = new GameMessageControl();
    /// <summary>
    /// Login-stage controls, rebuilt by InitPreGameControl in OnAwake and again on every socket
    /// connect. Update never calls their Update.
    /// </summary>
    private List<BaseControl> m_PreGameControlGroup = new List<BaseControl>();
    /// <summary>
    /// Main game controls. The list is empty until InitGameControl is called and is emptied again
    /// on each socket connect; when filled, these update every frame before the system controls.
    /// </summary>
    private List<BaseControl> m_GameControlGroup = new List<BaseControl>();
    /// <summary>
    /// Filled once in OnAwake; nothing in this class rebuilds or empties it afterwards, so socket
    /// connects leave it alone.
    /// </summary>
    private List<BaseControl> m_SystemControlGroup = new List<BaseControl>();

    // 消息
    private List<MsgInfo> m_SendMsgs = new List<MsgInfo>();
    // 检查时间（秒）
    private int m_CheckMsgInterval;
    /// <summary>
    /// Gets one string per handler exception, the protocol number followed by the exception text.
    /// It is private and only appended to here, so it grows for the lifetime of the object.
    /// </summary>
    private List<string> m_ExceptionError = new List<string>();

    /// <summary>
    /// Empty; all setup happens in OnAwake.
    /// </summary>
    public GameMainControl()
    {        
    }

    /// <summary>
    /// Returns true while at least one request recorded through AddWaiting has not yet been
    /// answered, expired or cleared.
    /// </summary>
    public bool MsgIsWaiting()
    {
        return m_SendMsgs.Count > 0;
    }

    /// <summary>
    /// Recreates the login-stage controls. ClearControl runs first, so every discarded instance
    /// gets ClearEvents before the new instances Init.
    /// </summary>
    private void InitPreGameControl()
    {
        ClearControl(m_PreGameControlGroup);
        m_PreGameControlGroup.Add(new LoginControl());
        m_PreGameControlGroup.Add(new NewPlayerControl());
		m_PreGameControlGroup.Add(new ServerListControl());
        // Init runs only after all three controls are in the list, in insertion order, so every
        // sibling already exists when any control's Init runs.
        for (int a = 0; a < m_PreGameControlGroup.Count; a++)
        {
            m_PreGameControlGroup[a].Init();
        }
    }

    /// <summary>
    /// Calls ClearEvents on every control before emptying the list; an empty list simply stays
    /// empty.
    /// </summary>
    private void ClearControl(List<BaseControl> curGroup)
    {
        for (int a = 0; a < curGroup.Count; a++)
        {
            curGroup[a].ClearEvents();
        }
        curGroup.Clear();
    }

    /// <summary>
    /// Public builder for the main game controls; nothing in this class calls it. A socket connect
    /// empties this list again, so it must be called after each connect for game controls to exist
    /// and receive updates.
    /// </summary>
    public void InitGameControl()
    {
        ClearControl(m_GameControlGroup);
        // Clears URLConvert's IP dictionary along with the controls, so cached entries from an
        // earlier build don't carry over into the new set of controls.
        URLConvert.ClearIPDic();
        m_GameControlGroup.Add(new UserControl());
        m_GameControlGroup.Add(new FamilyControl());
        m_GameControlGroup.Add(new FamilyTaskControl());
        m_GameControlGroup.Add(new CasinoControl());
        m_GameControlGroup.Add(new AutoSpeakersControl());
        m_GameControlGroup.Add(new NiuDanControl());
        m_GameControlGroup.Add(new LadderIntroControl());
        m_GameControlGroup.Add(new LadderControl());
        m_GameControlGroup.Add(new LadderSeasonRewardControl());
        m_GameControlGroup.Add(new LadderRankControl());
        m_GameControlGroup.Add(new ChaseRoomControl());
        m_GameControlGroup.Add(new CommonControl());
        m_GameControlGroup.Add(new LobbyControl());
        m_GameControlGroup.Add(new MarryControl());
        m_GameControlGroup.Add(new PlayerInfoMainControl());
        m_GameControlGroup.Add(new CommunityHallControl());
        m_GameControlGroup.Add(new RoomControl());
        m_GameControlGroup.Add(new BabyEntryControl());
        m_GameControlGroup.Add(new StarRankControl());
        m_GameControlGroup.Add(new BadgeControl());
        m_GameControlGroup.Add(new WeddingControl());
        m_GameControlGroup.Add(new SocialControl());
        m_GameControlGroup.Add(new PayControl());
        m_GameControlGroup.Add(new ShopMallControl());
        m_GameControlGroup.Add(new ShopCartControl());
        m_GameControlGroup.Add(new PlayerInfoBaseControl());
        m_GameControlGroup.Add(new UserDetailControl());
        m_GameControlGroup.Add(new LoversControl());
        m_GameControlGroup.Add(new WeddingShopControl());
        m_GameControlGroup.Add(new PLayerListInvitDlgControl());
        m_GameControlGroup.Add(new AntiPlugControl());
        m_GameControlGroup.Add(new OneYearActivityPanelControl());
        m_GameControlGroup.Add(new WeddingRankControl());
        m_GameControlGroup.Add(new ShopEntryControl());
        m_GameControlGroup.Add(new WeddingRingControl());
        m_GameControlGroup.Add(new DisneyShopControl());
        m_GameControlGroup.Add(new WeddingCommemorativeControl());
        m_GameControlGroup.Add(new ShopFriendListControl());
        m_GameControlGroup.Add(new WeddingFriendControl());
        m_GameControlGroup.Add(new ActivityControl());
        m_GameControlGroup.Add(new CartButtonControl());
        m_GameControlGroup.Add(new MailControl());
        m_GameControlGroup.Add(new ShopFilterSingleSelectionControl());
        m_GameControlGroup.Add(new ShopFilterMultiSelectionControl());
        m_GameControlGroup.Add(new BagControl());
        m_GameControlGroup.Add(new LadderShopControl());
        m_GameControlGroup.Add(new BagBatchUseControl());
        m_GameControlGroup.Add(new SceneEnterControl());
        m_GameControlGroup.Add(new SuperGroupControl());
        m_GameControlGroup.Add(new StarForceControl());
        m_GameControlGroup.Add(new SuperGroupDetailControl());
        m_GameControlGroup.Add(new SuperGroupCreateControl());
        m_GameControlGroup.Add(new SuperGroupInfoControl());
        m_GameControlGroup.Add(new SuperGroupApplyControl());
        m_GameControlGroup.Add(new RenameCardControl());
        m_GameControlGroup.Add(new StateRankControl());
        m_GameControlGroup.Add(new SevenDayGiftControl());
        m_GameControlGroup.Add(new SevenDayRewardControl());
        m_GameControlGroup.Add(new TransfigurationPurchaseControl());
        m_GameControlGroup.Add(new RankEntryControl());
        m_GameControlGroup.Add(new RankRoleShowControl());
        m_GameControlGroup.Add(new WeekRankControl());
        m_GameControlGroup.Add(new BagFilterControl());
        m_GameControlGroup.Add(new SuperTeamRankControl());
        m_GameControlGroup.Add(new ExchangeControl());
        m_GameControlGroup.Add(new ItemFilterControl());
        m_GameControlGroup.Add(new MenuControl());
        m_GameControlGroup.Add(new StarEffectControl());
        m_GameControlGroup.Add(new GameSettingControl());
        m_GameControlGroup.Add(new RoomInviteControl());
        m_GameControlGroup.Add(new ActivityRoleShowControl());
        // Init follows list order, which is also the per-frame Update order, so moving an Add line
        // changes both orders.
        for (int a = 0; a < m_GameControlGroup.Count; a++)
        {
            m_GameControlGroup[a].Init();
        }
    }

    /// <summary>
    /// Builds the four system controls and wraps each one in its system object. It empties the list
    /// with a plain Clear rather than ClearControl, so no ClearEvents call is made on earlier
    /// entries.
    /// </summary>
    private void InitSystemControl()
    {
        m_SystemControlGroup.Clear();
        NoticeDlgControl noticeControl = new NoticeDlgControl();
        m_SystemControlGroup.Add(noticeControl);
        BGMusicControl bgMusicControl = new BGMusicControl();
        m_SystemControlGroup.Add(bgMusicControl);
        TipsControl tipsControl = new TipsControl();
        m_SystemControlGroup.Add(tipsControl);
        PanelBuySingleControl panleBuysingControl = new PanelBuySingleControl();
        m_SystemControlGroup.Add(panleBuysingControl);
        // The systems receive their controls before any Init call, so each control is already
        // wrapped when its Init runs.
        m_Noticesystem = new NoticeSystem(noticeControl);
        m_BGMusicSystem = new BGMusicSystem(bgMusicControl);
        m_TipsSystem = new TipsSystem(tipsControl);
        m_PanelBuySystem = new PanelBuySystem(panleBuysingControl);

        // Init runs in list order: notice, background music, tips, then single-item purchase
        // panel.
        for (int a = 0; a < m_SystemControlGroup.Count; a++)
        {
            m_SystemControlGroup[a].Init();
        }
    }

    /// <summary>
    /// Wake-up order: register the connect handler, create and initialise game data, then build
    /// system controls before pre-game controls. This way the system getters already return
    /// non-null objects when the login controls Init.
    /// </summary>
    protected override void OnAwake()
    {
        // Registered once here; every later successful connect runs OnSocketConnectSucess.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.SOCKET_CONNECT_SUCESS, new EventHandler(OnSocketConnectSucess));

        m_GameData = new GameData();
        m_GameData.Init();

        InitSystemControl();
        InitPreGameControl();
    }

    /// <summary>
    /// Resets per-connection state. It clears DataShortcut, re-initialises the same GameData
    /// object, rebuilds the login controls, and detaches and drops the game controls. The system
    /// controls and the pending-message list are left as they are.
    /// </summary>
    private void OnSocketConnectSucess(params object[] args)
    {
        DataShortcut.Clear();
        m_GameData.Init();
        InitPreGameControl();
        // After this the game list stays empty, and Update skips it, until InitGameControl is
        // called again.
        ClearControl(m_GameControlGroup);
    }

    public GameData GetGameData()
    {
        return m_GameData;
    }

    /// <summary>
    /// Like the other system getters, this returns null if called before OnAwake has run
    /// InitSystemControl.
    /// </summary>
    public NoticeSystem GetNoticeSystem()
    {
        return m_Noticesystem;
    }

    public BGMusicSystem GetBGMusicSystem()
    {
        return m_BGMusicSystem;
    }

    public TipsSystem GetTipsSystem()
    {
        return m_TipsSystem;
    }

    public PanelBuySystem GetPanelBuySystem()
    {
        return m_PanelBuySystem;
    }

    /// <summary>
    /// Per-frame pump in three steps: pending-request housekeeping, then at most one incoming
    /// message, then control updates. Game controls update before system controls, and login-stage
    /// controls are not updated here.
    /// </summary>
    void Update()
    {
        // On every frame the socket reports not connected, all pending waits are dropped, so
        // MsgIsWaiting returns false for that frame.
        if(!Singleton<ClientSocket>.instance.IsConnected())
        {
            m_SendMsgs.Clear();
        }
        // Expiry runs before the new message is read. An answer arriving this frame therefore
        // cannot keep an entry that has just expired.
        CheckeMsgs();
        // Messages are read only when ClientSocket's still flag is false. Otherwise no message is
        // handled this frame, but the controls still update.
        if (!Singleton<ClientSocket>.instance.still)
        {
            // ClientSocket.message is read once per frame, so at most one message is handled per
            // frame.
            message = Singleton<ClientSocket>.instance.message;
            if (message != null)
            {
                // Pending entries are keyed one below the response protocol. For example, a
                // message with protocol 1001 clears the wait stored under 1000; an answer with no
                // matching entry changes nothing. Removal happens before dispatch, so the wait is
                // cleared even if the handler throws.
                RemoveMsg(message.protocol - 1);
					try
					{
						// Dispatches by protocol. Protocols not listed in the switch are ignored
						// without any error.
						m_GameMessageControl.HandleMessage(message);
					}
					catch (System.Exception ex)
					{
						// A throwing handler is logged and recorded, and the frame still goes on
						// to EventBehaviour and the control updates, so one failing message does
						// not stop the pump.
						Singleton<LogManager>.instance.DebugLogError("message.protocol:" + message.protocol + "Error");
						Singleton<LogManager>.instance.DebugLogException(ex);
                        m_ExceptionError.Add(message.protocol + "   " + ex.ToString());
					}
                // Then the handlers named after the message (EventBehaviour).
                EventBehaviour.HandleFrameMessage();
            }
        }

        // Before InitGameControl has run, and after each reconnect, this list is empty and the
        // loop does nothing.
        for (int a = 0; a < m_GameControlGroup.Count; a++)
        {
            m_GameControlGroup[a].Update();
        }
        // System controls update every frame from wake-up on, whether connected or not.
        for (int a = 0; a < m_SystemControlGroup.Count; a++)
        {
            m_SystemControlGroup[a].Update();
        }

    }

    /// <summary>
    /// Removes the first entry with a matching id and stops. AddMsg never adds a second entry for
    /// an id already present, so at most one entry can match.
    /// </summary>
    private void RemoveMsg(int msg)
    {
        for (int a = 0; a < m_SendMsgs.Count; a++)
        {
            if (m_SendMsgs[a].GetMsgID() == msg)
            {
                m_SendMsgs.RemoveAt(a);
                Singleton<LogManager>.instance.DebugLogError("remove : " + msg);
                break;
            }
        }
    }

    /// <summary>
    /// Forwards directly to ClientSocket.SendMessage and records no wait. Callers that want
    /// MsgIsWaiting to cover the answer must call AddWaiting themselves.
    /// </summary>
    public void SendMessageReq(int major, int minor, params object[] objects)
    {
        Singleton<ClientSocket>.instance.SendMessage(major, minor, objects);
    }

    /// <summary>
    /// Does the same forwarding as SendMessageReq; the two methods differ only in name.
    /// </summary>
    public void SendMessageNotify(int major, int minor, params object[] objects)
    {
        Singleton<ClientSocket>.instance.SendMessage(major, minor, objects);
    }

    /// <summary>
    /// Only protocols that ProtocolModel contains are tracked. Any other protocol is ignored, and
    /// MsgIsWaiting never reflects it.
    /// </summary>
    public void AddWaiting(int protocol)
    {
        if (Singleton<ProtocolModel>.instance.ContainsKey(protocol))
        {
            AddMsg(protocol);
        }
    }

    /// <summary>
    /// Keeps at most one entry per id: a repeated request refreshes the existing entry's time
    /// instead of adding a second entry.
    /// </summary>
    private void AddMsg(int msg)
    {
        MsgInfo info = null;
        for (int a = 0; a < m_SendMsgs.Count; a++)
        {
            if (m_SendMsgs[a].GetMsgID() == msg)
            {
                info = m_SendMsgs[a];
                break;
            }
        }
        if (info == null)
        {                
            Singleton<LogManager>.instance.DebugLogError("add : " + msg);
            // New entries are appended, so the list stays in first-added order.
            m_SendMsgs.Add(new MsgInfo(msg));
        }
        else
        {
            // Refreshing the time does not move the entry, so it keeps its original position,
            // which CheckeMsgs relies on when it removes a prefix of the list.
            info.UpdateTime();
        }
    }

    /// <summary>
    /// Drops every pending wait at once, the same effect Update has on each disconnected frame.
    /// </summary>
    public void ClearMsgs()
    {
        m_SendMsgs.Clear();
    }

    /// <summary>
    /// Zero or a negative value turns expiry off. The field starts at 0, so nothing expires until
    /// this is called with a positive value.
    /// </summary>
    public void SetCheckMsgInterval(int value)
    {
        m_CheckMsgInterval = value;
    }

    private void CheckeMsgs()
    {
        // Skipped entirely while the interval is zero or negative.
        if (m_CheckMsgInterval > 0)
        {
            // Scans from newest to oldest and stops at the first entry that IsVaild rejects. It
            // then removes that entry and every earlier one, treating all older entries as expired
            // too. Example: with four entries where index 1 is the highest-indexed invalid one,
            // RemoveRange(0, 2) drops indices 0 and 1 and keeps 2 and 3.
            for (int a = m_SendMsgs.Count - 1; a >= 0; a--)
            {
                if (!m_SendMsgs[a].IsVaild(m_CheckMsgInterval))
                {
                    // RemoveRange shifts the remaining indices, so the loop breaks immediately
                    // after it.
                    m_SendMsgs.RemoveRange(0, a + 1);
                    break;
                }
            }
        }
    }
}

/// <summary>
/// Maps a message's protocol number to that protocol's static handler and keeps no state of its
/// own.
/// </summary>
public class GameMessageControl
{

    public GameMessageControl()
    {        
    }

    /// <summary>
    /// Does not catch handler exceptions; GameMainControl.Update catches and logs them.
    /// </summary>
    public void HandleMessage(Message msg)
    {
        // C# requires every case label to be a distinct constant, so two ProtocolConst names with
        // the same value cannot both appear here. Adding a protocol means adding a case here, or
        // its messages are dropped.
        switch (msg.protocol)
        {
            // Luck-dial responses all go to CasinoMessage, including the GET_MID ack.
            case ProtocolConst.RESP_MSG_LUCKDIAL_LOGIN_ACK:
                CasinoMessage.MSG_LUCKDIAL_LOGIN_ACK(msg);
                break;
            case ProtocolConst.RESP_LUCKDIAL_TURN_ONE_ACK:
                CasinoMessage.LUCKDIAL_TURN_ONE_ACK(msg);
                break;
            case ProtocolConst.RESP_LUCKDIAL_TURN_TEN_ACK:
                CasinoMessage.LUCKDIAL_TURN_TEN_ACK(msg);
                break;
            case ProtocolConst.RESP_LUCKDIAL_GIFT_LOG_ACK:
                CasinoMessage.LUCKDIAL_GIFT_LOG_ACK(msg);
                break;
            case ProtocolConst.RESP_LUCKDIAL_RANK_ACK:
                CasinoMessage.LUCKDIAL_RANK_ACK(msg);
                break;
            case ProtocolConst.RESP_LUCKDIAL_MYSELF_RANK_ACK:
                CasinoMessage.LUCKDIAL_MYSELF_RANK_ACK(msg);
                break;
            case ProtocolConst.RESP_LUCKDIAL_GET_MID_ACK:
                CasinoMessage.GET_MID_ACK(msg);
                break;
            // NiuDan lottery responses all go to NiuDanMessage.
            case ProtocolConst.RESP_MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK:
                NiuDanMessage.MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_LOTTERY_GET_EGG_QUAN_ACK:
                NiuDanMessage.MSG_LOTTERY_GET_EGG_QUAN_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_LOTTERY_GET_NiuDan_INFO_ACK:
                NiuDanMessage.MSG_LOTTERY_GET_NiuDan_INFO_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_CHARINFO_ACK:
                UserMessage.MSG_CHARINFO_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_HO_DBLCLICK_ACK:
                BackPackMessage.MSG_HO_DBLCLICK_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_HO_WARDROBE_ACK:
                BackPackMessage.HO_WARDROBE_ACK(msg);
                break;
            case ProtocolConst.RESP_HO_WARDROBEITEM_ACK:
                BackPackMessage.HO_WARDROBEITEM_ACK(msg);
                break;
            // The TWOYEAR protocol is handled by BackPackMessage.OnOneYearUseAck.
            case ProtocolConst.RESP_MSG_TWOYEAR_USE_ACK:
                BackPackMessage.OnOneYearUseAck(msg);
                break;
            case ProtocolConst.RESP_XG_AUTO_AUTO_LABA_ACK:
                AutoSpeakersMessage.XG_AUTO_AUTO_LABA_ACK(msg);
                break;
            case ProtocolConst.RESP_XG_AUTO_AUTO_LABA_LIST_ACK:
                AutoSpeakersMessage.XG_AUTO_AUTO_LABA_LIST_ACK(msg);
                break;
            case ProtocolConst.RESP_XG_AUTO_AUTO_LABA_ADDUSER_NTF:
                AutoSpeakersMessage.XG_AUTO_AUTO_LABA_ADDUSER_NTF(msg);
                break;
            // GameCommonMessage also handles the save-config ack and the version notice further
            // down.
            case ProtocolConst.RESP_MSG_GET_NOW_MB_ACK:
                GameCommonMessage.XG_GET_NOW_MB_ACK(msg);
                break;
            // Family protocols go to FamilyMessage, except FAMILY_GET_MEMBER_LIST_ACK, which
            // SocialMessage handles further down.
            case ProtocolConst.RESP_FAMILY_TASK_INIT_ACK:
                FamilyMessage.FAMILY_TASK_INIT_ACK(msg);
                break;
            case ProtocolConst.RESP_FAMILY_TASK_BOX_ACK:
                FamilyMessage.FAMILY_TASK_BOX_REWARD_ACK(msg);            
            	break;
            case ProtocolConst.RESP_FAMILY_TASK_TASKREWARD_ACK:
                FamilyMessage.FAMILY_TASK_TASKREWARD_ACK(msg);
                break;
            case ProtocolConst.RESP_FAMILY_INVITE_ACK:
                FamilyMessage.FAMILY_INVITE_ACK(msg);
                break;
            case ProtocolConst.RESP_CG_GETFAMILYBASEINFO_ACK:
                FamilyMessage.OnFamilyBaseInfoAck(msg);
                break;
            case ProtocolConst.RESP_ASK_IN_TOP_FAMILY_ACK:
                FamilyMessage.IN_TOP_FAMILY_ACK(msg);
                break;
            case ProtocolConst.RESP_FAMILY_INVITE_NOTICE:
                FamilyMessage.FAMILY_INVITE_NOTICE(msg);
                break;
            case ProtocolConst.RESP_FAMILY_ACCEPT_INVITE_ACK:
                FamilyMessage.FAMILY_ACCEPT_INVITE_ACK(msg);
                break;
			case ProtocolConst.RESP_XG_USER_CHASE_CHAR_ROOM_ACK:
				ChaseRoomMessage.XG_USER_CHASE_CHAR_ROOM_ACK(msg);
				break;
			// Channel select, planet list and channel list acks all go to ChannelMessage.
			case ProtocolConst.RESP_GW_CHANNELSEL_ACK:
                ChannelMessage.GW_CHANNELSEL_ACK(msg);
                break;
            case ProtocolConst.RESP_GW_PLANET_LIST_ACK:
                ChannelMessage.OnGWPlanetListAck(msg);
                break;
            case ProtocolConst.RESP_GW_CHANNEL_LIST_ACK:
                ChannelMessage.OnGWChannelListAck(msg);
                break;
			// RM_INTO_BEFORE_ACK goes to RoomMessage here, separate from the main room block
			// below.
			case ProtocolConst.RESP_RM_INTO_BEFORE_ACK:
				RoomMessage.RM_INTO_BEFORE_ACK(msg);
				break;
            case ProtocolConst.RESP_MSG_XG_USERDETAIL_ACK:
                UserMessage.MSG_XG_USERDETAIL_ACK(msg);
                break;
            // Ladder team and matching acks. Battle start and end are handled further down, also
            // by LadderMessage.
            case ProtocolConst.RESP_LM_STARTVIEW_ACK:
                LadderMessage.LM_STARTVIEW_ACK(msg);
                break;
            case ProtocolConst.RESP_LM_CREATEM_TEAM_ACK:
                LadderMessage.LM_CREATEM_TEAM_ACK(msg);
                break;
            case ProtocolConst.RESP_LM_INVITE_TEAM_MEM_ACK:
                LadderMessage.LM_INVITE_TEAM_MEM_ACK(msg);
                break;
            case ProtocolConst.RESP_LM_INVITE_TEAM_ADD_NTF:
                LadderMessage.LM_INVITE_TEAM_ADD_NTF(msg);
                break;
            case ProtocolConst.RESP_LM_INVITE_TEAM_ACCEPT_ACK:
                LadderMessage.LM_INVITE_TEAM_ACCEPT_ACK(msg);
                break;
            case ProtocolConst.RESP_LM_TEAM_EMBER_ADD_NTF:
                LadderMessage.LM_TEAM_EMBER_ADD_NTF(msg);
                break;
            case ProtocolConst.RESP_LM_TEAM_LEAVE_ACK:
                LadderMessage.LM_TEAM_LEAVE_ACK(msg);
                break;
            case ProtocolConst.RESP_LM_START_MATC_ACK:
                LadderMessage.LM_START_MATC_ACK(msg);
                break;
            case ProtocolConst.RESP_LM_STOP_MATCH_ACK:
                LadderMessage.LM_STOP_MATCH_ACK(msg);
                break;
            case ProtocolConst.RESP_LM_RANKLIST_ACK:
                LadderMessage.LM_RANKLIST_ACK(msg);
                break;
            case ProtocolConst.RESP_LM_REWARD_ACK:
                LadderMessage.LM_REWARD_ACK(msg);
                break;
            case ProtocolConst.RESP_LM_TEAM_ENTER_ACK:
                LadderMessage.LM_TEAM_ENTER_ACK(msg);
                break;
            // Baby info and baby avatar info go to UserMessage, while hide and avatar change go to
            // BabyMessage.
            case ProtocolConst.RESP_IG_BBIFNO_ACK:
                UserMessage.BabyInfoAck(msg);
                break;
            case ProtocolConst.RESP_IG_BABY_AVATAR_INFO_ACK:
                UserMessage.BabyAvatarInfoAck(msg);
                break;
            case ProtocolConst.RESP_MSG_BB_INFO_HIDE_ACK:
                BabyMessage.BABY_INFO_HIDE_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_BB_AVATAR_CHANGE_ACK:
                BabyMessage.MSG_BB_AVATAR_CHANGE_ACK(msg);
                break;
            case ProtocolConst.RESP_BADGEINUSING_ACK:
                BadgeMessage.BadgeInUsingAck(msg);
                break;
            case ProtocolConst.RESP_BADGEGETLOGIN_ACK:
                BadgeMessage.BadgeGetLoginAck(msg);
                break;
            case ProtocolConst.RESP_BADGECHECK_ACK:
                BadgeMessage.BadgeCheckACK(msg);
                break;
            // The braces only scope this case's statements; the break inside them still ends the
            // case.
            case ProtocolConst.RESP_MSG_ROOMCREATEOK_ACK:
                {
					RoomMessage.MSG_ROOMCREATEOK_ACK(msg);
                    break;
                }
            case ProtocolConst.RESP_RM_INTO_ACK:
                RoomMessage.RM_INTO_ACK(msg);
                break;
            case ProtocolConst.RESP_RM_INTO_BROADCAST_ACK:
                RoomMessage.RM_INTO_BROADCAST_ACK(msg);
                break;
            case ProtocolConst.RESP_RM_ALLINFO_ACK:
                RoomMessage.RM_ALLINFO_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_RM_AVATARCHANGE_ACK:
                RoomMessage.MSG_RM_AVATARCHANGE_ACK(msg);
                break;
            case ProtocolConst.RESP_RM_OUTOF_BROADCAST_ACK:
                RoomMessage.RM_OUTOF_BROADCAST_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_GX_START_ACK:
                RoomMessage.MSG_GX_START_ACK(msg);
                break;
            case ProtocolConst.RESP_RM_LEVEL_UP_INFO_ACK:
                RoomMessage.RM_LEVEL_UP_INFO_ACK(msg);
                break;
            case ProtocolConst.RESP_RM_ONEYEAR_REWARD_ACK:
                RoomMessage.RM_ONEYEAR_REWARD_ACK(msg);
                break;
            case ProtocolConst.RESP_RM_ONEYEAR_GET_REWARD_ACK:
                RoomMessage.RM_ONEYEAR_GET_REWARD_ACK(msg);
                break;
            // Ladder battle start and end sit among the room cases but go to LadderMessage.
            case ProtocolConst.RESP_LM_BATTLE_START_ACK:
                LadderMessage.OnLMBattleStartACK(msg);
                break;
            case ProtocolConst.RESP_LM_BATTLE_END_NTF_ACK:
                LadderMessage.LM_BATTLE_END_NTF_ACK(msg);
                break;
            // Room baby-avatar protocols go to RoomMessage; the ACK and ACK_S info protocols are
            // separate cases with separate handlers.
            case ProtocolConst.RESP_MSG_BB_RM_AVATAR_CHANGE_ACK:
                RoomMessage.MSG_BB_RM_AVATAR_CHANGER_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_BB_RM_AVATAR_INFO_ACK:
                RoomMessage.MSG_BB_RM_AVATAR_INFO_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_BB_RM_AVATAR_INFO_ACK_S:
                RoomMessage.MSG_BB_RM_AVATAR_INFO_ACK_S(msg);
                break;
            case ProtocolConst.RESP_GX_READY_ACK:
                RoomMessage.GX_READY_ACK(msg);
                break;
            case ProtocolConst.RESP_XG_ROOM_RENAME_ACK:
                RoomMessage.XG_ROOM_RENAME_ACK(msg);
                break;
            case ProtocolConst.RESP_RM_CHANGE_STATE_ACK:
                RoomMessage.RM_CHANGE_STATE_ACK(msg);
                break;
            case ProtocolConst.RESP_RM_TALK_PATH_ACK:
                RoomMessage.RM_TALK_PATH_ACK(msg);
                break;
            case ProtocolConst.RESP_GX_SONG_STAR_INFO_ACK:
                RoomMessage.GX_SONG_STAR_INFO_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_GX_SONG_STAR_PRIZE_ACK:
                RoomMessage.MSG_GX_SONG_STAR_PRIZE_ACK(msg);
                break;
            case ProtocolConst.RESP_GX_SELMAP_ACK:
                RoomMessage.GX_SELMAP_ACK(msg);
                break;
            case ProtocolConst.RESP_GX_SELMODE_ACK:
                RoomMessage.GX_SELMODE_ACK(msg);
                break;
            case ProtocolConst.RESP_GX_SELMUSIC_ACK:
                RoomMessage.GX_SELMUSIC_ACK(msg);
                break;
            // Marriage-request acks go to MarryMessage, while wedding-ceremony acks go to
            // WeddingMessage.
            case ProtocolConst.RESP_MARRY_REQUESTER_GET_ACK:
                MarryMessage.MARRY_REQUESTER_GET_ACK(msg);
                break;
            case ProtocolConst.RESP_MARRY_GETINVITE_ACK:
                MarryMessage.MARRY_GETINVITE_ACK(msg);
                break;
            case ProtocolConst.RESP_MARRY_BUYLOVELETTER_ACK:
                MarryMessage.MARRY_BUYLOVELETTER_ACK(msg);
                break;
            case ProtocolConst.RESP_RM_OUTOF_ACK:
                RoomMessage.RM_OUTOF_ACK(msg);
                break;
            case ProtocolConst.RESP_MR_PULLIN_ACK:
                WeddingMessage.MR_PULLIN_ACK(msg);
                break;
            case ProtocolConst.RESP_MR_END_ACK:
                WeddingMessage.MR_END_ACK(msg);
                break;
            // Friend, user-list and recommendation acks go to SocialMessage.
            case ProtocolConst.RESP_XG_FRIENDLIST_ACK:
                SocialMessage.XG_FRIENDLIST_ACK(msg);
                break;
            case ProtocolConst.RESP_XG_USERLIST_ACK:
                SocialMessage.XG_USERLIST_ACK(msg);
                break;
            case ProtocolConst.RESP_RECOMMEND_FRIEND_LIST_ACK:
                SocialMessage.RECOMMEND_FRIEND_LIST_ACK(msg);
                break;
            case ProtocolConst.RESP_FAMILY_GET_MEMBER_LIST_ACK:
                SocialMessage.FAMILY_GET_MEMBER_LIST_ACK(msg);
                break;
            case ProtocolConst.RESP_XG_FRIEND_APPLY_LIST_ACK:
                SocialMessage.XG_FRIEND_APPLY_LIST_ACK(msg);
                break;
            case ProtocolConst.RESP_XG_FRIENDADD_ACK:
                SocialMessage.XG_FRIENDADD_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_XG_FRIENDDEL_ACK:
                SocialMessage.XG_FRIENDDEL_ACK(msg);
                break;
			// Not every constant here carries the RESP_ prefix (GAME_, COMMON_); they are matched
			// in the same way.
			case ProtocolConst.GAME_GX_SAVECONFIG_ACK:
				GameCommonMessage.OnSaveConfigAck(msg);
				break;
            case ProtocolConst.RESP_RM_SLOTCTRL_ACK:
                RoomMessage.RM_SLOTCTRL_ACK(msg);
                break;
            case ProtocolConst.RESP_RM_BAN_ACK:
                RoomMessage.RM_BAN_ACK(msg);
                break;
            case ProtocolConst.RESP_MR_BUY_HALLLIMIT_ACK:
                WeddingMessage.MR_BUY_HALLLIMIT_ACK(msg);
                break;
            case ProtocolConst.RESP_MR_START_MARRY_ACK:
                WeddingMessage.MR_START_MARRY_ACK(msg);
                break;
            // First-pay, FP and type-prize acks go to PayMessage.
            case ProtocolConst.RESP_XG_CHECK_FIRST_PAY_ACK:
                PayMessage.XG_CHECK_FIRST_PAY_ACK(msg);
                break;
            case ProtocolConst.RESP_FP_GETINFO_ACK:
                PayMessage.FP_GETINFO_ACK(msg);
                break;
            case ProtocolConst.RESP_FP_GETREWARD_ACK:
                PayMessage.FP_GETREWARD_ACK(msg);
                break;
            case ProtocolConst.RESP_XG_GET_TYPE_PRIZE_ACK:
                PayMessage.XG_GET_TYPE_PRIZE_ACK(msg);
                break;
            // MARRY_CANCEL_FORBIDDEN is handled by MarryMessage.MR_CANCEL_FORBIDDEN_ACK.
            case ProtocolConst.RESP_MARRY_CANCEL_FORBIDDEN_ACK:
                MarryMessage.MR_CANCEL_FORBIDDEN_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_MR_USEITEM_ACK:
                WeddingMessage.MR_USEITEM_ACK(msg);
                break;
            case ProtocolConst.RESP_MSG_MR_USEITEM_NTF:
                WeddingMessage.MR_USEITEM_NTF(msg);
                break;
            case ProtocolConst.RESP_MR_ITEM_STATUS_CHANGE_ACK:
                WeddingMessage.MR_ITEM_STATUS_CHANGE_ACK(msg);
                break;
			// Revert-mode room entry and change acks go to RoomMessage.
			case ProtocolConst.COMMON_RM_INTO_REVERTMODE_ACK:
				RoomMessage.RM_INTO_REVERTMODE_ACK(msg);
				break;
			case ProtocolConst.COMMON_RM_CHANGE_REVERTMODE_ACK:
				RoomMessage.RM_CHANGE_REVERTMODE_ACK(msg);
				break;
			// DW team change and team info acks also go to RoomMessage.
			case ProtocolConst.RESP_DW_REQ_CHANGETEAM_ACK:
				RoomMessage.DW_CHANGE_TEAM_ACK(msg);
				break;
			case ProtocolConst.RESP_DW_REQ_ONE_TEAM_INFO_ACK:
				RoomMessage.DW_ONE_TEAM_INFO_ACK(msg);
				break;
			case ProtocolConst.RESP_DW_REQ_ALL_TEAM_INFO_ACK:
				RoomMessage.DW_ALL_TEAM_INFO_ACK(msg);
				break;
            case ProtocolConst.GAME_INVITE_ACK://房间邀请
                RoomMessage.XG_INVITE_ACK(msg);
				break;
			case ProtocolConst.RESP_BADGE_ROOMMSG_TOCHAR_ACK:
				RoomMessage.BADGE_ROOMMSG_TOCHAR_ACK(msg);
				break;
			case ProtocolConst.RESP_BADGE_ROOMMSG_TOROOMCHAR_ACK:
				RoomMessage.OnBadgeCharMsgRoomCharAck(msg);
				break;
            // Shop purchase, gift, bill and star-fashion acks go to ShopMessage.
            case ProtocolConst.RESP_SH_BUY_ITEM_ACK:
                ShopMessage.OnSHBuyItemAck(msg);
                break;
            case ProtocolConst.RESP_SH_BATCHBUY_ACK://批量购买
                ShopMessage.OnBatchBuyAck(msg);
                break;
            case ProtocolConst.RESP_SH_SEND_ITEM_ACK:
                ShopMessage.OnSHSendItemAck(msg);
                break;
            case ProtocolConst.RESP_SH_BILL_ACK:
                ShopMessage.OnSHBillAck(msg);
                break;
            case ProtocolConst.RESP_SH_GETSTARFASHION_ACK://获取偶像时装
                ShopMessage.SHGetStarFashionAck(msg);
                break;
            // Profile field and photo acks go to PlayerInfoMessage.
            case ProtocolConst.RESP_XG_USER_SETZODIAC_ACK:
                PlayerInfoMessage.OnUserSetZodiacAck(msg);
                break;
            case ProtocolConst.RESP_XG_USER_SETCITY_ACK:
                PlayerInfoMessage.OnUserSetCityAck(msg);
                break;
            case ProtocolConst.RESP_XG_USER_SETSIGN_ACK:
                PlayerInfoMessage.OnUserSetSignAck(msg);
                break;
            case ProtocolConst.RESP_XG_USER_TEASE_ACK:
                PlayerInfoMessage.OnTeaseAck(msg);
                break;
            case ProtocolConst.RESP_XG_SOCIAL_ALLINFO_ACK:
                PlayerInfoMessage.OnUserSocialInfoAck(msg);
                break;
            case ProtocolConst.RESP_XG_DELETEPHOTO_ACK:
                PlayerInfoMessage.OnDeletePhotoAck(msg);
                break;
            case ProtocolConst.RESP_XG_ADDPHOTO_ACK:
                PlayerInfoMessage.OnAddPhotoAck(msg);
                break;
            case ProtocolConst.RESP_UPDATE_SOCIAL_PHOTO_ACK:
                PlayerInfoMessage.OnUpdateSocialPhotoAck(msg);
                break;
            case ProtocolConst.RESP_UPLOADPHOTO_FINISH_ACK:
                PlayerInfoMessage.OnUploadPhotoFinishAck(msg);
                break;
            // Divorce, ring, room check and escape acks go to LoversMessage.
            case ProtocolConst.RESP_MG_MRGDIV_ACK:
                LoversMessage.MSG_MG_MRGDIV_ACK(msg);
                break;
            case ProtocolConst.RESP_MG_CHANGERING_ACK:
                LoversMessage.MG_CHANGERING_ACK(msg);
                break;
            case ProtocolConst.RESP_MG_CHECK_ROOM_ACK:
                LoversMessage.MSG_MG_CHECK_ROOM_ACK(msg);
                break;
            case ProtocolConst.RESP_MG_ESCAPE_ACK:
                LoversMessage.MG_ESCAPE_ACK(msg);
                break;
            // MONTH_GIFT_GET_INGO_ACK is handled by CommunityHallMessage.
            case ProtocolConst.RESP_MONTH_GIFT_GET_INGO_ACK:
                CommunityHallMessage.MONTH_GIFT_GET_INGO_ACK(msg);
                break;
            // MR_CHECK_RECORD_ACK goes to LoversMessage, while MR_TIME_OVER_ACK below goes to
            // WeddingMessage.
            case ProtocolConst.RESP_MR_CHECK_RECORD_ACK:
                LoversMessage.MR_CHECK_RECORD_ACK(msg);
                break;
            case ProtocolConst.RESP_MR_TIME_OVER_ACK:
                WeddingMessage.MR_TIME_OVER_ACK(msg);
                break;
            case ProtocolConst.RESP_USER_REFRESH_COUPLEVALUE_NTF:
                UserMessage.RefreshUserCoupleValue(msg);
                break;
            // Name-check and rename acks go to ReNameCardMessage.
            case ProtocolConst.RESP_NM_CHECKNAMEISBOOK_ACK:
                ReNameCardMessage.RespondCheckNameIsBook(msg);
                break;
            case ProtocolConst.RESP_NM_CHANGENAME_ACK:
                ReNameCardMessage.RespondChangeName(msg);
                break;
            case ProtocolConst.RESP_XG_SETHEAD_ACK:
                UserMessage.OnOtherSetHeadAck(msg);
                break;
            // Activity list, reward and has-reward acks go to ActivityMessage.
            case ProtocolConst.RESP_ACTIVITY_GETLIST_ACK:
                ActivityMessage.OnActivityGetListAck(msg);
                break;
            case ProtocolConst.RESP_ACTIVITY_GETRWARD_ACK:
                ActivityMessage.OnActivityGetRewardAck(msg);
                break;
            case ProtocolConst.RESP_ACTIVITY_HAVEREWARD_ACK:
                ActivityMessage.OnActivityHavaRewardAck(msg);
                break;
            // Mail acks go to MailMessage, except the activity-mail can-send ack, which
            // MenuMessage handles. The accept-invite and love-letter acks also go to MailMessage.
            case ProtocolConst.RESP_MSG_ALL_MAIL_LIST_ACK:
                MailMessage.RespondMailList(msg);
                break;
            case ProtocolConst.RESP_MSG_MAIL_READ_ACK:
                MailMessage.RespondMailToHasRead(msg);
                break;
            case ProtocolConst.RESP_MSG_DELETE_MAIL_ACK:
                MailMessage.RespondDeleteMail(msg);
                break;
            case ProtocolConst.RESP_MSG_TAKE_ATTACH_ACK:
                MailMessage.RespondMailAttach(msg);
                break;
            case ProtocolConst.RESP_MSG_DELETE_HASREAD_MAIL_ACK:
                MailMessage.RespondDeleteAllHasReadMail(msg);
                break;
            case ProtocolConst.RESP_MSG_ACTIVITY_MAIL_CANSEND_ACK:
                MenuMessage.RespondMailState(msg);
                break;
            case ProtocolConst.RESP_MSG_TAKE_ALLATTACH_ACK:
                MailMessage.RespondMailAllAttach(msg);
                break;
            case ProtocolConst.RESP_MSG_ACCEPT_INVITE_ACK:
                MailMessage.RespondMarry(msg);
                break;
            case ProtocolConst.RESP_MSG_USE_LOVELETTER_ACK:
                MailMessage.RespondPayRet(msg);
                break;
            // Super-group acks and member notifications all go to SuperGroupMessage.
            case ProtocolConst.RESP_SG_INIT_ACK:
                SuperGroupMessage.OnSuperGroupInitAck(msg);
                break;
            case ProtocolConst.RESP_SG_LAST_WEEK_ACK:
                SuperGroupMessage.OnSuperGroupLastWeekAck(msg);
                break;
            case ProtocolConst.RESP_SG_SELF_INIT_ACK:
                SuperGroupMessage.OnSuperGroupSelfInitAck(msg);
                break;
            case ProtocolConst.RESP_SG_CREATE_ACK:
                SuperGroupMessage.OnSuperGroupCreateAck(msg);
                break;
            case ProtocolConst.RESP_SG_INFO_ACK:
                SuperGroupMessage.OnSuperGroupInfoAck(msg);
                break;
            case ProtocolConst.RESP_SG_APPLY_LIST_ACK:
                SuperGroupMessage.OnSuperGroupApplyListAck(msg);
                break;
            case ProtocolConst.RESP_SG_APPLY_ACK:
                SuperGroupMessage.OnSuperGroupApplyAck(msg);
                break;
            case ProtocolConst.RESP_SG_APPLY_OPER_ACK:
                SuperGroupMessage.OnSuperGroupApplyOperAck(msg);
                break;
            case ProtocolConst.RESP_SG_APPLY_OPER_ALL_ACK:
                SuperGroupMessage.OnSuperGroupApplyOperAllAck(msg);
                break;
            case ProtocolConst.RESP_SG_PRAISE_ACK:
                SuperGroupMessage.OnSuperGroupPraiseAck(msg);
                break;
            case ProtocolConst.RESP_SG_RANK_ACK:
                SuperGroupMessage.OnSuperGroupRankListAck(msg);
                break;
            case ProtocolConst.RESP_SG_WEEK_RANK_ACK:
                SuperGroupMessage.OnSuperGroupWeekRankListAck(msg);
                break;
            case ProtocolConst.RESP_SG_USERDETAIL_ACK:
                SuperGroupMessage.OnSuperGroupUserDetailAck(msg);
                break;
            case ProtocolConst.RESP_SG_EXIST_ACK:
                SuperGroupMessage.OnSuperGroupExistAck(msg);
                break;
            case ProtocolConst.RESP_SG_REMOVE_ACK:
                SuperGroupMessage.OnSuperGroupRemoveAck(msg);
                break;
            case ProtocolConst.RESP_SG_MOVE_ACK:
                SuperGroupMessage.OnSuperGroupMoveAck(msg);
                break;
            case ProtocolConst.RESP_SG_TRANSFER_ACK:
                SuperGroupMessage.OnSuperGroupTransferAck(msg);
                break;
            case ProtocolConst.RESP_SG_CHANGETITLE_ACK:
                SuperGroupMessage.OnSuperGroupChangeTitleAck(msg);
                break;
            case ProtocolConst.RESP_SG_ADD_MEMBER_NTF:
                SuperGroupMessage.OnSuperGroupAddMemberNtf(msg);
                break;
            case ProtocolConst.RESP_SG_REMOVE_MEMBER_NTF:
                SuperGroupMessage.OnSuperGroupRemoveMemberNtf(msg);
                break;
            case ProtocolConst.RESP_MSG_HO_FORCEITEM_ACK:
                StarForceMessage.HoForceItemAck(msg);
                break;
            // Seven-day gift info, sign, extra sign and reward acks go to SevenDayGiftMessage.
            case ProtocolConst.RESP_SEVEN_DAY_INFO_ACK:
                SevenDayGiftMessage.SevenDayGetInfoAck(msg);
                break;
            case ProtocolConst.RESP_SEVEN_DAY_SIGN_ACK:
                SevenDayGiftMessage.OnSevenDaySignAck(msg);
                break;
            case ProtocolConst.RESP_SEVEN_DAY_ADD_SIGN_ACK:
                SevenDayGiftMessage.OnSevenDayAddSignAck(msg);
                break;
            case ProtocolConst.RESP_SEVEN_DAY_REWARD_ACK:
                SevenDayGiftMessage.OnSevenDayGetRewardAck(msg);
                break;
            // NK ranking acks go to StateRankMessage.
            case ProtocolConst.RESP_NK_LV_ADD_ACK:
                StateRankMessage.OnRKLvACK(msg);
                break;
            case ProtocolConst.RESP_NK_XF_ADD_ACK:
                StateRankMessage.OnRKConsumeACK(msg);
                break;
            case ProtocolConst.RESP_NK_WD_ADD_ACK:
                StateRankMessage.OnRkWeddingAck(msg);
                break;
            case ProtocolConst.RESP_NK_COUPLE_ADD_ACK:
                StateRankMessage.OnRKCoupleACK(msg);
                break;
            case ProtocolConst.RESP_NK_ORIGINAL_ADD_ACK:
                StateRankMessage.OnRKSongStarAck(msg);
                break;
            case ProtocolConst.RESP_NK_FLOWER_ADD_ACK:
                StateRankMessage.OnRKFlowerCharmAck(msg);
                break;
            case ProtocolConst.RESP_NK_ALLRANK1_ACK:
                StateRankMessage.OnRKGetTotalRankFirstAck(msg);
                break;
            case ProtocolConst.RESP_NK_HORN_ADD_ACK:
                StateRankMessage.OnRKHornACK(msg);
                break;
            // Model-change ack, broadcast and end notification go to TransfigurationMessage.
            case ProtocolConst.RESP_CHANGE_MODEL_ACK:
                TransfigurationMessage.ChangeModelAck(msg);
                break;
            case ProtocolConst.RESP_CHANGE_MODEL_BROADCAST_ACK:
                TransfigurationMessage.ChangeModelBroadcastAck(msg);
                break;
            case ProtocolConst.RESP_CHANGE_MODEL_ENDNTF:
                TransfigurationMessage.ChangeModelEndNff(msg);
                break;
            // Weekly ranking acks go to WeekRankMessage, except the first-star one, which
            // StateRankMessage.OnStarRankACK handles.
            case ProtocolConst.RESP_RK_WEEK_XF_ACK:
                WeekRankMessage.OnWeekConsumeAck(msg);
                break;
            case ProtocolConst.RESP_RK_WEEK_FLOWER_ACK:
                WeekRankMessage.OnWeekCharmAck(msg);
                break;
            case ProtocolConst.RESP_RK_WEEK_COUPLE_ACK:
                WeekRankMessage.OnWeekCoupleAck(msg);
                break;
            case ProtocolConst.RESP_RK_WEEK_FLYSUPER_ACK:
                WeekRankMessage.OnWeekFamilyAck(msg);
                break;
            case ProtocolConst.RESP_RK_WEEK_LEVEL_ACK:
                WeekRankMessage.OnWeekLvAck(msg);
                break;
            case ProtocolConst.RESP_RK_WEEK_WEDDING_ACK:
                WeekRankMessage.OnWeekWeddingAck(msg);
                break;
            case ProtocolConst.RESP_RK_WEEK_FIRST_ACK:
                WeekRankMessage.OnWeekFirstAck(msg);
                break;
            case ProtocolConst.RESP_RK_WEEK_RADIO_ROSTRUM_ACK:
                WeekRankMessage.OnWeekSpeakAck(msg);
                break;
            case ProtocolConst.RESP_RK_WEEK_FIRST_STAR_ACK:
                StateRankMessage.OnStarRankACK(msg);
                break;
			// First-prize ack goes to ExchangeMessage and the VIP info ack goes to
			// RechargeMessage.
			case ProtocolConst.RESP_MSG_FIRSTPRIZE_ACK:
                ExchangeMessage.OnUserGetPrizeAck(msg);
                break;
			case ProtocolConst.RESP_MSG_VIP_INFO_ACK:
                RechargeMessage.OnGetRechargeVipInfoAck(msg);
                break;
			// The goal-reward ack goes to MenuMessage, which also handles the mail can-send ack
			// above.
			case ProtocolConst.RESP_GOAL_REWARD_ACK:
				MenuMessage.RespondTaskRedPoint(msg);
				break;
			// The version notice is the last case; any protocol not matched by then falls out of
			// the switch with no handler run.
			case ProtocolConst.RESP_RESIST_VERSION_NTF:
				GameCommonMessage.OnRespondVersionShiled(msg);
				break; 
        }
    }
}
