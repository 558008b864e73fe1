/*
 * Feeds server replies, UI clicks and hub events into the marriage, wedding, baby, wish tree and
 * garden code, then checks the stored data, the raised events and the requests that go out. xUnit
 * builds a new instance for each test, so every test starts with the constructor's Start and ends
 * with Dispose's Offline. Reply tests call Handle, HandleByName or a manager's own reply method
 * with a built Reply, and read results through DataShortcut or the lists Listen returns. Request
 * tests call Online first, wrap an action in Sent, and compare each captured protocol number with
 * its encoded Fields. The rule tests at the end call data-class methods and price formulas
 * directly.
 */
using static TestGame;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Marriage, wedding room, rings, commemoratives, divorce, baby, wish tree and garden: the replies
// the server sends, fed through the handlers the game routes them to.
public class MarryBabyTests : System.IDisposable
{
    /// <summary>
    /// xUnit runs this constructor before each test, so Start gives every test its own fresh game
    /// state.
    /// </summary>
    public MarryBabyTests()
    {
        Start();
    }

    /// <summary>
    /// xUnit calls this after each test; Offline pairs with the constructor's Start, and also
    /// follows tests that went Online.
    /// </summary>
    public void Dispose()
    {
        Offline();
    }

    // ---- jobs ----

    [Fact]
    public void ProposalReplyKeepsReceiverAndOutcome()
    {
        // One entry is expected for each invite reply, whatever its code, so the count of 2 below
        // covers both the failing reply and the succeeding one.
        List<object[]> finished = Listen(GameEvent.MARRIAGE_ON_REQUEST_FINISHED);
        // Code 9 maps to NeedLoveBook in the assertion below, and the reply's name becomes the
        // receiver.
        Handle(ProtocolConst.RESP_MARRY_GETINVITE_ACK, 9, (byte)0, "her");
        Assert.Equal("her", DataShortcut.M_MarryData.GetReceiverNickName());
        Assert.Equal(MarryData.MarryInviteErrorTpye.NeedLoveBook, DataShortcut.M_MarryData.currentReqReturn);
        // The echo of the player's own name keeps the receiver.
        Handle(ProtocolConst.RESP_MARRY_GETINVITE_ACK, 0, (byte)0, "me");
        Assert.Equal("her", DataShortcut.M_MarryData.GetReceiverNickName());
        Assert.Equal(MarryData.MarryInviteErrorTpye.Succeed, DataShortcut.M_MarryData.currentReqReturn);
        // Both replies raised the finished event: 2 replies give 2 entries.
        Assert.Equal(2, finished.Count);
    }

    [Fact]
    public void ReceivedProposalOpensPanelAndOnlyAnotherPlayersCancelShows()
    {
        // Requests with a leading byte of 0 should open the panel, and requests with a leading
        // byte of 1 should raise the cancel event.
        List<object[]> opened = Listen(GameEvent.MARRIAGE_OPENREQPANEL);
        List<object[]> cancelled = Listen(GameEvent.MARRIAGE_CANCEL);
        Handle(ProtocolConst.RESP_MARRY_REQUESTER_GET_ACK, (byte)0, (byte)0, "him");
        Assert.Equal("him", DataShortcut.M_MarryData.GetSenderNickName());
        Assert.Single(opened);
        // A cancel that carries the player's own name is expected to raise nothing.
        Handle(ProtocolConst.RESP_MARRY_REQUESTER_GET_ACK, (byte)1, (byte)0, "me");
        Assert.Empty(cancelled);
        // The same cancel from another player's name raises exactly one cancel event.
        Handle(ProtocolConst.RESP_MARRY_REQUESTER_GET_ACK, (byte)1, (byte)0, "him");
        Assert.Single(cancelled);
    }

    [Fact]
    public void CancelForbiddenReplyAllowsInvitationsAgain()
    {
        // Set first so the reply has something to clear. A result of 0 is expected to turn the
        // flag off.
        DataShortcut.M_MarryData.SetForbidden(true);
        Handle(ProtocolConst.RESP_MARRY_CANCEL_FORBIDDEN_ACK, (byte)0);
        Assert.False(DataShortcut.M_MarryData.GetForbidden());
    }

    [Fact]
    public void CoupleStationRoomCheckStoresStatusBeforeItsEvent()
    {
        bool createdWhenRaised = false;
        // The handler reads the created flag at the moment the event fires. This proves the reply
        // stored its data before it raised the event, not after.
        Hub.AddEventHandler(GameEvent.LOVERS_ON_CHECKROOM_FINISHED, args => createdWhenRaised = DataShortcut.M_WeddingData.M_IsWeddingRoomCreated);
        // Result 0 with the second flag byte set to 1. The asserts expect that to mean the room
        // was created and a free type of 1.
        Handle(ProtocolConst.RESP_MG_CHECK_ROOM_ACK, 0, (byte)0, (byte)1, (byte)0);
        Assert.True(createdWhenRaised);
        Assert.Equal(1, DataShortcut.M_WeddingData.GetFreeType());
    }

    [Fact]
    public void WeddingStartTimeOverAndEndRunTheCeremony()
    {
        List<object[]> countdown = Listen(GameEvent.WEDDING_BEGIN_COUNTDOWN);
        List<object[]> begin = Listen(GameEvent.WEDDING_BEGIN);
        List<object[]> end = Listen(GameEvent.WEDDING_END_REFASHUI);
        // Result 0 with 25 seconds. The seconds are stored and also passed as the first argument
        // of the countdown event.
        Handle(ProtocolConst.RESP_MR_START_MARRY_ACK, 0, 25);
        Assert.Equal(25, DataShortcut.M_WeddingData.M_CountDownTime);
        Assert.Equal(25, (int)Assert.Single(countdown)[0]);
        Handle(ProtocolConst.RESP_MR_TIME_OVER_ACK, 0);
        Assert.Single(begin);
        // Each of the three replies raises only its own event, once.
        Handle(ProtocolConst.RESP_MR_END_ACK, 0);
        Assert.Single(end);
    }

