/*
 * Tests of the shop, cart, bag, pay and VIP code, driven through TestGame's static helpers. Each
 * test builds the state it needs: owned items through Own, cart lines, and panels through Controls
 * and View. It then either feeds a server reply through Handle and Reply, or captures outgoing
 * requests with Sent. Finally it checks data fields, the events recorded by Listen, or the request
 * bytes compared with Fields. Tests that change ShoppingCartManager, SocialDataCollection or
 * ModelLocator.ShopType clear or reset those values themselves.
 */
using static TestGame;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

// The shop, cart, bag and pay area: replies routed by GameMessageControl, the cart's rules, the
// bag's filters and the unpaid billing stand-in.
public class ShopBagTests : IDisposable
{
    // Shipped items (data/Data/Item): a male coat (quality 3), shoes and hair (quality 5), a chest,
    // a shape-change card and the stones.
    const int Coat = 100201, Shoes = 100401, Hat = 100001, Chest = 210100, Card = 700001;
    /// <summary>
    /// Small and Big are the two stone items that the bag counts with GetSmallDeductionCount and
    /// GetBigDeductionCount. In requests and replies their stone type is 7 and 8.
    /// </summary>
    const int Small = 900006, Big = 900007;
    // productID = itemCode + variant * V. Shipped: the coat 500 diamonds for 7 days (small stones
    // for up to 100), shoes 3000 (big stones for up to 2500), the hat 800 gold; variant 2 is
    // permanent at three times that.
    const int V = 100000000;

    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every test. The game is
    /// started first, and ShopTables is called before any item, product or price lookup.
    /// </summary>
    public ShopBagTests()
    {
        Start(null);
        ShopTables();
    }

    static void Own(int code, int times, int quality = 1, string date = "")
    {
        // Adds code to the bag with the small type read from the item table. times is the count or
        // uses (the wardrobe test passes -1), quality is what the bag's quality sort reads, and
        // date stays empty unless given.
        DataShortcut.M_BagData.AddItem(code, Singleton<ItemInformationManager>.instance[code].smallType, times, 0, date, "", 0, 0, quality);
    }

    /// <summary>
    /// xUnit calls this after each test, so a session opened with Online never carries into the
    /// next test.
    /// </summary>
    public void Dispose()
    {
        Offline();
    }

    // The game's panels listening, with the nodes the popups hang under.
    static void Controls()
    {
        // These nodes are created before InitGameControl so panels opened later can find them; the
        // rename test, for one, looks its view up under the Prompt node.
        new GameObject("PopupMask").AddComponent<PopupMask>();
        new GameObject("Prompt").tag = "Prompt";
        new GameObject("PopupNode").tag = "PopupNode";
        SingletonBehaviour<GameMainControl>.instance.InitGameControl();
    }

    // A view as its prefab makes it (tests/Game.Tests/Prefabs); its Awake raises its open event.
    static T View<T>(string prefab) where T : Component
    {
        // The path leads out of Assets into the test tree. Instantiate runs the view's Awake
        // before GetComponent returns, so the open event has already been raised when the caller
        // gets the component.
        GameObject template = Resources.LoadAssetAtPath<GameObject>("Assets/../tests/Game.Tests/Prefabs/" + prefab + ".prefab");
        return ((GameObject)UnityEngine.Object.Instantiate(template)).GetComponent<T>();
    }

