/*
 * Drives the lobby screen: it keeps a list of rooms received from the server, shows it in the room
 * slots under Grid, and handles the buttons for entering, creating and quick-joining rooms. The
 * list lives in _DiRoomInfo, and slot i on screen shows the i-th key in that dictionary's
 * enumeration. The full-list, create, state, user-count and remove handlers each edit the
 * dictionary and then rewrite the slot widgets. Slot widgets are looked up by SetItemRoom and
 * cached in parallel arrays, so each slot is cached before the other SetItemRoom* helpers write to
 * it. Other handlers cover invitations, level and charm effects, shop deductions, family invites,
 * red-packet banners and the casino entry.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public partial class StateLobby : EventBehaviour
{
    public GameObject[] StateLobbyObject;

    public GameObject PanelCreateRoom;

    public GameObject PanelRoomPwd;

    public GameObject Grid;

    public GameObject soundControl;

    public GameObject musicControl;

    public GameObject PanelWaiting;

    public GameObject PanelMask;

    public UILabel NoticeText;

    public UIInput RoomName;

    public UIInput RoomPwd;

    public UIInput EnterRoomPwd;

    public UISpriteAnimation saVIP;
    /// <summary>
    /// Capacity of every per-slot cache array below, each sized 150. Slot indexes passed to the
    /// SetItemRoom* helpers must stay below it.
    /// </summary>
    private const int MAX_ROOMCOUNT = 150;

    /// <summary>
    /// Maps the mode popup selection to the server's mode byte, offset by one because selection 0
    /// means any mode. Example: selection 2 reads ModeIndex[1] and matches byMode 2, while
    /// selection 3 reads ModeIndex[2] and matches byMode 1.
    /// </summary>
    private int[] ModeIndex = new int[5]
    {
        0,
        2,
        1,
        3,
        4
    };

    private StateLobbyData data = new StateLobbyData();

    /// <summary>
    /// Slot index parsed from the clicked item's parent name in EnterRoomClick.
    /// </summary>
    private int nEnterRoomIndex;

    /// <summary>
    /// Next dictionary key for rooms from the paged full-list message. It keeps counting across
    /// pages and is reset to 0 after the last page.
    /// </summary>
    private int nRoomIndex;

    /// <summary>
    /// Running count of rooms over the pages of one full-list message. It is reset to 0 together
    /// with nRoomIndex after the last page.
    /// </summary>
    private int m_nRoomSum;

    /// <summary>
    /// Room number that QuickEnterRoomClick sends a join request for. That method uses 10000 as its
    /// "not found" sentinel, a value above any byte room number.
    /// </summary>
    private int nQuickEnterRoomNum;

    /// <summary>
    /// Room number and password from the latest accepted invitation, kept for EnterInviteRoom.
    /// </summary>
    private byte byInviteRoomNum;

    private string strInviteRoomPwd;

    public GameObject CreateRoomBtn;

    public GameObject ExtendBtn;

    public GameObject PanelUpdate;

    public UILabel PanelUpdateTxt;

    public GameObject LevelupNode;

    public AudioSource audioSource;

    private float _volume;

    public GameObject Panelinvite;

    public UILabel invitelabel;

    public GameObject lbsOnButton;

    public GameObject lbsOffButton;

    public GameObject lbsPanel;

    public GameObject btnMusic;

    public GameObject PanelLevel;

    public GameObject AnimiteLevel;

    public GameObject AnimiteCharm;

    public GameObject AnimiteBoom;

    /// <summary>
    /// Set while a level or charm effect plays, which blocks a second charm effect. Update clears
    /// it once AnimiteBoom's sprite animation stops.
    /// </summary>
    public bool isLevelClick;

    public GameObject RedPacket;

    public UILabel redPacketLab;

    public GameObject Activity;

    /// <summary>
    /// Room type chosen by the create-room toggles and sent with XG_ROOMCREATE_REQ.
    /// </summary>
    private ROOM_TYPE m_SelRoomType;

    private bool LoadedMotion;

    public Popup popupTipsFirst;

    private UILabel TipName;

    private UILabel TipDescribe;

    private UIButton ButtonTipUse;

    private UIButton ButtonTipUnUse;

    public GameObject PanelNoticeTipForActivity;

    public Popup popupTipsAct;

    private UILabel TipNameAct;

    private UILabel TipDescribeAct;

    private UIButton ButtonTipUseAct;

    private UIButton ButtonTipUnUseAct;

    /// <summary>
    /// Room list keyed by a local counter, not by room number. Slot i on screen shows the i-th
    /// entry in key enumeration. For that reason the handlers rebuild the dictionary in display
    /// order and walk it with a running slot index.
    /// </summary>
    private Dictionary<int, RoomInfo> _DiRoomInfo = new Dictionary<int, RoomInfo>();

    /// <summary>
    /// Per-slot widget caches, indexed by slot and filled by SetItemRoom. Entries not found under a
    /// slot stay null, and most helpers then skip them.
    /// </summary>
    private GameObject[] ItemRoom = new GameObject[150];

    private UISprite[] roomMode = new UISprite[150];

    private UISprite[] VIP = new UISprite[150];

    private UISprite[] VIPNew = new UISprite[150];

    private UILabel[] TR = new UILabel[150];

    private UILabel[] LblRoomName = new UILabel[150];

    private UILabel[] Cye = new UILabel[150];

    private GameObject[] Button0 = new GameObject[150];

    private GameObject[] Button1 = new GameObject[150];

    private GameObject[] Button2 = new GameObject[150];

    private GameObject[] RoomListDouWu = new GameObject[150];

    private GameObject[] RoomListMarry = new GameObject[150];

    private GameObject[] Lock = new GameObject[150];

    private UILabel[] GameState = new UILabel[150];

    private UILabel[] Mode = new UILabel[150];

    /// <summary>
    /// These localized strings are read while the component is constructed, so UserMgr's language
    /// reader must be loaded before the lobby object is created.
    /// </summary>
    private string[] sRoomMode = new string[2]
    {
        UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_153],
        UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_154]
    };

    /// <summary>
    /// Four default room names. OnActivateNormal puts one of them, chosen at random, into the name
    /// field.
    /// </summary>
    private string[] roomname = new string[4]
    {
        UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_ROOM_NAME_1],
        UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_ROOM_NAME_2],
        UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_ROOM_NAME_3],
        UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_ROOM_NAME_4]
    };

    private Vector3 m_oneSize = new Vector3(14f, 14f, 1f);

    private Vector3 m_otherSize = new Vector3(20f, 14f, 1f);

    public GameObject PopupMaskPanel;

    public GameObject PlayerCharm;

    public GameObject PlayerCharmDes;

    private GameObject light;

    private GameObject lightCharm;

    public GameObject VIPButton;

    /// <summary>
    /// 0 quick-joins by mode and 1 by typed room number; the two toggles set it.
    /// </summary>
    private int quickEnterMode;

    /// <summary>
    /// Mode popup selection index. 0 matches any mode; other values go through ModeIndex.
    /// </summary>
    private int roomModeForEnter;

    /// <summary>
    /// Room number typed for quick join. It is 0 when the text is not an integer, and
    /// QuickEnterRoomClick then searches instead.
    /// </summary>
    private int roomNoForEnter;

    public GameObject CreateRoomNormal;
    public GameObject CreateRoomVIP;

    public GameObject PanelInfoDlg;

    public GameObject PanelInfoDlgEnergy;

    public GameObject QualityCheck;

    public GameObject SaoDang_1;

    public GameObject Panel_Comment;

    public GameObject GiftSptrite;
    public UILabel GiftLabel;

    public GameObject AchievementSprite;
    public UILabel AchievementLabel;

    public GameObject popupParent;

    public int nTaskNew;


    public GameObject buttonTask;

    public GameObject btnMenu;

    public UIButton ButtonAward;

    public UIButton ButtonNiuDan;

    public GameObject M_ButtonStateCasino;

    private int chooseid;

    /// <summary>
    /// Number of the locked room whose password panel is open, used by EnterLockRoomClick.
    /// </summary>
    private byte m_selectRoomID;

    private void Awake()
    {
        popupTipsAct.resource.dynamicLoading = true;
        Singleton<ClientSocket>.instance.still = false;
        nRoomIndex = 0;
        // Shares this scene's waiting panel and objects through static and singleton fields that
        // other classes read.
        RechargeDialog.PanelWaiting = PanelWaiting;
        RechargeAppStore.PanelWaiting = PanelWaiting;
        Singleton<ShopManager>.instance.state = base.gameObject;
        Popup.popupParent = popupParent;

        // When ShieldState is 1, ButtonAward, ButtonNiuDan and the casino button are hidden. Start
        // hides the task button under the same test.
        if (UserMgr.getInstance.ShieldState == 1)
        {
            ButtonAward.gameObject.SetActive(false);
            ButtonNiuDan.gameObject.SetActive(false);
            M_ButtonStateCasino.SetActive(false);
        }
        // Paired with the close event raised in OnDestroy.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_STATELOBBY_OPEN, this);

    }

    private void Start()
    {
        // The waiting panel stays up until MSG_ROOMALLINFO_ACK hides it when a room list page
        // arrives.
        PanelWaiting.SetActive(value: true);
        // Clearing first means the paged list built by MSG_ROOMALLINFO_ACK starts empty.
        _DiRoomInfo.Clear();
        Singleton<ClientSocket>.instance.SendMessage(700, 2);
        Singleton<ClientSocket>.instance.SendMessage(700, 113);
        // Resets Calculagraph's shared time span to zero on entering the lobby.
        Calculagraph.timeSpan = default(System.TimeSpan);
        Singleton<NormalStateManager>.instance.state = base.gameObject;
        // folder is shared singleton state read by the next LoadAsset, so it is set right before
        // each load. RM_LEVEL_UP_INFO_ACK switches it to EffectPrefab.
        Singleton<AssetManager<GameObject>>.instance.folder = "Data";
        // OnDestroy unloads this asset with the same path, name and callback.
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, "PlayerCharm/PlayerCharm", "PlayerCharm", OnPlayerCharmLoadFinish);
        if (lbsPanel != null)
        {
            lbsPanel.SetActive(false);
        }
        Singleton<SwitchSceneManager>.instance.GetLastState();
        Singleton<ClientSocket>.instance.SendMessage(4000, 14);
        if (UserMgr.getInstance.ShieldState == 1)
        {
            buttonTask.SetActive(false);
        }
    }

    private void OnPlayerCharmLoadFinish(GameObject asset, object[] args)
    {
        // Instantiates the loaded prefab under PlayerCharm and shows the player's current charm
        // level. RM_LEVEL_UP_INFO_ACK refreshes it later.
        PlayerCharmDes = Resource.LoadGameObject(asset, PlayerCharm, true);
        PlayerCharmDes.GetComponent<PlayerCharm>().SetOtherPlayerData(UserMgr.getInstance._byCharmLevel);
    }

    private void LateUpdate()
    {
        // Hands the waiting panel to the socket through SwitchWaiting on every frame, after Update
        // has run.
        Singleton<ClientSocket>.instance.SwitchWaiting(PanelWaiting);
    }

    private void Update()
    {
        // On Android the back key opens a confirm dialog whose callback quits through ExitGame.
        if (Application.platform == RuntimePlatform.Android && Singleton<Platform>.instance.isEscapeDown())
        {
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_197], ExitGame);
        }
        // Clears the effect guard once the boom animation has finished, so the next charm effect
        // can play.
        if (isLevelClick && !AnimiteBoom.GetComponent<UISpriteAnimation>().isPlaying)
        {
            isLevelClick = false;
        }
    }

    private void OnDestroy()
    {
        // Destroys any effect and charm objects still alive. It then releases the assets with the
        // same keys and callbacks used to load them.
        if (light != null)
        {
            Object.DestroyImmediate(light);
        }
        if (lightCharm != null)
        {
            Object.DestroyImmediate(lightCharm);
        }
        if (PlayerCharmDes != null)
        {
            Object.DestroyImmediate(PlayerCharmDes);
        }
        Singleton<AssetManager<GameObject>>.instance.Unload("meili0024", OnLightCharmLoadFinish);
        Singleton<AssetManager<GameObject>>.instance.Unload("PlayerCharm/PlayerCharm", "PlayerCharm", OnPlayerCharmLoadFinish);
        // Matches the open event raised in Awake.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_STATELOBBY_CLOSE);
    }

    /// <summary>
    /// Shows the create-room panel, moves the create button to the 2D layer and registers the panel
    /// with PopupMask. CloseCreateRoom hides the panel and removes it from the mask.
    /// </summary>
    private void OpenCreatRoom()
    {
        PanelCreateRoom.SetActive(value: true);
        CreateRoomBtn.layer = LayerMask.NameToLayer("2D");
        PopupMask.instance.Add(PanelCreateRoom.transform);
    }

    private void CloseCreateRoom()
    {
        PanelCreateRoom.SetActive(value: false);
        PopupMask.instance.Remove(PanelCreateRoom.transform);
    }

    /// <summary>
    /// Only reads the leading int result; nothing is stored or shown.
    /// </summary>
    private void OnXG_GVLIVE_ACK(Message message)
    {
        message.Clear();
        int nRet = -1;
        message.Pop(ref nRet);
    }

    /// <summary>
    /// Handles a click on a slot. The slot index selects the key at that position in enumeration,
    /// and clicks past the end of the list do nothing.
    /// </summary>
    private void EnterRoomClick(GameObject go)
    {
        Singleton<LogManager>.instance.DebugLog(go.name);
        string parentName = go.transform.parent.name;
        // For ItemRoom_7, IndexOf finds the underscore at position 8, so parsing starts at 9 and
        // reads 7.
        int index = parentName.IndexOf("_") + 1;
        index = int.Parse(parentName.Substring(index, parentName.Length - index));
        nEnterRoomIndex = index;
        if (_DiRoomInfo.Keys.Count > index)
        {
            // Locked rooms open the password panel first. EnterLockRoomClick then sends the join
            // request with the typed password.
            if (_DiRoomInfo[_DiRoomInfo.Keys.ElementAt(index)].byhasLock == 1)
            {
                m_selectRoomID = _DiRoomInfo[_DiRoomInfo.Keys.ElementAt(index)].byRoomNum;
                OpenPanelRoomPwd();
            }
            else
            {
                // The waiting panel is shown only for rooms in state 1, which SetItemRoomState
                // labels Waiting. Other rooms are requested without it.
                if (_DiRoomInfo[_DiRoomInfo.Keys.ElementAt(index)].byRoomState == 1)
                {
                    PanelWaiting.SetActive(value: true);
                }
                RoomMessage.RM_INTO_REQ(_DiRoomInfo[_DiRoomInfo.Keys.ElementAt(index)].byRoomNum, string.Empty);
            }
        }
    }

    private void OpenPanelRoomPwd()
    {
        SetGameObjectActive(PanelRoomPwd, true, string.Empty);
    }

    /// <summary>
    /// Also resets the chase-room state, so a later password entry uses m_selectRoomID again.
    /// </summary>
    private void ClosePanelRoomPwd()
    {
        SetGameObjectActive(PanelRoomPwd, false, string.Empty);
        EnterRoomPwd.text = string.Empty;
        DataShortcut.M_ChaseRoomData.M_iChaseRoomState = (int)ChaseRoomEnum.ChaseRoomStateEnum.LOBBY_CHASEROOM_NONE;
    }

    private void EnterLockRoomClick()
    {
        PanelWaiting.SetActive(value: true);
        ChaseRoomData chaseRoomData = DataShortcut.M_ChaseRoomData;
        // When the chase-room state is 1, the password is sent for the chase target's room instead
        // of the clicked room.
        RoomMessage.RM_INTO_REQ((chaseRoomData.M_iChaseRoomState != 1) ? m_selectRoomID : chaseRoomData.M_playerRoomID, EnterRoomPwd.text);
        // Closing after sending clears the field and the chase state for the next use.
        ClosePanelRoomPwd();
    }

    /// <summary>
    /// Checks the name before sending. A name longer than 30 characters, or one containing a
    /// bracketed six-hex-digit tag such as [FF0000] that NGUI labels read as a color code, shows a
    /// prompt and sends nothing. The password is sent as typed, even if empty.
    /// </summary>
    private void CreateRoomClick()
    {
        if (RoomName.text.Length > 30)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_155);
            return;
        }
        if (Regex.IsMatch(RoomName.text, "\\[[a-fA-F0-9]{6}\\]"))
        {
            PromptDlg.getInstance.initSimple(LanguageKey.CREATE_ROOM_COLOR);
            return;
        }
        RoomMessage.XG_ROOMCREATE_REQ(RoomName.text, RoomPwd.text, m_SelRoomType);
        
    }

    /// <summary>
    /// Toggle callback: a checked toggle sets quickEnterMode, and an unchecked call leaves it as it
    /// is. EnterByRoomNo works the same way for mode 1.
    /// </summary>
    private void EnterByRoomMode(bool check)
    {
        if (check)
        {
            quickEnterMode = 0;
        }
    }

    private void EnterByRoomNo(bool check)
    {
        if (check)
        {
            quickEnterMode = 1;
        }

    }

    private void OnRoomModeSelect(UIPopupList list)
    {
        roomModeForEnter = list.selectionIndex;
    }

    /// <summary>
    /// Empty or non-numeric input stores 0. For example, "12" gives 12 and "12a" gives 0.
    /// </summary>
    private void OnRoomNoInput(string input)
    {
        int result;
        if (int.TryParse(input, out result))
        {
            roomNoForEnter = result;
        }
        else
        {
            roomNoForEnter = 0;
        }
    }
  
    /// <summary>
    /// Sends the typed number when quick join by number has a nonzero value. Otherwise it picks the
    /// lowest-numbered matching room. The mode filter applies only in mode 0 with a selection above
    /// 0; in mode 1 with no number typed, it is skipped.
    /// </summary>
    private void QuickEnterRoomClick()
    {
        if (quickEnterMode == 0 || roomNoForEnter == 0)
        {
            // 10000 is above any byte room number, so it marks "nothing found". If both passes
            // fail, 10000 itself is sent.
            nQuickEnterRoomNum = 10000;
            foreach (int key in _DiRoomInfo.Keys)
            {
                if (_DiRoomInfo[key].byhasLock != 0)
                {
                    continue;
                }
                // The first pass prefers unlocked rooms in state 1 with at most 3 players and at
                // least 4 watchers.
                if (_DiRoomInfo[key].byPlayerCnt <= 3)
                {
                    if (_DiRoomInfo[key].byWatchCnt >= 4)
                    {
                        if (_DiRoomInfo[key].byRoomState == 1 && (quickEnterMode == 1 || roomModeForEnter == 0 || _DiRoomInfo[key].byMode == ModeIndex[roomModeForEnter - 1]))
                        {
                            if (_DiRoomInfo[key].byRoomNum < nQuickEnterRoomNum)
                            {
                                nQuickEnterRoomNum = _DiRoomInfo[key].byRoomNum;
                            }
                        }
                    }
                }
            }
            // The second pass drops the watcher condition. Example: rooms 12 (2 players, 0
            // watchers) and 30 (1 player, 5 watchers) are both waiting and unlocked; pass one
            // picks 30. Without room 30, pass one finds nothing and pass two picks 12.
            if (nQuickEnterRoomNum == 10000)
            {
                foreach (int key2 in _DiRoomInfo.Keys)
                {
                    if (_DiRoomInfo[key2].byhasLock == 0 && _DiRoomInfo[key2].byPlayerCnt <= 3 && _DiRoomInfo[key2].byRoomState == 1 && (quickEnterMode == 1 || roomModeForEnter == 0 || _DiRoomInfo[key2].byMode == ModeIndex[roomModeForEnter - 1]) && _DiRoomInfo[key2].byRoomNum < nQuickEnterRoomNum)
                    {
                        nQuickEnterRoomNum = _DiRoomInfo[key2].byRoomNum;
                    }
                }
            }
        }
        else
        {
            nQuickEnterRoomNum = roomNoForEnter;
        }
        PanelWaiting.SetActive(value: true);
        RoomMessage.RM_INTO_REQ(nQuickEnterRoomNum, string.Empty);
        Singleton<ClientSocket>.instance.SendMessage(700, 118, 2);
    }

    /// <summary>
    /// Receives one page of the full room list: an int count, a more-pages flag, then that many
    /// 13-field records. Pages with the flag at 1 only add rooms. The page with 0 sorts the list,
    /// sizes the grid, rebinds every slot and resets the page counters. Any other flag value adds
    /// rooms and stops there.
    /// </summary>
    private void MSG_ROOMALLINFO_ACK(Message msg)
    {
        Singleton<LogManager>.instance.DebugLog("XG_ROOMALLINFO_ACK");
        PanelWaiting.SetActive(value: false);
        HideSceneLoad.ShowScene = true;
        int itemIndex = 0;
        msg.Clear();
        int nRoomCount = 0;
        byte byHasMore = 0;
        byte byRoomNum = 0;
        byte byRoomState = 0;
        string strRoomName = string.Empty;
        byte byPlayerCnt = 0;
        byte byWatchCnt = 0;
        byte byhasLock = 0;
        byte byMode = 0;
        byte byRoomType = 0;
        byte bVIPRoomLevel = 0;
        byte byVIPNew = 0;
        int nMarryCurNumber = 0;
        // pwd and redbody are popped to advance the reader and are only logged, never stored.
        string pwd = string.Empty;
        string redbody = string.Empty;
        msg.Pop(ref nRoomCount).Pop(ref byHasMore);
        // Every field is popped even for duplicate rooms, keeping the reader aligned with the next
        // record.
        for (int i = 0; i < nRoomCount; i++)
        {
            RoomInfo roomInfo = new RoomInfo();
            msg.Pop(ref byRoomNum).Pop(ref byRoomState).Pop(ref strRoomName).Pop(ref byPlayerCnt)
                .Pop(ref byWatchCnt)
                .Pop(ref byhasLock)
                .Pop(ref byMode)
                .Pop(ref byRoomType)
                .Pop(ref bVIPRoomLevel)
                .Pop(ref byVIPNew)
                .Pop(ref nMarryCurNumber)
                .Pop(ref pwd)
                .Pop(ref redbody);
            // A room number already stored under keys 0 to Count-1 is skipped, so a repeated
            // number keeps its first entry.
            bool exists = false;
            for (int j = 0; j < _DiRoomInfo.Count; j++)
            {
                if (_DiRoomInfo.ContainsKey(j) && _DiRoomInfo[j].byRoomNum == byRoomNum)
                {
                    exists = true;
                }
            }
            if (!exists)
            {
                roomInfo.byRoomNum = byRoomNum;
                roomInfo.byRoomState = byRoomState;
                roomInfo.strRoomName = strRoomName;
                roomInfo.byPlayerCnt = byPlayerCnt;
                roomInfo.byWatchCnt = byWatchCnt;
                roomInfo.byhasLock = byhasLock;
                roomInfo.byMode = byMode;
                roomInfo.byRoomType = byRoomType;
                roomInfo.nMarryCurNumber = nMarryCurNumber;
                Singleton<LogManager>.instance.DebugLog(byRoomType);
                roomInfo.bVIPRoomLevel = bVIPRoomLevel;
                roomInfo.byVIPNew = byVIPNew;
                Singleton<LogManager>.instance.DebugLog(nMarryCurNumber);
                Singleton<LogManager>.instance.DebugLog(pwd);
                Singleton<LogManager>.instance.DebugLog(redbody);

                // Keys come from nRoomIndex, which keeps counting across pages until the last page
                // resets it.
                if (!_DiRoomInfo.ContainsKey(nRoomIndex))
                {
                    _DiRoomInfo.Add(nRoomIndex++, roomInfo);
                }
                // Keeps the last room seen with fewer than 3 players and no lock.
                // QuickEnterRoomClick overwrites this value before using it.
                if (byPlayerCnt < 3 && byhasLock == 0)
                {
                    nQuickEnterRoomNum = byRoomNum;
                }
            }
        }
        if (byHasMore == 1)
        {
            m_nRoomSum += nRoomCount;
        }
        else if (byHasMore == 0)
        {
          // Copies the entries into a list, sorts it by display key, then refills the dictionary
          // in that order so key enumeration matches slot order.
          List<KeyValuePair<int, RoomInfo>> list = new List<KeyValuePair<int, RoomInfo>>(_DiRoomInfo); ;
          list.Sort(delegate (KeyValuePair<int, RoomInfo> s1, KeyValuePair<int, RoomInfo> s2)
              {
                  // Sort key is the room number, plus 1000 unless the room is VIP (type 2) and its
                  // level (above 4 read as 3, as SetItemRoomMode shows it) is flagged list-top.
                  // Because room numbers stay below 256, every list-top room comes first. Example:
                  // list-top VIP room 40 has key 40, and normal room 5 has key 1005.
                  return (s1.Value.byRoomNum + ((s1.Value.byRoomType != 2 || !Singleton<VIPManager>.instance.isRoomsListTop[(s1.Value.bVIPRoomLevel > 4) ? 3 : s1.Value.bVIPRoomLevel]) ? 1000 : 0)).CompareTo(s2.Value.byRoomNum + ((s2.Value.byRoomType != 2 || !Singleton<VIPManager>.instance.isRoomsListTop[(s2.Value.bVIPRoomLevel > 4) ? 3 : s2.Value.bVIPRoomLevel]) ? 1000 : 0));
              });
          _DiRoomInfo.Clear();
          foreach (KeyValuePair<int, RoomInfo> item in list)
          {
              _DiRoomInfo.Add(item.Key, item.Value);
          }
          //至此已经排序完成了
            m_nRoomSum += nRoomCount;
            // Grid receives the final count before slots are bound. SetItemRoom then looks up
            // children named ItemRoom_<index> under Grid.
            Grid.SendMessage("SetGridSort", _DiRoomInfo.Count);


            // Binds slots in enumeration order, caching each slot's widgets before writing to
            // them.
            foreach (int key in _DiRoomInfo.Keys)
            {
                SetItemRoom(itemIndex);
                SetItemRoomNum(itemIndex, _DiRoomInfo[key].byRoomNum);
                SetItemRoomName(itemIndex, _DiRoomInfo[key].strRoomName);
                SetItemRoomMode(itemIndex, _DiRoomInfo[key].byMode, _DiRoomInfo[key].byRoomType, _DiRoomInfo[key].bVIPRoomLevel, _DiRoomInfo[key].byVIPNew);
                SetItemRoomPercentage(itemIndex, _DiRoomInfo[key].byPlayerCnt, _DiRoomInfo[key].byWatchCnt, _DiRoomInfo[key].byRoomType, _DiRoomInfo[key].nMarryCurNumber);
                SetItemRoomEncode(itemIndex, _DiRoomInfo[key].byhasLock);
                SetItemRoomType(itemIndex, _DiRoomInfo[key].byRoomType);
                SetItemRoomState(itemIndex, _DiRoomInfo[key].byRoomState);
                itemIndex++;
            }
            nRoomIndex = 0;
            m_nRoomSum = 0;
        }
    }

    /// <summary>
    /// Applies one room's new state, read as 11 fields without the two strings that the list and
    /// create messages carry. The slot index is the number of keys passed before the matching room.
    /// An unknown room number changes nothing.
    /// </summary>
    private void MSG_XG_ROOMSTATE_ACK(Message msg)
    {
        Debug.LogError("XG_ROOMSTATE_ACK");
        Singleton<LogManager>.instance.DebugLog("XG_ROOMSTATE_ACK");
        int itemIndex = 0;
        msg.Clear();
        byte byRoomNum = 0;
        byte byRoomState = 0;
        string strRoomName = string.Empty;
        byte byPlayerCnt = 0;
        byte byWatchCnt = 0;
        byte byhasLock = 0;
        byte byMode = 0;
        byte byRoomType = 0;
        byte bVIPRoomLevel = 0;
        byte byVIPNew = 0;
        int sortIndex = 0;
        int nMarryCurNumber = 0;
        string pwd = string.Empty;
        string redbody = string.Empty;
        msg.Pop(ref byRoomNum).Pop(ref byRoomState).Pop(ref strRoomName);
        msg.Pop(ref byPlayerCnt).Pop(ref byWatchCnt).Pop(ref byhasLock)
            .Pop(ref byMode)
            .Pop(ref byRoomType)
            .Pop(ref bVIPRoomLevel)
            .Pop(ref byVIPNew)
            .Pop(ref nMarryCurNumber);
        Singleton<LogManager>.instance.DebugLog("upadte room list " + nMarryCurNumber);
        Debug.LogError("upadte room list " + nMarryCurNumber);
		// RoomInfo is a struct, so the filled value is copied into the dictionary when assigned.
		RoomInfo roomInfo = new RoomInfo();
        foreach (int key in _DiRoomInfo.Keys)
        {
            if (_DiRoomInfo[key].byRoomNum != byRoomNum)
            {
                itemIndex++;
                continue;
            }
            // A change into or out of type 2 can move the room across the list-top part of the
            // sort key. Only then is the list re-sorted and every slot rebound; other changes
            // rebind just this slot.
            bool typeChanged = _DiRoomInfo[key].byRoomType != byRoomType && (_DiRoomInfo[key].byRoomType == 2 || byRoomType == 2);
            roomInfo.byRoomNum = byRoomNum;
            roomInfo.byRoomState = byRoomState;
            roomInfo.strRoomName = strRoomName;
            roomInfo.byPlayerCnt = byPlayerCnt;
            roomInfo.byWatchCnt = byWatchCnt;
            roomInfo.byhasLock = byhasLock;
            roomInfo.byRoomType = byRoomType;
            roomInfo.bVIPRoomLevel = bVIPRoomLevel;
            roomInfo.byVIPNew = byVIPNew;
            roomInfo.byMode = byMode;
            roomInfo.nMarryCurNumber = nMarryCurNumber;
            _DiRoomInfo[key] = roomInfo;
            SetItemRoomNum(itemIndex, byRoomNum);
            SetItemRoomName(itemIndex, roomInfo.strRoomName);
            SetItemRoomMode(itemIndex, byMode, byRoomType, bVIPRoomLevel, byVIPNew);
            SetItemRoomPercentage(itemIndex, byPlayerCnt, byWatchCnt, byRoomType, nMarryCurNumber);
            SetItemRoomEncode(itemIndex, byhasLock);
            SetItemRoomType(itemIndex, byRoomType);
            SetItemRoomState(itemIndex, byRoomState);

            if (typeChanged)
            {
              
                List<KeyValuePair<int, RoomInfo>> list = new List<KeyValuePair<int, RoomInfo>>(_DiRoomInfo); 
                list.Sort(delegate (KeyValuePair<int, RoomInfo>s1, KeyValuePair<int, RoomInfo> s2)
                     {
                         return (s1.Value.byRoomNum + ((s1.Value.byRoomType != 2 || !Singleton<VIPManager>.instance.isRoomsListTop[(s1.Value.bVIPRoomLevel > 4) ? 3 : s1.Value.bVIPRoomLevel]) ? 1000 : 0)).CompareTo(s2.Value.byRoomNum + ((s2.Value.byRoomType != 2 || !Singleton<VIPManager>.instance.isRoomsListTop[(s2.Value.bVIPRoomLevel > 4) ? 3 : s2.Value.bVIPRoomLevel]) ? 1000 : 0));
                     });
                _DiRoomInfo.Clear();
                foreach (KeyValuePair<int, RoomInfo> item in list)
                {
                    _DiRoomInfo.Add(item.Key, item.Value);
                }
                foreach (int key2 in _DiRoomInfo.Keys)
                {
                    SetItemRoomNum(sortIndex, _DiRoomInfo[key2].byRoomNum);
                    SetItemRoomName(sortIndex, _DiRoomInfo[key2].strRoomName);
                    SetItemRoomMode(sortIndex, _DiRoomInfo[key2].byMode, _DiRoomInfo[key2].byRoomType, _DiRoomInfo[key2].bVIPRoomLevel, _DiRoomInfo[key2].byVIPNew);
                    SetItemRoomPercentage(sortIndex, _DiRoomInfo[key2].byPlayerCnt, _DiRoomInfo[key2].byWatchCnt, _DiRoomInfo[key2].byRoomType, _DiRoomInfo[key2].nMarryCurNumber);
                    SetItemRoomEncode(sortIndex, _DiRoomInfo[key2].byhasLock);
                    SetItemRoomType(sortIndex, _DiRoomInfo[key2].byRoomType);
                    SetItemRoomState(sortIndex, _DiRoomInfo[key2].byRoomState);
                    sortIndex++;
                }
            }
            // Stops after the one matching room, before the outer enumeration would continue over
            // the rebuilt dictionary.
            break;
        }
    }

    /// <summary>
    /// Closes the create panel and forwards a click to VIPButton.
    /// </summary>
    private void VIPOpen()
    {
        PanelCreateRoom.SetActive(value: false);
        VIPButton.SendMessage("OnClick");
    }

    private void SetGBMusic()
    {
        // The stored background volume is divided by 100; for example, 80 becomes 0.8.
        SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().SetVolume((float)DataShortcut.M_GetGameSettingData.GetBGVolume() / 100f);
    }

    /// <summary>
    /// Adds a newly created room from the same 13-field record as the full list. The message is
    /// ignored if its room number is already listed.
    /// </summary>
    private void MSG_ROOMCREATE_ACK(Message msg)
    {
        Singleton<LogManager>.instance.DebugLog("706 ROOMCREATE_ACK");
        int itemIndex = 0;
        msg.Clear();
        byte byRoomNum = 0;
        byte byRoomState = 0;
        string strRoomName = string.Empty;
        byte byPlayerCnt = 0;
        byte byWatchCnt = 0;
        byte byhasLock = 0;
        byte byMode = 0;
        byte byRoomType = 0;
        byte bVIPRoomLevel = 0;
        byte byVIPNew = 0;
        int nMarryCurNumber = 0;
        string pwd = string.Empty;
        string redbody = string.Empty;
        msg.Pop(ref byRoomNum).Pop(ref byRoomState).Pop(ref strRoomName)
            .Pop(ref byPlayerCnt)
            .Pop(ref byWatchCnt)
            .Pop(ref byhasLock)
            .Pop(ref byMode)
            .Pop(ref byRoomType)
            .Pop(ref bVIPRoomLevel)
            .Pop(ref byVIPNew)
            .Pop(ref nMarryCurNumber)
            .Pop(ref pwd)
            .Pop(ref redbody);
        Singleton<LogManager>.instance.DebugLog("-------------");
        Singleton<LogManager>.instance.DebugLog(nMarryCurNumber);
        Singleton<LogManager>.instance.DebugLog(pwd);
        Singleton<LogManager>.instance.DebugLog(redbody);
        Singleton<LogManager>.instance.DebugLog("-------------");
        Singleton<LogManager>.instance.DebugLog("ROOM NAME " + strRoomName);
        foreach (int key in _DiRoomInfo.Keys)
        {
            if (_DiRoomInfo[key].byRoomNum == byRoomNum)
            {
                return;
            }
        }
        // Grid is told to add an entry before the room is inserted and bound.
        Grid.SendMessage("AddGridSort");
        RoomInfo roomInfo = new RoomInfo();
        roomInfo.byRoomNum = byRoomNum;
        roomInfo.byRoomState = byRoomState;
        roomInfo.strRoomName = strRoomName;
        roomInfo.strRoomName = strRoomName;
        roomInfo.nMarryCurNumber = nMarryCurNumber;
        roomInfo.byPlayerCnt = byPlayerCnt;
        roomInfo.byWatchCnt = byWatchCnt;
        roomInfo.byhasLock = byhasLock;
        roomInfo.byMode = byMode;
        roomInfo.byRoomType = byRoomType;
        roomInfo.bVIPRoomLevel = bVIPRoomLevel;
        roomInfo.byVIPNew = byVIPNew;
        // The new key is one above the largest key, or 0 for an empty list, so keys stay unique
        // after removals. Example: keys 0, 1 and 3 give 4.
        _DiRoomInfo.Add((_DiRoomInfo.Count != 0) ? (_DiRoomInfo.Keys.Max() + 1) : 0, roomInfo);
        
        List<KeyValuePair<int, RoomInfo>> list = new List<KeyValuePair<int, RoomInfo>>(_DiRoomInfo); 
        list.Sort(delegate (KeyValuePair<int, RoomInfo>s1, KeyValuePair<int, RoomInfo> s2)
             {
                 return (s1.Value.byRoomNum + ((s1.Value.byRoomType != 2 || !Singleton<VIPManager>.instance.isRoomsListTop[(s1.Value.bVIPRoomLevel > 4) ? 3 : s1.Value.bVIPRoomLevel]) ? 1000 : 0)).CompareTo(s2.Value.byRoomNum + ((s2.Value.byRoomType != 2 || !Singleton<VIPManager>.instance.isRoomsListTop[(s2.Value.bVIPRoomLevel > 4) ? 3 : s2.Value.bVIPRoomLevel]) ? 1000 : 0));
             });
        _DiRoomInfo.Clear();
        foreach (KeyValuePair<int, RoomInfo> item in list)
        {
            _DiRoomInfo.Add(item.Key, item.Value);
        }
        // Only the last slot is newly cached, since the list grew by one. All slots are then
        // rebound because the sort may place the new room anywhere.
        SetItemRoom(_DiRoomInfo.Count - 1);
        foreach (int key2 in _DiRoomInfo.Keys)
        {
            SetItemRoomNum(itemIndex, _DiRoomInfo[key2].byRoomNum);
            SetItemRoomName(itemIndex, _DiRoomInfo[key2].strRoomName);
            SetItemRoomMode(itemIndex, _DiRoomInfo[key2].byMode, _DiRoomInfo[key2].byRoomType, _DiRoomInfo[key2].bVIPRoomLevel, _DiRoomInfo[key2].byVIPNew);
            SetItemRoomPercentage(itemIndex, _DiRoomInfo[key2].byPlayerCnt, _DiRoomInfo[key2].byWatchCnt, _DiRoomInfo[key2].byRoomType, _DiRoomInfo[key2].nMarryCurNumber);
            SetItemRoomEncode(itemIndex, _DiRoomInfo[key2].byhasLock);
            SetItemRoomType(itemIndex, _DiRoomInfo[key2].byRoomType);
            SetItemRoomState(itemIndex, _DiRoomInfo[key2].byRoomState);
            itemIndex++;
        }
    }

    /// <summary>
    /// Updates only the player and watcher counts of one room, copying its other fields into a
    /// fresh struct. It then rewrites that slot's number and count labels.
    /// </summary>
    private void MSG_UPDATEROOMUSER_ACK(Message msg)
    {
        Singleton<LogManager>.instance.DebugLog("708");
        int itemIndex = 0;
        msg.Clear();
        byte byRoomNum = 0;
        byte byPlayerCnt = 0;
        byte byWatchCnt = 0;
        msg.Pop(ref byRoomNum).Pop(ref byPlayerCnt).Pop(ref byWatchCnt);
        RoomInfo roomInfo = new RoomInfo();
        foreach (int key in _DiRoomInfo.Keys)
        {
            if (_DiRoomInfo[key].byRoomNum == byRoomNum)
            {
                roomInfo.byRoomNum = byRoomNum;
                roomInfo.strRoomName = _DiRoomInfo[key].strRoomName;
                roomInfo.byRoomState = _DiRoomInfo[key].byRoomState;
                roomInfo.byPlayerCnt = byPlayerCnt;
                roomInfo.byWatchCnt = byWatchCnt;
                roomInfo.byhasLock = _DiRoomInfo[key].byhasLock;
                roomInfo.byMode = _DiRoomInfo[key].byMode;
                roomInfo.byRoomType = _DiRoomInfo[key].byRoomType;
                roomInfo.bVIPRoomLevel = _DiRoomInfo[key].bVIPRoomLevel;
                roomInfo.byVIPNew = _DiRoomInfo[key].byVIPNew;
                roomInfo.nMarryCurNumber = _DiRoomInfo[key].nMarryCurNumber;
                _DiRoomInfo[key] = roomInfo;
                SetItemRoomNum(itemIndex, byRoomNum);
                SetItemRoomPercentage(itemIndex, byPlayerCnt, byWatchCnt, roomInfo.byRoomType, roomInfo.nMarryCurNumber);
                break;
            }
            itemIndex++;
        }
    }

    /// <summary>
    /// Removes one room by number, tells Grid the new count, and rebinds every remaining slot from
    /// 0, so the rows below the removed one move up. Keys are not renumbered and may have gaps.
    /// </summary>
    private void MSG_ROOMREMOVE_ACK(Message msg)
    {
        msg.Clear();
        int itemIndex = 0;
        byte byRoomNum = 0;
        msg.Pop(ref byRoomNum);
        foreach (int key in _DiRoomInfo.Keys)
        {
            if (_DiRoomInfo.ContainsKey(key) && _DiRoomInfo[key].byRoomNum == byRoomNum)
            {
                _DiRoomInfo.Remove(key);
                Grid.SendMessage("RemoveGridSort", _DiRoomInfo.Count);
                foreach (int key2 in _DiRoomInfo.Keys)
                {
                    SetItemRoomNum(itemIndex, _DiRoomInfo[key2].byRoomNum);
                    SetItemRoomName(itemIndex, _DiRoomInfo[key2].strRoomName);
                    SetItemRoomMode(itemIndex, _DiRoomInfo[key2].byMode, _DiRoomInfo[key2].byRoomType, _DiRoomInfo[key2].bVIPRoomLevel, _DiRoomInfo[key2].byVIPNew);
                    SetItemRoomPercentage(itemIndex, _DiRoomInfo[key2].byPlayerCnt, _DiRoomInfo[key2].byWatchCnt, _DiRoomInfo[key2].byRoomType, _DiRoomInfo[key2].nMarryCurNumber);
                    SetItemRoomEncode(itemIndex, _DiRoomInfo[key2].byhasLock);
                    SetItemRoomType(itemIndex, _DiRoomInfo[key2].byRoomType);
                    SetItemRoomState(itemIndex, _DiRoomInfo[key2].byRoomState);
                    itemIndex++;
                }
                // Leaves the outer enumeration as soon as the room has been removed.
                break;
            }
        }
    }

    /// <summary>
    /// Caches a slot's widgets. The slot object and the four nested paths are looked up only while
    /// their cache entry is null. Direct children are matched by name on every call, so their
    /// entries are refreshed each time.
    /// </summary>
    private void SetItemRoom(int index)
    {
        if (ItemRoom[index] == null)
        {
            ItemRoom[index] = Grid.transform.Find("ItemRoom_" + index).gameObject;
        }
        if (!(ItemRoom[index] != null))
        {
            return;
        }
        if (LblRoomName[index] == null)
        {
            Transform labelTransform = ItemRoom[index].transform.Find("LabelName/Label");
            if (labelTransform != null)
            {
                LblRoomName[index] = labelTransform.GetComponent<UILabel>();
            }
        }
        if (VIP[index] == null)
        {
            Transform vipTransform = ItemRoom[index].transform.Find("VipList/vip/vip");
            if (vipTransform != null)
            {
                VIP[index] = vipTransform.GetComponent<UISprite>();
            }
        }
        if (VIPNew[index] == null)
        {
            Transform vipNewTransform = ItemRoom[index].transform.Find("VipList/vip/vipNew");
            if (vipNewTransform != null)
            {
                VIPNew[index] = vipNewTransform.GetComponent<UISprite>();
            }
        }
        if (TR[index] == null)
        {
            Transform roomNumTransform = ItemRoom[index].transform.Find("RoomNum");
            if (roomNumTransform != null)
            {
                TR[index] = roomNumTransform.GetComponent<UILabel>();
            }
        }
        for (int i = 0; i < ItemRoom[index].transform.childCount; i++)
        {
            Transform child = ItemRoom[index].transform.GetChild(i);
            switch (child.name)
            {
                case "Mode":
                    roomMode[index] = child.GetComponent<UISprite>();
                    break;
                case "RoomPerson":
                    Cye[index] = child.GetComponent<UILabel>();
                    break;
                case "State":
                    GameState[index] = child.GetComponent<UILabel>();
                    break;
                case "PutongList":
                    Button0[index] = child.gameObject;
                    break;
                case "HeartList":
                    Button1[index] = child.gameObject;
                    break;
                case "VipList":
                    Button2[index] = child.gameObject;
                    break;
                case "DouWuList":
                    RoomListDouWu[index] = child.gameObject;
                    break;
                case "MarryList":
                    RoomListMarry[index] = child.gameObject;
                    break;
                case "Lock":
                    Lock[index] = child.gameObject;
                    break;
            }
        }
    }

    /// <summary>
    /// Sets a slot's name. When the text is wider than 131.1 units, it scrolls with the label's
    /// TweenPosition; otherwise the tween is stopped and the label is centred at x 0.
    /// </summary>
    private void SetItemRoomName(int index, string name)
    {
        if (!(LblRoomName[index] != null))
        {
            return;
        }
        // A missing font is taken from AssetUpdate's font table by the label's font name, when the
        // table has it.
        if (LblRoomName[index].font == null && SingletonBehaviour<AssetUpdate>.instance.fonts.ContainsKey(LblRoomName[index].fontName))
        {
            LblRoomName[index].font = SingletonBehaviour<AssetUpdate>.instance.fonts[LblRoomName[index].fontName];
        }
        LblRoomName[index].text = name;
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(LblRoomName[index].transform.parent, LblRoomName[index].transform);
        float maxWidth = 131.1f;
        TweenPosition component = LblRoomName[index].GetComponent<TweenPosition>();
        if (!(component != null))
        {
            return;
        }
        // Widths about equal to the limit count as fitting. Example: width 211.1 gives from.x
        // 171.1, to.x -171.1 and a duration of (|171.1 - 211.1| + 131.1) / 40, about 4.28 seconds.
        // The text then enters at one edge and leaves at the other.
        if (!Mathf.Approximately(bounds.size.x, maxWidth) && bounds.size.x > maxWidth)
        {
            component.from = new Vector3((maxWidth + bounds.size.x) / 2f, component.from.y, component.from.z);
            component.to = new Vector3(0f - (maxWidth + bounds.size.x) / 2f, component.to.y, component.to.z);
            component.duration = Mathf.Abs((Mathf.Abs(component.from.x - bounds.size.x) + maxWidth) / 40f);
            component.enabled = true;
            bounds = NGUIMath.CalculateRelativeWidgetBounds(LblRoomName[index].transform.parent, LblRoomName[index].transform);
            return;
        }
        component.enabled = false;
        LblRoomName[index].transform.localPosition = new Vector3(0f, 0f, component.from.z);
    }

    /// <summary>
    /// VIP rooms (type 2) show level and new-VIP sprites and hide the mode sprite with alpha 0;
    /// levels above 4 show as vip3, so level 7 gives "vip3". Other rooms show "Mode" plus the mode
    /// byte, with mode 0 in a type 1 room shown as Mode4. They reset the VIP sprites to vip0 and
    /// vipnew0 because slots are reused for different rooms.
    /// </summary>
    private void SetItemRoomMode(int index, byte mode, byte type, byte bVIPRoomLevel, byte byVIPNew)
    {
        if (type == 2)
        {
            if (bVIPRoomLevel > 4)
            {
                bVIPRoomLevel = 3;
            }
            if (VIP[index] != null)
            {
                VIP[index].spriteName = "vip" + bVIPRoomLevel;
            }
            if (VIPNew[index] != null)
            {
                VIPNew[index].spriteName = "vipnew" + byVIPNew;
            }
            if (roomMode[index] != null)
            {
                roomMode[index].alpha = 0f;
            }
        }
        else
        {
            if (roomMode[index] != null)
            {
                roomMode[index].alpha = 1f;
                roomMode[index].spriteName = "Mode" + mode;
                Singleton<LogManager>.instance.DebugLog("mode = " + mode + "type = " + type);
                if (mode == 0 && type == 1)
                {
                    roomMode[index].spriteName = "Mode4";
                }
                Singleton<LogManager>.instance.DebugLog("Mode = " + mode);
            }
            if (VIP[index] != null)
            {
                VIP[index].spriteName = "vip0";
            }
            if (VIPNew[index] != null)
            {
                VIPNew[index].spriteName = "vipnew0";
            }
        }
    }

    private void SetItemRoomNum(int index, int num)
    {
        if (TR[index] != null)
        {
            TR[index].text = num.ToString();
        }
    }


    private void SetItemRoomNum(int index, string weddingnum)
    {
        if (TR[index] != null)
        {
            TR[index].text = weddingnum;
        }
    }

    /// <summary>
    /// Shows players plus watchers. Type 1 rooms add a slash and the limit passed in; for example,
    /// 3 players, 2 watchers and limit 10 show "5/10".
    /// </summary>
    private void SetItemRoomPercentage(int index, int num, int watch, byte type, int limit)
    {
        if (Cye[index] != null)
        {
            Cye[index].text = (num + watch).ToString();
            if (type == 1)
            {
                Cye[index].text = (num + watch).ToString() + "/" + limit;
            }
        }
    }

    /// <summary>
    /// Activates exactly one of the five list objects for types 0, 1, 2, 3 and 5. Type 4 and any
    /// other value leave them unchanged, so a reused slot keeps its previous look.
    /// </summary>
    private void SetItemRoomType(int index, byte byRoomType)
    {
        if (ItemRoom[index] != null)
        {
            switch (byRoomType)
            {
                case 0:
                    Button0[index].SetActive(value: true);
                    Button1[index].SetActive(value: false);
                    Button2[index].SetActive(value: false);
                    RoomListDouWu[index].SetActive(value: false);
                    RoomListMarry[index].SetActive(value: false);
                    break;
                case 1:
                    Button0[index].SetActive(value: false);
                    Button1[index].SetActive(value: true);
                    Button2[index].SetActive(value: false);
                    RoomListDouWu[index].SetActive(value: false);
                    RoomListMarry[index].SetActive(value: false);
                    break;
                case 2:
                    Button0[index].SetActive(value: false);
                    Button1[index].SetActive(value: false);
                    Button2[index].SetActive(value: true);
                    RoomListDouWu[index].SetActive(value: false);
                    RoomListMarry[index].SetActive(value: false);
                    break;
                case 3:
                    Button0[index].SetActive(value: false);
                    Button1[index].SetActive(value: false);
                    Button2[index].SetActive(value: false);
                    RoomListDouWu[index].SetActive(value: true);
                    RoomListMarry[index].SetActive(value: false);
                    break;
                case 4:
                    break;
                case 5:
                    Button0[index].SetActive(value: false);
                    Button1[index].SetActive(value: false);
                    Button2[index].SetActive(value: false);
                    RoomListDouWu[index].SetActive(value: false);
                    RoomListMarry[index].SetActive(value: true);
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the lock icon for any nonzero lock flag.
    /// </summary>
    private void SetItemRoomEncode(int index, byte byhasLock)
    {
        if (byhasLock == 0 && Lock[index] != null)
        {
            Lock[index].SetActive(value: false);
        }
        else
        {
            Lock[index].SetActive(value: true);
        }
    }

    /// <summary>
    /// State 1 shows Waiting and state 2 shows Playing; any other value keeps the previous text.
    /// </summary>
    private void SetItemRoomState(int index, byte byRoomState)
    {
        if (byRoomState == 1 && GameState[index] != null)
        {
            GameState[index].text = "Waiting";
        }
        else if (byRoomState == 2 && GameState[index] != null)
        {
            GameState[index].text = "Playing";
        }
    }

    /// <summary>
    /// Each scene button hands the switch to SwitchSceneManager with its target state.
    /// </summary>
    private void GoToStateCommunityHall()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateCommunityHall);
    }

    private void GoToStateShop()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateShopEntry);
    }

    private void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Invites are dropped during forced guide, when the invite mode is 1 and for a wedding room
    /// (the marriage invitation's, RoomMessage.XG_INVITE_ACK). The first string is shown before the
    /// room number in the invite text.
    /// </summary>
    private void MSG_XG_INVITE_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        string pwd = string.Empty;
        byte byRoomType = 0;
        byte byInviteRoomNum = 0;
        string strInviteRoomPwd = string.Empty;
        msg.Pop(ref nRet);
        byte byMode = 0;
        // During forced guide the message is dropped after the result code, and its remaining
        // fields are never read.
        if (SingletonBehaviour<NewPlayerGuideManager>.instance.IsForceGuide())
        {
            return;
        }
        if (nRet == 0)
        {
            msg.Pop(ref pwd).Pop(ref byInviteRoomNum).Pop(ref byRoomType)
                .Pop(ref strInviteRoomPwd)
                .Pop(ref byMode);
            if (byMode == 1 || byRoomType == (byte)ROOM_TYPE.WEDDING)
            {
                return;
            }
            // this. is needed because locals of the same names hide the fields. EnterInviteRoom
            // reads the stored values.
            this.byInviteRoomNum = byInviteRoomNum;
            this.strInviteRoomPwd = strInviteRoomPwd;
            SetGameObjectActive(Panelinvite, true, string.Empty);
            invitelabel.text = pwd + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_168] + byInviteRoomNum + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_169];
        }
    }

    /// <summary>
    /// Joins the invited room only if it is in the current list. Otherwise a tip is shown and no
    /// request is sent.
    /// </summary>
    private void EnterInviteRoom()
    {
        foreach (RoomInfo value in _DiRoomInfo.Values)
        {
            if (value.byRoomNum == byInviteRoomNum)
            {
                PanelWaiting.SetActive(value: true);
                RoomMessage.RM_INTO_REQ(byInviteRoomNum, strInviteRoomPwd);
                return;
            }
        }
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_ENTER_INVITE_ROOM_TIP]);
    }

    /// <summary>
    /// Reads the old and new charm levels as bytes, then the old and new levels as shorts. The new
    /// charm level is always stored. A level change takes priority: it sets the level, opens the
    /// level-up effect and refreshes the charm display. A charm change loads the charm effect only
    /// when the level is unchanged and no effect is flagged.
    /// </summary>
    private void RM_LEVEL_UP_INFO_ACK(Message msg)
    {
        byte byOldCharmLevel = 0;
        byte byNewCharmLevel = 0;
        short nOldLevel = 0;
        short nNewLevel = 0;
        msg.Clear();
        msg.Pop(ref byOldCharmLevel).Pop(ref byNewCharmLevel).Pop(ref nOldLevel)
            .Pop(ref nNewLevel);
        UserMgr.getInstance._byCharmLevel = byNewCharmLevel;
        if (nOldLevel != nNewLevel)
        {
            isLevelClick = true;
            DataShortcut.GetMyDatail().SetLevel((ushort)nNewLevel);
            Singleton<SystemOpenManager>.instance.SystemOpenPopType = 0;
            OpenLevelupEffect();
            PlayerCharmDes.GetComponent<PlayerCharm>().SetOtherPlayerData(UserMgr.getInstance._byCharmLevel);
        }
        else if (byOldCharmLevel != byNewCharmLevel && !isLevelClick)
        {
            isLevelClick = true;
            // The shared folder is switched before loading the effect. OnLightCharmLoadFinish
            // receives the loaded asset.
            Singleton<AssetManager<GameObject>>.instance.folder = "EffectPrefab";
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, "meili0024", OnLightCharmLoadFinish);
        }
    }

    /// <summary>
    /// Each effect instance lives 2 seconds. The coroutine then releases its asset under the same
    /// name and callback used to load it.
    /// </summary>
    private void OnLightLoadFinish(GameObject asset, object[] args)
    {
        light = (GameObject)Object.Instantiate(asset);
        Object.Destroy(light, 2f);
        StartCoroutine(UnloadWaitForDestroy(light, "level up0024", OnLightLoadFinish));
    }

    /// <summary>
    /// Same pattern for the charm effect loaded in RM_LEVEL_UP_INFO_ACK.
    /// </summary>
    private void OnLightCharmLoadFinish(GameObject asset, object[] args)
    {
        lightCharm = (GameObject)Object.Instantiate(asset);
        Object.Destroy(lightCharm, 2f);
        StartCoroutine(UnloadWaitForDestroy(lightCharm, "meili0024", OnLightCharmLoadFinish));
    }

    /// <summary>
    /// Polls once per frame. Unity's overloaded equality makes a destroyed object compare equal to
    /// null, which ends the wait.
    /// </summary>
    private IEnumerator UnloadWaitForDestroy(GameObject destroy, string destroyName, AssetManager<GameObject>.OnLoadFinish onLoadFinish)
    {
        while (destroy != null)
        {
            yield return 1;
        }
        Singleton<AssetManager<GameObject>>.instance.Unload(destroyName, onLoadFinish);
    }

    private void OnClickCharmkinviteResume()
    {
        SetGameObjectActive(Panelinvite, false, string.Empty);
    }

    private void OnClickBabyBtn()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateBaby);
    }

    /// <summary>
    /// Clears a pending CharmLevUp flag and plays the charm animations. If an effect is already
    /// flagged, the flag is still cleared but nothing plays.
    /// </summary>
    private void OnRoomIntoFinish()
    {
        if (UserMgr.getInstance.CharmLevUp)
        {
            UserMgr.getInstance.CharmLevUp = false;
            if (!isLevelClick)
            {
                isLevelClick = true;
                AnimiteCharm.SetActive(value: true);
                AnimiteBoom.SetActive(value: true);
                AnimiteBoom.GetComponent<UISpriteAnimation>().Reset();
                AnimiteCharm.GetComponent<UISpriteAnimation>().Reset();
            }
        }
    }
   
 
 
  
  
    /// <summary>
    /// Toggle callback for a normal room: selects GENERAL, swaps the option panels and fills in a
    /// default name. Random.Range with int bounds excludes 4, so one of the four names is chosen.
    /// </summary>
    private void OnActivateNormal(bool isActivate)
    {
        if (isActivate)
        {
            m_SelRoomType = ROOM_TYPE.GENERAL;
            CreateRoomNormal.SetActive(value: true);
            CreateRoomVIP.SetActive(value: false);
            int nameIndex = Random.Range(0, 4);
            RoomName.text = roomname[nameIndex];
        }
    }

    /// <summary>
    /// For a VIP room, the default name is the player's nickname followed by a localized suffix.
    /// </summary>
    private void OnActivateVIP(bool isActivate)
    {
        if (isActivate)
        {
            m_SelRoomType = ROOM_TYPE.VIP;
            CreateRoomNormal.SetActive(value: false);
            CreateRoomVIP.SetActive(value: true);
            RoomName.text = DataShortcut.GetMyDatail().M_NickName + UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_ACTIVATE_VIP_TIP];
        }
    }


    private void OnPurchase()
    {
        // Sends the selected product with the shop's deduction type and value. OnShSendItemAck
        // handles the reply.
        Singleton<ClientSocket>.instance.SendMessage(1500, 0, Singleton<ShopManager>.instance.selectedProductID, Singleton<ShopManager>.instance.GetDeductionType(), Singleton<ShopManager>.instance.GetDeductionValue());
    }

    private void OnShBuyItemAck(Message message)
    {
    }

    /// <summary>
    /// On success, deducts the price locally through Pay. The prompt is shown whatever the result,
    /// with key suffix result plus one; for example, result 0 reads
    /// STATE_SHOP_SH_SEND_ITEM_ACK_TIP1.
    /// </summary>
    private void OnShSendItemAck(Message message)
    {
        message.Clear();
        int nRet = 0;
        message.Pop(ref nRet);
        if (nRet == 0)
        {
            int productID = 0;
            int nExtra = 0;
            message.Pop(ref productID).Pop(ref nExtra);
            Pay(productID);
        }
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_SHOP_SH_SEND_ITEM_ACK_TIP" + (nRet + 1)]);
    }

    /// <summary>
    /// Subtracts the price from gold when costType is 0, otherwise from diamonds. The charm
    /// discount, a percentage, applies only with a positive charm level and an item whose bigType
    /// is 0; the item id is the product id modulo 100000000. Integer division truncates toward
    /// zero: cost 99 at 90 gives -8910 / 100 = -89.
    /// </summary>
    private void Pay(int productID)
    {
        ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance[productID];
        int charmLevel = Singleton<ShopManager>.instance.charmLevel;
        int charmDiscount;
        if (charmLevel > 0 && Singleton<ItemInformationManager>.instance[productID % 100000000].bigType == 0)
        {
            charmDiscount = Singleton<ShopManager>.instance.charmDiscount;
        }
        else
        {
            charmDiscount = 100;
        }
        if (shopInformation.costType == 0)
        {
            DataShortcut.GetMyDatail().AddGoldCash(-shopInformation.cost * charmDiscount / 100);
        }
        else
        {
            DataShortcut.GetMyDatail().AddDiamondCash(-shopInformation.cost * charmDiscount / 100);
        }
    }

    /// <summary>
    /// Opens the level-up display by sending OnClick to LevelupNode.
    /// </summary>
    private void OpenLevelupEffect()
    {
        LevelupNode.SendMessage("OnClick");
    }

    /// <summary>
    /// Pops the old VIP level, then the new one, and sets the top-left VIP animation's sprite
    /// prefix to "vip" plus the new level. The animation object is found by its full scene path on
    /// each call.
    /// </summary>
    private void GET_VIP_LEVEL_ACK(Message message)
    {
        message.Clear();
        byte u8VipLev = 0;
        byte byOldVipLv = 0;
        message.Pop(ref byOldVipLv).Pop(ref u8VipLev);
        saVIP = GameObject.Find("UI Root (2D)/Camera/Anchor - TopLeft/PanelInfoTopLeft/VIP/VIP").GetComponent<UISpriteAnimation>();
        saVIP.namePrefix = "vip" + u8VipLev;
    }

    /// <summary>
    /// Flips the menu tween between Forward and Reverse. Any other direction is left unchanged.
    /// </summary>
    private void menuReset()
    {
        if (btnMenu.GetComponent<UIButtonTween>() != null)
        {
            if (btnMenu.GetComponent<UIButtonTween>().playDirection == AnimationOrTween.Direction.Forward)
            {
                btnMenu.GetComponent<UIButtonTween>().playDirection = AnimationOrTween.Direction.Reverse;
            }
            else if (btnMenu.GetComponent<UIButtonTween>().playDirection == AnimationOrTween.Direction.Reverse)
            {
                btnMenu.GetComponent<UIButtonTween>().playDirection = AnimationOrTween.Direction.Forward;
            }
        }
    }

    private void menuClick()
    {
        btnMenu.SendMessage("OnClick");
    }

    private void ComposeClick()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateCompose);
    }

    private void BadgeSystemClick()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateBadgeSystem);
    }

    private void AchieveClick()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateAchievement);
    }

    private void FamilyInvite()
    {
        Singleton<ClientSocket>.instance.SendMessage(5500, 8, string.Empty);
    }

    /// <summary>
    /// Result 0 formats TIP1 with the returned name. Results 1 to 8 map to TIP2 to TIP9 by adding
    /// one, and any other result shows TIP10.
    /// </summary>
    private void MSG_FAMILY_INVITE_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        string str = string.Empty;
        msg.Pop(ref nRet);
        if (nRet == 0)
        {
            msg.Pop(ref str);
            PromptDlg.getInstance.initSimple(string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_FAMILY_INVITE_ACK_TIP1], str));
        }
        else if (nRet >= 1 && nRet <= 8)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_LOBBY_FAMILY_INVITE_ACK_TIP" + (nRet + 1)]);
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_FAMILY_INVITE_ACK_TIP10]);
        }
    }

    /// <summary>
    /// Shows tips for the item code held by the PropsBorder under the clicked object.
    /// </summary>
    private void OnVIPNEWItemClick(GameObject go)
    {
        int nItemCode = go.GetComponentInChildren<PropsBorder>().nItemCode;
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(nItemCode, "Notice");
    }

    /// <summary>
    /// Pops straight into UserMgr's field through ref.
    /// </summary>
    private void IN_TOP_FAMILY_ACK(Message msg)
    {
        msg.Clear();
        msg.Pop(ref UserMgr.getInstance.bySendColor);
    }

    /// <summary>
    /// Opening the panel needs at least 10 energy; below that, only a prompt is shown.
    /// </summary>
    private void OpenSaoDang(GameObject go)
    {
            if (UserMgr.getInstance.byEnergy < 10)
            {
                PromptDlg.getInstance.initSimple(LanguageKey.ENERGY_NOT_ENOUGH_CAN_NOT_CLEAN);
            }
            else
            {
                SaoDang_1.GetComponent<Popup>().OnClick();
            }
    }

    /// <summary>
    /// The manager decodes the broadcast and returns the banner text. The banner hides after 3
    /// seconds, or when clicked.
    /// </summary>
    private void MSG_REDPACKET_BROADCAST_ACK(Message msg)
    {
        string value = Singleton<RedpacketManager>.instance.MSG_REDPACKET_BROADCAST_ACK(msg);
        RedPacket.SetActive(value: true);
        redPacketLab.text = value;
        StartCoroutine(IERedPacket());
    }

    private IEnumerator IERedPacket()
    {
        yield return new WaitForSeconds(3f);
        RedPacket.SetActive(value: false);
        StopCoroutine("IERedPacket");
    }

    /// <summary>
    /// Hides the banner and sends the red-packet request.
    /// </summary>
    private void onClickRedPacket()
    {
        RedPacket.SetActive(value: false);
        Singleton<ClientSocket>.instance.SendMessage(17000, 0);
    }

    /// <summary>
    /// Casino entry: GET_MID_ACK switches to the casino scene on result 0, and otherwise shows an
    /// inactive notice.
    /// </summary>
    private void OnButtonStateCasinoClick()
    {
        Singleton<ClientSocket>.instance.SendMessage(17800, 12);
    }

    private void GET_MID_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        int accountID = 0;
        msg.Pop(ref nRet);
        if (nRet == 0)
        {
            msg.Pop(ref accountID);
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateCasino);
        }
        else
        {
            PromptDlg.getInstance.initSimple(string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_INACTIVE]));
        }
    }


}