    [Fact]
    public void BoughtHallCapacityRaisesLimitAndTakesDiamonds()
    {
        List<object[]> refreshed = Listen(GameEvent.WEDDING_REFASH_ROOM_LIMIT);
        // The balance is set to 100 before the reply. The reply's 75 must replace it: subtracting
        // 75 would leave 25.
        DataShortcut.GetMyDatail().SetDiamondCash(100);
        // Result, new room limit, then the new diamond balance.
        Handle(ProtocolConst.RESP_MR_BUY_HALLLIMIT_ACK, 0, 20, 75);
        Assert.Equal(20, DataShortcut.M_RoomData.M_RoomLimit);
        Assert.Equal(75, DataShortcut.GetMyDatail().M_DiamondCash);
        Assert.Single(refreshed);
    }

    [Fact]
    public void WishUsedInTheRoomPlaysItsEffectAndPaysFromTheBuyer()
    {
        List<object[]> effects = Listen(GameEvent.WEDDING_PLAYEFFECT);
        // Gold and diamond values in the reply become the player's balances directly.
        Handle(ProtocolConst.RESP_MSG_MR_USEITEM_ACK, 0, 300, 40);
        Assert.Equal(300, DataShortcut.GetMyDatail().M_GoldCash);
        Assert.Equal(40, DataShortcut.GetMyDatail().M_DiamondCash);
        // The notify carries the user's name first and the item second. The effect event reverses
        // that order to item, then name.
        Handle(ProtocolConst.RESP_MSG_MR_USEITEM_NTF, "guest", 810001);
        Assert.Equal(new object[] { 810001, "guest" }, Assert.Single(effects));
    }

    [Fact]
    public void WishTabsListTheMarryShopsWishesWithTheirPrices()
    {
        // Loads the shop tables the wish tabs are built from. InitAllMarryShopData must run after
        // this, or the tabs would stay empty.
        ShopTables();
        WeddingData wedding = DataShortcut.M_WeddingData;
        wedding.InitAllMarryShopData();
        // Tab 1 lists its item codes in table order. Tab 3 is only checked by count.
        Assert.Equal(new List<int> { 810001, 810004 }, wedding.GetDicItemCodeListByType(1));
        Assert.Equal(2, wedding.GetDicItemCodeListCountByType(3));
        WeddingData.MarryShopItemInfo bouquet = wedding.GetMarryShopItemInfo(2, 810002);
        // The product ID the asserts expect is the item code plus 100000000. The baby coat test
        // below uses the same offset.
        Assert.Equal(("Bouquet", 20, 1, 810002 + 100000000), (bouquet.itemname, bouquet.price, bouquet.costType, bouquet.productID));
    }

    [Fact]
    public void PullIntoSlotAnnouncesWhoJoined()
    {
        List<object[]> tips = Listen(GameEvent.WEDDING_PLAYER_IN_OUT_TIPS);
        // Result 0, then two bytes that reach the tips event unchanged and in the same order.
        Handle(ProtocolConst.RESP_MR_PULLIN_ACK, 0, (byte)2, (byte)0);
        Assert.Equal(new object[] { (byte)2, (byte)0 }, Assert.Single(tips));
    }

    [Fact]
    public void SceneBoughtInWeddingShopBecomesTheSceneInUse()
    {
        List<object[]> used = Listen(GameEvent.WEDDING_USE_SCENE);
        // The item in the status change becomes the scene in use, and the use-scene event fires
        // once.
        Handle(ProtocolConst.RESP_MR_ITEM_STATUS_CHANGE_ACK, 700101);
        Assert.Equal(700101, DataShortcut.M_WeddingData.GetCurrentUseSceneItemID());
        Assert.Single(used);
    }

    [Fact]
    public void RingUpgradeStoresLevelAndMoney()
    {
        List<object[]> upgraded = Listen(GameEvent.WERRINGRING_UPDATE_SUCCEED);
        // Result, ring level, diamonds, gold. The level must show in both ringLevel and
        // GetCoupleRingLevel.
        Handle(ProtocolConst.RESP_MG_CHANGERING_ACK, 0, (byte)3, 50, 900);
        UserDetail me = DataShortcut.GetMyDatail();
        Assert.Equal(3, me.ringLevel);
        Assert.Equal(3, me.GetCoupleRingLevel());
        Assert.Equal(50, me.M_DiamondCash);
        Assert.Equal(900, me.M_GoldCash);
        Assert.Single(upgraded);
    }

    [Fact]
    public void CommemorativeRecordsArriveWithTheirPage()
    {
        List<object[]> done = Listen(GameEvent.WEDDINGCOMMEMORATIVE_ON_GETDATA_FINISHED);
        // Result, max page 3, current page 1, a string pair, then a row count of 2 followed by two
        // name and flag pairs. The second row's name is read back by index 1.
        Handle(ProtocolConst.RESP_MR_CHECK_RECORD_ACK, 0, 3, 1, "2015-02-14", "hall", 2, "ann", 0, "bob", 1);
        WeddingCommemorativeData data = DataShortcut.M_WeddingCommemorativeData;
        Assert.Equal(3, data.GetMaxPage());
        Assert.Equal(1, data.GetCurrentPage());
        CommemorativeModel model = data.GetWeddingCommemorativeData();
        Assert.Equal(2, model.count);
        Assert.Equal("bob", model.GetDataValueAt(1).m_MasterName);
        // The event's first argument is the reply's result, 0 here.
        Assert.Equal(0, (int)Assert.Single(done)[0]);
    }

    [Fact]
    public void DivorceDoneMakesThePlayerSingle()
    {
        List<object[]> divorced = Listen(GameEvent.LOVERS_ON_DIVORCE_SUCCEED);
        // State 2 is set first, so the check of 0 below shows the divorce reply reset it.
        DataShortcut.GetMyDatail().SetCoupleState(2);
        Handle(ProtocolConst.RESP_MG_MRGDIV_ACK, 0, (byte)1, (byte)0);
        Assert.Equal(0, DataShortcut.GetMyDatail().GetCoupleState());
        Assert.Single(divorced);
    }