    // The view that its control loaded from its prefab under data/ and opened.
    static T Opened<T>() where T : Component
    {
        // Steps frames with RunUntil until some control has instantiated the view, and fails the
        // test if it never appears.
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null));
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Shortcut to the new cart and shop data used by most tests below.
    /// </summary>
    static ShopData Shop { get { return DataShortcut.M_ShopData; } }

    [Fact]
    public void BuyReplySetsMoneyTakesStonesAndDropsTheBoughtLine()
    {
        Own(Small, 20);
        Shop.AddToCart(Coat + V);
        Shop.AddToCart(Hat + V);
        // Listen stores one argument array per raising, in order, so acks[0] belongs to the
        // refusal and acks[1] to the accepted buy.
        List<object[]> acks = Listen(GameEvent.SHOP_SHBUYITEM_ACK);

        ShopMessage.SHBuyItemReq(Coat + V, 7, 10);
        Handle(Reply(ProtocolConst.RESP_SH_BUY_ITEM_ACK, 3));   // refused: nothing changes
        Assert.Equal(2, Shop.GetCartItemCount());
        Assert.Equal(20, DataShortcut.M_BagData.GetSmallDeductionCount());

        ShopMessage.SHBuyItemReq(Coat + V, 7, 10);
        // Reply fields are result 0, the product, diamonds 1400, gold 300, stone type 7 and 10
        // stones. The balances end at the reply's values, 20 - 10 = 10 small stones remain, and
        // only the coat line leaves the cart.
        Handle(Reply(ProtocolConst.RESP_SH_BUY_ITEM_ACK, 0, Coat + V, 1400, 300, (byte)7, 10));
        Assert.Equal(1400, DataShortcut.GetMyDatail().M_DiamondCash);
        Assert.Equal(300, DataShortcut.GetMyDatail().M_GoldCash);
        Assert.Equal(10, DataShortcut.M_BagData.GetSmallDeductionCount());
        Assert.Equal(new List<int> { Hat + V }, Shop.GetCartProductIDList());
        // A refusal carries only its result; a success also carries the bought product.
        Assert.Equal(new object[] { 3 }, acks[0]);
        Assert.Equal(new object[] { 0, Coat + V }, acks[1]);
    }

    [Fact]
    public void BatchBuyReplyTakesEachLinesStonesAndDropsOnlyTheSentLines()
    {
        Own(Small, 20);
        Own(Big, 3);
        Shop.AddToCart(Coat + V);
        Shop.AddToCart(Shoes + V);
        Shop.AddToCart(Hat + V);
        List<object[]> acks = Listen(GameEvent.SHOP_SHBATCHBUY_ACK);

        ShopMessage.SHBatchBuyReq(new List<int> { Coat + V, Shoes + V }, 10, 2);
        // The reply gives result 0, diamonds 900, gold 50 and 2 stone lines. Line (7, 10) takes
        // small stones 20 → 10 and line (8, 2) takes big stones 3 → 1.
        Handle(Reply(ProtocolConst.RESP_SH_BATCHBUY_ACK, 0, 900, 50, 2, (byte)7, 10, (byte)8, 2));

        Assert.Equal(900, DataShortcut.GetMyDatail().M_DiamondCash);
        Assert.Equal(10, DataShortcut.M_BagData.GetSmallDeductionCount());
        Assert.Equal(1, DataShortcut.M_BagData.GetBigDeductionCount());
        // The hat was not in the request, so it stays in the cart.
        Assert.Equal(new List<int> { Hat + V }, Shop.GetCartProductIDList());
        Assert.Equal(new object[] { 0 }, acks[0]);
    }

    [Fact]
    public void CartFriendListFillsWhileTheShopsAvatarIdles()
    {
        // The preview avatar idles as PlayerController.PlayMotionByParts starts it, one motion after another.
        GameObject avatar = new GameObject("avatar");
        avatar.AddComponent<Animation>();
        avatar.AddComponent<FixedMotionControl>().Init(MotionConfig.GetIdleAnimNames(Gender.Female, false), null, null, "Motion/", true);
        // Cleared first so "ann" is the only entry and becomes FriendCell:0. It is cleared again
        // at the end because the collection is a singleton shared by later tests.
        Singleton<SocialDataCollection>.instance.Clear();
        Singleton<SocialDataCollection>.instance.Add("ann", new SocialInformation { nickName = "ann" });
        Transform rows = View<ShopFriendListView>("ShopFriendList").transform.Find("dataViewFriendList");
        // The cell must appear while the avatar's motion control runs in the same frames that
        // RunUntil steps.
        Assert.True(RunUntil(() => rows.Find("FriendCell:0") != null));
        Singleton<SocialDataCollection>.instance.Clear();
    }

    [Fact]
    public void AnAvatarDressedAgainCallsItsFinishOncePerCombine()
    {
        // As PlayerController dresses its avatar again on each try-on, with the same callback.
        AvatarCombine avatar = new GameObject("avatar").AddComponent<AvatarCombine>();
        // The combine is given the avatar's own transform as its bone root.
        avatar.BoneRoot = avatar.transform;
        int finished = 0;
        AvatarCombine.CombineFinish count = () => finished++;
        // The call gets 23 zeroed part slots and no names. The same callback instance is passed to
        // both Create calls.
        avatar.Create(new int[23], new string[0], 0, 0, count);
        Assert.True(RunUntil(() => finished == 1));
        avatar.Create(new int[23], new string[0], 0, 0, count);
        // After the second Create the count must reach 2 and still be 2 one frame later, so the
        // second combine does not fire the callback twice.
        Assert.True(RunUntil(() => finished >= 2));
        Engine.Frame();
        Assert.Equal(2, finished);
    }

    [Fact]
    public void GiftAndFriendPaysEmptyTheCartOnlyWhenAccepted()
    {
        Shop.AddToCart(Coat + V);
        List<object[]> sent = Listen(GameEvent.SHOP_SHSENDITEM_ACK);
        List<object[]> bills = Listen(GameEvent.SHOP_SHBILL_ACK);

        ShopMessage.SHBillReq("friend", new List<int> { Coat + V });
        // A refused bill (result 2) keeps the coat in the cart.
        Handle(Reply(ProtocolConst.RESP_SH_BILL_ACK, 2));
        Assert.Equal(1, Shop.GetCartItemCount());

        ShopMessage.SHSendItemReq("friend", new List<int> { Coat + V });
        // An accepted send (result 0, diamonds 700) empties the cart and sets the diamond balance.
        Handle(Reply(ProtocolConst.RESP_SH_SEND_ITEM_ACK, 0, 700));
        Assert.Equal(0, Shop.GetCartItemCount());
        Assert.Equal(700, DataShortcut.GetMyDatail().M_DiamondCash);
        // Each reply's event carries only its result.
        Assert.Equal(new object[] { 2 }, bills[0]);
        Assert.Equal(new object[] { 0 }, sent[0]);
    }

    [Fact]
    public void CartTotalsCountSelectedLinesByCurrencyAndStoneKind()
    {
        Shop.AddToCart(Coat + V);
        Shop.AddToCart(Shoes + V);
        Shop.AddToCart(Hat + V);
        // Adding the coat again leaves three lines, not four.
        Shop.AddToCart(Coat + V);   // the same item again is ignored
        int gold = 0, diamond = 0, ten = 0, hundred = 0;
        // The ref arguments are assigned, not added to: the second call below is passed 800 and
        // 3500 and returns 800 and 500.
        Shop.GetCartTotalCost(ref gold, ref diamond);
        Shop.GetCartTotalDeduction(ref ten, ref hundred);
        Assert.Equal(3, Shop.GetCartItemCount());
        // Gold comes only from the hat (800); diamonds are 500 for the coat plus 3000 for the
        // shoes, 3500.
        Assert.Equal(new[] { 800, 3500 }, new[] { gold, diamond });
        // ten counts the coat's 10 small stones (100 / 10); hundred counts the shoes' 2 big
        // stones.
        Assert.Equal(new[] { 10, 2 }, new[] { ten, hundred });

        // Lines keep their insertion order, so index 1 is the shoes; the unselected line drops out
        // of both totals.
        Shop.GetCartValueAt(1).isSelected = false;   // shoes
        Shop.GetCartTotalCost(ref gold, ref diamond);
        Shop.GetCartTotalDeduction(ref ten, ref hundred);
        Assert.Equal(new[] { 800, 500, 10, 0 }, new[] { gold, diamond, ten, hundred });

        // The VIP shop shares the normal cart; another shop has its own.
        Shop.SetShopType(ShopType.Vip);
        Assert.Equal(3, Shop.GetCartItemCount());
        Shop.SetShopType(ShopType.Disney);
        Assert.Equal(0, Shop.GetCartItemCount());
    }

    [Fact]
    public void WardrobeReplyFillsTheBagAndTabsListTheirTypeByQuality()
    {
        // The wardrobe reply raises its done event once, after the whole list is read.
        List<object[]> done = Listen(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK);
        // count, finished flag, then per item: store, code, count, equip, due, exp, times, bind, time count
        Handle(Reply(ProtocolConst.RESP_MSG_HO_WARDROBE_ACK, 3, (byte)0,
            (byte)0, Coat, (short)-1, (byte)1, "", "", (short)0, (byte)0, 3,
            (byte)0, Hat, (short)-1, (byte)0, "", "", (short)0, (byte)0, 5,
            (byte)1, Small, (short)12, (byte)0, "", "", (short)0, (byte)0, 1));

        BagData bag = DataShortcut.M_BagData;
        Assert.Single(done);
        // The stone's count of 12 arrives as the item's short count field.
        Assert.Equal(12, bag.GetSmallDeductionCount());
        // The coat's equip byte is 1, so it reads as equipped.
        Assert.True(bag.GetBagInfoByItemcode(Coat).GetEquipedState());
        // Each tab lists only its display type: the coat tab lists the coat and the prop tab lists
        // the stone.
        Assert.Equal(new List<int> { Coat }, bag.GetCurFilterListByDisplayType(DisplayType.Coat, true));
        Assert.Equal(new List<int> { Small }, bag.GetCurFilterListByDisplayType(DisplayType.Prop, true));
        Own(Coat + 1, -1, 1);   // the jacket
        // The flag flips the quality order. With true, the quality-1 jacket comes before the
        // quality-3 coat; with false it comes after.
        Assert.Equal(new List<int> { Coat + 1, Coat }, bag.GetCurFilterListByDisplayType(DisplayType.Coat, true));
        Assert.Equal(new List<int> { Coat, Coat + 1 }, bag.GetCurFilterListByDisplayType(DisplayType.Coat, false));
    }

    [Fact]
    public void ChestUseReplySetsItsCountAndListsTheRewards()
    {
        // The bag starts with 5 chests before the use reply arrives.
        Own(Chest, 5);
        List<object[]> rewards = Listen(GameEvent.BACKPACK_REWARDS_UPDATE);
        // result, order type, item, equip state, times left, reward count, rewards (item info, count, type)
        Handle(Reply(ProtocolConst.RESP_MSG_HO_DBLCLICK_ACK, 0, (byte)1, Chest, (byte)1, 2, 1,
            (byte)1, Small, (short)3, (byte)0, "", "", (short)0, (byte)0, 1, 3, -1));

        // The chest count becomes the reply's times-left value of 2; it is not 5 minus the uses.
        Assert.Equal(2, DataShortcut.M_BagData.GetItemTimes(Chest));
        // The reward's 3 small stones go straight into the bag, which held none before.
        Assert.Equal(3, DataShortcut.M_BagData.GetSmallDeductionCount());
        List<int[]> got = new List<int[]>();
        // Each reward is reported as code, times and days; -1 days comes through as sent.
        DataShortcut.M_BagData.ForeachRewardData((code, times, days) => got.Add(new[] { code, times, days }));
        Assert.Equal(new[] { Small, 3, -1 }, Assert.Single(got));
        Assert.Single(rewards);
    }

    [Fact]
    public void ShopFilterKeepsCheckedTypesAndQualities()
    {
        ItemFilterControl filter = new ItemFilterControl();
        // Init registers the filter on the hub; ClearEvents below removes it so later tests do not
        // receive these events.
        filter.Init();
        List<object[]> result = Listen(GameEvent.SHOPFILTER_FILTERFINISH);
        List<int> source = new List<int> { Coat, Shoes, Hat, Small };

        // STARTFILTER hands the list to filter; the check below shows the list itself is not
        // changed.
        Hub.TriggerEvent(GameEvent.SHOPFILTER_STARTFILTER, source);
        Hub.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, SystemFilterType.COAT | SystemFilterType.HAIR);
        Hub.TriggerEvent(GameEvent.FILTER_CONFIRM);
        Hub.TriggerEvent(GameEvent.SHOP_PRODUCTQUALITY_CLICK, 4, true);   // quality 5
        Hub.TriggerEvent(GameEvent.FILTER_CONFIRM);
        filter.ClearEvents();

        // Confirms stack. The first confirm keeps coats and hair (Coat, Hat). The second adds
        // quality 5 on top and keeps only Hat: Shoes also has quality 5 but fails the type filter.
        Assert.Equal(new List<int> { Coat, Hat }, result[0][0]);
        Assert.Equal(new List<int> { Hat }, result[1][0]);
        Assert.Equal(4, source.Count);
    }

    [Fact]
    public void NormalShopListsTheShippedClothesOfTheShownGenderAndTheProps()
    {
        ItemFilterControl filter = new ItemFilterControl();
        filter.Init();
        List<object[]> result = Listen(GameEvent.SHOPFILTER_FILTERFINISH);

        // The list starts from every item in the normal shop's table.
        Hub.TriggerEvent(GameEvent.SHOPFILTER_STARTFILTER, Singleton<ShopInformationManager>.instance.GetShopItemCodes(ShopType.Normal));
        Hub.TriggerEvent(GameEvent.SHOPFILTERGENDER_CLICK, false);   // women's
        Hub.TriggerEvent(GameEvent.FILTER_CONFIRM);
        filter.ClearEvents();

        // Only women's clothes and the props pass, and the expected codes are in ascending order
        // with the clothes before the props.
        Assert.Equal(new List<int> { 110001, 110002, 110201, 110301, 110302, 110401, 110402, 900001, 900301, 901002 }, result[0][0]);
    }

    [Fact]
    public void RedeemCodeReplyCarriesResultItemAndVipNeed()
    {
        List<object[]> acks = Listen(GameEvent.EXCHANGE_USER_GET_PRAISE_ACK);
        Handle(Reply(ProtocolConst.RESP_MSG_FIRSTPRIZE_ACK, 0, 2, Card, 1));
        Handle(Reply(ProtocolConst.RESP_MSG_FIRSTPRIZE_ACK, 4));
        // A success event carries the result, the item and the reply's first number; a reply with
        // only a failing result is padded with zeros.
        Assert.Equal(new object[] { 0, Card, 2 }, acks[0]);
        Assert.Equal(new object[] { 4, 0, 0 }, acks[1]);
    }

    [Fact]
    public void RenameReplyCarriesItsResult()
    {
        List<object[]> acks = Listen(GameEvent.RENAMECARD_RENAME_ACK);
        Handle(Reply(ProtocolConst.RESP_NM_CHANGENAME_ACK, 2));
        Assert.Equal(new object[] { 2 }, Assert.Single(acks));
    }

    [Fact]
    public void TransfigurationListsTheShippedCardsUnderTheirTitle()
    {
        TransfigurationData cards = DataShortcut.M_TransfigurationData;
        // One title (1) holds both shipped cards, listed in table order.
        Assert.Equal(new List<int> { 1 }, cards.GetTypeTitles());
        Assert.Equal("Cards", cards.GetTypeTitleName(1));
        Assert.Equal(new List<int> { Card, 700002 }, cards.GetItemsByType(1));
    }

    [Fact]
    public void ChangeModelReplySpendsOneCardOnlyOnSuccess()
    {
        Own(Card, 2);
        List<object[]> acks = Listen(GameEvent.PANELTRANSFIGURATION_CHANGEMODEL_ACK);
        // Result 3 is a failure, so both cards stay.
        Handle(Reply(ProtocolConst.RESP_CHANGE_MODEL_ACK, 3));
        Assert.Equal(2, DataShortcut.M_BagData.GetItemTimes(Card));
        // Success carries the card code, and exactly one card of it is spent.
        Handle(Reply(ProtocolConst.RESP_CHANGE_MODEL_ACK, 0, Card));
        Assert.Equal(1, DataShortcut.M_BagData.GetItemTimes(Card));
        Assert.Equal(new object[] { 0, Card }, acks[1]);
    }

    [Fact]
    public void AppStoreTopUpIsAnsweredUnpaidAndChangesNoMoney()
    {
        // These objects are created only if an earlier test has not already made them.
        if (SingletonBehaviour<AssetUpdate>.instance == null)
            new GameObject("assets").AddComponent<AssetUpdate>();   // prompts load through it
        if (PlatformListener.instance == null)
            new GameObject("listener").AddComponent<PlatformListener>().rechargeTitle = new GameObject("title");
        GameObject waiting = new GameObject("waiting");
        // PanelWaiting is static, so this test sets it before the store component starts.
        RechargeAppStore.PanelWaiting = waiting;
        RechargeAppStore shop = new GameObject("recharge").AddComponent<RechargeAppStore>();
        shop.productIdentifiers = new[] { "p1", "p5" };
        shop.diamondGrid = new GameObject("grid").AddComponent<UIResourceGrid>();
        // One frame lets the component's Start run before any purchases are recorded.
        Engine.Frame();
        // Cleared so that only purchases started in this test are counted.
        StoreKitBinding.purchases.Clear();

        // With the server's recharge flag off, selecting a diamond tier starts no purchase.
        Singleton<RechargeSwitch>.instance.SetRechargeOpenServerFlag(false);
        shop.diamondGrid.selectionIndex = 1;
        shop.SendMessage("OnDiamondSelect");
        Assert.Empty(StoreKitBinding.purchases);

        Singleton<RechargeSwitch>.instance.SetRechargeOpenServerFlag(true);
        shop.SendMessage("OnDiamondSelect");
        // selectionIndex 1 picks the second identifier, "p5".
        Assert.Equal(new[] { "p5" }, StoreKitBinding.purchases);
        // The waiting panel shows while the purchase is open and hides one frame later, when the
        // store answers unpaid; the diamond balance stays 0.
        Assert.True(waiting.activeSelf);
        Engine.Frame();
        Assert.False(waiting.activeSelf);
        Assert.Equal(0, DataShortcut.GetMyDatail().M_DiamondCash);
        UnityEngine.Object.DestroyImmediate(shop.gameObject);
    }

    [Fact]
    public void EntryScreenChoosesTheShopForBothShopStacks()
    {
        Controls();
        View<ShopEntryView>("ShopEntry");
        // The VIP click sets both the new data's shop type and ModelLocator's numeric ShopType,
        // then switches to the shop state.
        Hub.TriggerEvent(GameEvent.SHOPENTRY_VIPSHOPCLICK);
        Assert.Equal(ShopType.Vip, Shop.M_ShopType);
        Assert.Equal(1, ModelLocator.getInstance.ShopType);
        Assert.Equal(State.StateShop, Singleton<SwitchSceneManager>.instance.GetCurState());
    }

    [Fact]
    public void ShopBuildsItsPanelsAndTheItemDetailFromItsPrefabs()
    {
        Controls();
        // ModelLocator is shared, so this value is reset to 0 at the end of the test.
        ModelLocator.getInstance.ShopType = 2;   // the rift shop
        StateShop shop = View<StateShop>("StateShop");
        Assert.True(RunUntil(() => shop.ShopResource.GetComponentInChildren<ShopDetailNormalCtrl>(true) != null));
        // In the rift shop the item detail's buy button calls OnBuyRiftClick.
        Assert.Equal("OnBuyRiftClick", shop.ShopResource.GetComponentInChildren<ShopDetailNormalCtrl>(true).BuyButton.GetComponent<UIButtonMessage>().functionName);
        Assert.NotNull(shop.ShopRightParent.transform.Find("ShopRightRift(Clone)"));
        Assert.NotNull(shop.ShopTopRightParent.transform.Find("ShopTopRightRift(Clone)"));
        Assert.Equal("ItemNormal", shop.ShopResource.GetComponent<Resource>().resource.name);
        ModelLocator.getInstance.ShopType = 0;
    }

    [Fact]
    public void ShopScreenLetsGoOfItsListWhenItCloses()
    {
        Controls();
        ShopMainView shop = View<ShopMainView>("ShopMain");
        UIResourceGrid list = shop.GetComponentInChildren<UIResourceGrid>();
        Assert.NotNull(list.ItemSelected);
        // Destroying the screen must clear the list's ItemSelected callback so it no longer points
        // at the gone screen.
        UnityEngine.Object.DestroyImmediate(shop.gameObject);   // the exit's scene change
        Assert.Null(list.ItemSelected);
    }

    [Fact]
    public void BuyDialogCapsTicketsPricesTheChosenDaysAndSendsTheBuy()
    {
        Online();   // connecting starts a fresh session: data and panels anew
        Controls();
        Own(Small, 20);
        // Opens the single-buy dialog for the coat in the normal shop, with 20 small stones owned.
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(Coat, ShopType.Normal);
        PanelbuySingleView view = Opened<PanelbuySingleView>();
        Engine.Frame();   // the boxes start
        UILabel price = view.transform.Find("labelPriceOrigin").GetComponent<UILabel>();
        UILabel tickets = view.transform.Find("labelDeductionCount").GetComponent<UILabel>();
        // Clothes open on the last variant (permanent): 1500, tickets min(300/10, 20 owned) = 20.
        Assert.Equal(("1500", "x20"), (price.text, tickets.text));
        // Adding at 20 changes nothing: the 20 stones owned are the cap.
        Hub.TriggerEvent(GameEvent.SHOP_SINGLEBUYTICKETADD_CLICK);
        Assert.Equal("x20", tickets.text);
        view.SetCheckBoxProductState(0, true);   // 7 days: 500, tickets min(100/10, 20) = 10
        Assert.Equal(("500", "x10"), (price.text, tickets.text));
        // Reducing takes the ticket count from 10 to 9.
        Hub.TriggerEvent(GameEvent.SHOP_SINGLEBUYTICKETREDUCE_CLICK);

        // Confirming sends one request under key 1500 with the product (the 7-day coat), stone
        // type 7 and 9 stones. The dialog is then destroyed, so Unity's == null holds for view.
        KeyValuePair<int, byte[]> sent = Assert.Single(Sent(() => Hub.TriggerEvent(GameEvent.SHOP_SINGLEBUYCONFIRM_CLICK)), r => r.Key == 1500);
        Assert.Equal(Fields(Coat + V, (byte)7, 9), sent.Value);
        Assert.True(view == null);
    }

    [Fact]
    public void FriendPaysFromTheBuyDialogSendsTheFriendAndTheProduct()
    {
        Online();
        Controls();
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(Coat, ShopType.Normal);
        Opened<PanelbuySingleView>();
        Engine.Frame();
        List<KeyValuePair<int, byte[]>> sent = Sent(() =>
        {
            // The agency-pay box is ticked first, so confirming leads to the friend choice, and
            // confirming "friend" sends the gift request.
            Hub.TriggerEvent(GameEvent.SHOP_CHECKBOXAGENCYPAY_CLICK, true);
            Hub.TriggerEvent(GameEvent.SHOP_SINGLEBUYCONFIRM_CLICK);
            Hub.TriggerEvent(GameEvent.SHOP_FRIENDLISTCONFIRM_CLICK, "friend");
        });

        // The dialog opens on the coat's last variant, the permanent one.
        Assert.Equal(Fields("friend", (byte)1, Coat + 2 * V), Assert.Single(sent, r => r.Key == 1504).Value);
    }

    [Fact]
    public void BatchBuySpreadsTheStonesOverTheLinesAsSent()
    {
        Online();
        // Coat takes small stones (up to 10), shoes big ones (up to 2), the hat none: the count of
        // lines, then each line's product, stone type and stones.
        KeyValuePair<int, byte[]> sent = Assert.Single(Sent(() => ShopMessage.SHBatchBuyReq(new List<int> { Coat + V, Shoes + V, Hat + V }, 15, 5)));
        Assert.Equal(1508, sent.Key);
        Assert.Equal(Fields(3, Coat + V, 7, 10, Shoes + V, 8, 2, Hat + V, 0, 0), sent.Value);
    }

    [Fact]
    public void LegacyCartBuysTheSelectedLinesInTheBatchLayout()
    {
        Online();
        // The legacy cart is a shared singleton, so it is emptied before and after the test.
        Singleton<ShoppingCartManager>.instance.RemoveAll();
        // AddProduct with 7 resolves to the V variant, since the request below carries Coat + V.
        Singleton<ShoppingCartManager>.instance.AddProduct(Coat, -1, 7);
        Singleton<ShoppingCartManager>.instance.AddProduct(Shoes, -1, 7);
        GameObject state = new GameObject("StateShop");
        state.SetActive(false);   // the shop screen itself is not built: its button's job only
        // The count, then each line's product, stone kind and stones, as ints.
        KeyValuePair<int, byte[]> sent = Assert.Single(Sent(() => state.AddComponent<StateShop>().SendMessage("OnCartPurchaseSelected")));
        Assert.Equal(1508, sent.Key);
        // No stones are owned, so each line carries 0 for both stone kind and stones.
        Assert.Equal(Fields(2, Coat + V, 0, 0, Shoes + V, 0, 0), sent.Value);
        Singleton<ShoppingCartManager>.instance.RemoveAll();
    }

    [Fact]
    public void LegacyCartOffersSmallStonesWhenTheShoesTookAllTheBigOnes()
    {
        Own(Small, 20);
        Own(Big, 2);
        ShoppingCartManager cart = Singleton<ShoppingCartManager>.instance;
        cart.RemoveAll();
        cart.AddProduct(Shoes, -1, 7);
        cart.AddProduct(Coat, -1, 7);
        // initCart builds each line's stone options from the bag, handing the lines stones in cart
        // order.
        cart.initCart();
        // Shoes come first and take both big stones; their options are 2 big stones or none.
        Assert.Equal(2, cart[Shoes].selectedDeductions.Count);   // 2 big stones, or none
        Assert.Equal(2, cart[Coat].selectedDeductions.Count);   // 10 small stones, or none
        // The coat's options are small stones (type Small) or none (0).
        Assert.Equal(new List<int> { Small, 0 }, cart[Coat].selectedDeductionType);
        cart.RemoveAll();
    }

    [Fact]
    public void LegacyCartOffersTheHeelsOnlyTheBigStoneTheShoesLeft()
    {
        const int Heels = 110401;   // big stones for up to 2500, as the shoes
        Own(Big, 3);
        ShoppingCartManager cart = Singleton<ShoppingCartManager>.instance;
        cart.RemoveAll();
        cart.AddProduct(Shoes, -1, 7);
        cart.AddProduct(Heels, -1, 7);
        cart.initCart();
        // Each line still offers a choice of stones or none.
        Assert.Equal(2, cart[Shoes].selectedDeductions.Count);
        Assert.Equal(2, cart[Heels].selectedDeductions.Count);
        // Each line's product, stone kind and stones: the 3 stones owned, not 4.
        Assert.Equal(new List<int> { Shoes + V, 8, 2, Heels + V, 8, 1 }, cart.selectedProductIDsWithDeduction);
        cart.RemoveAll();
    }

    [Fact]
    public void RiftShopOpensWithAnEmptyCartAfterTheNormalShop()
    {
        Online();
        ModelLocator.getInstance.ShopType = 0;
        // Starts from the normal shop with one coat in the legacy cart.
        Singleton<ShoppingCartManager>.instance.RemoveAll();
        Singleton<ShoppingCartManager>.instance.AddProduct(Coat, -1, 7);
        GameObject dialog = new GameObject("EnterShopDlg");
        dialog.SetActive(false);   // the dialog's button's job only
        dialog.AddComponent<EnterShopDlg>().SendMessage("OnGotoRiftShop");
        // Going to the rift shop from the dialog leaves the legacy cart empty.
        Assert.Equal(0, Singleton<ShoppingCartManager>.instance.productCount);
    }

    [Fact]
    public void LegacyShopTabListsEveryQualityUntilAQualityIsChecked()
    {
        Controls();
        StateShop shop = View<StateShop>("StateShop");
        // sex 1 selects the men's clothes; OnActivate6 opens the coat tab.
        Singleton<ShopManager>.instance.sex = 1;   // the men's clothes
        shop.OnActivate6(true);   // the coats
        Assert.Contains(Coat, shop.mallContents.intContents);
        // With quality 1 checked, only quality-1 items stay listed, so the quality-3 coat drops
        // out.
        shop.OnActivateQuality1(true);   // the coat is of quality 3
        Assert.DoesNotContain(Coat, shop.mallContents.intContents);
    }

    [Fact]
    public void ShopSceneTakesTheStonesOfOneBuyReplyOnce()
    {
        Controls();
        View<StateShop>("StateShop");
        Own(Small, 20);
        Message ack = Reply(ProtocolConst.RESP_SH_BUY_ITEM_ACK, 0, Coat + V, 1400, 300, (byte)7, 10);
        // One reply is delivered both ways, yet the stones are taken once: 20 - 10 = 10.
        Handle(ack);   // as GameMainControl hands it on: routed, then to the scene's handler by name
        HandleByName(ack);
        Assert.Equal(10, DataShortcut.M_BagData.GetSmallDeductionCount());
        // A batch reply with one line of type 7 and 4 stones: 10 - 4 = 6, again taken only once.
        ack = Reply(ProtocolConst.RESP_SH_BATCHBUY_ACK, 0, 900, 50, 1, (byte)7, 4);   // a batch buy's reply too
        Handle(ack);
        HandleByName(ack);
        Assert.Equal(6, DataShortcut.M_BagData.GetSmallDeductionCount());
    }

    [Fact]
    public void BatchUseKeepsTheCountWithinOneAndTheCappedTimes()
    {
        Online();
        Controls();
        // 2500 chests are owned, but the panel caps the use count at 1000.
        Own(Chest, 2500);
        Hub.TriggerEvent(GameEvent.BAGBATCHUSE_VIEW_CREATE, Chest);
        BagBatchUseView view = Opened<BagBatchUseView>();
        Assert.Equal(1000, DataShortcut.M_BagBatchUseData.M_MaxUseCount);
        UIEventListener max = view.transform.Find("m_BtnMax").GetComponent<UIEventListener>();
        UIEventListener less = view.transform.Find("m_BtnSubtract").GetComponent<UIEventListener>();
        UIEventListener ok = view.transform.Find("m_BtnOK").GetComponent<UIEventListener>();
        // A press and release on subtract at 1 keeps the count at 1; it never goes below one.
        less.onPress(less.gameObject, true);
        less.onPress(less.gameObject, false);
        Assert.Equal(1, DataShortcut.M_BagBatchUseData.M_UseCount);
        // Max sets the count to the capped 1000.
        max.onClick(max.gameObject);
        // The panel's own control sends the use with the count set then, with no bag view open.
        KeyValuePair<int, byte[]> sent = Assert.Single(Sent(() => ok.onClick(ok.gameObject)));
        // The use request goes under key 1904 with the chest code and 1000.
        Assert.Equal(1904, sent.Key);
        Assert.Equal(Fields(Chest, 1000), sent.Value);
    }

    [Fact]
    public void APropTipAskedForAgainWhileItLoadsOpensOnceWithTheFirstContent()
    {
        Controls();
        // A camera with UICamera is put in the scene before the tips open.
        new GameObject("UICamera").AddComponent<Camera>().gameObject.AddComponent<UICamera>();
        TipsSystem tips = SingletonBehaviour<GameMainControl>.instance.GetTipsSystem();
        tips.ShowPackageTips(Chest, 1, code => { });
        // The second tip request arrives while the package tip is still loading.
        tips.ShowTips("other", "text");
        TipsView view = Opened<TipsView>();
        Engine.Frame();
        Engine.Frame();
        // After two more frames there is still a single TipsView, and it shows the chest's name.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<TipsView>());
        Assert.Equal("Chest", view.transform.Find("m_TipsName").GetComponent<UILabel>().text);
    }

    [Fact]
    public void BatchUseOfAClearedCountUsesOne()
    {
        Online();
        Controls();
        Own(Chest, 5);
        Hub.TriggerEvent(GameEvent.BAGBATCHUSE_VIEW_CREATE, Chest);
        BagBatchUseView view = Opened<BagBatchUseView>();
        // A backspace clears the count input; confirming with it empty sends a count of 1.
        view.transform.Find("m_NumInput").SendMessage("OnInput", "\b");
        UIEventListener ok = view.transform.Find("m_BtnOK").GetComponent<UIEventListener>();
        KeyValuePair<int, byte[]> sent = Assert.Single(Sent(() => ok.onClick(ok.gameObject)));
        Assert.Equal(Fields(Chest, 1), sent.Value);
    }

    [Fact]
    public void RedeemCodeGoesOutAsTyped()
    {
        Online();
        Controls();
        new GameObject("exchange").AddComponent<ExchangeView>();
        // The code is sent with its spaces and dash as typed, under key 856.
        List<KeyValuePair<int, byte[]>> sent = Sent(() => Hub.TriggerEvent(GameEvent.EXCHANGE_USER_GET_PRAISE_CLICK, " AB-12 "));
        Assert.Equal(Fields(" AB-12 "), Assert.Single(sent, r => r.Key == 856).Value);
    }

    [Fact]
    public void FirstChargeReplyFillsPayDataAndTheFirstPayButtons()
    {
        Controls();
        View<PayView>("PayView");
        PayFirstView first = View<PayFirstView>("PayFirstView");
        // state 0 (not charged), one reward: the card x2
        Handle(Reply(ProtocolConst.RESP_XG_CHECK_FIRST_PAY_ACK, (byte)0, (byte)1, Card, 2, -1));

        Assert.Equal(0, DataShortcut.M_PayData.GetFirstPayState());
        List<string> names = new List<string>();
        DataShortcut.M_PayData.ForeachItemData((i, code, name) => names.Add(code + " " + name));
        // The reward's display name is the item name with "\nx" and its count appended.
        Assert.Equal(new[] { Card + " Cat card\nx2" }, names);
        // While not charged, Pay is shown and Get is hidden.
        Assert.True(first.transform.Find("m_BtnPay").gameObject.activeSelf);
        Assert.False(first.transform.Find("m_BtnGet").gameObject.activeSelf);

        // State 1 with no rewards swaps the buttons: Get shows and Pay hides.
        Handle(Reply(ProtocolConst.RESP_XG_CHECK_FIRST_PAY_ACK, (byte)1, (byte)0));
        Assert.False(first.transform.Find("m_BtnPay").gameObject.activeSelf);
        Assert.True(first.transform.Find("m_BtnGet").gameObject.activeSelf);
    }

    [Fact]
    public void FirstChargesPayButtonOpensTheRecharge()
    {
        Controls();
        GameObject recharge = new GameObject("recharge");
        recharge.SetActive(false);
        // This View overload binds the named field m_PanelRecharge to the inactive object, so the
        // click's effect is visible.
        TestGame.View<PayView>(("m_PanelRecharge", recharge));
        PayFirstView first = View<PayFirstView>("PayFirstView");
        first.SendMessage("OnPayClick");
        // OnPayClick activates the recharge panel.
        Assert.True(recharge.activeSelf);
    }

    [Fact]
    public void VipRewardReplyStoresTheRewardsAndCountsOnlyThoseUpToTheLevel()
    {
        List<object[]> refresh = Listen(GameEvent.MENU_VIP_DATA_REFRESH);
        // exp 0 (level 0); rewards: 0 waiting (state 2) with one item, 1 waiting too but above the level
        Handle(Reply(ProtocolConst.RESP_MSG_VIP_INFO_ACK, 0, 2, 0, (byte)2, 1, Card, 3, -1, 1, (byte)2, 0));

        VIPNewManager vip = Singleton<VIPNewManager>.instance;
        // nReceive counts only reward 0: reward 1 is also waiting, but it is above level 0.
        Assert.Equal(1, vip.nReceive);
        Assert.Equal(Card, vip.getRewardInfo(0).itemInfos[0].nItemcode);
        Assert.Equal(3, vip.getRewardInfo(0).itemInfos[0].nTimes);
        // Rewards above the level are still stored with their state.
        Assert.Equal(2, vip.getRewardInfo(1).byState);
        // Handling the reply raises one refresh event.
        Assert.Single(refresh);
    }

    [Fact]
    public void RenameCardChecksTheNameThenChangesItAfterTheConfirm()
    {
        Online();
        Controls();
        // Two rename cards are owned, so a change leaves one.
        Own(ItemHelper.GetRenameCardItemcode(), 2);
        RenameCardView view = null;
        // The view opens under the prompts, hidden until the server answers the check.
        Assert.Single(Sent(() => { Hub.TriggerEvent(GameEvent.RENAMECARD_VIEW_CREATE); RunUntil(() => (view = GameObject.FindWithTag("Prompt").GetComponentInChildren<RenameCardView>(true)) != null); }), r => r.Key == 5086);
        UIInput name = view.transform.Find("m_ReNameLabel").GetComponent<UIInput>();   // the new name is typed
        UIEventListener button = view.transform.Find("m_ReNameButton").GetComponent<UIEventListener>();
        Assert.False(view.gameObject.activeSelf);
        // The check reply's result 0 and empty name make the hidden view show.
        Handle(ProtocolConst.RESP_NM_CHECKNAMEISBOOK_ACK, 0, "");   // nothing booked: the input shows
        Assert.True(view.gameObject.activeSelf);

        name.text = "   ";   // spaces only: nothing is sent
        Assert.Empty(Sent(() => button.onClick(button.gameObject)));
        name.text = "newname";
        // The first send carries the name with flags 0 and 0, under key 5080.
        Assert.Equal(Fields("newname", 0, 0), Assert.Single(Sent(() => button.onClick(button.gameObject)), r => r.Key == 5080).Value);
        Handle(ProtocolConst.RESP_NM_CHANGENAME_ACK, 0);   // the name is free: the notice asks to confirm
        Assert.False(view.gameObject.activeSelf);
        // The notice dialog is built with the named fields its confirm handling reads.
        TestGame.View<NoticeDlgView>(("m_BtnOK", Child(typeof(UIEventListener))), ("m_BtnCancle", Child(typeof(UIEventListener))),
            ("m_LabelContent", Child(typeof(UILabel))), ("m_PinkButton", Child(typeof(GameObject))), ("m_YellowButton", Child(typeof(GameObject))));
        // Confirming resends the same name with its last flag set to 1.
        Assert.Equal(Fields("newname", 0, 1), Assert.Single(Sent(() => Hub.TriggerEvent(GameEvent.NOTICEDLG_BTNCONFIRM_CLICK)), r => r.Key == 5080).Value);
        Handle(ProtocolConst.RESP_NM_CHANGENAME_ACK, 0);   // changed: one card spent, the view closes
        Assert.Equal(1, DataShortcut.M_BagData.GetItemTimes(ItemHelper.GetRenameCardItemcode()));
        // The successful change spends a card and destroys the view.
        Assert.True(view == null);
    }

    [Fact]
    public void RiftShopListsItsTableAndBuysTheSelectedItemsProduct()
    {
        const int Shorts = 100302, Rift = Shorts + 3 * V;
        // Without a product table the rift list holds all three items, and the shorts' only rift
        // product is its variant-3 ID.
        Assert.Equal(new List<int> { Shorts, 110302, 900015 }, Singleton<ShopInformationManager>.instance.GetShopItemCodes(ShopType.Rift));
        Assert.Equal(new List<int> { Rift }, Singleton<ItemInformationManager>.instance[Shorts].ProductIDs(ShopType.Rift));
        // The table is replaced by one with rows for Rift and for Hat + 9 * V.
        Singleton<ShopInformationManager>.instance.RiftStreamReader = Table(new byte[] { 5 }, new object[] { Rift }, new object[] { Hat + 9 * V });
        // Items with no row in the new table drop out of the list.
        Assert.Equal(new List<int> { Shorts }, Singleton<ShopInformationManager>.instance.GetShopItemCodes(ShopType.Rift));   // no product row: not listed

        Online();
        GameObject state = new GameObject("StateShop");
        state.SetActive(false);   // the shop screen itself is not built: its button's job only
        Singleton<ShopManager>.instance.selectedItemCode = Shorts;
        // OnBuyRiftClick sends the selected item's rift product under key 12012.
        KeyValuePair<int, byte[]> sent = Assert.Single(Sent(() => state.AddComponent<StateShop>().OnBuyRiftClick()));
        Assert.Equal(12012, sent.Key);
        Assert.Equal(Fields(Rift), sent.Value);
    }

    [Fact]
    public void TryOnPurchaseBuysTheSelectedItemsDefaultProduct()
    {
        Online();
        GameObject state = new GameObject("StateShop");
        state.SetActive(false);   // the shop screen itself is not built: its button's job only
        Singleton<ShopManager>.instance.selectedItemCode = Coat;
        KeyValuePair<int, byte[]> sent = Assert.Single(Sent(() => state.AddComponent<StateShop>().SendMessage("OnExperiencePurchase")));
        // The try-on buy sends a count of 1 and then the coat's default product, Coat + V, which
        // the shop table resolves.
        Assert.Equal(Fields(1, Coat + V), sent.Value);
        Assert.NotNull(Singleton<ShopInformationManager>.instance[Coat + V]);
    }

    [Fact]
    public void VipTopUpBuysTheChosenTierAndTheStoresAnswerClosesTheWait()
    {
        if (PlatformListener.instance == null)
            new GameObject("listener").AddComponent<PlatformListener>().rechargeTitle = new GameObject("title");
        // The tiers' description counts the VIP text store reads, from the shipped language table.
        UserMgr.getInstance.DSLanguageStream = Shipped("Language");
        Online();
        Controls();
        StoreKitBinding.purchases.Clear();
        Singleton<RechargeSwitch>.instance.SetRechargeOpenServerFlag(true);
        GameObject button = new GameObject("TopUp");
        button.AddComponent<BoxCollider>();
        new GameObject("Label").AddComponent<UILabel>().transform.parent = button.transform;
        GameObject waiting = new GameObject("waiting");
        // Starts inactive, so showing it later is the purchase's effect.
        waiting.SetActive(false);
        PanelVIP vip = null;
        List<KeyValuePair<int, byte[]>> sent = Sent(() =>
        {
            // The named fields that PanelVIP reads are bound to new children, with the button and
            // the waiting panel given directly.
            vip = TestGame.View<PanelVIP>(("LabelName", Child(typeof(UILabel))), ("LabelNameUC", Child(typeof(UILabel))), ("LabelGlod", Child(typeof(UILabel))),
                ("LabelCoin", Child(typeof(UILabel))), ("LabelPrice", Child(typeof(UILabel))), ("VIPAnimation", Child(typeof(UISpriteAnimation))),
                ("CheckboxUC", Child(typeof(GameObject))), ("ToPupbutton", button.transform), ("DraggablePanel", Child(typeof(UIDraggablePanel))),
                ("PanelReward", new[] { new GameObject(), new GameObject(), new GameObject(), new GameObject() }), ("PanelWaiting", waiting));
            Engine.Frame();   // Start asks for the VIP info and opens the charge page
        });
        // Start sends two requests, in this order.
        Assert.Equal(new[] { 4800, 5074 }, sent.ConvertAll(r => r.Key));

        vip.SendMessage("OnActivate4", true);   // the top tier is not sold here
        vip.SendMessage("TopUp");
        // Choosing tier 4 and topping up records no purchase.
        Assert.Empty(StoreKitBinding.purchases);
        vip.SendMessage("OnActivate2", true);
        vip.SendMessage("TopUp");
        // Tier 2 records exactly its product identifier.
        Assert.Equal(new[] { "se.melbetra.20usd.mc" }, StoreKitBinding.purchases);
        // The wait shows until the store's unpaid answer one frame later.
        Assert.True(waiting.activeSelf);
        Engine.Frame();   // the App Store answers (unpaid)
        Assert.False(waiting.activeSelf);
        // Destroyed so the panel is gone before the next test.
        UnityEngine.Object.DestroyImmediate(vip.gameObject);
    }
}
