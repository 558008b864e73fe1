/*
 * Runs the couple screen. Opening it hides every panel, asks for both partners' details tagged
 * with this control, and asks the server to check the wedding room. The details reply draws both
 * player models and picks the courting or married panel from the couple state. Each room-check
 * reply refreshes the start and join buttons. After a create or re-wedding click, the next
 * room-check reply also acts: it requests a wedding room, shows a cost tip, uses a commemorative
 * coin from the bag or offers to buy one. A coin purchase is chained through replies: a zero shop
 * flag leads to an item-use request, and a zero use result leads to a wedding room-create request.
 */
using UnityEngine;

/// <summary>
/// 情侣驿站控制类
/// </summary>
public class LoversControl : BaseViewControl<MarryView>
{
    /// <summary>
    /// Set to true only by the create and re-wedding click handlers. It makes the next
    /// OnCheckRoomFinished act on the room state instead of only refreshing buttons. The check sent
    /// from OnInitView runs while it is still false, so opening the screen creates nothing. It is
    /// cleared once that action is taken.
    /// </summary>
    bool isInitStatus;

    public LoversControl()
    {

    }

    // 初始化数据
    protected override void OnInit()
    {
    }

    // 初始化事件
    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.LOVERS_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.LOVERS_VIEW_CLOSE);

        // These two handlers form the buy step of the coin chain: the first sends the shop
        // purchase, and the second reacts to every shop purchase reply received while they are
        // registered.
        AddSingleViewEvent(GameEvent.MARRIAGE_BUY_COMMEMORATIVE_COIN, OnBuyCommemorativeCoin);
        AddSingleViewEvent(GameEvent.SHOP_SHBUYITEM_ACK, OnBuyCommemorativeCoinSucceed);

        AddSingleViewEvent(GameEvent.LOVERS_DIVORCE, OnDivorceClicked);
        AddSingleViewEvent(GameEvent.LOVERS_SHOW_INFO, ShowInfo);
        AddSingleViewEvent(GameEvent.WERRINGRING_UPDATE_SUCCEED, OnUpgradeRingSucceed);
        AddSingleViewEvent(GameEvent.LOVERS_ESCAPE, OnEscape);
        AddSingleViewEvent(GameEvent.LOVERS_ESCAPE_CLICKED, OnEscapeClicked);
        AddSingleViewEvent(GameEvent.LOVERS_CREATE_BUTTON_CLICKED,OnCreateWeddingButtonClicked);
        AddSingleViewEvent(GameEvent.LOVERS_REWEDDING_BUTTON_CLICKED, OnReWeddingButtonClicked);
        // The reply carries the name list and the requester object that were sent in OnInitView,
        // which lets OnUserDetailAck ignore requests made by other code.
        AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, OnUserDetailAck);

        AddSingleViewEvent(GameEvent.LOVERS_BUY_COMMEMORATIVE_COIN,OnBuyCommemorativeCoinClicked);
        AddSingleViewEvent(GameEvent.LOVERS_DIVROCE_IMMEDIACY_CLICKED, OnDivroceImmediacyClicked);
        AddSingleViewEvent(GameEvent.LOVERS_SHOW_UPDATE_RING, OnShowUpdateRingButtonClicked);
        AddSingleViewEvent(GameEvent.CHASEROOM_START, ChaseRoomStart);
        AddSingleViewEvent(GameEvent.WEDDING_ROOM_HAS_CREATED, OnWeddingRoomHasCreated);

        AddSingleViewEvent(GameEvent.LOVERS_USE_COMMEMORATIVE_CION_SUCCEED, OnUseCommemorativeCoinSucceed);

        AddSingleViewEvent(GameEvent.LOVERS_ON_DIVORCE_SUCCEED,OnDivorceSucceed);

        AddSingleViewEvent(GameEvent.LOVERS_ON_CHECKROOM_FINISHED, OnCheckRoomFinished);

        AddSingleViewEvent(GameEvent.WERRINGRING_REFRESH_RINGINFO, OnRefreshRingInfo);

        AddSingleViewEvent(GameEvent.MARRIAGE_REFRESH_COUPLE_VALUE, OnRefreshCoupleValue);
    }

    // 注册View事件
    private void AddViewEvent()
    {

    }

    // 初始化View
    protected override void OnInitView(params object[] objs)
    {
        AddViewEvent();

        // Everything starts hidden until OnUserDetailAck and OnCheckRoomFinished decide which
        // panel and buttons to show.
        kg.HideAllPanel();

        UserDetail myDetail = DataShortcut.GetMyDatail();

        // The order matters: OnUserDetailAck treats index 0 as this player and index 1 as the
        // partner when it builds the two models.
        System.Collections.Generic.List<string> nickNameList = new System.Collections.Generic.List<string>();
        nickNameList.Add(myDetail.M_NickName);
        nickNameList.Add(myDetail.coupleName);

        // 显示后台数据 
        Singleton<ClientSocket>.instance.SendMessage(700, 118, new object[] { 5 });

        // Passing this as the second argument is what the `param != this` check in OnUserDetailAck
        // compares against.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, new object[] { nickNameList, this, true });
        // isInitStatus is still false here, so the reply only sets the start and join buttons.
        LoversMessage.MG_CHECK_ROOM_REQ();
    }

    // 重置
    public override void Reset()
    {
    }

    // 每帧信息刷新
    protected override void OnUpdate()
    {

    }

    private void OnUserDetailAck(params object[] objs)
    {
        System.Collections.Generic.List<string> nickNameList = (System.Collections.Generic.List<string>) objs[0];
        object param = objs[1];

        // Stops on replies meant for another requester, and on lists with fewer than two names,
        // before indexing nickNameList[1].
        if (param != this || nickNameList.Count < 2)
        {
            return;
        }

        if (kg)
        {
            kg.CreatePlayerModel(DataShortcut.M_UserData.GetRoleInfoByNickName(nickNameList[0]), DataShortcut.M_UserData.GetRoleInfoByNickName(nickNameList[1]));

            // 刷新界面
            UserDetail myDetail = DataShortcut.GetMyDatail();
            // State 1 (courting, as OnCheckRoomFinished marks it) shows the courting panel with
            // both names, head times and indices. State 2 (married) draws the couple value bar.
            // Any other state leaves the panels hidden.
            int coupleState = myDetail.GetCoupleState();
            UserDetail coupleDetail = DataShortcut.M_UserData.GetUserDetail(myDetail.coupleName);

            if (coupleState == 1)
            {
                kg.HideMarriedPanel();
                kg.ShowMarryingPanel(myDetail.coupleName, myDetail.M_NickName, myDetail.strHeadTime,
                    coupleDetail.strHeadTime, myDetail.userIndex, coupleDetail.userIndex);
            }
            else if (coupleState == 2)
            {
                SetCoupleValue();
            }
        }

        // This is set whenever the reply is for this control, even when kg is false, once the
        // name-count check has passed.
        HideSceneLoad.ShowScene = true;
    }

    protected void OnBuyCommemorativeCoin(params object[] obj)
    {
        // The product id comes from OnBuyCommemorativeCoinClicked, which triggers this event with
        // the coin's default shop product.
        int productId = (int)obj[0];
        ShopMessage.SHBuyItemReq(productId, 0, 0);
    }

    protected void OnBuyCommemorativeCoinSucceed(params object[] obj)
    {
        // Only a zero flag goes on. It then maps the bought product to its item code and sends a
        // use request for one of that item. Any other flag ends the chain silently.
        int flag = (int)obj[0];
        if (flag == 0)
        {
            int productId = (int)obj[1];
            int itemcode = Singleton<ShopInformationManager>.instance[productId].itemCode;
            BackPackMessage.HODblClickReq(itemcode, 1);
        }
    }

    protected void OnUseCommemorativeCoinSucceed(params object[] obj)
    {
        int result = (int)obj[0];
        if (result == 0)
        {
            UserDetail myDetail = DataShortcut.GetMyDatail();
            // The room name fills the localized pattern with this player's nickname first and the
            // partner's second. The same pattern is built in OnCheckRoomFinished.
            string mainRoomName = string.Format(UserMgr.getInstance.languageReader[
                LanguageKey.WEDDINGROOMNAME], myDetail.M_NickName, myDetail.coupleName);
            RoomMessage.XG_ROOMCREATE_REQ(mainRoomName, string.Empty, ROOM_TYPE.WEDDING);
        }
    }

    protected void OnDivorceClicked(params object[] obj)
    {
        // The event must carry a boxed byte; a boxed int here would make the unboxing cast throw
        // InvalidCastException. The same applies to ringLevel in OnUpgradeRingSucceed.
        byte divorceType = (byte) obj[0];

        LoversMessage.MG_MRGDIV_REQ(divorceType);
    }

    protected void ShowInfo(params object[] obj)
    {
        string tip = (string) obj[0];
        if (kg)
        {
            kg.ShowTipsInfo(tip);
        }
    }

    protected void OnUpgradeRingSucceed(params object[] obj)
    {
        byte ringLevel = (byte) obj[0];
        if (kg)
        {
            kg.UpdateRing(ringLevel);
        }
    }

    protected void OnEscapeClicked(params object[] obj)
    {
        LoversMessage.MG_ESCAPE_REQ();
    }

    protected void OnEscape(params object[] obj)
    {
        // The result is the int that LoversMessage.MG_ESCAPE_ACK forwards. Result 0 clears the
        // couple state, shows a tip and leaves the screen. Results 1 and 2 only show their own
        // tips, and any other value does nothing.
        int result = (int) obj[0];
        if (result == 0)
        {
            DataShortcut.GetMyDatail().SetCoupleState(0);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.LOVERS_SHOW_INFO,
                new object[] { UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_MG_ESCAPE_ACK_TIP] });
            // The coroutine runs on GameMainControl rather than on this control, so it is not tied
            // to this control's own lifetime.
            SingletonBehaviour<GameMainControl>.instance.StartCoroutine(GoToCommunity());
        }
        else if (result == 1)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.LOVERS_SHOW_INFO,
                new object[] { UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_460] });
        }
        else if (result == 2)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.LOVERS_SHOW_INFO,
                new object[] { UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_461] });
        }
    }

    private System.Collections.IEnumerator GoToCommunity()
    {
        // The two-second wait leaves the escape tip on screen before the scene changes.
        yield return new WaitForSeconds(2);
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateCommunityHall);
    }

    protected void OnCreateWeddingButtonClicked(object[] objs)
    {
        // Both buttons behave the same way: they arm isInitStatus and re-check the room, and
        // OnCheckRoomFinished decides what to do from the couple state.
        isInitStatus = true;
        LoversMessage.MG_CHECK_ROOM_REQ();
    }

    protected void OnReWeddingButtonClicked(object[] objs)
    {
        isInitStatus = true;
        LoversMessage.MG_CHECK_ROOM_REQ();
    }

    private void OnBuyCommemorativeCoinClicked(object[] objs)
    {
        // The check is strictly less-than. For example, with a price of 99, a balance of 98 gets
        // the not-enough tip, while a balance of exactly 99 goes on to buy.
        if (DataShortcut.GetMyDatail().M_DiamondCash < Singleton<GlobalManager>.instance.CommemorativeCoin)
        {
            kg.HideBuyCommemorativeCoinPanel();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.LOVERS_SHOW_INFO,
                new object[] { UserMgr.getInstance.languageReader[LanguageKey.MARRY_NOENOUGH_DIAMOND] });
        }
        else
        {
            int itemCode = Singleton<GlobalManager>.instance.CommemorativeCoinItemCode;
            ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
            // The id is sent back into this control through MARRIAGE_BUY_COMMEMORATIVE_COIN, where
            // OnBuyCommemorativeCoin sends the shop request.
            int defaultProductId = itemInfo.GetDefaultProductId(ShopType.Normal);

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.MARRIAGE_BUY_COMMEMORATIVE_COIN, new object[] { defaultProductId });
            kg.HideBuyCommemorativeCoinPanel();
        }
    }

    private void OnDivroceImmediacyClicked(object[] objs)
    {
        string tip = string.Empty;
        // The FreeMarry and NotFree states get the tip that includes divorce_cost as its argument.
        // Every other free state gets the second tip, which has no argument.
        if (DataShortcut.GetMyDatail().GetUserCoupleFreeState() == UserCoupleFreeState.FreeMarry ||
            DataShortcut.GetMyDatail().GetUserCoupleFreeState() == UserCoupleFreeState.NotFree)
        {
            tip = string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_DIV_MARRY_TIP],
                Singleton<GlobalManager>.instance.divorce_cost);
        }
        else
        {
            tip = string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_DIV_MARRY_TIP_1]);
        }

        kg.ShowDivroceImmediacyInfo(tip);
    }

    private void OnShowUpdateRingButtonClicked(object[] objs)
    {
        // Only a level above the maximum is refused with a tip. A level equal to GetMaxLevel still
        // opens the upgrade panel.
        if (DataShortcut.GetMyDatail().ringLevel > Singleton<RingModel>.instance.GetMaxLevel())
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.LOVERS_SHOW_INFO,
                new object[] { UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_CHANGERING_REQ_TIP] });

            return;
        }
        kg.ShowUpdateRingInfo();
    }

    private void ChaseRoomStart(params object[] objs)
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLobby);
    }

    private void OnWeddingRoomHasCreated(params object[] objs)
    {
        // The payload order is type, number, mode, but UpdateChaseRoomAck takes number first, then
        // type, then mode.
        int roomType = (int)objs[0];
        int roomNo = (int)objs[1];
        int roomMode = (int)objs[2];

        ChaseRoomData instance = DataShortcut.M_ChaseRoomData;
        instance.UpdateChaseRoomAck(roomNo, roomType, roomMode, false);
        // 关闭追女王界面
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHASEROOM_MSG_XG_USER_CHASE_CHAR_ROOM_ACK, (byte)0);
    }

    private void OnDivorceSucceed(params object[] objs)
    {
        // The scene switch happens only while kg is not null. LoversMessage triggers this event
        // after the couple state has been cleared.
        if (kg != null)
        {
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateCommunityHall);
        }
    }

    private void OnCheckRoomFinished(params object[] objs)
    {
        UserDetail userdetail = DataShortcut.GetMyDatail();
        int coupleState = userdetail.GetCoupleState();

        // For state 1, the buttons show join when a wedding room exists and start when it does
        // not. With isInitStatus set and no room, free type 0 shows its tip, type 1 shows the cost
        // tip with wedding_cost, and any other type requests the room at once. If a room already
        // exists, a create request is sent.
        if (coupleState == 1) //恋爱状态
        {
            if (DataShortcut.M_WeddingData.M_IsWeddingRoomCreated)
            {
                RefreshMarryingJoinButton();
            }
            else
            {
                RefreshMarryingStartButton();
            }

            if (isInitStatus)
            {
                if (!DataShortcut.M_WeddingData.M_IsWeddingRoomCreated)
                {
                    string tip = string.Empty;
                    if (DataShortcut.M_WeddingData.GetFreeType() == 0)
                    {
                        tip = UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_PARASE_MARRY_ROOM_TIP_1];
                    }
                    else if (DataShortcut.M_WeddingData.GetFreeType() == 1)
                    {
                        tip = string.Format(UserMgr.getInstance.languageReader[
                            LanguageKey.STATE_MARRY_PARASE_MARRY_ROOM_TIP],
                            Singleton<GlobalManager>.instance.wedding_cost);
                    }
                    else
                    {
                        string mainRoomName = string.Format(UserMgr.getInstance.languageReader[
                            LanguageKey.WEDDINGROOMNAME], userdetail.M_NickName, userdetail.coupleName);
                        RoomMessage.XG_ROOMCREATE_REQ(mainRoomName, string.Empty, ROOM_TYPE.WEDDING);

                        // This branch returns early, so the flag is cleared here instead of at the
                        // shared reset below.
                        isInitStatus = false;
                        return;
                    }

                    if (kg)
                    {
                        kg.ShowCreateTips(tip);
                    }
                }
                else
                {
                    string mainRoomName = string.Format(UserMgr.getInstance.languageReader[
                        LanguageKey.WEDDINGROOMNAME], userdetail.M_NickName, userdetail.coupleName);
                    RoomMessage.XG_ROOMCREATE_REQ(mainRoomName, string.Empty, ROOM_TYPE.WEDDING);
                }

                isInitStatus = false;
            }
        }
        else if (coupleState == 2) //已经结婚
        {
            // For state 2, the same join/start choice is made with the re-wedding buttons. With
            // isInitStatus set, a room-create request goes out when the room exists or creation is
            // free. Otherwise a coin from the bag is used, or the buy panel opens when the bag has
            // none.
            if (DataShortcut.M_WeddingData.M_IsWeddingRoomCreated)
            {
                RefreshMarriedJointButton();
            }
            else
            {
                RefreshMarriedStartButton();
            }

            if (isInitStatus)
            {
                if (DataShortcut.M_WeddingData.M_IsWeddingRoomCreated || DataShortcut.M_WeddingData.M_IsFreeCreate)
                {
                    string mainRoomName = string.Format(UserMgr.getInstance.languageReader[
                            LanguageKey.WEDDINGROOMNAME], userdetail.M_NickName, userdetail.coupleName);
                    RoomMessage.XG_ROOMCREATE_REQ(mainRoomName, string.Empty, ROOM_TYPE.WEDDING);
                }
                else
                {
                    int commemorativeCionItemcode = Singleton<GlobalManager>.instance.CommemorativeCoinItemCode;
                    BagInformation productInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(commemorativeCionItemcode);
                    // A non-null bag entry for the coin's item code counts as owning a coin. Using
                    // one starts the same item-use step that a fresh purchase reaches.
                    if (productInfo != null)
                    {
                        BackPackMessage.HODblClickReq(commemorativeCionItemcode, 1);
                    }
                    else
                    {
                        if (kg)
                        {
                            kg.ShowBuyCommemorativeCoinPanel();
                        }
                    }
                }

                // For couple states other than 1 and 2, neither branch runs, so isInitStatus stays
                // set until a later check.
                isInitStatus = false;
            }
        }
    }

    /// <summary>
    /// Each pair of helpers turns one button on and its partner off, so start and join are never
    /// both shown for the same panel.
    /// </summary>
    private void RefreshMarryingStartButton()
    {
        kg.RefreshStartButton(true);
        kg.RefreshJointButton(false);
    }

    private void RefreshMarryingJoinButton()
    {
        kg.RefreshStartButton(false);
        kg.RefreshJointButton(true);
    }

    private void RefreshMarriedStartButton()
    {
        kg.RefreshReStartButton(true);
        kg.RefreshReJointButton(false);
    }

    private void RefreshMarriedJointButton()
    {
        kg.RefreshReStartButton(false);
        kg.RefreshReJointButton(true);
    }

    private void OnRefreshRingInfo(params object[] objs)
    {
        kg.RefreshRingInfo();
    }

    private void OnRefreshCoupleValue(params object[] objs)
    {
        if (DataShortcut.GetMyDatail().GetCoupleState() == 2)
        {
            SetCoupleValue();
        }
    }

    /// <summary>
    /// Hides the courting panel and fills the married panel. A next-level value of 0 gives a full
    /// bar and a fixed tip. Otherwise the bar is current/next; for example, 30 and 120 give 0.25
    /// and the text "30/120".
    /// </summary>
    private void SetCoupleValue()
    {
        kg.HideMarryingPanel();
        float fillAmount = 0;
        string tipInfo = string.Empty;

        if (DataShortcut.GetMyDatail().GetNextLvCoupleValue() == 0)
        {
            fillAmount = 1;
            tipInfo = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP3];
        }
        else
        {
            // Multiplying by 1.0f forces float division; with integer division, 30/120 would give
            // 0 and the bar would stay empty.
            fillAmount = (DataShortcut.GetMyDatail().GetCurrentCoupleExp()) / (DataShortcut.GetMyDatail().GetNextLvCoupleExp() * 1.0f);
            tipInfo = DataShortcut.GetMyDatail().GetCurrentCoupleExp().ToString() + "/" + DataShortcut.GetMyDatail().GetNextLvCoupleExp().ToString();
        }
        // The ring level is padded to two digits, so 3 becomes "03" and 12 stays "12".
        string fileName = DataShortcut.GetMyDatail().ringLevel.ToString().PadLeft(2, '0');

        kg.ShowMarriedPanel(fileName, DataShortcut.GetMyDatail().ringLevel, fillAmount, tipInfo);
    }
}