    [Fact]
    public void BabyInfoReplyReachesTheBabyEntryAndHideFlips()
    {
        List<object[]> info = Listen(GameEvent.BABY_MSG_BABYINFO_ACK);
        List<object[]> hidden = Listen(GameEvent.BABY_INFO_HIDE_ACK);
        // This reply goes through the routed handler only. Its fields mark that the player has a
        // baby, and the baby info event fires once.
        Handle(ProtocolConst.RESP_IG_BBIFNO_ACK, (byte)1, 1, "me", (byte)0, 10, "bb", 0, (byte)0, (byte)0);
        Assert.True(DataShortcut.M_UserData.MyHasBaby());
        Assert.Single(info);
        // A 1 in the second byte is expected to hide the baby (M_IsShow false) and raise the hide
        // event.
        Handle(ProtocolConst.RESP_MSG_BB_INFO_HIDE_ACK, (byte)0, (byte)1);
        Assert.False(DataShortcut.M_UserData.GetMyBabyDetail().M_IsShow);
        Assert.Single(hidden);
    }

    [Fact]
    public void BabyInfoInTheBabySceneIsReadOnceAsTheRouteReadsIt()
    {
        // Clears the manager first, so the count of 0 checked below can only come from this test.
        Singleton<BabyManager>.instance.Clear();
        // A StateBaby in the scene puts the game in the baby scene, which gives the reply a second
        // reader.
        new GameObject("StateBaby").AddComponent<StateBaby>();
        // Each frame hands a reply to the routed handlers, then to those named after it.
        Message reply = Reply(ProtocolConst.RESP_IG_BBIFNO_ACK, (byte)1, 1, "me", (byte)1, 200, "bb", 0, (byte)0, (byte)0);
        // The same Message object goes to both dispatches.
        Handle(reply);
        HandleByName(reply);
        // The experience comes from the routed read (200). The manager count of 0 shows the named
        // pass did not add a baby from it.
        Assert.Equal(200, DataShortcut.M_UserData.GetMyBabyDetail().M_nExp);
        Assert.Equal(0, Singleton<BabyManager>.instance.count);
    }

    [Fact]
    public void BabyRenameStoresNameAndMakesTheNextRenamePaid()
    {
        List<object[]> renamed = Listen(GameEvent.BABY_REFRESH_NAME);
        BabyDetail baby = new BabyDetail();
        // A fresh baby with no renames so far, so the first rename below is free.
        baby.Init(1, "me", 0, 0, string.Empty, 0, 0);
        DataShortcut.M_UserData.SetBabyDetail(baby);
        DataShortcut.GetMyDatail().SetDiamondCash(100);
        // Protocol numbers here are the major base plus the sub-code, as in the other manager
        // tests.
        int rename = (int)Major.BABY_BASE + (int)BABY_BASE.BABY_CHANGE_NAME_ACK;
        // The first rename is free.
        Singleton<BabyManager>.instance.MSG_Baby_ChangeName_Ack(Reply(rename, (byte)0, 0, "Bobo"));
        Assert.Equal("Bobo", baby.M_NickName);
        Assert.Equal(100, DataShortcut.GetMyDatail().M_DiamondCash);
        // The free rename must raise the rename count, or the next one would also be free.
        Assert.True(baby.GetChangeNameTimes() > 0);
        // A paid one takes the rename price.
        Singleton<BabyManager>.instance.MSG_Baby_ChangeName_Ack(Reply(rename, (byte)0, 1, "Coco"));
        // The second reply's flag of 1 marks the rename as paid: 100 minus babyChangeNamePrice
        // diamonds are expected.
        Assert.Equal(100 - (int)Singleton<GlobalManager>.instance.babyChangeNamePrice, DataShortcut.GetMyDatail().M_DiamondCash);
        // The rename event carries the new name, one event per reply, in order.
        Assert.Equal(new object[] { "Bobo", "Coco" }, renamed.ConvertAll(a => a[0]).ToArray());
    }

    [Fact]
    public void BabyBagGroupsItemsByTheirTableTab()
    {
        ShopTables();   // the baby hat, 500001, is baby clothes (bigType 5) of tab 0
        BabyPackageMangager bag = Singleton<BabyPackageMangager>.instance;
        // Clears the bag first, so only the item from this reply can be in the selection.
        bag.Clear();
        int itemCode = 500001;
        int pkg = (int)Major.BABY_BASE + (int)BABY_BASE.BB_BABY_PACKAGE_ACK;
        // One item of big type 5 and tab 0, with the equipped byte set. The indexer finds it by
        // item code.
        bag.OnBabyPackageAck(Reply(pkg, 1, (byte)0, (byte)5, (byte)0, itemCode, (short)1, (byte)0, "", "hat", (short)0, (byte)1, 2));
        // Selecting type 5, tab 0 is what fills selectedItems from the bag.
        bag.SetSelectedType(5, 0);
        Assert.Equal(new List<int> { itemCode }, bag.selectedItems);
        Assert.Equal(1, bag[itemCode].equiped);
    }

    [Fact]
    public void ExpeditionStartRunsItsConfiguredTime()
    {
        Singleton<BabyCopyCsvManager>.instance.Clear();
        // Expedition 1 runs for an hour.
        Singleton<BabyCopyCsvManager>.instance.streamReader = Shipped("BabyCopy");
        BabyStageManager stages = Singleton<BabyStageManager>.instance;
        stages.Clear();
        int gk = 1;
        int info = (int)Major.BABY_BASE + (int)BABY_BASE.BB_BABY_GKINFO_ACK;
        // The info for stage 1 sets its button state to 1, the state before an expedition starts.
        stages.OnBabyStageInfoAck(Reply(info, 0, 0, 1, gk, 0, 3, -1, 0, 0));
        Assert.Equal(1, stages[gk].StButtonState);
        // The explore reply has no stage code of its own, so the current stage is set first.
        stages.gk_code = gk;
        stages.OnBabyStageExpAck(Reply((int)Major.BABY_BASE + (int)BABY_BASE.BB_GK_EXPLORE_ACK, 0), 0);
        stages[gk].StButtonState = -1;
        // The left time equals the table's hour, 3600 seconds. The explore count rises to 1.
        Assert.Equal(3600, stages[gk].gk_lefttime);
        Assert.Equal(2, stages[gk].StButtonState);
        Assert.Equal(1, stages.ep_times);
    }

