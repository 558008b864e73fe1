/*
 * Runs the wedding-room screen. It subscribes handlers to wedding and room game events, and turns
 * each event into a server request through WeddingMessage or RoomMessage, or into calls on kg. It
 * keeps local state for the start countdown and for the wish effects now playing. OnInitView
 * builds the room from RoomData and WeddingData, resumes any pending countdown and hooks the
 * background-music change event; Reset removes that hook and clears the wish pool and data. Each
 * OnUpdate expires finished effects and ticks the countdown. Button visibility is recomputed from
 * master and consort status whenever the room changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every handler takes params object[] and casts its arguments by position, so the raiser of each
/// event must pass values in the exact order and boxed types the handler reads.
/// </summary>
public class WeddingControl : BaseViewControl<StateWedding> {

    /// <summary>
    /// Wish effects currently playing. OnAddEffect appends to it, RefashEffectList drops expired
    /// entries, and CleanAllEffect and Reset empty it. The summed dffcetLv of its entries decides
    /// whether a new effect may play.
    /// </summary>
    private List<EffectAssetInfo> effectList = new List<EffectAssetInfo>();
    WeddingFriendListView m_weddingfriendlistview;
    /// <summary>
    /// Set by ShowWishPanel and cleared by CloseWishPanel; while it is null, confirm requests are
    /// dropped.
    /// </summary>
    WeddingWishView m_weddingwishview;

    int m_countdownsecond = 30;

    /// <summary>
    /// The countdown window: the start is the Time.time when it began and the terminate value is
    /// its length in seconds. Remaining time is the terminate value minus (Time.time minus the
    /// start).
    /// </summary>
    float m_fStartTime = 0.0f;
    float m_fTerminateTime = 30.0f;

    /// <summary>
    /// True only between StartCoutDown and ResetCountDown. It gates the countdown in OnUpdate and
    /// keeps RefreshStartButton from re-enabling the start button.
    /// </summary>
    bool iscountdown = false;

    /// <summary>
    /// Last whole second at which a ten-second tip was shown, with -1 meaning none yet. It stops
    /// the tip from repeating across the many updates that fall within the same second.
    /// </summary>
    int m_TimeFlag = -1;
    protected override void OnInit()
    {

    }

    /// <summary>
    /// Several of these events are also raised from inside this class (ROOM_USER_LEAVE,
    /// ROOM_UPDATEROOMUSERINFO, WEDDING_SHOW_WISHBUYCONFIRM, WEDDING_CLOSE_WISHPANEL), so those
    /// handlers must stay registered here.
    /// </summary>
    protected override void AddEvent() {
        AddOpenViewEvent(GameEvent.WEDDING_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.WEDDING_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.WEDDING_VIEW_START, OnStart);
        AddSingleViewEvent(GameEvent.WEDDING_PULLIN, OnInviteJoinClicked);
        AddSingleViewEvent(GameEvent.WEDDING_PULLOUT, OnInviteLeaveClicked);
        AddSingleViewEvent(GameEvent.ROOM_KICKOUT, OnKickOut);
        AddSingleViewEvent(GameEvent.WEDDING_BUY_HALLLIMIT, BuyHallLimit);
        AddSingleViewEvent(GameEvent.WEDDING_MASTER_START, OnStartWeddingClicked);
        AddSingleViewEvent(GameEvent.WEDDING_BEGIN, StartWedding);
        AddSingleViewEvent(GameEvent.WEDDING_BUYITEM, BuyWeddingWishItem);
        AddSingleViewEvent(GameEvent.WEDDING_PLAYEFFECT, WeddingPlayEffect);
        AddSingleViewEvent(GameEvent.WEDDING_SEND_INVTE, InviteFirend);
        AddSingleViewEvent(GameEvent.WEDDING_SHOW_WISHBUYCONFIRM, ShowWishConfimPanel);
        AddSingleViewEvent(GameEvent.WEDDING_END, StopWedding);
        AddSingleViewEvent(GameEvent.WEDDING_END_REFASHUI, WeddingEndRefresh);
        AddSingleViewEvent(GameEvent.WEDDING_SHOW_WISHPANEL, ShowWishPanel);
        AddSingleViewEvent(GameEvent.WEDDING_CLOSE_WISHPANEL, CloseWishPanel);
        AddSingleViewEvent(GameEvent.WEDDING_SHOW_WEDDINGSHOP, ShowWeddingPanel);

        AddSingleViewEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, UpdateRole);
        AddSingleViewEvent(GameEvent.WEDDING_REFASH_ROOM_LIMIT, RefashRoomLimit);
        AddSingleViewEvent(GameEvent.ROOM_USER_LEAVE, RemoveRole);
        AddSingleViewEvent(GameEvent.WEDDING_USE_SCENE, UseNewScene);
        AddSingleViewEvent(GameEvent.WEDDING_PLAYER_IN_OUT_TIPS, ShowPlayerInOutTips);

        AddSingleViewEvent(GameEvent.WEDDING_BUY_HALLLIMIT_CLICK, OnBuyHallLimitClicked);
        AddSingleViewEvent(GameEvent.WEDDING_UPDATE_BUTTONS, RefreshButtonStates);

        AddSingleViewEvent(GameEvent.WEDDING_HIDE_EFFECT_BUTTON_CLICKED, OnEffectButtonClicked);
        AddSingleViewEvent(GameEvent.WEDDING_SWITCHUI_BUTTON_CLICKED, OnSwitchUIButtonClicked);
        AddSingleViewEvent(GameEvent.WEDDING_INVITE_PLAYER_TO_SLOT, OnInvitePlayerToSlot);
        AddSingleViewEvent(GameEvent.WEDDING_MUSICBUTTON_CLICKED, OnMusicButtonClicked);

        AddSingleViewEvent(GameEvent.ONCLICK_PLAYER_MODEL, OnPlayerModelClicked);

        AddSingleViewEvent(GameEvent.WEDDING_ADD_EFFECT, OnAddEffect);

        AddSingleViewEvent(GameEvent.ROOM_USER_CHANGE, OnUserChange);

        AddSingleViewEvent(GameEvent.WEDDING_BEGIN_COUNTDOWN, BeginCoutDown);
        AddSingleViewEvent(GameEvent.WEDDING_ON_WISHITEM_CLICKED, OnWeddingWishItemClicked);

    }


    /// <summary>
    /// Requests the wish effect prefabs for small types 1, 2 and 3 in turn.
    /// </summary>
    private void OnStart(params object[] objs) {
        LoadAllWishAsset();
    }


    /// <summary>
    /// Undoes OnInitView: it unsubscribes OnChangeBGM so song changes stop reaching it, then
    /// empties and destroys the WishPool before resetting wedding data, countdown, effect list and
    /// room data.
    /// </summary>
    public override void Reset()
    {
        SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().M_MusicChange -= OnChangeBGM;
        WeddingData wdata = DataShortcut.M_WeddingData;
        SetActive(false);

        PoolManager.Pools["WishPool"].PoolClear();
        PoolManager.Pools.Destroy("WishPool");
        wdata.Reset();
        ResetCountDown();
        effectList.Clear();

        DataShortcut.M_RoomData.Reset();
    }

    private void AddViewEvent() {
        
    }

    /// <summary>
    /// objs[0] must be a boxed int of seconds; zero or less leaves the countdown state unchanged,
    /// because StartCoutDown ignores it.
    /// </summary>
    private void BeginCoutDown(params object[] objs) {
        int starttime = (int)objs[0];
        StartCoutDown(starttime);
    }

    /// <summary>
    /// objs[0] and objs[1] are the old and new slot bytes. An old slot below M_RoomSlotNum is
    /// handled as that slot leaving; otherwise the new slot is built. For example, with 6 slots,
    /// old 7 and new 2 raises ROOM_UPDATEROOMUSERINFO for slot 2. UpdateRole reads only objs[0], so
    /// the detail passed along goes unused there.
    /// </summary>
    private void OnUserChange(params object[] objs) {
        byte oldslot = (byte)objs[0];
        byte newslot = (byte)objs[1];
        RoomData roomdata = DataShortcut.M_RoomData;
        if (oldslot < roomdata.M_RoomSlotNum) {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_USER_LEAVE, new object[] { oldslot });
        } else {
            UserDetail detail = roomdata.GetUserDetailBySlot(newslot);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, new object[] { newslot, detail });
        }


    }

    protected override void OnInitView(params object[] objs)
    {

        SetActive(true);
        // objs[0] must be the StateWedding instance. It is stored first because every following
        // step calls kg.
        kg = (StateWedding)objs[0];
        RoomData roomdata = DataShortcut.M_RoomData;
        WeddingData wdata = DataShortcut.M_WeddingData;
        //添加所有关于界面的event

        AddViewEvent();
        

        // Builds a role for each occupied slot by calling UpdateRole directly, with the slot as
        // its first argument.
        List<int> ValidSltls = DataShortcut.M_RoomData.GetVaildSlots();
        for (int i = 0; i < ValidSltls.Count; i++) {
            UpdateRole((byte)ValidSltls[i]);

        }
        // Passes the room number, name, occupancy text, the WEDDING_ADD_ROOMLIMIT text filled with
        // Marry_buy_mcash and Marry_buy_count, and the current song name.
        kg.InitWeddingRoomInfo(roomdata.GetRoomNum().ToString(), roomdata.GetRoomName(),
            GetRoomLimit(),
            string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDING_ADD_ROOMLIMIT],
            Singleton<GlobalManager>.instance.Marry_buy_mcash.ToString(), Singleton<GlobalManager>.instance.Marry_buy_count.ToString()),
            SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetMusicName());
        // iscountdown is still false here, so a master's start button is first enabled;
        // StartCoutDown below disables it again if a countdown is pending. Swapping the two calls
        // would leave it enabled during a countdown.
        RefreshButtonStates();


        UpdateMusicStatus();

        kg.SetTotalBlessing(DataShortcut.M_WeddingData.GetTotalBlessing());
        HideSceneLoad.ShowScene = true;

        // Resumes a countdown already under way, using the remaining seconds kept in WeddingData.
        StartCoutDown(DataShortcut.M_WeddingData.M_CountDownTime);

        DataShortcut.M_WeddingData.InitAllMarryShopData();

        kg.SetMasterIconPos(roomdata.GetMasterSlot());

        // Paired with the removal in Reset. OnChangeBGM tests kg before using it.
        SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().M_MusicChange += OnChangeBGM;

        kg.UseNewScene(wdata.M_WeddingSceneItemCode);
        kg.SetInviteButtonPosition();
        kg.RefreshEffectButton(wdata.GetIsHideEffect());
        kg.RefreshUIButton(wdata.GetIsHideUI());


        RoomMessage.RM_TALK_PATH_REQ();
    }

    private void OnChangeBGM() {
        if (kg) {
            kg.SetCurrentSongName(SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetMusicName());
        }
    }

    /// <summary>
    /// Recomputes the rename, start, invite, shop and slot-invite buttons from the local player's
    /// master and consort status. objs is ignored, so this can be called directly or through
    /// WEDDING_UPDATE_BUTTONS.
    /// </summary>
    protected void RefreshButtonStates(params object[] objs) {
        RoomData roomData = DataShortcut.M_RoomData;
        RefreshRenameButton(roomData.SelfIsRoomMaster());
        RefreshStartButton(roomData.SelfIsRoomMaster(),iscountdown);
        RefreshInviteButton(roomData.SelfIsRoomMaster(), roomData.CheckSelfisConsort());
        RefreshShopButton(roomData.SelfIsRoomMaster(), roomData.CheckSelfisConsort());

        RefreshSlotInviteButton();
    }
    private void RefreshRenameButton( bool isRoomMaster) {
        if (isRoomMaster) {
            kg.ShowRoomReNameButton();
        } else {
            kg.HIdeRoomNameButton();
        }
    }

    /// <summary>
    /// A finished wedding hides the button for everyone. Otherwise the master sees it, enabled only
    /// when no countdown runs; during a countdown its enabled state stays as StartCoutDown left it.
    /// </summary>
    private void RefreshStartButton(bool isRoomMaster, bool isCountDown) {

        if (DataShortcut.M_WeddingData.IsWeddingFininsh()) {
            kg.HideStartButton();
            return; 
        }
        if (isRoomMaster) {
            kg.ShowStartButton();
            if (!isCountDown) {
                kg.SetStartButtonEnabel();
            }
        } else {
            kg.HideStartButton();
        }
    }

    /// <summary>
    /// Invite and shop buttons follow one rule: shown for the master or the consort, hidden for
    /// everyone else.
    /// </summary>
    private void RefreshInviteButton(bool isRoomMaster, bool isConsort) {
        if (isRoomMaster ||isConsort) {
            kg.ShowInviteButton();
        } else {
            kg.HideInviteButton();
        }
    }

    private void RefreshShopButton(bool isRoomMaster, bool isConsort) {
        if (isRoomMaster || isConsort) {
            kg.ShowShopButton();
        } else {
            kg.HideShopButton();
        }
    }


    /// <summary>
    /// For the master, the right invite button shows while slot 2 is empty and the left one while
    /// slot 3 is empty; other players see neither.
    /// </summary>
    private void RefreshSlotInviteButton() {
        RoomData roomdata = DataShortcut.M_RoomData;
        if (roomdata.SelfIsRoomMaster()) {
            kg.RefreshIRghtSlotInviteButton(!roomdata.SlotHasUser(2));
            kg.RefreshLeftSlotInviteButton(!roomdata.SlotHasUser(3));
        } else {
            kg.HideSlotInviteButton();
        }
    }
    /// <summary>
    /// Effects are expired before the countdown is advanced.
    /// </summary>
    protected override void OnUpdate() {
        RefashEffectList();
        if (iscountdown) {
            // Example: a countdown started at Time.time 100 with 30 seconds has 17.6 seconds left
            // at 112.4, shown as 17.
            float currenttime = Time.time - m_fStartTime;
            float leftttime = m_fTerminateTime - currenttime;
            kg.ShowCoutDonw((int)leftttime);

            //时间结束
            if (leftttime < 1.0f) {
                // Below one second the countdown is stopped locally before the time-over request
                // is sent, so the request goes out once.
                ResetCountDown();
                WeddingMessage.MR_TIME_OVER_REQ();
            } else  if ((int)leftttime % 10 == 0) {
                //多次进入
                if (m_TimeFlag == -1 || m_TimeFlag != (int)leftttime) {
                    // (int)leftttime % 10 == 0 holds on every update within a whole second (20.99
                    // down to 20.0 all give 20). Storing that second lets the tip show once per
                    // multiple of ten. Zero never reaches this branch, because under 1.0 is
                    // handled above.
                    m_TimeFlag = (int)leftttime;
                    kg.ShowTipsInfo(string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDING_COUNT_DOWN], (int)leftttime));
                }

            }

        }
    }

    /// <summary>
    /// Toggles the hide-effect flag that WeddingPlayEffect reads to skip spawning effects while
    /// still showing the tip text.
    /// </summary>
    public void OnEffectButtonClicked(params object[] objs) {
        WeddingData weddingData = DataShortcut.M_WeddingData;
        weddingData.ReverseHideEffect();
        kg.RefreshEffectButton(weddingData.GetIsHideEffect());
    }
    /// <summary>
    /// Toggles UI hiding and hands the new flag to kg. When the flag is true, all buttons are
    /// recomputed; when false, only the slot invite buttons are hidden.
    /// </summary>
    public void OnSwitchUIButtonClicked(params object[] objs) {
        WeddingData weddingData = DataShortcut.M_WeddingData;
        weddingData.ReverseHideUI();
        kg.RefreshUIButton(weddingData.GetIsHideUI());
        kg.SetUIShowOrHide(weddingData.GetIsHideUI());

        if (weddingData.GetIsHideUI()) { 
            RefreshButtonStates();
        } else {
            kg.HideSlotInviteButton();
        }
    }


    /// <summary>
    /// objs[0] is the slot byte. The occupancy text is refreshed even for slots at or beyond
    /// M_RoomSlotNum, but only slots below it get a role model. Couple slots have their role info
    /// adjusted for the wedding before the model is created.
    /// </summary>
    private void UpdateRole(params object[] objs) {
        RoomData roomdata = DataShortcut.M_RoomData;
        HideSceneLoad.ShowScene = true;


        byte slt = (byte)objs[0];
        Singleton<LogManager>.instance.DebugLogError("current create role slot = " + slt);
        if (kg != null) {
            kg.RefreshRoomLimit(GetRoomLimit());
            if (slt >= roomdata.M_RoomSlotNum) {
                return;
            }
            RoleInfo role = roomdata.CreateRoleInfoBySlot(slt);
            if (roomdata.IsCouple(slt)) {
                role.MotifyRoleInfoWhenWedding();
            }
            kg.CreateRole(slt, role);
            RefreshSlotInviteButton();
        }
        
    }

    /// <summary>
    /// objs[0] is the leaving slot byte. After the model is removed, the master-dependent buttons
    /// and the master icon are recomputed, so they follow whatever RoomData now reports as master.
    /// </summary>
    public void RemoveRole(params object[] objs) {
        RoomData roomdata = DataShortcut.M_RoomData;
        byte byteslot = (byte)objs[0];

            if (kg != null) {
                kg.RefreshRoomLimit(GetRoomLimit());
                if (byteslot < roomdata.M_RoomSlotNum) {
                    kg.RemoveRole(byteslot);
                    RefreshRenameButton(roomdata.SelfIsRoomMaster());
                    RefreshStartButton(roomdata.SelfIsRoomMaster(),iscountdown);
                    kg.SetMasterIconPos(roomdata.GetMasterSlot());
                    RefreshSlotInviteButton();
                    // If one of the couple leaves during the start countdown, the countdown is
                    // cancelled, the stored countdown time is reset and the start button is
                    // re-enabled.
                    if (iscountdown && roomdata.IsCouple(byteslot)) {
                        kg.ShowTipsInfo(UserMgr.getInstance.languageReader[LanguageKey.WEDDING_COUPLE_LEAVE_ROOM]);
                        ResetCountDown();
                        DataShortcut.M_WeddingData.InitCountDownTime();
                        kg.SetStartButtonEnabel();
                        kg.ResetWeddingUI();
                    }


                    // If one of the couple leaves while the wedding plays, the UI and camera are
                    // reset, the playing status is cleared and an end request is sent.
                    if (DataShortcut.M_WeddingData.M_IsWeddingPlaying && roomdata.IsCouple(byteslot)) {
                        kg.ResetWeddingUI();
                        kg.ResetCamera();
                        RefreshButtonStates();
                        DataShortcut.M_WeddingData.RefreshWeddingStatus(false);
                        WeddingMessage.MR_END_REQ();
                    }
                }
            }
        

    }

    /// <summary>
    /// Only stores the WeddingWishView from objs[0], so that later confirm and close events can
    /// reach it.
    /// </summary>
    public void ShowWishPanel(params object[] objs) {
        m_weddingwishview = (WeddingWishView)objs[0];
    }

    public void CloseWishPanel(params object[] objs) {
        if (m_weddingwishview != null) {
            m_weddingwishview.CloseView();
            m_weddingwishview = null;
        }
    }

    /// <summary>
    /// The argument order matches the array built in OnWeddingWishItemClicked: price text, currency
    /// name, item name, product id, blessing.
    /// </summary>
    public void ShowWishConfimPanel(params object[] objs) {
        string pricecost = (string)objs[0];
        string name = (string)objs[1];
        string itename = (string)objs[2];
        int itemid = (int)objs[3];
        int blessing = (int)objs[4];

        if (m_weddingwishview != null) {
            m_weddingwishview.ShowWishConfirmPanel(pricecost, name, itename, itemid, blessing);
        }
        
    }


    public void ShowWeddingPanel(params object[] objs) {
    }

    /// <summary>
    /// objs are the target slot as an int and the nickname to place there.
    /// </summary>
    public void OnInviteJoinClicked(params object[] objs) {
        int slt = (int)objs[0];
        string nickname = (string)objs[1];

        Singleton<LogManager>.instance.DebugLogError("nickname = " + nickname);
        WeddingMessage.MR_PULLIN_REQ(slt, nickname);
    }


    public void OnInviteLeaveClicked(params object[] objs) {
        int slt = (int)objs[0];
        string nickname = (string)objs[1];
        WeddingMessage.MR_PULLIN_REQ(slt, nickname);
    }

    /// <summary>
    /// Does nothing while kg is unset. The prompt stays for two seconds in a coroutine run by
    /// GameMainControl, then the scene switches to the lobby.
    /// </summary>
    public void OnKickOut(params object[] objs) {
        if (kg != null) {
            SingletonBehaviour<GameMainControl>.instance.StartCoroutine(BanOutRoom());
        }
    }

    private IEnumerator BanOutRoom() {
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_233], -250f);
        yield return new WaitForSeconds(2);
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLobby);
    }

    /// <summary>
    /// Sends the request without checks; the cap and diamond checks are in OnBuyHallLimitClicked.
    /// </summary>
    public void BuyHallLimit(params object[] objs) {
        WeddingMessage.MR_BUY_HALLLIMIT_REQ();
    }

    public void RefashRoomLimit(params object[] objs) {
        if (kg != null) {
            kg.RefreshRoomLimit(GetRoomLimit());
            kg.ShowTipsInfo(UserMgr.getInstance.languageReader[LanguageKey.MARRY_REFASH_ROOM_LIMIT]);
        }
    }
    public void OnStartWeddingClicked(params object[] objs) {
        WeddingMessage.MR_START_MARRY_REQ();
    }

    /// <summary>
    /// Restores the default 30-second window and clears the tip marker. It leaves the start button
    /// alone, so callers re-enable it where needed.
    /// </summary>
    private void ResetCountDown() {
        iscountdown = false;
        m_countdownsecond = 30;
        m_fStartTime = 0.0f;
        m_fTerminateTime = 30.0f;
        m_TimeFlag = -1;
    }

    /// <summary>
    /// starttime is the number of seconds left, measured from the current Time.time, so a resumed
    /// countdown of 12 ends 12 seconds after this call. m_TimeFlag is cleared so the first
    /// ten-second tip can show.
    /// </summary>
    private void StartCoutDown(int starttime) {
        if (starttime > 0) {
            kg.OnBeginCountDown();
            m_TimeFlag = -1;
                m_fStartTime = Time.time;
                m_countdownsecond = starttime;
                m_fTerminateTime = starttime;
                iscountdown = true;
                kg.SetStartButtonDisable();
           
        }
        
    }

    /// <summary>
    /// Cancels any countdown, then picks animation name arrays from MotionConfig by the genders of
    /// the users in slots 0 and 1. Background music is paused while the wedding music plays, and
    /// WeddingEndRefresh resumes it.
    /// </summary>
    public void StartWedding(params object[] objs) {
        ResetCountDown();
        

        RoomData roomdata = DataShortcut.M_RoomData;
        Gender gmer1 = roomdata.GetUserDetailBySlot(0).M_Gender;
        Gender gmer2 = roomdata.GetUserDetailBySlot(1).M_Gender;
        string[] bridemarryanim = null;
        string[] bridegoommarryanim = null;

        MotionConfig.GetWeddingAnimNames(gmer1, gmer2, out bridemarryanim, out bridegoommarryanim);

        if (kg != null) {
            DataShortcut.M_WeddingData.RefreshWeddingStatus(true);
            kg.StartWedding(bridemarryanim, bridegoommarryanim);
            SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().Pause();
            kg.PlayWeddingMusic();
        }
    }

    /// <summary>
    /// Sends a use request for the item id in objs[0], with no price check.
    /// </summary>
    public void BuyWeddingWishItem(params object[] objs) {
        int itemid = (int)objs[0];
        WeddingMessage.MR_USEITEM_REQ(itemid);
    }

    /// <summary>
    /// Compares the price with the player's gold when costType is 0, or with diamonds otherwise; a
    /// shortfall shows a prompt and stops. Then it either buys at once or asks for confirmation.
    /// </summary>
    private void OnWeddingWishItemClicked(params object[] objs) {
        int itemid = (int)objs[0];
        WeddingData weddingdata = DataShortcut.M_WeddingData;
        int tabindex = weddingdata.GetCurrnetSelectTabIndex();
        WeddingData.MarryShopItemInfo itemdata = weddingdata.GetMarryShopItemInfo(tabindex, itemid);
        //1 means diamond, 0 means gold;
        if (itemdata.costType == 0) {
            if (DataShortcut.GetMyDatail().M_GoldCash < itemdata.price) { 
                //show alert message;
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_347], -250f);
                return;
            }

        }else {
            if (DataShortcut.GetMyDatail().M_DiamondCash < itemdata.price) {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_34], -250f);
                return;
            }
        }

        //if have already show the comfim panel, directy buy item.
        if (PlayerPrefs.HasKey("WishConfirm")) {
            // Only the existence of the WishConfirm key is tested, not its value. Once the key
            // exists, the confirm step is skipped and the wish panel is closed after sending the
            // request.
            WeddingMessage.MR_USEITEM_REQ(itemdata.productID);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_CLOSE_WISHPANEL, new object[0]);
        } else {
            // The currency label key comes from costType: 0 gives LANGUUAGE_KEY_12 and 1 gives
            // LANGUUAGE_KEY_13.
            string costname = UserMgr.getInstance.languageReader["LANGUUAGE_KEY_" + (12 + itemdata.costType)];

            // Handled by ShowWishConfimPanel, which forwards the request only while a wish panel
            // is open.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOW_WISHBUYCONFIRM, new object[] { itemdata.price.ToString(), costname,
                itemdata.itemname, itemdata.productID, itemdata.blessing });
        }
    }

    /// <summary>
    /// objs are the item id and the giver's nickname. Blessing is credited and the total refreshed
    /// first, so it counts even when the effect is hidden or the small type is 4 or more.
    /// </summary>
    public void WeddingPlayEffect(params object[] objs) {
        int itemid = (int)objs[0];
        string nickname = (string)objs[1];

        if (kg != null) {
            WeddingData weddingdata = DataShortcut.M_WeddingData;
            WeddingData.MarryShopItemInfo itemdata = weddingdata.GetMarryShopItemInfoByItemID(itemid);
            string str = string.Empty;
            ItemInformationManager.ItemInformation baseitem = Singleton<ItemInformationManager>.instance[itemid];
            DataShortcut.M_RoomData.AddUserBlessing(nickname, itemdata.blessing);
            kg.SetTotalBlessing(weddingdata.GetTotalBlessing());
            if (baseitem.smallType < 4) {
                // The text key is WEDDING_SHOW_WISH_EFFECT plus the small type (type 2 gives
                // WEDDING_SHOW_WISH_EFFECT2), filled with nickname, item name and blessing.
                str = string.Format(UserMgr.getInstance.languageReader["WEDDING_SHOW_WISH_EFFECT" + baseitem.smallType], nickname, itemdata.itemname, itemdata.blessing);
                kg.ShowWishEffectTips(str);
                if (weddingdata.GetIsHideEffect()) {
                    Singleton<LogManager>.instance.DebugLog("zhi piao zi bu bo fang  te xiao");
                    return;
                }
                // Calls OnAddEffect directly, with the shop item's param as the effect name, in
                // the order that OnAddEffect reads.
                OnAddEffect(itemid, itemdata.param, nickname);
            }
            
        }
    }

    public void InviteFirend(params object[] objs) {
        string nickname = (string)objs[0];
        RoomMessage.XG_INVITE_REQ(nickname);
    }

    public void StopWedding(params object[] objs) {
        WeddingMessage.MR_END_REQ();
    }

    /// <summary>
    /// Reverses StartWedding: it clears playing status and marks the wedding finished, which makes
    /// RefreshStartButton hide the start button. It then stops the wedding music and resumes
    /// background music; the master and the consort get couple state 2.
    /// </summary>
    public void WeddingEndRefresh(params object[] objs) {
        if (kg != null) {
            DataShortcut.M_WeddingData.RefreshWeddingStatus(false);
            DataShortcut.M_WeddingData.FinishWedding();
            kg.FinishWedding();
            kg.PauseWeddingMusic();
            SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().Play();
            RoomData roomdata = DataShortcut.M_RoomData;

            RefreshSlotInviteButton();
            if (roomdata.isMaster(roomdata.GetMySlot()) || roomdata.isConsort(roomdata.GetMySlot())) {
                DataShortcut.GetMyDatail().SetCoupleState(2);
            }
        }
    }


    public void UseNewScene(params object[] objs) {
        int itemid = (int)objs[0];

        if (kg != null) {
            kg.UseNewScene(itemid);
        }
    }


    /// <summary>
    /// An InOut value other than 0 or 1 leaves tips empty, and that empty string is still passed to
    /// ShowTipsInfo.
    /// </summary>
    public void ShowPlayerInOutTips(params object[] objs) {
        byte slt = (byte)objs[0];
        byte InOut = (byte)objs[1];//0:join room; 1:leave room

        string tips = string.Empty;

        RoomData roomdata = DataShortcut.M_RoomData;
        string nikname = roomdata.GetNickName(slt);

        if (InOut == 0) {
            tips = string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDING_PLAYER_JOIN_SLOT], nikname);
        } else if (InOut == 1) {
            tips = string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDING_PLAYER_LEAVE_SLOT], nikname);
        }

        if (kg != null) {
            kg.ShowTipsInfo(tips);
        }
        
    }

    /// <summary>
    /// The cap test is equality with Marry_limit_number and runs before the diamond test; the
    /// confirm panel appears only when neither test blocks.
    /// </summary>
    public void OnBuyHallLimitClicked(params object[] objs) {
        UserDetail userdetail = DataShortcut.GetMyDatail();
        RoomData roomdata = DataShortcut.M_RoomData;
        if (roomdata.M_RoomLimit == Singleton<GlobalManager>.instance.Marry_limit_number) {
            kg.ShowTipsInfo(UserMgr.getInstance.languageReader[LanguageKey.WEDIING_ROOM_ALREADY_MAX]);
        } else if (userdetail.M_DiamondCash < Singleton<GlobalManager>.instance.Marry_buy_mcash) {
            kg.ShowTipsInfo(UserMgr.getInstance.languageReader[LanguageKey.MARRY_NOENOUGH_DIAMOND]);
        } else {
            kg.ShowBuyConfirmPanel();
        }
    }

    /// <summary>
    /// Stores the chosen slot index in WeddingData.
    /// </summary>
    public void OnInvitePlayerToSlot(params object[] objs)
    {
        int index = (int)objs[0];
        DataShortcut.M_WeddingData.SetCurrentJoinSlot(index);
    }

    /// <summary>
    /// Loading counts as playing, so a click while a song loads pauses it; in any other state the
    /// click starts playback.
    /// </summary>
    public void OnMusicButtonClicked(params object[] objs) {

        if (SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetPlayingState() != BGMusicState.Playing && SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetPlayingState() != BGMusicState.Loading) {
            SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().Play();
        } else {
            SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().Pause();
        }
        UpdateMusicStatus();
    }

    /// <summary>
    /// Uses the same playing-or-loading test as OnMusicButtonClicked, so the sprite agrees with the
    /// branch a click will take.
    /// </summary>
    private void UpdateMusicStatus() {
        string spritename = (SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetPlayingState() == BGMusicState.Playing || SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetPlayingState() == BGMusicState.Loading) ? "G_Bt_MusicOff" : "G_Bt_MusicOn";
        kg.SetMusicButtonSprite(spritename);
    }

    /// <summary>
    /// Finds the slot by the clicked group's main nickname and marks it selected. Another player's
    /// slot opens the info menu placed at that slot; the local player's slot opens their own panel.
    /// </summary>
    private void OnPlayerModelClicked(params object[] objs) {
        RoomData roomdata = DataShortcut.M_RoomData;
        RoleGroup rolegroup = (RoleGroup)objs[0];
        string nickname = rolegroup.GetMainRoleNickName();
        int slot = roomdata.GetSlotByNickName(nickname);
        roomdata.SetSlotSelected(slot);
        if (!roomdata.IsSelfSlot(slot)) {
            kg.ShowPlayerInfoMenu();
            kg.SetPlayerInfoMenuPos(slot);
        } else {
            UserDetail userdetail = DataShortcut.GetMyDatail();
            kg.ShowSelfPlayerInfoPanel(userdetail.M_NickName);
        }
    }

    /// <summary>
    /// Destroys each playing effect through kg before emptying the list.
    /// </summary>
    private void CleanAllEffect() { 
        for (int i = 0; i < effectList.Count; i++) {
            EffectAssetInfo eai =  effectList[i];
            kg.DestroyEffect(eai, kg.OnEffectFinished);
        }
        effectList.Clear();
    }


    /// <summary>
    /// str holds two integers in thousandths, separated by ';'. Equal bounds return that value, so
    /// "500;500" gives 0.5. Otherwise System.Random.Next picks from min up to but not including
    /// max, so "0;1000" gives 0.0 to 0.999. A missing part or a non-integer throws.
    /// </summary>
    private float GetPosByString(string str) {
        string[] strs = str.Split(';');
        int min = int.Parse(strs[0]);
        int max = int.Parse(strs[1]);
        if (min == max) {
            if (min == 0) {
                return 0;
            }
            return max / 1000.0f;
        }
        System.Random r = new System.Random();
        int value =   r.Next(min,max);
        return value/1000.0f;
    }

    /// <summary>
    /// x and y come from the ranged strings; z is parsed as a plain float, not scaled by 1000.
    /// </summary>
    private Vector3 GetEffectPos(int itemid) { 
        EffectInfo info = Singleton<EffectInfoModel>.instance[itemid];

        float effectx = GetPosByString(info.translationx);
        float effecty = GetPosByString(info.translationy);
        float effectz = float.Parse(info.translationz);
        Singleton<LogManager>.instance.DebugLogError(effectx + "__" + effecty + "___" + effectz);
        Vector3 vet = new Vector3(effectx, effecty, effectz);
        return vet;
    }
        

    /// <summary>
    /// An effect expires once Time.fixedTime minus its key reaches its EffectDuration length;
    /// without that component the duration is 0. For example, key 10 and duration 4 expire at
    /// fixedTime 14. Expired entries are collected first and removed after the loop, so the list is
    /// not changed while it is indexed.
    /// </summary>
    private void RefashEffectList() {
        if (effectList.Count > 0) {
            List<EffectAssetInfo> eilist = new List<EffectAssetInfo>();
            for (int i = 0; i < effectList.Count; i++) {
                EffectAssetInfo eai = effectList[i];
                EffectInfo info = Singleton<EffectInfoModel>.instance[eai.m_ItemID];
                float duration = 0.0f;
                if (eai == null || eai.m_Assets == null) {
                    Singleton<LogManager>.instance.DebugLogError("eainfo.m_Assets is null");
                    return;
                }
                EffectDuration effectduration = eai.m_Assets.GetComponent<EffectDuration>();

                //if the effect contain effectduration script, use it.
                if (effectduration) {
                    duration = effectduration.GetDuration();
                }
                float currenttime = Time.fixedTime - eai.m_Key;
                float timeleft = duration - currenttime;
                if (timeleft <= 0) {
                    eilist.Add(effectList[i]);
                }

            }
            for (int i = 0; i < eilist.Count; i++) {
                EffectAssetInfo eai = eilist[i];
                kg.DespawnWishEffect(eai.m_Assets);
                effectList.Remove(eilist[i]);
            }
        }
    }

    /// <summary>
    /// objs are item id, effect name and giver nickname. If the summed dffcetLv of playing effects
    /// is below EffectMaxValue, the new effect plays regardless of its own level (max 10 with
    /// levels 4 and 5 gives 9, so it plays). Otherwise only the local player's own wish plays,
    /// after all others are cleared, and other players' wishes are dropped.
    /// </summary>
    private void OnAddEffect(params object[] objs) {
        int itemid = (int)objs[0];
        string effectname = (string)objs[1];
        string nickname = (string)objs[2];
        Singleton<LogManager>.instance.DebugLogError("itemid = " + itemid + "effectname = " + effectname);
        int currentlevel = 0;//the effect level sum that now in the wedding room. If the value beyond the limit, players won't see it.
        int maxvalue = Singleton<GlobalManager>.instance.EffectMaxValue;
        if (effectList.Count > 0) {
            for (int i = 0; i < effectList.Count; i++) {
                EffectAssetInfo eai = effectList[i];
                EffectInfo info = Singleton<EffectInfoModel>.instance[eai.m_ItemID];
                currentlevel += info.dffcetLv;
            }
        }

        if (currentlevel < maxvalue) {
            float keytime = Time.fixedTime;
            EffectAssetInfo eai = new EffectAssetInfo();
            effectList.Add(eai);
            // The key uses Time.fixedTime, the same clock RefashEffectList subtracts from.
            eai.m_Key = keytime;
            eai.m_EffectName = effectname;
            eai.m_ItemID = itemid;
            kg.PlayWishEffect(itemid, GetEffectPos(itemid), eai);
            Singleton<LogManager>.instance.DebugLogError(" show all");
        } else {
            if (nickname == DataShortcut.GetMyDatail().M_NickName) {
                CleanAllEffect();
                float keytime = Time.fixedTime;
                EffectAssetInfo eai = new EffectAssetInfo();
                effectList.Add(eai);
                eai.m_Key = keytime;
                eai.m_EffectName = effectname;
                eai.m_ItemID = itemid;
                kg.PlayWishEffect(itemid, GetEffectPos(itemid), eai);
                Singleton<LogManager>.instance.DebugLogError("Just show self");
            }
        }
    }


    private void LoadAllWishAsset() {
        LoadWishAsset(1);
        LoadWishAsset(2);
        LoadWishAsset(3);
    }

    /// <summary>
    /// Gets the item ids for category 8 and this small type. For each item, the folder is set and
    /// its shop param is requested as a prefab, passing kg.OnEffectInitFinished and the item id;
    /// items without shop info are skipped.
    /// </summary>
    private void LoadWishAsset(byte smalltype) { 
        List<int> itemids = Singleton<ItemInformationManager>.instance[(byte)8, smalltype];
        for (int i = 0; i < itemids.Count; i++) {
            Singleton<AssetManager<GameObject>>.instance.folder = "EffectPrefab/Weddingwisheffect";
            int itemid = itemids[i];
            EffectInfo info = Singleton<EffectInfoModel>.instance [itemid];

            WeddingData wdata = DataShortcut.M_WeddingData;
            WeddingData.MarryShopItemInfo itemdata = wdata.GetMarryShopItemInfoByItemID(itemid);
            if (itemdata != null) {
                Singleton<AssetManager<GameObject>>.instance.LoadAsset(kg,itemdata.param, kg.OnEffectInitFinished, itemid);
            }
            
        }

    }

    /// <summary>
    /// Fills ROOM_WATCH_COUNT with the occupied slot count and M_RoomLimit, such as 3 and 8.
    /// </summary>
    private string GetRoomLimit() {
        string str = string.Format(UserMgr.getInstance.languageReader[LanguageKey.ROOM_WATCH_COUNT],
            DataShortcut.M_RoomData.GetValidSlotCount(), DataShortcut.M_RoomData.M_RoomLimit);
        return str;
    }

}
