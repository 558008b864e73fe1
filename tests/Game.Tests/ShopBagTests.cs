using static TestGame;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

// The shop, cart, bag and pay area: replies routed by GameMessageControl, the cart's rules, the
// bag's filters and the unpaid billing stand-in.
public class ShopBagTests
{
    const int Coat = 100201, Shoes = 100401, Hat = 100001, Chest = 210100, Card = 700001;
    const int Small = 900006, Big = 900007;
    const int V = 100000000;   // productID = itemCode + variant * V

    public ShopBagTests()
    {
        Start(null);
        Singleton<ItemInformationManager>.instance.Clear();
        Singleton<ShopInformationManager>.instance.Clear();
        Item(Coat, 0, 2, 3); Item(Shoes, 0, 4, 1); Item(Hat, 0, 0, 5);
        Item(Small, 1, 0, 1); Item(Big, 1, 0, 1); Item(Chest, 1, 0, 1, 1); Item(Card, 1, 0, 1);
        Product(Coat + V, Coat, 1, 500, "7", 100);
        Product(Shoes + V, Shoes, 1, 3000, "8", 2500);
        Product(Hat + V, Hat, 0, 800, "", 0);
    }

    static void Item(int code, byte big, byte small, byte quality, byte useType = 0)
    {
        ItemInformationManager.ItemInformation item = new ItemInformationManager.ItemInformation
        { itemCode = code, itemName = "item" + code, bigType = big, smallType = small, quality = quality, useType = useType };
        Singleton<ItemInformationManager>.instance.AddInformation(code, item);
    }

    static void Product(int id, int code, byte costType, int cost, string deduction, int deductionValue)
    {
        Singleton<ShopInformationManager>.instance.AddInformation(id, new ShopInformationManager.ShopInformation
        { productID = id, itemCode = code, costType = costType, cost = cost, deductionType = deduction, canDeductionValue = deductionValue });
        Singleton<ItemInformationManager>.instance[code].ProductIDs(ShopType.Normal).Add(id);
    }

    static void Own(int code, int times, int quality = 1, string date = "")
    {
        DataShortcut.M_BagData.AddItem(code, Singleton<ItemInformationManager>.instance[code].smallType, times, 0, date, "", 0, 0, quality);
    }

    static ShopData Shop { get { return DataShortcut.M_ShopData; } }

    [Fact]
    public void BuyReplySetsMoneyTakesStonesAndDropsTheBoughtLine()
    {
        Own(Small, 20);
        Shop.AddToCart(Coat + V);
        Shop.AddToCart(Hat + V);
        List<object[]> acks = Listen(GameEvent.SHOP_SHBUYITEM_ACK);

        ShopMessage.SHBuyItemReq(Coat + V, 7, 10);
        Handle(Reply(ProtocolConst.RESP_SH_BUY_ITEM_ACK, 3));   // refused: nothing changes
        Assert.Equal(2, Shop.GetCartItemCount());
        Assert.Equal(20, DataShortcut.M_BagData.GetSmallDeductionCount());

        ShopMessage.SHBuyItemReq(Coat + V, 7, 10);
        Handle(Reply(ProtocolConst.RESP_SH_BUY_ITEM_ACK, 0, Coat + V, 1400, 300, (byte)7, 10));
        Assert.Equal(1400, DataShortcut.GetMyDatail().M_DiamondCash);
        Assert.Equal(300, DataShortcut.GetMyDatail().M_GoldCash);
        Assert.Equal(10, DataShortcut.M_BagData.GetSmallDeductionCount());
        Assert.Equal(new List<int> { Hat + V }, Shop.GetCartProductIDList());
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
        Handle(Reply(ProtocolConst.RESP_SH_BATCHBUY_ACK, 0, 900, 50, 2, (byte)7, 10, (byte)8, 2));

        Assert.Equal(900, DataShortcut.GetMyDatail().M_DiamondCash);
        Assert.Equal(10, DataShortcut.M_BagData.GetSmallDeductionCount());
        Assert.Equal(1, DataShortcut.M_BagData.GetBigDeductionCount());
        Assert.Equal(new List<int> { Hat + V }, Shop.GetCartProductIDList());
        Assert.Equal(new object[] { 0 }, acks[0]);
    }