    [Fact]
    public void WishTreeEnterPrayGrowsAndGainLevelsUp()
    {
        BabyTreeManager tree = Singleton<BabyTreeManager>.instance;
        // Both clears run, so no prayer or tree state is left from earlier tests.
        tree.Clear();
        tree.ClearWishTree();
        List<object> levelUps = new List<object>();
        // Collects the first argument of each level-up. After the gain below, the level is 3.
        tree.eventLevelUp = args => levelUps.Add(args[0]);
        int major = (int)Major.BABY_TREE_BASE;
        // The enter reply leaves the tree unprayed and sets gold to 500.
        tree.BABY_TREE_ENTER_ACK(Reply(major + (int)BABY_TREE_BASE.BABY_TREE_ENTER_ACK, 0, (short)2, 5, 0, -1, 0, 3, 500, 60));
        Assert.False(tree.IsPray);
        Assert.Equal(500, DataShortcut.GetMyDatail().M_GoldCash);
        // Praying starts watering. The stored quick-finish price must equal WaterSelfPrice of the
        // reply's 600.
        tree.BABY_TREE_PRAY_ACK(Reply(major + (int)BABY_TREE_BASE.BABY_TREE_PRAY_ACK, 0, 4001, 600, 450));
        Assert.True(tree.IsPray);
        Assert.Equal(BabyTreeManager.State.WATERING, tree.wishTree.waterState);
        Assert.Equal(tree.WaterSelfPrice(600), tree.wishTree.waterSelfPrice);
        // A gain with result 0 returns 0, clears the prayer and reports level 3 once.
        int result = tree.BABY_TREE_GAIN_ACK(Reply(major + (int)BABY_TREE_BASE.BABY_TREE_GAIN_ACK, 0, 30, (short)3, 35));
        Assert.Equal(0, result);
        Assert.False(tree.IsPray);
        Assert.Equal(new object[] { 3 }, levelUps.ToArray());
    }

