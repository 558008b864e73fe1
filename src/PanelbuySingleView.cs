/*
 * Purchase dialog view. Awake hooks its checkboxes and buttons, moves itself under the PopupNode
 * object, registers with PopupMask, and then raises SHOP_PANELBUYSINGLE_OPEN with itself as the
 * argument. OnDestroy undoes each step and raises the close event. Every user action becomes a
 * GameEvent for a listener to handle, while the public setters only change labels, sprite names,
 * alphas and active states as instructed. The product checkboxes, ticket buttons, mode checkboxes
 * and confirm/close buttons each map to one event, carrying the product index and checkbox state
 * where present.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 购买界面（可通过系统提供接口调用）
/// 界面包含：价格、抵扣券
/// </summary>
public class PanelbuySingleView : BaseView
{
    /// <summary>
    /// Shows the item being bought; filled by SetProductId.
    /// </summary>
    [SerializeField]
    ShopListResCell itemCell;
    //通用类型
    [SerializeField]
    UICheckbox[] btnProductTypes;
    [SerializeField]
    UILabel[] labelProductNames;

    //抵扣券状态
    [SerializeField]
    GameObject objCanDeduction1;
    /// <summary>
    /// The Can and No objects form two pairs that SetCanDeduction always sets opposite to each
    /// other.
    /// </summary>
    [SerializeField]
    GameObject objCanDeduction2;
    [SerializeField]
    GameObject objNoDeduction1;
    [SerializeField]
    GameObject objNoDeduction2;
    /// <summary>
    /// Only one of the two ticket sprites is visible at a time, chosen by SetDeductionType through
    /// alpha.
    /// </summary>
    [SerializeField]
    UISprite spriteSmallDeduction;
    [SerializeField]
    UISprite spriteBigDeduction;
    [SerializeField]
    UILabel labelDeductionCount;
    /// <summary>
    /// Both price labels receive the same value through productPrice.
    /// </summary>
    [SerializeField]
    UILabel labelPriceNoDedu;
    [SerializeField]
    UILabel labelPriceOrigin;
    [SerializeField]
    UILabel labelPriceDeduction;      //抵扣券抵扣金额
    [SerializeField]
    UILabel labelPriceActually;       //实际金额
    [SerializeField]
    UIEventListener btnTicketAdd;
    [SerializeField]
    UIEventListener btnTicketReduce;
    /// <summary>
    /// Sprites whose names SetSpriteAddState and SetSpriteReduceState swap; the buttons themselves
    /// stay clickable.
    /// </summary>
    [SerializeField]
    UISprite m_SpriteAdd;
    [SerializeField]
    UISprite m_SpriteReduce;

    //购买方式
    [SerializeField]
    UICheckbox checkBoxBuy;
    [SerializeField]
    UICheckbox checkBoxSend;
    [SerializeField]
    UICheckbox checkBoxAgencyPay;

    [SerializeField]
    UIEventListener btnConfirm;
    [SerializeField]
    UIEventListener btnClose;

    //好友列表
    [SerializeField]
    GameObject m_PanelFriendList;

    /// <summary>
    /// Currency icons toggled by alpha in SetCostDiamond.
    /// </summary>
    [SerializeField]
    UISprite m_SpriteGold;
    [SerializeField]
    UISprite m_SpriteDiamond;

    private void Awake()
    {
        btnProductTypes[0].onStateChange += OnBtnProductType1Click;
        btnProductTypes[1].onStateChange += OnBtnProductType2Click;
        btnProductTypes[2].onStateChange += OnBtnProductType3Click;
        btnProductTypes[3].onStateChange += OnBtnProductType4Click;

        btnTicketAdd.onClick += OnBtnTicketAddClick;
        btnTicketReduce.onClick += OnBtnTicketReduceClick;

        checkBoxBuy.onStateChange += OnCheckBoxBuy;
        checkBoxSend.onStateChange += OnCheckBoxSend;
        checkBoxAgencyPay.onStateChange += OnCheckBoxAgency;

        btnConfirm.onClick += OnBtnConfimClick;
        btnClose.onClick += OnCloseClick;

        // Buy is checked by default, matching the control's initial BuyType.Buy.
        checkBoxBuy.SetState(true);

        //添加Popup功能
        var msgLayer = GameObject.FindWithTag("PopupNode");
        // An object tagged PopupNode must exist, because FindWithTag returns null otherwise. The
        // view sits there at zero position and unit scale and is registered with PopupMask on that
        // object's layer.
        TransCache.parent = msgLayer.transform;
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;
        PopupMask.instance.Add(this.TransCache, msgLayer.layer);

        // Raised last, so the view is fully wired and placed before the listener receives it.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PANELBUYSINGLE_OPEN, this);
    }

    private void OnDestroy()
    {
        btnProductTypes[0].onStateChange -= OnBtnProductType1Click;
        btnProductTypes[1].onStateChange -= OnBtnProductType2Click;
        btnProductTypes[2].onStateChange -= OnBtnProductType3Click;
        btnProductTypes[3].onStateChange -= OnBtnProductType4Click;

        btnTicketAdd.onClick -= OnBtnTicketAddClick;
        btnTicketReduce.onClick -= OnBtnTicketReduceClick;
        checkBoxBuy.onStateChange -= OnCheckBoxBuy;
        checkBoxSend.onStateChange -= OnCheckBoxSend;
        checkBoxAgencyPay.onStateChange -= OnCheckBoxAgency;
        btnConfirm.onClick -= OnBtnConfimClick;
        btnClose.onClick -= OnCloseClick;

        //移除popup功能
        PopupMask.instance.Remove(this.TransCache);

        // Raised after the view has left PopupMask; the control's DestroyImmediate reaches this
        // point synchronously.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PANELBUYSINGLE_CLOSE);
    }

    /// <summary>
    /// 设置自己所在层级
    /// </summary>
    /// <param name="layerName"></param>
    public void SetViewLayer(string layerName)
    {
        // The whole hierarchy moves to the named layer and PopupMask follows it;
        // LayerMask.NameToLayer returns -1 for an unknown name.
        int layer = LayerMask.NameToLayer(layerName);
        CommonUtil.ChangeLayer(this.transform, layer);
        PopupMask.instance.ChangeLayer(layer);
    }

    /// <summary>
    /// 设置ItemCell
    /// </summary>
    /// <param name="itemCode"></param>
    /// <param name="productID"></param>
    public void SetProductId(int itemCode, int productID)
    {
        itemCell.SetPanelBuyItemCell(itemCode, productID);
    }

    /// <summary>
    /// 设置显示类型
    /// </summary>
    /// <param name="panelType"></param>
    public void SetViewType(PanelBuySystem.PanelBuyType panelType)
    {
        // Send and agency-pay are shown only for a non-BuyOnly panel while ShieldState is not 1;
        // Buy is always shown.
        checkBoxSend.gameObject.SetActive(panelType != PanelBuySystem.PanelBuyType.BuyOnly && UserMgr.getInstance.ShieldState != 1);
        checkBoxAgencyPay.gameObject.SetActive(panelType != PanelBuySystem.PanelBuyType.BuyOnly && UserMgr.getInstance.ShieldState != 1);
    }

    /// <summary>
    /// 设置Add按钮是否可用
    /// </summary>
    /// <param name="isActive"></param>
    public void SetSpriteAddState(bool isActive)
    {
        // Only the sprite name changes, between the normal sprite and its 01 variant.
        if (isActive)
        {
            m_SpriteAdd.spriteName = "G_Bt_s_AddBt";
        }
        else
        {
            m_SpriteAdd.spriteName = "G_Bt_s_AddBt01";
        }
    }

    /// <summary>
    /// 设置Reduce按钮是否可用
    /// </summary>
    /// <param name="isActive"></param>
    public void SetSpriteReduceState(bool isActive)
    {
        if (isActive)
        {
            m_SpriteReduce.spriteName = "G_Bt_s_MinusBt";
        }
        else
        {
            m_SpriteReduce.spriteName = "G_Bt_s_MinusBt01";
        }
    }

    /// <summary>
    /// 设置原始金额
    /// </summary>
    public int productPrice
    {
        set {
            // Write-only; the same value goes to both price labels.
            labelPriceNoDedu.text = value.ToString();
            labelPriceOrigin.text = value.ToString();
        }
    }

    /// <summary>
    /// 设置产品名称
    /// </summary>
    /// <param name="names"></param>
    public void SetProductNames(List<string> names)
    {
        // Shows and names one checkbox per name, up to the number of labels, then hides the rest
        // up to index 3. For example, two names show checkboxes 0 and 1 and hide 2 and 3. i is
        // declared outside the loops so the second loop continues where the first stopped.
        int i = 0;
        for (i = 0; i < names.Count && i < labelProductNames.Length; i++)
        {
            btnProductTypes[i].gameObject.SetActive(true);
            labelProductNames[i].text = names[i];
        }
        for (; i < 4; i++)
        {
            btnProductTypes[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 抵扣券是否可用
    /// </summary>
    /// <param name="canDeduction"></param>
    public void SetCanDeduction(bool canDeduction)
    {
        // Both pairs are set together, with each Can object always opposite its No object.
        if (canDeduction)
        {
            objCanDeduction1.SetActive(true);
            objNoDeduction1.SetActive(false);
            objCanDeduction2.SetActive(true);
            objNoDeduction2.SetActive(false);
        }
        else {
            objCanDeduction1.SetActive(false);
            objNoDeduction1.SetActive(true);
            objCanDeduction2.SetActive(false);
            objNoDeduction2.SetActive(true);
        }
    }

    /// <summary>
    /// 钻石/金币 状态
    /// </summary>
    /// <param name="isCostDiamond"></param>
    public void SetCostDiamond(bool isCostDiamond)
    {
        // Alpha 1 shows an icon and 0 hides it, so exactly one currency icon is visible.
        if (isCostDiamond)
        {
            m_SpriteDiamond.alpha = 1;
            m_SpriteGold.alpha = 0;
        }
        else
        {
            m_SpriteDiamond.alpha = 0;
            m_SpriteGold.alpha = 1;
        }
    }

    /// <summary>
    /// 设置券类型的状态
    /// </summary>
    public void SetDeductionType(bool isBigDeduction)
    {
        // The control passes true for deduction type "8" and false otherwise.
        if (isBigDeduction)
        {
            spriteSmallDeduction.alpha = 0;
            spriteBigDeduction.alpha = 1;
        }
        else
        {
            spriteSmallDeduction.alpha = 1;
            spriteBigDeduction.alpha = 0;
        }
    }
    /// <summary>
    /// 设置抵扣券使用数量
    /// </summary>
    /// <param name="count"></param>
    public void SetDeductionValue(int count)
    {
        // Negative counts are ignored and the label keeps its previous text; a count of 3 shows as
        // x3.
        if (count >= 0)
        {
            labelDeductionCount.text = "x" + count;
        }
    }

    /// <summary>
    /// 设置抵扣券抵扣金额
    /// </summary>
    public void SetPriceDeduction(int price)
    {
        labelPriceDeduction.text = price.ToString();
    }

    /// <summary>
    /// 设置实际金额
    /// </summary>
    public void SetPriceActually(int price)
    {
        labelPriceActually.text = price.ToString();
    }

    /// <summary>
    /// 设置产品Type CheckBox状态
    /// </summary>
    /// <param name="index"></param>
    /// <param name="state"></param>
    public void SetCheckBoxProductState(int index, bool state)
    {
        // index must be within btnProductTypes; the control passes 0 or productIDs.Count - 1.
        btnProductTypes[index].SetState(state);
    }

    /// <summary>
    /// 显示彈出式好友列表
    /// </summary>
    public void ShowPanelFriendList()
    {
        // The activeSelf guard keeps each PopupMask Add paired with one Remove, so repeated
        // confirms don't register the list twice.
        if (!m_PanelFriendList.activeSelf)
        {
            m_PanelFriendList.SetActive(true);
            PopupMask.instance.Add(m_PanelFriendList.transform, m_PanelFriendList.layer);
        }
    }

    /// <summary>
    /// 隐藏彈出式好友列表
    /// </summary>
    public void HideFriendList()
    {
        if (m_PanelFriendList.activeSelf)
        {
            // Removed from PopupMask before deactivation, the reverse order of
            // ShowPanelFriendList.
            PopupMask.instance.Remove(m_PanelFriendList.transform);
            m_PanelFriendList.SetActive(false);
        }
    }

    #region 事件处理
    /// <summary>
    /// ProductType1Click事件处理
    /// </summary>
    /// <param name="isChecked"></param>
    private void OnBtnProductType1Click(bool isChecked)
    {
        // Each product checkbox sends its fixed index with the new checked state; the control
        // ignores unchecked states.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PANELBUYSINGLEPROTYPE_CLICK, 0, isChecked);
    }
    /// <summary>
    /// ProductType2Click事件处理
    /// </summary>
    /// <param name="isChecked"></param>
    private void OnBtnProductType2Click(bool isChecked)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PANELBUYSINGLEPROTYPE_CLICK, 1, isChecked);
    }
    /// <summary>
    /// ProductType3Click事件处理
    /// </summary>
    /// <param name="isChecked"></param>
    private void OnBtnProductType3Click(bool isChecked)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PANELBUYSINGLEPROTYPE_CLICK, 2, isChecked);
    }
    /// <summary>
    /// ProductType4Click事件处理
    /// </summary>
    /// <param name="isChecked"></param>
    private void OnBtnProductType4Click(bool isChecked)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PANELBUYSINGLEPROTYPE_CLICK, 3, isChecked);
    }

    /// <summary>
    /// 抵扣券+Click事件处理
    /// </summary>
    /// <param name="obj"></param>
    private void OnBtnTicketAddClick(GameObject obj)
    {
        // Carries no arguments; the control checks the bounds.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SINGLEBUYTICKETADD_CLICK);
    }
    /// <summary>
    /// 抵扣券-Click事件处理
    /// </summary>
    /// <param name="obj"></param>
    private void OnBtnTicketReduceClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SINGLEBUYTICKETREDUCE_CLICK);
    }

    /// <summary>
    /// CheckBoxBuy事件处理
    /// </summary>
    /// <param name="isChecked"></param>
    private void OnCheckBoxBuy(bool isChecked)
    {
        // Sends the checked state; the mode handlers act only when it is true.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_CHECKBOXBUY_CLICK, isChecked);
    }
    /// <summary>
    /// CheckBoxSend事件处理
    /// </summary>
    /// <param name="isChecked"></param>
    private void OnCheckBoxSend(bool isChecked)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_CHECKBOXSEND_CLICK, isChecked);
    }

    /// <summary>
    /// CheckBoxAgency事件处理
    /// </summary>
    /// <param name="isChecked"></param>
    private void OnCheckBoxAgency(bool isChecked)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_CHECKBOXAGENCYPAY_CLICK, isChecked);
    }

    /// <summary>
    /// 确认按钮事件处理
    /// </summary>
    /// <param name="obj"></param>
    private void OnBtnConfimClick(GameObject obj)
    {
        // The control decides, from its current mode, whether to buy or open the friend list.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SINGLEBUYCONFIRM_CLICK);
    }
    /// <summary>
    /// 关闭按钮事件处理
    /// </summary>
    /// <param name="obj"></param>
    private void OnCloseClick(GameObject obj)
    {
        // Closing goes through the control so that it destroys the view and runs the cancel
        // callback.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SINGLEBUYCLOSE_CLICK);
    }
    #endregion
}
