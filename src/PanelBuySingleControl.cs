/*
 * Drives the shared single-item purchase dialog. A ShowPanelBuy overload records the item, layer,
 * panel type and cancel callback, then loads and instantiates the PanelBuy prefab. The prefab's
 * view raises the open event that this control registers. Clicks in the view come back as
 * GameEvents bound in AddEvent; each handler updates the shared fields (shopItemInfo, buyType,
 * m_DeductionCount, m_MaxDeductionCount) and redraws through InitBuyView. Confirm either sends a
 * buy request with the chosen ticket count, or opens the friend list, whose confirmation sends a
 * gift or pay-for-another request. Reset clears the fields and unloads the prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelBuySingleControl : BaseViewControl<PanelbuySingleView>
{
    /// <summary>
    /// Callback type for a cancelled purchase; CloseView calls the stored instance once, after the
    /// view has been destroyed.
    /// </summary>
    public delegate void OnBuyCancle();
    private const string Default_Layer = "Dialog1";

    /// <summary>
    /// Layer the view is moved to in OnInitView; set by ShowPanelBuy and restored to Default_Layer
    /// by Reset.
    /// </summary>
    private string m_LayerName = Default_Layer;
    private ShopType m_shopType;
    private int m_ItemCode = 0;
    /// <summary>
    /// Item being bought: built in ShowPanelBuy, its productId changed by SelectProduct, and read
    /// by the pricing and confirm handlers, so those handlers assume ShowPanelBuy ran first.
    /// </summary>
    private ShopItemInfo shopItemInfo;
    /// <summary>
    /// Upper bound for m_DeductionCount: the lesser of how many tickets fit the item's deductible
    /// value and how many tickets the player holds.
    /// </summary>
    private int m_MaxDeductionCount = 0;
    private string m_DeductionType = null;
    private int m_MyTicketTenCount = 0;
    private int m_MyTicketHundredCount = 0;
    /// <summary>
    /// Purchase mode chosen by the checkboxes; Confirm sends a buy request only for BuyType.Buy,
    /// and InitBuyView offers tickets only in that mode.
    /// </summary>
    private BuyType buyType = BuyType.Buy;
    private PanelBuySystem.PanelBuyType m_PanelBuyType = PanelBuySystem.PanelBuyType.Default;
    /// <summary>
    /// Tickets currently chosen, kept between 0 and m_MaxDeductionCount by AddTicket and
    /// ReduceTicket; it is set to the maximum whenever the maximum is recomputed.
    /// </summary>
    private int m_DeductionCount = 0;
    /// <summary>
    /// Cancel callback from ShowPanelBuy, cleared by CloseView before it is run.
    /// </summary>
    private OnBuyCancle m_OnBuyCancle;

    #region inherit from MonoSingleton
    protected override void OnInit()
    {
        SetActive(true);
    }
    protected override void AddEvent()
    {
        // The view raises these two events from its own Awake and OnDestroy.
        AddOpenViewEvent(GameEvent.SHOP_PANELBUYSINGLE_OPEN);
        AddCloseViewEvent(GameEvent.SHOP_PANELBUYSINGLE_CLOSE);
        // The view sends the product index (0 to 3) and the checkbox state as the two event
        // arguments.
        AddSingleViewEvent(GameEvent.SHOP_PANELBUYSINGLEPROTYPE_CLICK, SelectProduct);
        AddSingleViewEvent(GameEvent.SHOP_SINGLEBUYTICKETADD_CLICK, AddTicket);                               //增加券数量
        AddSingleViewEvent(GameEvent.SHOP_CHECKBOXBUY_CLICK, ChangeTypeBuy);                                  //选择类型 购买
        AddSingleViewEvent(GameEvent.SHOP_CHECKBOXSEND_CLICK, ChangeTypeSend);                                //选择类型 赠送
        AddSingleViewEvent(GameEvent.SHOP_CHECKBOXAGENCYPAY_CLICK, ChangeTypeAgencyPay);                       //选择类型 代付
        AddSingleViewEvent(GameEvent.SHOP_SINGLEBUYTICKETREDUCE_CLICK, ReduceTicket);                         //减少券数量
        AddSingleViewEvent(GameEvent.SHOP_SINGLEBUYCONFIRM_CLICK, Confirm);                                     //确定
        AddSingleViewEvent(GameEvent.SHOP_FRIENDLISTCONFIRM_CLICK, ConfirmFriendList);                        //确定好友名称
        AddSingleViewEvent(GameEvent.SHOP_FRIENDLISTCLOSE_CLICK, CancleFriendList);                           //取消按钮（取消输入名称）                    
        AddSingleViewEvent(GameEvent.SHOP_SINGLEBUYCLOSE_CLICK, CloseView);                                   //关闭

    }

    protected override void OnInitView(params object[] objs)
    {
        // Reads the current shop type from shared shop data, not the shopType passed to
        // ShowPanelBuy.
        m_shopType = DataShortcut.M_ShopData.M_ShopType;

        // The maximum must be set before the count. The count starts at the maximum, so the dialog
        // opens with as many tickets applied as allowed, and InitBuyView needs both values.
        SetMaxDeductionCount(shopItemInfo);
        m_DeductionCount = m_MaxDeductionCount;

        //显示在指定层下
        kg.SetViewLayer(m_LayerName);

        InitBuyView(kg, shopItemInfo);

        // Props preselect the first product option; other items preselect the last entry in
        // productIDs.
        if (shopItemInfo.M_ItemBigType == AvatarType.Prop)
        {
            kg.SetCheckBoxProductState(0, true);
        }
        else
        {
            kg.SetCheckBoxProductState(shopItemInfo.productIDs.Count - 1, true);
        }

        kg.SetViewType(m_PanelBuyType);
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
        m_LayerName = Default_Layer;
        m_ItemCode = 0;
        shopItemInfo = null;
        m_MaxDeductionCount = 0;
        m_DeductionType = null;
        m_MyTicketTenCount = 0;
        m_MyTicketHundredCount = 0;
        m_DeductionCount = 0;
        m_PanelBuyType = PanelBuySystem.PanelBuyType.Default;
        buyType = BuyType.Buy;
        // Unloads with the same path, asset name and callback that LoadViewRes loaded with.
        Singleton<AssetManager<GameObject>>.instance.Unload("DialogPrefabs/Shop/PanelBuy", "PanelBuy", OnViewLoadFinish);

    #endregion
    }

    /// <summary>
    /// 显示Panel_Buy界面
    /// </summary>
    /// <param name="itemCode">要购买的物品Code</param>
    /// <param name="shopType">商店类型</param>
    public void ShowPanelBuy(int itemCode, ShopType shopType, OnBuyCancle onBuyCancle = null)
    {
        // Uses the default layer; the next overload then fills in PanelBuyType.Default.
        ShowPanelBuy(itemCode, shopType, Default_Layer, onBuyCancle);
    }

    /// <summary>
    /// 显示Panel_Buy界面
    /// </summary>
    /// <param name="itemCode">要购买的物品Code</param>
    /// <param name="shopType">商店类型</param>
    /// <param name="layerName">在什么层级显示</param>
    public void ShowPanelBuy(int itemCode, ShopType shopType, string layerName, OnBuyCancle onBuyCancle = null)
    {
        // Forwards with PanelBuyType.Default, so only the shield state can make SetViewType hide
        // the send and pay checkboxes.
        ShowPanelBuy(itemCode, shopType, PanelBuySystem.PanelBuyType.Default, layerName, onBuyCancle);
    }

    /// <summary>
    /// 显示Panel_Buy界面
    /// </summary>
    /// <param name="itemCode">要购买的物品Code</param>
    /// <param name="panelType">界面类型</param>
    /// <param name="layerName">在什么层级显示</param>
    public void ShowPanelBuy(int itemCode, ShopType shopType, PanelBuySystem.PanelBuyType panelType, string layerName = Default_Layer, OnBuyCancle onBuyCancle = null)
    {
        // Only one dialog at a time: fields are set and the prefab loaded only while kg is null. A
        // second call while kg is set just logs an error and leaves the current fields as they
        // are.
        if (kg == null)
        {
            shopItemInfo = new ShopItemInfo();
            shopItemInfo.shopType = shopType;
            shopItemInfo.itemCode = itemCode;
            // The starting product is the item's default for this shop type, looked up by item
            // code in ItemInformationManager.
            shopItemInfo.productId = Singleton<ItemInformationManager>.instance[itemCode].GetDefaultProductId(shopType);

            m_OnBuyCancle = onBuyCancle;
            m_LayerName = layerName;
            m_PanelBuyType = panelType;
            // Loading is asynchronous, so every field above must be stored first. OnViewLoadFinish
            // instantiates the prefab, and the view's Awake then raises the open event.
            LoadViewRes();
        }
        else { Singleton<LogManager>.instance.DebugLogError("PanelBuy Already Exist!"); }
    }

   /// <summary>
   /// 初始化BuyView
   /// </summary>
   /// <param name="buyView">view</param>
   /// <param name="itemInfo">要初始化的商品信息</param>
    void InitBuyView(PanelbuySingleView buyView, ShopItemInfo itemInfo)
    {
        // Does nothing if either argument is null. Tickets are offered only when the item allows
        // deduction, its costType is 1 (the same flag that selects the diamond icon) and the mode
        // is Buy.
        if (buyView != null && itemInfo != null)
        {
            bool canDeduction = itemInfo.canUseDeductin && itemInfo.costType == 1 && buyType == BuyType.Buy;
            buyView.SetProductId(itemInfo.itemCode, itemInfo.productId);
            buyView.productPrice = itemInfo.productPriceDiscount;
            buyView.SetProductNames(itemInfo.productNames);
            buyView.SetCanDeduction(canDeduction);
            buyView.SetCostDiamond(itemInfo.costType == 1);
            if (canDeduction)
            {
                buyView.SetDeductionValue(m_DeductionCount);
                buyView.SetDeductionType(itemInfo.deductionType.Equals("8"));
                // Type "7" tickets are worth 10 each and any other type 1000 each. For example, 3
                // tickets of type "7" take 30 off, so a price of 500 shows 470, while 2 tickets of
                // type "8" take 2000 off.
                int deductionPrice = itemInfo.deductionType.Equals("7") ? m_DeductionCount * 10 : m_DeductionCount * 1000;
                buyView.SetPriceDeduction(deductionPrice);
                // Not clamped; the maximum count keeps the deduction within canDeductionValue.
                buyView.SetPriceActually(itemInfo.productPriceDiscount - deductionPrice);
                // Refreshes the plus and minus sprites against the new count.
                SetButtonDeductionState();
            }
        }
    }

    /// <summary>
    /// 设置最大可抵扣券数量
    /// 券最大抵扣数 = min(可抵扣金额 / 券面值, 拥有的券数量)
    /// </summary>
    void SetMaxDeductionCount(ShopItemInfo itemInfo)
    {
        // Reloads the held ticket counts from bag data; SelectProduct later reuses these counts
        // without reloading them.
        m_MyTicketTenCount = DataShortcut.M_BagData.GetSmallDeductionCount();
        m_MyTicketHundredCount = DataShortcut.M_BagData.GetBigDeductionCount();
        m_MaxDeductionCount = itemInfo.deductionType.Equals("8") ? itemInfo.canDeductionValue / 1000 : itemInfo.canDeductionValue / 10;
        // Type "8" is bounded by the hundred-ticket count at 1000 per ticket, type "7" by the
        // ten-ticket count at 10 per ticket, and any other type allows none. For example, a value
        // of 2500 with 5 hundred tickets gives min(2, 5) = 2, and a value of 250 with 12 ten
        // tickets gives min(25, 12) = 12.
        if (itemInfo.deductionType.Equals("8"))
        {
            m_MaxDeductionCount = Mathf.Min(itemInfo.canDeductionValue / 1000, m_MyTicketHundredCount);
        }
        else if (itemInfo.deductionType.Equals("7"))
        {
            m_MaxDeductionCount = Mathf.Min(itemInfo.canDeductionValue / 10, m_MyTicketTenCount);
        }
        else
        {
            m_MaxDeductionCount = 0;
        }
    }

    void LoadViewRes()
    {
        Singleton<AssetManager<GameObject>>.instance.folder = "Data";
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "DialogPrefabs/Shop/PanelBuy", "PanelBuy", OnViewLoadFinish);
    }

    void OnViewLoadFinish(GameObject asset, params object[] objs)
    {
        // Only instantiates; the view's Awake does the rest of the setup.
        GameObject.Instantiate(asset);
    }

    /// <summary>
    /// 置加减按钮是否可用
    /// </summary>
    void SetButtonDeductionState()
    {
        // The add sprite looks enabled until the count reaches the maximum, and the reduce sprite
        // while the count is above zero; with a maximum of 0 both look disabled. Only the sprites
        // change, so AddTicket and ReduceTicket enforce the bounds themselves.
        kg.SetSpriteAddState(m_DeductionCount != m_MaxDeductionCount);
        kg.SetSpriteReduceState(m_DeductionCount != 0);
    }

    /// <summary>
    /// 选择产品
    /// </summary>
    /// <param name="objs"></param>
    void SelectProduct(params object[] objs)
    {
        // The event carries the product index and the checkbox's new state. Unchecking is ignored,
        // so only the newly checked option is applied.
        var index = (int)objs[0];
        var state = (bool)objs[1];
        if (state)
        {
            shopItemInfo.productId = shopItemInfo.productIDs[index];
            // Here any type other than "7" uses the hundred-ticket bound. The count then resets to
            // the new maximum before the redraw.
            m_MaxDeductionCount = shopItemInfo.deductionType.Equals("7") ? Mathf.Min(m_MyTicketTenCount, shopItemInfo.canDeductionValue / 10) : Mathf.Min(m_MyTicketHundredCount,shopItemInfo.canDeductionValue / 1000);
            m_DeductionCount = m_MaxDeductionCount;
            InitBuyView(kg, shopItemInfo);
        }
    }

    /// <summary>
    /// 增加抵扣券数量
    /// </summary>
    /// <param name="objs"></param>
    void AddTicket(params object[] objs)
    {
        // Increments only below the maximum and redraws; at the maximum the click does nothing.
        if (m_DeductionCount + 1 <= m_MaxDeductionCount)
        {
            m_DeductionCount += 1;
            InitBuyView(kg, shopItemInfo);
        }
    }

    /// <summary>
    /// 选择类型 购买
    /// </summary>
    /// <param name="objs"></param>
    void ChangeTypeBuy(params object[] objs)
    {
        var state = (bool)objs[0];
        if (state)
        {
            //为购买才显示抵扣券
            kg.SetCanDeduction(shopItemInfo.canUseDeductin && shopItemInfo.costType == 1);
            // Switching back to Buy lets Confirm send m_DeductionCount, which keeps whatever value
            // it had before the switch.
            buyType = BuyType.Buy;
        }
    }

    /// <summary>
    /// 选择类型 赠送
    /// </summary>
    /// <param name="objs"></param>
    void ChangeTypeSend(params object[] objs)
    {
        var state = (bool)objs[0];
        if (state)
        {
            //为赠送则不显示抵扣券
            kg.SetCanDeduction(false);
            // In Send and AgencyPay modes, Confirm opens the friend list instead of buying, and no
            // ticket count is sent.
            buyType = BuyType.Send;
        }
    }

    /// <summary>
    /// 选择类型 代付
    /// </summary>
    /// <param name="objs"></param>
    void ChangeTypeAgencyPay(params object[] objs)
    {
        var state = (bool)objs[0];
        if (state)
        {
            //为代付则不显示抵扣券
            kg.SetCanDeduction(false);
            buyType = BuyType.AgencyPay;
        }
    }

    /// <summary>
    /// 减少抵扣券数量
    /// </summary>
    /// <param name="objs"></param>
    void ReduceTicket(params object[] objs)
    {
        // Stops at zero, so the count never goes negative.
        if (m_DeductionCount > 0)
        {
            m_DeductionCount -= 1;
            InitBuyView(kg, shopItemInfo);
        }
    }

    /// <summary>
    /// 确定购买
    /// </summary>
    /// <param name="objs"></param>
    void Confirm(params object[] objs)
    {
        if (buyType == BuyType.Buy)
        {
            // int.Parse needs deductionType to be a numeric string. The ticket type and count go
            // with the product id in one request, and the view is then destroyed without running
            // the cancel callback.
            ShopMessage.SHBuyItemReq(shopItemInfo.productId, int.Parse(shopItemInfo.deductionType), m_DeductionCount);
            DestroyView(null);
        }
        else
        {
            //赠送与代付
            kg.ShowPanelFriendList();
        }
    }

    void ConfirmFriendList(params object[] objs)
    {
        // The friend list passes the chosen name as its only argument; an empty or null name skips
        // every request and just closes the view.
        string target = (string)objs[0];
        if (!string.IsNullOrEmpty(target))
        {
            // In the Marry shop the target must equal the player's couple name. Otherwise a notice
            // is shown and the method returns, leaving the dialog and friend list open so another
            // name can be entered.
            if (DataShortcut.M_ShopData.M_ShopType == ShopType.Marry &&
                !DataShortcut.GetMyDatail().coupleName.Equals(target))
            {
                //如果是婚礼商店,而且目标不是另一半，弹出提示窗
                if (buyType == BuyType.AgencyPay)
                {
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["WEDDING_VIVE"], "Notice");
                }
                else if (buyType == BuyType.Send)
                {
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["WEDDING_PAY"], "Notice");
                }
                return;
            }
            else
            {
                if (buyType == BuyType.AgencyPay)
                {
                    // Both requests take a list of product ids, and only the selected one is sent.
                    List<int> ids = new List<int>();
                    ids.Add(shopItemInfo.productId);
                    ShopMessage.SHBillReq(target, ids);
                }
                else if (buyType == BuyType.Send)
                {
                    List<int> ids = new List<int>();
                    ids.Add(shopItemInfo.productId);
                    ShopMessage.SHSendItemReq(target, ids);
                }
            }
        }
        // Reached after a request or an empty name, but not after the Marry-shop notice.
        DestroyView(null);
    }

    void CancleFriendList(params object[] objs)
    {
        // Hides the friend list but keeps the dialog and its chosen mode.
        kg.HideFriendList();
    }

    /// <summary>
    /// 关闭，销毁
    /// </summary>
    void DestroyView(params object[] objs)
    {
        // DestroyImmediate runs the view's OnDestroy at once, which unhooks its handlers and
        // raises the close event before this call returns.
        GameObject.DestroyImmediate(kg.gameObject);
    }

    /// <summary>
    /// 关闭按钮：通知取消后销毁
    /// </summary>
    private void CloseView(params object[] objs)
    {
        // The callback is taken and cleared before destroying, so it runs once and only after the
        // view is gone. Confirm and ConfirmFriendList destroy the view without calling it.
        OnBuyCancle onBuyCancle = m_OnBuyCancle;
        m_OnBuyCancle = null;
        DestroyView(objs);
        if (onBuyCancle != null)
        {
            onBuyCancle();
        }
    }
    
}