    [Fact]
    public void GardenPotsFillCountDownAndHarvestEmptiesThePot()
    {
        StateGarden garden = NewGarden();
        int xg = (int)Major.XG_BASE;
        // Two pots. Each contents list has one cell per pot plus a trailing cell: 2 pots give 3
        // entries.
        HandleByName(xg + (int)XG_BASE.XG_GARDEN_INFO_ACK, 0, (ushort)2);
        // A flower in pot 0 leaves 1 of the 2 pots empty.
        HandleByName(xg + (int)XG_BASE.XG_GARDEN_FLOWER_INFO_ACK, 1, (ushort)0, 810001, 1, (byte)0);
        Assert.Equal(new List<int> { 810001, 0, 800000 }, garden.backpackContents.intContents);
        Assert.Equal(1, garden.m_nEmptyNum);
        // A frame lets the garden redraw its timers. Pot 0's time cell is then expected to hold
        // the language entry read below.
        Engine.Frame();
        string ready = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_79];
        Assert.Equal(ready, garden.backpackContentsTime.stringContents[0]);
        // Harvesting pot 0 empties it. Both pots are empty again and no flowers are left.
        HandleByName(xg + (int)XG_BASE.XG_GARDEN_HARVEST_FLOWER_ACK, 0, (ushort)0, 10);
        Assert.Equal(0, garden.backpackContents.intContents[0]);
        Assert.Equal(2, garden.m_nEmptyNum);
        Assert.Equal(0, garden.m_nFlowerNum);
    }

    [Fact]
    public void GardenFlowersOfEveryPageStayInTheirPots()
    {
        StateGarden garden = NewGarden();
        int xg = (int)Major.XG_BASE;
        HandleByName(xg + (int)XG_BASE.XG_GARDEN_INFO_ACK, 0, (ushort)2);
        // The first flower reply ends with byte 1 and the second with byte 0. Both pots must still
        // hold their flowers after the second reply, so no reply clears pots filled by another.
        HandleByName(xg + (int)XG_BASE.XG_GARDEN_FLOWER_INFO_ACK, 1, (ushort)0, 810001, 1, (byte)1);
        HandleByName(xg + (int)XG_BASE.XG_GARDEN_FLOWER_INFO_ACK, 1, (ushort)1, 810002, 1, (byte)0);
        Assert.Equal(new List<int> { 810001, 810002, 800000 }, garden.backpackContents.intContents);
        Assert.Equal(0, garden.m_nEmptyNum);
    }

    [Fact]
    public void GardenSeedPanelShowsTheThirdMaterialOnItsOwnSeed()
    {
        ShopTables();
        StateGarden garden = NewGarden();
        new GameObject("PopupMask").AddComponent<PopupMask>();
        garden.PanelStudy = new GameObject("PanelStudy");
        GameObject study = new GameObject("Study");
        study.AddComponent<UIResourceGrid>();
        garden.backpackContentsStudy = study.AddComponent<GridIntContents>();
        // Child is expected to return a new object carrying the given component type; each
        // material slot gets its own.
        garden.backpackContentsMaterial0 = (GridIntContents)Child(typeof(GridIntContents));
        garden.backpackContentsMaterial1 = (GridIntContents)Child(typeof(GridIntContents));
        garden.backpackContentsMaterial2 = (GridIntContents)Child(typeof(GridIntContents));
        garden.StudyMaterial0 = (GridStringContents)Child(typeof(GridStringContents));
        garden.StudyMaterial1 = (GridStringContents)Child(typeof(GridStringContents));
        garden.StudyMaterial2 = (GridStringContents)Child(typeof(GridStringContents));
        // Opening the panel fills the seed grid and one text per seed in each material list.
        garden.SendMessage("OpenPanelStudy");
        // 800001 takes no gem; 800004 takes one (none in the bag).
        List<int> seeds = garden.backpackContentsStudy.intContents;
        // Each seed needs one third-material text, even when that text is empty.
        Assert.Equal(seeds.Count, garden.StudyMaterial2.stringContents.Count);
        Assert.Equal(string.Empty, garden.StudyMaterial2.stringContents[seeds.IndexOf(800001)]);
        // The text is the material's item name, then the count held over the count needed: 0 in
        // the bag and 1 needed give " 0/1".
        Assert.Equal(Singleton<ItemInformationManager>.instance[ItemHelper.ITEMCODE_GARDEN_MATERIAL_BAOSHI].itemName + " 0/1", garden.StudyMaterial2.stringContents[seeds.IndexOf(800004)]);
    }

    /// <summary>
    /// Builds a garden with only the parts its handlers use, and returns it active.
    /// </summary>
    static StateGarden NewGarden()
    {
        GameObject go = new GameObject("StateGarden");
        // The object stays inactive until all the fields are set, then SetActive(true) lets the
        // component start with them in place.
        go.SetActive(false);
        StateGarden garden = go.AddComponent<StateGarden>();
        garden.PanelWaiting = new GameObject("PanelWaiting");
        GameObject grid = new GameObject("Grid");
        grid.AddComponent<UIResourceGrid>();
        garden.backpackContents = grid.AddComponent<GridIntContents>();
        garden.backpackContentsTime = new GameObject("Times").AddComponent<GridStringContents>();
        go.SetActive(true);
        return garden;
    }

    // ---- what the jobs send (the server stand-in in-process) ----

    static void Single(List<KeyValuePair<int, byte[]>> sent, int protocol, byte[] fields)
    {
        KeyValuePair<int, byte[]> request = Assert.Single(sent);
        Assert.Equal(protocol, request.Key);
        Assert.Equal(fields, request.Value);
    }

    [Fact]
    public void ProposeAndCancelSendTheReceiversName()
    {
        Online();
        const int propose = 57000 + SUBCODE._0_MARRY_ALLOWMARRY_REQ;
        // Proposal requests start with an action byte (0 to propose) and a flag byte, then the
        // name.
        Single(Sent(() => Hub.TriggerEvent(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, "her")), propose, Fields((byte)0, (byte)0, "her"));
        // The proposer's waiting panel cancels with its own name; the request names the receiver.
        Handle(ProtocolConst.RESP_MARRY_GETINVITE_ACK, 0, (byte)0, "her");
        // The cancel uses action 1 and the receiver stored from the reply, not the name the event
        // passed.
        Single(Sent(() => Hub.TriggerEvent(GameEvent.MARRIAGE_CANELREQUEST, "me")), propose, Fields((byte)1, (byte)0, "her"));
    }

    [Fact]
    public void ReceivedProposalIsAcceptedOrRefusedWithTheShield()
    {
        const int propose = 57000 + SUBCODE._0_MARRY_ALLOWMARRY_REQ;
        Online();
        new GameObject("PopupMask").AddComponent<PopupMask>();
        // The tagged Prompt object is needed by the dialogs these tests open.
        new GameObject("Prompt").tag = "Prompt";
        // A proposal opens the request panel of the proposal dialogs (CourtShipDialogTrigger).
        Handle(ProtocolConst.RESP_MARRY_REQUESTER_GET_ACK, (byte)0, (byte)0, "him");
        // The request panel loads over several frames, so the test runs frames until a
        // MarryReqView exists.
        Assert.True(RunUntil(() => Object.FindObjectOfType<MarryReqView>() != null));
        Transform request = Object.FindObjectOfType<MarryReqView>().transform;
        // Accepting sends action 2 to the sender's name.
        Single(Sent(() => request.Find("BtnAllow").SendMessage("OnClick")), propose, Fields((byte)2, (byte)0, "him"));
        // Ticking the checkbox before refusing sets the second byte. The refusal then goes out as
        // action 3 with flag 1.
        request.Find("checkbox").GetComponent<UICheckbox>().isChecked = true;
        Single(Sent(() => request.Find("BtnRefuse").SendMessage("OnClick")), propose, Fields((byte)3, (byte)1, "him"));
    }

    [Fact]
    public void CancelledProposalLoadsTheDialogsAndShowsTheCancelTip()
    {
        Online();
        new GameObject("PopupMask").AddComponent<PopupMask>();
        new GameObject("Prompt").tag = "Prompt";
        // Another player's cancel arrives before any proposal dialog was loaded.
        Handle(ProtocolConst.RESP_MARRY_REQUESTER_GET_ACK, (byte)1, (byte)0, "him");
        // Runs frames until the prompt dialog has at least one object. Then one more frame lets
        // its label be set.
        Assert.True(RunUntil(() => PromptDlg.getInstance.gameObjects.Any()));
        Engine.Frame();
        Assert.Equal(UserMgr.getInstance.languageReader[LanguageKey.MARRY_CANCEL], Assert.Single(PromptDlg.getInstance.gameObjects).GetComponentInChildren<UILabel>().text);
    }

    [Fact]
    public void LoveBookIsBoughtAndTheProposalSentAgain()
    {
        Online();
        DataShortcut.GetMyDatail().SetDiamondCash(100);
        // Code 9 both asks for a love book and keeps "her" as the receiver for the retry.
        Handle(ProtocolConst.RESP_MARRY_GETINVITE_ACK, 9, (byte)0, "her");
        GameObject spend = new GameObject("PanelSpendItem");
        spend.AddComponent<MarrySpendItemView>().lblInfo = spend.AddComponent<UILabel>();
        // Spending sends the buy request with no fields.
        Single(Sent(() => spend.SendMessage("Spend")), 57000 + SUBCODE._2_MARRY_BUYLOVELETTER, Fields());
        // A successful buy reply by itself re-sends the proposal to the stored receiver, with
        // action 0.
        Single(Sent(() => Handle(ProtocolConst.RESP_MARRY_BUYLOVELETTER_ACK, 0)), 57000 + SUBCODE._0_MARRY_ALLOWMARRY_REQ, Fields((byte)0, (byte)0, "her"));
    }

    [Fact]
    public void WeddingInvitationShowsTheInvitationWhichJoinsTheWeddingRoom()
    {
        Online();
        new GameObject("PopupMask").AddComponent<PopupMask>();
        new GameObject("Prompt").tag = "Prompt";
        GameObject panel = new GameObject("InvitePanel");
        // The panel starts inactive. Its becoming active below is what shows the invitation.
        panel.SetActive(false);
        panel.AddComponent<MarryInvitation>().lblInfo = panel.AddComponent<UILabel>();
        TestGame.View<MarryReqDialogView>(("InvitePanel", panel));
        // An invitation: result, inviter, room, room type, password, mode.
        Handle(ProtocolConst.GAME_INVITE_ACK, 0, "ann", (byte)9, (byte)ROOM_TYPE.WEDDING, "pw", (byte)0);
        Assert.True(panel.activeSelf);
        Single(Sent(() => panel.SendMessage("JoinRoom")), (int)Major.RM_BASE + (int)RM_BASE.RM_INTO_REQ, Fields(9, "pw"));
    }

    /// <summary>A view loaded from its prefab file under tests/Game.Tests/Prefabs and put in the scene
    /// (its Start runs on the next frame).</summary>
    static T View<T>(string prefab) where T : Component
    {
        // Combines from the data root up one folder into the test prefabs, then makes the result
        // relative to the data root again, so the load gets a root-relative path that begins with
        // "..".
        string path = Path.GetRelativePath(Application.DataRoot, Path.Combine(Application.DataRoot, "..", "tests", "Game.Tests", "Prefabs", prefab + ".prefab"));
        return ((GameObject)Object.Instantiate(Resources.LoadAssetAtPath<GameObject>(path))).GetComponent<T>();
    }

    /// <summary>The wedding room view open on a four-slot wedding room with this player in slot 0.</summary>
    static StateWedding WeddingRoom()
    {
        RoomData room = DataShortcut.M_RoomData;
        // Sets the room's type to wedding and its limit to 4 before the view opens, so the view
        // starts on a four-slot wedding room.
        room.SetRoomBaseInfo((byte)ROOM_TYPE.WEDDING, 7, "wedding", 0);
        room.SetRoomLimit(4);
        StateWedding view = null;
        // Opened, the room asks for its talk path.
        Assert.Single(Sent(() => { view = View<StateWedding>("StateWedding"); Engine.Frame(); }),
            r => r.Key == (int)Major.RM_BASE + (int)RM_BASE.RM_TALK_PATH_REQ);
        return view;
    }

    [Fact]
    public void WeddingRoomSendsStartWishSlotAndInviteRequests()
    {
        Online();
        WeddingRoom();
        List<KeyValuePair<int, byte[]>> sent = Sent(() =>
        {
            Hub.TriggerEvent(GameEvent.WEDDING_MASTER_START);
            Hub.TriggerEvent(GameEvent.WEDDING_BUYITEM, 4321);
            Hub.TriggerEvent(GameEvent.WEDDING_PULLIN, 2, "guest");
            Hub.TriggerEvent(GameEvent.WEDDING_PULLOUT, 99, "guest");
            Hub.TriggerEvent(GameEvent.WEDDING_SEND_INVTE, "friend");
        });
        // Five events give five requests, in event order. Pull-in and pull-out both use the
        // pull-in request.
        Assert.Equal(new[] { 57000 + (int)MARRY_SYS_BASE.MR_START_MARRY_REQ, 57000 + (int)MARRY_SYS_BASE.MR_USEITEM_REQ,
            57000 + (int)MARRY_SYS_BASE.MR_PULLIN_REQ, 57000 + (int)MARRY_SYS_BASE.MR_PULLIN_REQ, (int)Major.XG_BASE + (int)XG_BASE.XG_INVITE_REQ },
            sent.ConvertAll(r => r.Key).ToArray());
        Assert.Equal(Fields(4321), sent[1].Value);
        Assert.Equal(Fields((byte)2, "guest"), sent[2].Value);
        // The pull-out passes slot 99, which is sent as a byte together with the name.
        Assert.Equal(Fields((byte)99, "guest"), sent[3].Value);
        Assert.Equal(Fields("friend"), sent[4].Value);
    }

    [Fact]
    public void WeddingCountdownShowsTheSecondsLeftAndAsksToEndIt()
    {
        Online();
        StateWedding view = WeddingRoom();
        // Three seconds are passed in. After one frame the node is visible and the label shows 2.
        Hub.TriggerEvent(GameEvent.WEDDING_BEGIN_COUNTDOWN, 3);
        Engine.Frame();
        Assert.True(view.transform.Find("m_CountDownNode").gameObject.activeSelf);
        Assert.Equal("2", view.transform.Find("m_LabelCountDown").GetComponent<UILabel>().text);
        // Under a second left the room asks the server to end the countdown, once (the game's own
        // timed requests may go out in these frames too).
        List<KeyValuePair<int, byte[]>> sent = Sent(() => { for (int i = 0; i < 150; i++) Engine.Frame(); });
        // Over 150 frames the time-over request must go out exactly once. Other requests may be
        // captured alongside it.
        Assert.Single(sent, r => r.Key == 57000 + (int)MARRY_SYS_BASE.MR_TIME_OVER_REQ);
        Assert.Equal("0", view.transform.Find("m_LabelCountDown").GetComponent<UILabel>().text);
    }

    [Fact]
    public void CommemorativesAskForTheFirstPageAndTheNextPastHalfway()
    {
        Online();
        const int record = 57000 + 20;
        WeddingCommemorativeView view = null;
        // Opening the view asks for page 0 right away.
        Single(Sent(() => view = View<WeddingCommemorativeView>("WeddingCommemorativeView")), record, Fields(0));
        Engine.Frame();
        // Page 1 of 2, with four rows. That puts the halfway point at 1*4/2 = 2.
        Handle(ProtocolConst.RESP_MR_CHECK_RECORD_ACK, 0, 2, 1, "2015-02-14", "hall", 4, "a", 0, "b", 1, "c", 0, "d", 1);
        UIDataView rows = view.transform.Find("m_dataview").GetComponent<UIDataView>();
        // Page 1 of 2, 4 a page: rows past 1*4/2 ask for page 2; the last page asks for none.
        Assert.Empty(Sent(() => rows.ItemTouched(0, 2, string.Empty)));
        // A second touch before the reply asks for nothing; a failed reply lets the next touch ask again.
        Single(Sent(() => { rows.ItemTouched(0, 3, string.Empty); rows.ItemTouched(0, 3, string.Empty); }), record, Fields(2));
        // A failing result (1) clears the waiting state, so the next touch below asks again.
        Handle(ProtocolConst.RESP_MR_CHECK_RECORD_ACK, 1);
        Single(Sent(() => rows.ItemTouched(0, 3, string.Empty)), record, Fields(2));
        // Page 2 of 2 is the last page, so touching any row, even 7, asks for nothing more.
        Handle(ProtocolConst.RESP_MR_CHECK_RECORD_ACK, 0, 2, 2, "2015-02-14", "hall", 0);
        Assert.Empty(Sent(() => rows.ItemTouched(0, 7, string.Empty)));
    }

    [Fact]
    public void BabyShopExchangeSendsTheProductAndItsCount()
    {
        Online();
        ShopTables();
        Singleton<BabyShopMangager>.instance.Clear();
        // The products and their material lists come from the shipped BabyShop table.
        Singleton<BabyShopMangager>.instance.streamReader = Shipped("BabyShop");
        // The baby coat's product: made of 3 cloths and a thread, one at a time.
        const int coat = 500002 + 100000000;
        // ItemInfos maps each material's item code to its count.
        Assert.Equal(new Dictionary<int, int> { { 600001, 3 }, { 600002, 1 } }, Singleton<BabyShopMangager>.instance[coat].ItemInfos);
        // The charge request carries the product ID and a count of 1.
        Single(Sent(() => Singleton<BabyShopMangager>.instance.OnClickCharge(coat)),
            (int)Major.BABY_BASE + (int)BABY_BASE.BB_BABY_SHOPBUY_REQ, Fields(coat, 1));
    }

    [Fact]
    public void WeddingFriendListAsksForFriendsAndInvitesTheChosenOne()
    {
        Online();
        WeddingFriendListView view = null;
        // Opening the list asks for friends with a 1.
        Single(Sent(() => view = View<WeddingFriendListView>("WeddingFriendListView")), (int)Major.XG_BASE + (int)XG_BASE.XG_FRIENDLIST_REQ, Fields(1));
        // A friend list reply with one entry named Ann. The list view must use the shared social
        // collection as its rows.
        Handle(ProtocolConst.RESP_XG_FRIENDLIST_ACK, (byte)0, (byte)0, 1, 1,
            11, "Ann", (byte)1, (ushort)20, (byte)1, (byte)0, (byte)0, "", "", "Town", "Leo", (byte)0);
        UIDataView rows = view.transform.Find("dataViewFriendList").GetComponent<UIDataView>();
        Assert.Same(Singleton<SocialDataCollection>.instance, rows.DataCollection);
        List<object[]> invites = Listen(GameEvent.WEDDING_SEND_INVTE);
        UIEventListener confirm = view.transform.Find("m_BtnConfirm").GetComponent<UIEventListener>();
        // Confirm with no friend chosen invites no one.
        confirm.onClick(confirm.gameObject);
        Assert.Empty(invites);
        // Choosing row 0 selects Ann. After that, confirming sends her name through the invite
        // event.
        rows.ItemClicked(0, 0, string.Empty);
        confirm.onClick(confirm.gameObject);
        Assert.Equal(new object[] { "Ann" }, Assert.Single(invites));
    }

    [Fact]
    public void GardenSeedChosenGoesToTheServerAndItsReplyFillsAnEmptyPot()
    {
        Online();
        StateGarden garden = null;
        int xg = (int)Major.XG_BASE;
        // Opened, the garden asks for its pots (and the bag for the props).
        Assert.Single(Sent(() => { garden = NewGarden(); Engine.Frame(); }), r => r.Key == xg + (int)XG_BASE.XG_GARDEN_INFO_REQ);
        // Its answer asks for the flowers (747), which must arrive before the next request is counted.
        Sent(() => HandleByName(xg + (int)XG_BASE.XG_GARDEN_INFO_ACK, 0, (ushort)2));
        // An empty flower reply, which leaves both pots empty.
        HandleByName(xg + (int)XG_BASE.XG_GARDEN_FLOWER_INFO_ACK, 0, (byte)0);
        new GameObject("PopupMask").AddComponent<PopupMask>();
        garden.PanelStudy = new GameObject("PanelStudy");
        GameObject study = new GameObject("Study");
        study.AddComponent<UIResourceGrid>();
        garden.backpackContentsStudy = study.AddComponent<GridIntContents>();
        garden.backpackContentsStudy.intContents = new List<int> { 810001 };
        GameObject cell = new GameObject("Cell");
        // The clicked cell sits under the study grid. The plant request uses this cell to read the
        // seed from the grid's contents.
        cell.transform.parent = study.transform;
        Single(Sent(() => garden.SendMessage("FlowerPlantReq", cell)), xg + (int)XG_BASE.XG_GARDEN_FLOWER_GET_REQ, Fields(810001));
        // Sending the plant request also closes the study panel.
        Assert.False(garden.PanelStudy.activeSelf);
        // The reply puts seed 810001 into pot 1 and leaves pot 0 empty: one flower and one empty
        // pot.
        HandleByName(xg + (int)XG_BASE.XG_GARDEN_FLOWER_GET_ACK, 0, (ushort)1, 810001, 60);
        Assert.Equal(new List<int> { 0, 810001, 800000 }, garden.backpackContents.intContents);
        Assert.Equal(1, garden.m_nFlowerNum);
        Assert.Equal(1, garden.m_nEmptyNum);
    }

    [Fact]
    public void WeddingRankAsksForTheBoardThenEachFollowingPageUntilTheLast()
    {
        Online();
        const int bless = (int)Major.RK_BASE + (int)RK_BASE.RK_MERRY_BLESS_REQ;
        const int ack = (int)Major.RK_BASE + (int)RK_BASE.RK_MERRY_BLESS_ACK;
        // The rank control is reached through GameMainControl's private control list, and exactly
        // one WeddingRankControl must be in it.
        WeddingRankControl rank = ((List<BaseControl>)typeof(GameMainControl).GetField("m_GameControlGroup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .GetValue(SingletonBehaviour<GameMainControl>.instance)).OfType<WeddingRankControl>().Single();
        // Opening the board asks for page 0.
        Single(Sent(() => Hub.TriggerEvent(GameEvent.WEDDINGRANK_VIEW_OPEN, new GameObject("WeddingRank").AddComponent<BaseView>())), bless, Fields(0));
        // Page 0 of 2 with one row, so a next page exists.
        RankMessage.OnRKMerryBlessAck(Reply(ack, 0, 2, 1, "ann", "bob", 99, "2015-02-14"));
        // Asking for the next page sends page 1.
        Single(Sent(() => rank.RequestNextPage()), bless, Fields(1));
        RankMessage.OnRKMerryBlessAck(Reply(ack, 1, 2, 1, "cat", "dan", 50, "2015-02-15"));
        // Page 1 of 2 is the last page, so no further request goes out.
        Assert.Empty(Sent(() => rank.RequestNextPage()));
    }

    [Fact]
    public void WeddingRankShortLastPageNumbersAfterTheFullPageBeforeIt()
    {
        Online();
        const int ack = (int)Major.RK_BASE + (int)RK_BASE.RK_MERRY_BLESS_ACK;
        RankMessage.OnRKMerryBlessAck(Reply(ack, 0, 2, 2, "ann", "bob", 99, "2015-02-14", "cat", "dan", 80, "2015-02-15"));
        RankMessage.OnRKMerryBlessAck(Reply(ack, 1, 2, 1, "eve", "fay", 50, "2015-02-16"));
        // Page 0 holds 2 rows (indices 0 and 1). Eve, on the short last page, must get index 2,
        // not an index based on her page's row count of 1.
        Assert.Equal(2, DataShortcut.M_RankData.M_WeddingRankDataCollection["eve"].m_Index);
    }

    // ---- rules ----

    [Fact]
    public void ProposalCodesPickStateAndTip()
    {
        MarryData data = DataShortcut.M_MarryData;
        // Code 4 shows a tip with the offline text. Code 8 keeps the tip state but uses the
        // blacklist text.
        data.SetCurrentReqReturn(4);
        Assert.Equal(MarryData.MarryInviteErrorTpye.ShowTips, data.currentReqReturn);
        Assert.Equal(LanguageKey.MARRY_OTHER_OFFLINE, data.needshowTipsInfo);
        data.SetCurrentReqReturn(8);
        Assert.Equal(LanguageKey.MARRY_OTHER_BLACKLIST, data.needshowTipsInfo);
        data.SetCurrentReqReturn(10);
        Assert.Equal(MarryData.MarryInviteErrorTpye.Cancel, data.currentReqReturn);
        Assert.Equal(LanguageKey.MARRY_OTHER_CANCELYOURREQ, data.needshowTipsInfo);
        // Code 10 marks a cancel with its own tip, code 11 an allow, and code 13 picks the ladder
        // tip.
        data.SetCurrentReqReturn(11);
        Assert.Equal(MarryData.MarryInviteErrorTpye.Allow, data.currentReqReturn);
        data.SetCurrentReqReturn(13);
        Assert.Equal(LanguageKey.MARRY_PROPOSE_LADDER02, data.needshowTipsInfo);
    }

    [Fact]
    public void WeddingRoomFreeTypeFollowsTheCheckReply()
    {
        // A failing result of 1 gives free type 0 and no created room.
        Handle(ProtocolConst.RESP_MG_CHECK_ROOM_ACK, 1);
        Assert.Equal(0, DataShortcut.M_WeddingData.GetFreeType());
        Assert.False(DataShortcut.M_WeddingData.M_IsWeddingRoomCreated);
        // Result 0 with only the third flag byte set gives free type 2.
        Handle(ProtocolConst.RESP_MG_CHECK_ROOM_ACK, 0, (byte)0, (byte)0, (byte)1);
        Assert.Equal(2, DataShortcut.M_WeddingData.GetFreeType());
        // A failing result of 5 gives free type 1, unlike result 1.
        Handle(ProtocolConst.RESP_MG_CHECK_ROOM_ACK, 5);
        Assert.Equal(1, DataShortcut.M_WeddingData.GetFreeType());
    }

    [Fact]
    public void WeddingStatusAndCountdownResetAndFinish()
    {
        WeddingData data = DataShortcut.M_WeddingData;
        List<object[]> begin = Listen(GameEvent.WEDDING_BEGIN);
        Handle(ProtocolConst.RESP_MR_START_MARRY_ACK, 0, 30);
        // A failed time-over still clears the countdown but starts nothing.
        Handle(ProtocolConst.RESP_MR_TIME_OVER_ACK, 7);
        Assert.Equal(0, data.M_CountDownTime);
        Assert.Empty(begin);
        // A playing wedding is not finished. FinishWedding both stops it and marks it finished.
        data.RefreshWeddingStatus(true);
        Assert.False(data.IsWeddingFininsh());
        data.FinishWedding();
        Assert.False(data.M_IsWeddingPlaying);
        Assert.True(data.IsWeddingFininsh());
        // Flips the hide flag and sets a join slot. After that, Reset must restore the hide flag
        // to false and the slot to -1.
        data.ReverseHideEffect();
        data.SetCurrentJoinSlot(3);
        data.Reset();
        Assert.False(data.GetIsHideEffect());
        Assert.Equal(-1, data.GetCurrentJoinSlot());
    }

    [Fact]
    public void WishTreeQuickFinishPriceIsPerStartedBlockWithAFloor()
    {
        BabyTreeManager tree = Singleton<BabyTreeManager>.instance;
        GlobalManager global = Singleton<GlobalManager>.instance;
        int perBlock = (int)global.babytreeQuickfinishParam1;
        int block = (int)global.babytreeQuickfinishParam2;
        int floor = (int)global.babytreeQuickfinishParam3;
        // The price is perBlock for each started block of time, with floor as the minimum. Exactly
        // 10 blocks cost 10 perBlock, and 10 blocks plus one second cost 11 perBlock.
        Assert.Equal(System.Math.Max(floor, 10 * perBlock), tree.WaterSelfPrice(10 * block));
        Assert.Equal(System.Math.Max(floor, 11 * perBlock), tree.WaterSelfPrice(10 * block + 1));
        // One second starts a block, so the price is the larger of floor and perBlock.
        Assert.Equal(System.Math.Max(floor, perBlock), tree.WaterSelfPrice(1));
    }

    [Fact]
    public void WishTreeRipeOrFailedGainLeavesPrayer()
    {
        BabyTreeManager tree = Singleton<BabyTreeManager>.instance;
        tree.Clear();
        tree.ClearWishTree();
        int major = (int)Major.BABY_TREE_BASE;
        // This enter reply leaves the tree in the harvest state.
        tree.BABY_TREE_ENTER_ACK(Reply(major + (int)BABY_TREE_BASE.BABY_TREE_ENTER_ACK, 0, (short)1, 0, 4001, 0, 0, 3, 0, 0));
        Assert.Equal(BabyTreeManager.State.HAVEST, tree.wishTree.waterState);
        // A gain with result 2 returns that 2. The prayer and the harvest state stay, so the
        // player can try again.
        Assert.Equal(2, tree.BABY_TREE_GAIN_ACK(Reply(major + (int)BABY_TREE_BASE.BABY_TREE_GAIN_ACK, 2)));
        Assert.True(tree.IsPray);
        Assert.Equal(BabyTreeManager.State.HAVEST, tree.wishTree.waterState);
    }
}