    [Fact]
    public void GiftAndFriendPaysEmptyTheCartOnlyWhenAccepted()
    {
        Shop.AddToCart(Coat + V);
        List<object[]> sent = Listen(GameEvent.SHOP_SHSENDITEM_ACK);
        List<object[]> bills = Listen(GameEvent.SHOP_SHBILL_ACK);

        ShopMessage.SHBillReq("friend", new List<int> { Coat + V });
        Handle(Reply(ProtocolConst.RESP_SH_BILL_ACK, 2));
        Assert.Equal(1, Shop.GetCartItemCount());

        ShopMessage.SHSendItemReq("friend", new List<int> { Coat + V });
        Handle(Reply(ProtocolConst.RESP_SH_SEND_ITEM_ACK, 0, 700));
        Assert.Equal(0, Shop.GetCartItemCount());
        Assert.Equal(700, DataShortcut.GetMyDatail().M_DiamondCash);
        Assert.Equal(new object[] { 2 }, bills[0]);
        Assert.Equal(new object[] { 0 }, sent[0]);
    }

    [Fact]
    public void CartTotalsCountSelectedLinesByCurrencyAndStoneKind()
    {
        Shop.AddToCart(Coat + V);
        Shop.AddToCart(Shoes + V);
        Shop.AddToCart(Hat + V);
        Shop.AddToCart(Coat + V);   // the same item again is ignored
        int gold = 0, diamond = 0, ten = 0, hundred = 0;
        Shop.GetCartTotalCost(ref gold, ref diamond);
        Shop.GetCartTotalDeduction(ref ten, ref hundred);
        Assert.Equal(3, Shop.GetCartItemCount());
        Assert.Equal(new[] { 800, 3500 }, new[] { gold, diamond });
        Assert.Equal(new[] { 10, 2 }, new[] { ten, hundred });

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
        List<object[]> done = Listen(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK);
        // count, finished flag, then per item: store, code, count, equip, due, exp, times, bind, time count
        Handle(Reply(ProtocolConst.RESP_MSG_HO_WARDROBE_ACK, 3, (byte)0,
            (byte)0, Coat, (short)-1, (byte)1, "", "", (short)0, (byte)0, 3,
            (byte)0, Hat, (short)-1, (byte)0, "", "", (short)0, (byte)0, 5,
            (byte)1, Small, (short)12, (byte)0, "", "", (short)0, (byte)0, 1));

        BagData bag = DataShortcut.M_BagData;
        Assert.Single(done);
        Assert.Equal(12, bag.GetSmallDeductionCount());
        Assert.True(bag.GetBagInfoByItemcode(Coat).GetEquipedState());
        Assert.Equal(new List<int> { Coat }, bag.GetCurFilterListByDisplayType(DisplayType.Coat, true));
        Assert.Equal(new List<int> { Small }, bag.GetCurFilterListByDisplayType(DisplayType.Prop, true));
        Item(Coat + 1, 0, 2, 1);
        Own(Coat + 1, -1, 1);
        Assert.Equal(new List<int> { Coat + 1, Coat }, bag.GetCurFilterListByDisplayType(DisplayType.Coat, true));
        Assert.Equal(new List<int> { Coat, Coat + 1 }, bag.GetCurFilterListByDisplayType(DisplayType.Coat, false));
    }

    [Fact]
    public void ChestUseReplySetsItsCountAndListsTheRewards()
    {
        Own(Chest, 5);
        List<object[]> rewards = Listen(GameEvent.BACKPACK_REWARDS_UPDATE);
        // result, order type, item, equip state, times left, reward count, rewards (item info, count, type)
        Handle(Reply(ProtocolConst.RESP_MSG_HO_DBLCLICK_ACK, 0, (byte)1, Chest, (byte)1, 2, 1,
            (byte)1, Small, (short)3, (byte)0, "", "", (short)0, (byte)0, 1, 3, -1));

        Assert.Equal(2, DataShortcut.M_BagData.GetItemTimes(Chest));
        Assert.Equal(3, DataShortcut.M_BagData.GetSmallDeductionCount());
        List<int[]> got = new List<int[]>();
        DataShortcut.M_BagData.ForeachRewardData((code, times, days) => got.Add(new[] { code, times, days }));
        Assert.Equal(new[] { Small, 3, -1 }, Assert.Single(got));
        Assert.Single(rewards);
    }

