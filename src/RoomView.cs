/*
 * Drives a room screen with four player slots: it places a 3D character for each seated player,
 * and it shows each slot's open or closed marker, ready or master icon, team light, difficulty
 * icon, ring and charm widget, plus the map, song and mode labels. Outside code pushes room state
 * in through the public Refresh, Update and Set methods. Most button handlers here do no work
 * themselves and only raise a GameEvent through the EventControlSingleton. The roleGroups array
 * and the other per-slot arrays are all indexed by the same slot number. LoadPlayerCharm must run
 * before any charm method, and UpdateRole must run before UpdateBaby or UpdateBadge has any
 * effect. WacthPlayerInfo holds one slot's display data and derives flags from it and from the
 * shared RoomData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomView : BaseView
{
    /// <summary>
    /// RefreshMap indexes this array by mapID only when the map is not random. It must stay aligned
    /// with m_MapNames, since both hold nine entries and the same index selects the sprite and the
    /// name key.
    /// </summary>
    private readonly string[] m_MapSpriteNames = new string[]{"1", "2", "3", "4", "5", "6", "7", "8", "9", };
    /// <summary>
    /// These are language keys, not display text. RefreshMap looks each one up in the language
    /// reader.
    /// </summary>
    private readonly string[] m_MapNames = new string[] { "STATE_ROOM_SENCE_NAME_13", "STATE_ROOM_SENCE_NAME_12", "STATE_ROOM_SENCE_NAME_11", "STATE_ROOM_SENCE_NAME_2", "STATE_ROOM_SENCE_NAME_1", "STATE_ROOM_SENCE_NAME_8", "STATE_ROOM_SENCE_NAME_4", "STATE_ROOM_SENCE_NAME_5", "STATE_ROOM_SENCE_NAME_9"   };
    [SerializeField]
    private RoomScene m_RoomScene;
    [SerializeField]
    private GameObject m_BtnStart;
    [SerializeField]
    private GameObject m_BtnReady;
    [SerializeField]
    private GameObject m_BtnCancel;
    [SerializeField]
    private RoomSettingView m_RoomSettingView;
    [SerializeField]
    private UISprite m_MapSprite;
    [SerializeField]
    private UILabel m_MapLabel;
    [SerializeField]
    private UILabel m_RoomName;
    [SerializeField]
    private UILabel m_RoomNum;
    [SerializeField]
    private UILabel m_LookOnNumLabel;
    [SerializeField]
    private UILabel m_SongName;
    [SerializeField]
    private UISprite m_ModeSprite;
    [SerializeField]
    private GameObject m_RenameButton;

    [SerializeField]
    private RoleShowRule roleShowRule;
    /// <summary>
    /// UpdateRole indexes this array and m_RotRole by slot, so each needs an entry for every slot
    /// that can hold a role.
    /// </summary>
    [SerializeField]
    private Vector3[] posRole;
    [SerializeField]
    private Vector3[] m_RotRole;
    /// <summary>
    /// SetTeamLights checks the slot only against this array's length, so the red and blue arrays
    /// must be at least as long.
    /// </summary>
    [SerializeField]
    private GameObject[] m_TeamsLights;
    [SerializeField]
    private GameObject[] m_TeamRedLights;
    [SerializeField]
    private GameObject[] m_TeamBlueLights;
    [SerializeField]
    private UISprite[] playDiffIcon;
    [SerializeField]
    private UISprite buttonChangeTeam;
    [SerializeField]
    private PanelRevertMode revertPanel;
    /// <summary>
    /// RefreshSlotState indexes m_OpenSlots and m_CloseSlots by slot with no bounds check.
    /// </summary>
    [SerializeField]
    private GameObject[] m_OpenSlots;
    [SerializeField]
    private GameObject[] m_CloseSlots;
    
    [SerializeField]
    private GameObject m_InvitedBtn;
    [SerializeField]
    private RoomPlayerInfoMenuView playinfoMenu;

    /// <summary>
    /// RefreshPlayerMenu uses one local position per slot, and only for slots 0 to 3.
    /// </summary>
    readonly Vector3[] playerinfomenuPos = new Vector3[]{ new Vector3(100, -35, 0), new Vector3(-85, -35, 0), new Vector3(235, -35, 0), new Vector3(-235, -35, 0) };
    
    /// <summary>
    /// RefreshSlotPlayerState picks from these sprite names. Index 0 serves both the cancel state
    /// and the look-on state.
    /// </summary>
    readonly string[] m_roomPlayerState = new string[] { "Empty", "Readyhead", "Master" };

    [SerializeField]
    private Popup m_LookonPopup;   
    [SerializeField]
    private GameObject[] m_PlayerCharm;  
    [SerializeField]
    private GameObject m_LevelupNode;
    [SerializeField]
    private Popup m_SelfDetailPanel;    
    [SerializeField]
    private UISprite[] m_IconGamePlay;    
    [SerializeField]
    private GameObject m_panelTool;   
    [SerializeField]
    private UISprite[] m_RingPic;
    [SerializeField]
    private GameObject m_OneYearAnimBegin;
    [SerializeField]
    private GameObject m_OneYearAnimLoop;
    [SerializeField]
    private GameObject m_OneYearAnimEnd;
    [SerializeField]
    private UILabel m_OneYearRewardCountLabel;
    [SerializeField]
    private Popup m_FriendPopup;
    [SerializeField]
    private GameObject m_PanelWaiting;    
    [SerializeField]
    private Popup m_FamilyInvite;    
    [SerializeField]
    private Transform m_HeadNode;    
    [SerializeField]
    private Transform m_HeadOffset;

    /// <summary>
    /// This stays null until LoadPlayerCharm fills four entries.
    /// </summary>
    private GameObject[] m_PlayerCharmDes;
    private RoomData m_RoomData;
    private AudioSource m_VipMusic;

    /// <summary>
    /// Holds one RoleGroup per slot, and each entry is null until UpdateRole creates it. OnDestroy
    /// passes every entry, null or not, to RoleFactory.DeleteRole.
    /// </summary>
    private RoleGroup[] roleGroups = new RoleGroup[4];

    /// <summary>
    /// Maps an asset name to the instances made from it. OnGameObjectLoadFinish appends to the list
    /// under that name, so the key must exist before the load finishes.
    /// </summary>
    private Dictionary<string, List<GameObject>> assetTable = new Dictionary<string, List<GameObject>>();

    private Vector3 m_OneSize = new Vector3(14,14,1);
    private Vector3 m_OtherSize = new Vector3(20,14,1);

    void Awake()
    {
        // Room data is cached here and reused by RemoveRole and RoomSettingClick.
        m_RoomData = DataShortcut.M_RoomData;
        // When the difficulty panel reports a selection, ClickReverSelect forwards it as an event.
        revertPanel.diffSelect += this.ClickReverSelect;
        GameObject vipMusic = SingletonBehaviour<AssetUpdate>.instance.gameObjects["VIPMusic"];
        if(vipMusic != null){
            GameObject go = Instantiate(vipMusic) as GameObject;
            this.m_VipMusic = go.GetComponent<AudioSource>();
            // The stored volume is on a 0 to 100 scale and AudioSource wants 0 to 1, so a setting
            // of 75 gives 0.75. The VIP music source exists only if the asset table has an entry.
            this.m_VipMusic.volume = DataShortcut.M_GetGameSettingData.GetSoundVolume() / 100f;
        }
        // The bubbles are collected once, at Awake. Bubbles created later are not seen by
        // GetBubbleBySlot.
        m_BubblePosGroup = FindObjectsOfType<ChatRoomBubble>();
    }
    [SerializeField]
    private GameObject m_BagPanel;
    private ChatRoomBubble[] m_BubblePosGroup;

    void Start()
    {
        // The view passes itself with the open event, so that listeners can call its refresh
        // methods.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_VIEW_OPEN, this);
    }
    
    private Transform GetBubbleBySlot( byte slot )
    {
        // Returns the transform of the first bubble whose slot matches, or null if none matches.
        ChatRoomBubble temp = System.Array.Find(m_BubblePosGroup, (a) => { return a.GetSlot() == slot; });
        if (temp != null)
        {
            return temp.transform;
        }
        return null;
    }

    void OnDestroy()
    {
        // Roles are deleted before the close event is raised.
        for (int i = 0; i < roleGroups.Length; i++)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroups[i]);
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_VIEW_CLOSE, this);
    }

    void LateUpdate()
    {
        // Runs every frame and hands the waiting panel to the socket, which switches it.
        Singleton<ClientSocket>.instance.SwitchWaiting(m_PanelWaiting);
    }

    void OpenToolDlg()
    {
        // SendMessage with its default option logs an error if nothing on the panel receives
        // OnStart.
        m_panelTool.SendMessage("OnStart");
    }
    #region 房间信息
    public void RefreshRenameButton(bool isMaster)
    {
        m_RenameButton.SetActive(isMaster);
    }
    public void RefreshRoomNum(int roomNum)
    {
        m_RoomNum.text = roomNum.ToString();
    }

    public void RefreshRoomName(string roomName)
    {
        m_RoomName.text = roomName;
        TweenTitle(m_RoomName);
    }

    /// <summary>
    /// Scrolls a title like a marquee when the text is wider than the clipping panel. The label
    /// bounds are measured relative to its parent and compared with the panel's clip width
    /// (clipRange.z). Labels without a TweenPosition are left alone.
    /// </summary>
    void TweenTitle(UILabel label)
    {
        var rect = NGUIMath.CalculateRelativeWidgetBounds(label.transform.parent, label.transform, true, false);
        var panel = UIPanel.Find(label.transform, false);
        var parentWidth = panel.clipRange.z;

        TweenPosition tweener = label.GetComponent<TweenPosition>();
        if (tweener != null)
        {
            // The Approximately check stops float noise from starting a scroll when the text is
            // exactly the panel width.
            if (!Mathf.Approximately(rect.size.x, parentWidth) && rect.size.x > parentWidth)
            {
                // The tween runs from just off the right edge to just off the left edge. With a
                // clip of 200 and text of 300, from.x is 250 and to.x is -250. The duration is
                // (|250-300|+200)/40, which is 6.25 seconds.
                tweener.from = new Vector3((parentWidth + rect.size.x) / 2, tweener.from.y, tweener.from.z);
                tweener.to = new Vector3(-(parentWidth + rect.size.x) / 2, tweener.to.y, tweener.to.z);
                tweener.duration = Mathf.Abs((Mathf.Abs(tweener.from.x - rect.size.x) + panel.clipRange.z) / (float)40);
                tweener.enabled = true;
                rect = NGUIMath.CalculateRelativeWidgetBounds(label.transform.parent, label.transform, true, false);
            }
            else
            {             
                // When the text fits, the tween is turned off and the label is centred at x = 0,
                // keeping its y and z.
                tweener.enabled = false;
                label.transform.localPosition = new Vector3(0, tweener.from.y, tweener.from.z);
            }
        }
    }

    #endregion
    #region 玩家信息
    public void UpdateRole(int slot)
    {
        // A slot past the array returns at once and its slot state is not refreshed.
        if (slot >= this.roleGroups.Length)
            return;

        if(this.roleGroups[slot] != null)
        {
            // The old ring group is cleared before the ring sprite may be added again below.
            roleGroups[slot].ClearRingGroup();
        }
        var data = DataShortcut.M_RoomData;
        RoleInfo roleInfo = data.CreateRoleInfoBySlot(slot);
        int indexMotion = data.GetDirectId(slot);
        // If there is no role info, the character is left untouched, but the slot is still marked
        // as a user slot at the end.
        if (roleInfo != null)
        {
            if (this.roleGroups[slot] == null)
            {
                // On first creation the role is built by the factory, its name gets the slot
                // number as a suffix, and it is moved to the "3D" layer.
                this.roleGroups[slot] = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, false, this.roleShowRule);
                this.roleGroups[slot].name += slot;
                this.roleGroups[slot].Update2DUIPos_Room(this.m_HeadNode, false, true);
                //调整气泡的位置
                //Update 2d 气泡的错位
                Camera cam3D = null;
                Camera cam2D = null;
                if (cam3D == null)
                    cam3D = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D"));
                if (cam2D == null)
                    cam2D = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("2D"));
                if (cam3D != null && cam2D != null)
                {
                    // Projects the character's head point (slot position plus head offset) to the
                    // screen through the 3D camera, and then back into 2D UI world space. This
                    // step is skipped if either layer camera is not found.
                    var render_pos = cam3D.WorldToScreenPoint(this.posRole[slot] + m_HeadOffset.position);
                    var ui_pos = cam2D.ScreenToWorldPoint(render_pos);
                    this.roleGroups[slot].Set2DUIPos(ui_pos);
                }
                this.roleGroups[slot].ChangeLayer("3D");
                // The VIP membership of the main role decides, through VIPManager's table, whether
                // the entrance music plays.
                if (Singleton<VIPManager>.instance.isRoomIntoMusic[this.roleGroups[slot].GetMainRoleMemberShip()])
                {
                    this.m_VipMusic.Play();
                }
            }
            else
            {
                // For an existing role, only the main avatar is swapped. The position, rotation,
                // motion and baby visibility below are applied again on every call.
                this.roleGroups[slot].ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, roleInfo.M_MainAvatar);
            }
            this.roleGroups[slot].gameObject.transform.position = this.posRole[slot];
            this.roleGroups[slot].gameObject.transform.rotation = Quaternion.Euler(m_RotRole[slot]);

            this.roleGroups[slot].SetAvatarClickCallback(OnRoleGroupClick);

            roleGroups[slot].PlayFixedMotionByID(indexMotion);
            roleGroups[slot].HideBaby(data.HasChangeMode(slot));

            UserDetail detail = data.GetUserDetailBySlot(slot);
            // The ring shows only when the couple state is 2 and the ring level is between 0 and
            // the ring model's maximum. The sprite name is the level padded to two digits, so 3
            // gives "03" and 12 gives "12".
            if(detail.GetCoupleState() == 2 && detail.ringLevel >= 0 && detail.ringLevel <= Singleton<RingModel>.instance.GetMaxLevel()){
                this.m_RingPic[slot].gameObject.SetActive(true);
                this.m_RingPic[slot].spriteName = detail.ringLevel.ToString().PadLeft(2, '0');
                this.roleGroups[slot].AddRingPic(this.m_RingPic[slot].transform);
            }else{
                this.m_RingPic[slot].gameObject.SetActive(false);
            }
        }
        // SLOT_USER hides both the open marker and the closed marker.
        RefreshSlotState(slot, SLOT_STATE.SLOT_USER);
    }


    public void UpdateBaby(int slot, BabyDetail babyDetail){
		// This is ignored until UpdateRole has created the slot's role.
		if (slot < this.roleGroups.Length && this.roleGroups[slot] != null)
        {
            roleGroups[slot].AddBaby(babyDetail);
        }
    }
    
    public void UpdateBadge(int slot, List<int> badges){
        // As with babies, badges are dropped for a slot with no role yet.
        if (slot < this.roleGroups.Length && this.roleGroups[slot] != null)
        {
            roleGroups[slot].SetMainRoleBadges(badges);
        }
    }

    public void RemoveRole(int slot)
    {
        // The bound here is the room's slot count, not the roleGroups length.
        if (slot < m_RoomData.M_RoomSlotNum)
        {
            // The ring sprite is detached and hidden before the role is deleted. The slot is then
            // reset to open, with the cancel icon, no difficulty icon and no team light.
            this.m_RingPic[slot].transform.parent = null;
            this.m_RingPic[slot].gameObject.SetActive(false);
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(this.roleGroups[slot]);
            RefreshSlotState(slot, SLOT_STATE.SLOT_OPEN);
            RemoveRoleSlot(slot);
            RefreshSlotPlayerState(slot, RoomUserState.IsCancel);
            SetRevertIcon(false, slot);
            SetTeamLights(slot, -1);
        }
    }

    void OnRoleGroupClick(RoleGroup roleGroup)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ONCLICK_PLAYER_MODEL, roleGroup);      
    }
    #endregion
    #region 选择个人状态界面(帮助,设置)
    public void SelfDetailOpen()
    {
        m_SelfDetailPanel.Open();
    }
    #endregion

    /// <summary>
    /// Instantiates the loaded asset and records the copy in assetTable under the asset name. A
    /// missing key throws here. It then SendMessages to the method named in args[0], with the
    /// arguments [instance, asset name, ...args]. For OpenMeiLi that is [instance, name,
    /// "OnCharmEffectLoadFinish"].
    /// </summary>
    void OnGameObjectLoadFinish(GameObject asset, object[] args)
    {
        GameObject go = Instantiate(asset) as GameObject;
        this.assetTable[asset.name].Add(go);
        List<object> list = new List<object>();
        list.Add(go);
        list.Add(asset.name);
        list.AddRange(args);
        this.SendMessage((string)args[0], list.ToArray());
    }

    #region 按钮状态设置
    public void RefreshSelfButtons(RoomUserState curState)
    {
        // At most one of the three buttons shows. The master sees Start, a player who has
        // cancelled sees Ready, and a ready player sees Cancel. Spectators see none.
        if (curState == RoomUserState.IsLookOn)
        {
            m_BtnStart.SetActive(false);
            m_BtnReady.SetActive(false);
            m_BtnCancel.SetActive(false);
        }
        else
        {
            m_BtnStart.SetActive(curState == RoomUserState.IsMaster);
            m_BtnReady.SetActive(curState == RoomUserState.IsCancel);
            m_BtnCancel.SetActive(curState == RoomUserState.IsReady);
        }
    }
    void StartGame()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_START_GAME_CLICK);
    }

    void ReadyCancelClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_READY_CLICK);
    }

    void LeaveRoomToLobby(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_OUTOF, State.StateLobby);
    }

    void LeaveRoomToCommunityHall(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_OUTOF, State.StateCommunityHall);
    }

    public void RefreshBeBaned()
    {
        // The coroutine shows the ban prompt, waits two seconds and then returns to the previous
        // scene. It stops if this view is destroyed first.
        StartCoroutine(BanOutRoom());
    }

    IEnumerator BanOutRoom()
    {
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_233], -250 );
        yield return new WaitForSeconds(2.0f);
        Singleton<SwitchSceneManager>.instance.BackToPreviousScene();
    }
    #endregion    
    #region 队伍设置
    public void SetTeamLights(int slot, int team)
    {
        if (slot < m_TeamsLights.Length)
        {
            // A negative team hides the slot's light group. Team 0 lights red and team 1 lights
            // blue. Any other value shows the group with neither light on.
            if (team < 0)
            {
                m_TeamsLights[slot].SetActive(false);
            }
            else
            {
                m_TeamsLights[slot].SetActive(true);                
                m_TeamRedLights[slot].SetActive( 0 == team );
                m_TeamBlueLights[slot].SetActive( 1 == team);
            }
        }
    }  
         
    public void SetTeamBtnActive( bool state )
    {
        buttonChangeTeam.gameObject.SetActive(state);   
    }
    public void ChangeTeamSprite( int curTeam )
    {
        // The sprite name is built from the team number, so team 1 gives "Icon_DuiWu_1".
        buttonChangeTeam.spriteName = "Icon_DuiWu_" + curTeam;        
    }
    void ClickChangeTeam()
    {
		//需要发送房间内切换组的协议
        var roomData = DataShortcut.M_RoomData;
        // The event carries the player's current team, read from their own slot, not a target
        // team.
        int curTeam = roomData.GetTeam( roomData.GetMySlot() );
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.ROOM_CLICK_TEAM_CHANGE, curTeam );
    }
    #endregion
    #region 难度改变
    public void ChangeRevertIcon(int slot, int diff)
    {
        if (slot < playDiffIcon.Length)
        {            
            // Difficulty 0 hides the icon and clears its sprite. Any other value shows "revert"
            // plus the number, so 2 gives "revert2".
            playDiffIcon[slot].alpha = (0 == diff) ? 0 : 1;   
            playDiffIcon[slot].spriteName = (0 == diff) ? string.Empty : "revert" + diff;                
        }
    }

    public void SetRevertIcon(bool state, int slot)
    {
        if (slot < playDiffIcon.Length)
        {                
            // Only visibility changes here. The sprite set by ChangeRevertIcon is kept.
            playDiffIcon[slot].alpha = (state) ? 1 : 0;            
        }
    }
    public void RefreshRevertIconState( bool state )
    {
        for (int i = 0; i < playDiffIcon.Length; i++)
        {
            var oneDiff = playDiffIcon[i];
            oneDiff.alpha =  (state) ? 1 : 0;            
        }
    }

    public void SetRevertPanelState( bool state )
    {
        revertPanel.gameObject.SetActive(state);        
    }

    public void RefreshRevertPanelContent(int diff)
    {
        // The content is rebuilt only when the shown difficulty differs.
        if (revertPanel.GetShowRevertDiff() != diff )
            revertPanel.ShowContent(0, diff );
    }

    public void ClickReverSelect(int diff )
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_REVERT_SELECT, diff);
    }
    #endregion
    #region 围观玩家选择
    void OnLookOnOpen()
    {
        m_LookonPopup.Open();
    }

    public void RefreshLookOnLabel(string text)
    {
        m_LookOnNumLabel.text = text;
    }

    void RoomSettingClick()
    {
        // Clicks from anyone but the room master are ignored.
        if (m_RoomData.SelfIsRoomMaster())
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_INIT_SETTING_VIEW);
        }
    }

    public void OpenRoomSettingView()
    {
        m_RoomSettingView.gameObject.SetActive(true);
    }

    public void SongStarRewarResult(int resultCode, byte rewardIndex)
    {
        LanguageKey[] starsLangeChoose = new LanguageKey[] {
            LanguageKey.LANGUUAGE_KEY_250, 
            LanguageKey.LANGUUAGE_KEY_252, 
            LanguageKey.LANGUUAGE_KEY_253, 
            LanguageKey.LANGUUAGE_KEY_254,
        };
        // Result codes 0 to 3 select a prompt and higher codes show none. Only code 0 passes the
        // reward index on to the settings view.
        if (resultCode < starsLangeChoose.Length)
        {
            PromptDlg.getInstance.initSimple(starsLangeChoose[resultCode], -250);
        } 

        if (0 == resultCode)
        {
            m_RoomSettingView.GetSongRewardResult(rewardIndex);
        }
    }

    public void RefreshMap(int mapID, bool isRand)
    {
        // A random map uses sprite "0" and one fixed name key. Otherwise mapID indexes both map
        // arrays and must be 0 to 8.
        m_MapSprite.spriteName = isRand ? "0" : m_MapSpriteNames[mapID];
        if (isRand)
        {
            m_MapLabel.text = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_SENCE_NAME_7];
        }
        else
        {
            m_MapLabel.text = UserMgr.getInstance.languageReader[m_MapNames[mapID]];
        }
    }

    public void RefreshSongWidget(string songName, byte isRandom)
    {
        string songNameLabelText = string.Empty;
        // Value 0 shows the song's own name, and 1 to 4 show language tips. Any other value leaves
        // the label blank. The result may then scroll through TweenTitle.
        switch (isRandom)
        { 
            case 0:
                songNameLabelText = songName;
                break;
            case 1:
                songNameLabelText = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_INTO_ACK_TIP1];
                break;
            case 2:
                songNameLabelText = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_INTO_ACK_TIP2];
                break;
            case 3:
                songNameLabelText = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_INTO_ACK_TIP3];
                break;
            case 4:
                songNameLabelText = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_INTO_ACK_TIP4];
                break;
        }
        m_SongName.text = songNameLabelText;
        TweenTitle(this.m_SongName);
    }

    public void RefreshModeWidget(DANCE_MODE mode)
    {
        // The sprite is "Mode" plus the byte value of the enum, so a value of 2 gives "Mode2".
        m_ModeSprite.spriteName = "Mode" + (byte)mode;
    }

    public void RefreshScene(ROOM_TYPE roomtype)
    {
        m_RoomScene.RefreshScene(roomtype, 0, null);        
    }   
    #endregion    
    #region 打开关闭位置
    public void RefreshSlotState(int slot, SLOT_STATE slotState)
    {        
        // Any state other than open or closed, such as SLOT_USER, hides both markers.
        m_OpenSlots[slot].SetActive( slotState == SLOT_STATE.SLOT_OPEN );                        
        m_CloseSlots[slot].SetActive( slotState == SLOT_STATE.SLOT_CLOSE );
    }
    
    public void RemoveRoleSlot(int slot)
    {
        RefreshSlotState(slot, SLOT_STATE.SLOT_OPEN );
    }

    void CloseSlot(GameObject clickObject)
    {
        // Reads the digits after the first three characters of the clicked object's name and turns
        // that 1-based number into a 0-based slot, so a suffix of "2" sends slot 1. byte.Parse
        // throws on a suffix that is not numeric.
        int index = byte.Parse(clickObject.name.Substring(3));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICKSLOT_CLOSE, (byte)(index - 1));
    }
    
    void OpenSlot(GameObject clickObject)
    {
        // Same as CloseSlot, but the number starts after two characters.
        int index = byte.Parse(clickObject.name.Substring(2));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICKSLOT_OPEN, (byte)(index - 1));
    }

    public void RefreshSlotPlayerState(int slot, RoomUserState state)
    {
        var sprite = m_IconGamePlay[slot];
        // Cancel and look-on share the empty sprite. A state not listed leaves the sprite as it
        // was. MakePixelPerfect then resizes the widget to the new sprite.
        switch (state)
        { 
            case RoomUserState.IsCancel:
                sprite.spriteName = m_roomPlayerState[0];
                break;
            case RoomUserState.IsReady:
                sprite.spriteName = m_roomPlayerState[1];
                break;
            case RoomUserState.IsMaster:
                sprite.spriteName = m_roomPlayerState[2];
                break;
            case RoomUserState.IsLookOn:
                sprite.spriteName = m_roomPlayerState[0];
                break;
        }
        sprite.MakePixelPerfect();
    }

    public void RefreshPlayerMenu(int slot)
    {
        // The menu is shown even for a slot of 4 or more, but it is moved only for slots 0 to 3.
        this.playinfoMenu.gameObject.SetActive(true);
        if (slot < playerinfomenuPos.Length)
        {
            playinfoMenu.SetPos(slot, playerinfomenuPos[slot]);
        }
    }

    public void RefreshMenuWidget(PlayerMenuState state)
    {
        playinfoMenu.RefreshMenuWidget(state);
    }

    void OnClickFriend()
    {
        // The social info panel is requested by event, and then the friend popup opens.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_OPEN,CommonData.ShowPanelType.Social,string.Empty);
        m_FriendPopup.Open();
    }

    public void RefreshInviteBtn(bool state)
    {
        m_InvitedBtn.SetActive(state);
    }

    public void PopupInvite()
    {
        m_FamilyInvite.Open();
    }
    #endregion
    #region 魅力值
    public void LoadPlayerCharm()
    {
        // Builds four hidden charm widgets, one under each m_PlayerCharm parent passed to
        // AssetUpdate. This must run before RefreshPlayerCharm or OpenMeiLi index the array.
        m_PlayerCharmDes = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            m_PlayerCharmDes[i] = SingletonBehaviour<AssetUpdate>.instance.LoadGameoObject("PlayerCharm/PlayerCharm", this.m_PlayerCharm[i], true);
            m_PlayerCharmDes[i].SetActive(false);
        }
    }

    public void RefreshPlayerCharm(int slot, UserDetail userDetail)
    {
        // Shows the slot's widget and fills in the charm level and the three VIP values from the
        // user detail.
        m_PlayerCharmDes[slot].SetActive(true);
        PlayerCharm pCharm = m_PlayerCharmDes[slot].GetComponent<PlayerCharm>();
        pCharm.SetOtherPlayerData(userDetail.byCharmLv);
        pCharm.SetVIPIcon((byte)userDetail.M_VIPLevel, userDetail.byPlatformVIP, userDetail.diamondvip);
    }

    public void OpenLevelUp()
    {
        m_LevelupNode.SendMessage("OnClick");
    }

    public void OpenMeiLi( int mySlot )
    {
        // The list must exist before loading, because OnGameObjectLoadFinish appends to it without
        // checking.
        if (!assetTable.ContainsKey("meili0024"))
        {
            assetTable["meili0024"] = new List<GameObject>();
        }
        // The folder is a shared setting on the AssetManager instance, so it is set right before
        // each load.
        AssetManager<GameObject>.instance.folder = "EffectPrefab";
        // "OnCharmEffectLoadFinish" travels as the extra argument and becomes the SendMessage
        // target once the asset is ready.
        AssetManager<GameObject>.instance.LoadAsset(this, "meili0024", OnGameObjectLoadFinish, "OnCharmEffectLoadFinish");
        m_PlayerCharmDes[mySlot].GetComponent<PlayerCharm>().SetOtherPlayerData(DataShortcut.GetMyDatail().byCharmLv);
    }

    void OnCharmEffectLoadFinish( object[] args )
    {
        // The arguments follow the layout built by OnGameObjectLoadFinish: index 0 is the instance
        // and index 1 is the asset name.
        StartCoroutine(WaitToDestroyCharmEffect((GameObject)args[0], args[1].ToString())); 
    }

    IEnumerator WaitToDestroyCharmEffect(GameObject obj, string assetName)
    {
        // The effect stays for three seconds. Then the instance is destroyed and the asset is
        // unloaded from "EffectPrefab/" plus its name.
        yield return new WaitForSeconds(3.0f);
        DestroyImmediate((GameObject)obj);
        AssetManager<GameObject>.instance.Unload( "EffectPrefab/"+assetName, assetName, OnGameObjectLoadFinish);
    }

    #region 一周年奖励按钮
    public void ShowOneYearButton(int count)
    {
        // Everything is hidden first, so repeat calls restart the begin, loop, end sequence. A
        // count of 5 shows "x5".
        HideOneYearButton();
        this.m_OneYearRewardCountLabel.text = "x" + count.ToString();
        this.m_OneYearRewardCountLabel.gameObject.SetActive(true);
        this.m_OneYearAnimBegin.SetActive(true);
        float duration = EffectDuration.GetEffectDuration(this.m_OneYearAnimBegin);
        // Invoke calls the method by name once the begin effect's duration has passed, and that
        // method swaps to the loop animation.
        this.Invoke("OnOneYearAnimBeginEnd", duration);
    }

    public void HideOneYearButton()
    {
        this.m_OneYearAnimBegin.SetActive(false);
        this.m_OneYearAnimLoop.SetActive(false);
        this.m_OneYearAnimEnd.SetActive(false);
        this.m_OneYearRewardCountLabel.gameObject.SetActive(false);
    }

    public void ShowOneYearButtonClose()
    {
        this.m_OneYearAnimLoop.SetActive(false);
        this.m_OneYearAnimEnd.SetActive(true);
        float duration = EffectDuration.GetEffectDuration(this.m_OneYearAnimEnd);
        // After the end animation's duration, everything is hidden and ONE_YEAR_REWARD is raised.
        this.Invoke("OnOneYearAnimEndEnd", duration);
    }

    private void OnOneYearAnimBeginEnd()
    {
        this.m_OneYearAnimBegin.SetActive(false);
        this.m_OneYearAnimLoop.SetActive(true);
    }

    private void OnOneYearAnimEndEnd()
    {
        this.HideOneYearButton();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ONE_YEAR_REWARD);
    }

    private void OnOneYearRewardClicked()
    {
        // A click only raises an event. It does not start the closing animation.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ONE_YEAR_REWARD_CLICKED);
    }
    #endregion
    #endregion
    #region 换装特效
    public void SetChangeModelEffect(GameObject effect)
    {
        // FindWithTag needs an object tagged "PopupNode" to exist. The effect is moved under it on
        // the "Dialog1" layer, with local position (1,1,1) and unit scale.
        Transform trans = GameObject.FindWithTag("PopupNode").transform; 
        CommonUtil.ChangeLayer(effect.transform, "Dialog1");
        effect.transform.parent = trans;
        effect.transform.localPosition = Vector3.one;
        effect.transform.localScale = Vector3.one;
    }
    #endregion
    #region 外部接口

    void OnOpenBagView()
    {
        m_BagPanel.SetActive(true);
    }
    #endregion
}
#region VIEW上的某个类型
/// <summary>
/// 界面上某个位置玩家的信息
/// </summary>
public class WacthPlayerInfo
{
    /// <summary>
    /// Display data for one player position. m_Slot is the index that RoomData is queried with.
    /// </summary>
    public int m_Slot;
    public string m_SlotContent;
    public byte m_Sex;
    public string m_SlotBG;
    public int m_Blessing;
    public int m_Ranking;
    public SLOT_STATE m_state;

    /// <summary>
    /// Any nonzero m_Sex counts as male and only 0 counts as female, so IsMan and IsWoman are
    /// always opposites.
    /// </summary>
    public bool IsMan { get { return m_Sex == 0 ? false : true; } }

    public bool IsWoman { get { return m_Sex == 0 ? true : false; } }

    /// <summary>
    /// Slots 2 and 3 are IsInSlot and slots 0 and 1 are IsLover. A slot above 3 is neither.
    /// </summary>
    public bool IsInSlot { get { return m_Slot == 2 || m_Slot == 3 ? true : false; } }

    public bool IsLover { get { return m_Slot == 0 || m_Slot == 1 ? true : false; } }

    public bool IsAllowExit 
    {
        get 
        { 
            // True only when the local user is room master and this slot is neither the master's
            // nor a consort's.
            if (DataShortcut.M_RoomData.SelfIsRoomMaster())
            {
                if (DataShortcut.M_RoomData.isMaster(m_Slot))
                    return false;
                if (DataShortcut.M_RoomData.isConsort(this.m_Slot))
                    return false;
                return true;
            }
            return false; 
        } 
    }

    public bool IsInvite 
    {
        get 
        {
            RoomData data = DataShortcut.M_RoomData;
            // True only for the local master, for a slot that is not a consort, when isHasSlot
            // reports true, and for a slot index above 3.
            if (data.SelfIsRoomMaster())
            {
                if (data.isConsort(this.m_Slot))
                    return false;
                if (data.isHasSlot())
                {
                    if (this.m_Slot > 3)
                        return true;
                    else 
                        return false;
                }
                return false;
            }
            return false; 
        }
    }

    public string M_Blessing { get { return m_Blessing.ToString(); } }

    public string M_NickName { get { return  m_SlotContent; } }

    /// <summary>
    /// A ranking of 0 shows no number and the lover icon. A positive ranking shows its number and
    /// the rank icon. A negative ranking shows its number and neither icon.
    /// </summary>
    public string M_Ranking { get { return m_Ranking == 0 ? string.Empty : m_Ranking.ToString(); } }

    public bool M_LoverIcon { get { return m_Ranking == 0;  } }

    public bool M_RankIcon { get { return m_Ranking > 0; } }
}
#endregion