    [Fact]
    public void ShopFilterKeepsCheckedTypesAndQualities()
    {
        ItemFilterControl filter = new ItemFilterControl();
        filter.Init();
        List<object[]> result = Listen(GameEvent.SHOPFILTER_FILTERFINISH);
        List<int> source = new List<int> { Coat, Shoes, Hat, Small };

        Hub.TriggerEvent(GameEvent.SHOPFILTER_STARTFILTER, source);
        Hub.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, SystemFilterType.COAT | SystemFilterType.HAIR);
        Hub.TriggerEvent(GameEvent.FILTER_CONFIRM);
        Hub.TriggerEvent(GameEvent.SHOP_PRODUCTQUALITY_CLICK, 4, true);   // quality 5
        Hub.TriggerEvent(GameEvent.FILTER_CONFIRM);
        filter.ClearEvents();

        Assert.Equal(new List<int> { Coat, Hat }, result[0][0]);
        Assert.Equal(new List<int> { Hat }, result[1][0]);
        Assert.Equal(4, source.Count);
    }

    [Fact]
    public void RedeemCodeReplyCarriesResultItemAndVipNeed()
    {
        List<object[]> acks = Listen(GameEvent.EXCHANGE_USER_GET_PRAISE_ACK);
        Handle(Reply(ProtocolConst.RESP_MSG_FIRSTPRIZE_ACK, 0, 2, Card, 1));
        Handle(Reply(ProtocolConst.RESP_MSG_FIRSTPRIZE_ACK, 4));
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
    public void ChangeModelReplySpendsOneCardOnlyOnSuccess()
    {
        Own(Card, 2);
        List<object[]> acks = Listen(GameEvent.PANELTRANSFIGURATION_CHANGEMODEL_ACK);
        Handle(Reply(ProtocolConst.RESP_CHANGE_MODEL_ACK, 3));
        Assert.Equal(2, DataShortcut.M_BagData.GetItemTimes(Card));
        Handle(Reply(ProtocolConst.RESP_CHANGE_MODEL_ACK, 0, Card));
        Assert.Equal(1, DataShortcut.M_BagData.GetItemTimes(Card));
        Assert.Equal(new object[] { 0, Card }, acks[1]);
    }

    [Fact]
    public void AppStoreTopUpIsAnsweredUnpaidAndChangesNoMoney()
    {
        if (SingletonBehaviour<AssetUpdate>.instance == null)
            new GameObject("assets").AddComponent<AssetUpdate>();   // prompts load through it
        if (PlatformListener.instance == null)
            new GameObject("listener").AddComponent<PlatformListener>().rechargeTitle = new GameObject("title");
        GameObject waiting = new GameObject("waiting");
        RechargeAppStore.PanelWaiting = waiting;
        RechargeAppStore shop = new GameObject("recharge").AddComponent<RechargeAppStore>();
        shop.productIdentifiers = new[] { "p1", "p5" };
        shop.diamondGrid = new GameObject("grid").AddComponent<UIResourceGrid>();
        Engine.Frame();
        StoreKitBinding.purchases.Clear();

        Singleton<RechargeSwitch>.instance.SetRechargeOpenServerFlag(false);
        shop.diamondGrid.selectionIndex = 1;
        shop.SendMessage("OnDiamondSelect");
        Assert.Empty(StoreKitBinding.purchases);

        Singleton<RechargeSwitch>.instance.SetRechargeOpenServerFlag(true);
        shop.SendMessage("OnDiamondSelect");
        Assert.Equal(new[] { "p5" }, StoreKitBinding.purchases);
        Assert.True(waiting.activeSelf);
        Engine.Frame();
        Assert.False(waiting.activeSelf);
        Assert.Equal(0, DataShortcut.GetMyDatail().M_DiamondCash);
        UnityEngine.Object.DestroyImmediate(shop.gameObject);
    }
}
