/*
 * Cart popup view built from NGUI widgets. OnEnable subscribes to the widget callbacks and raises
 * SHOP_CARTVIEW_OPEN, passing itself as the argument. OnDisable unsubscribes and raises
 * SHOP_CARTVIEW_CLOSE. Each callback does nothing but re-raise a GameEvent with its arguments, so
 * all cart logic lives with whoever handles those events. In the other direction it offers
 * write-only int properties that format labels, plus methods that swap sprites, toggle panels and
 * show messages. It holds no cart data itself.
 */
using UnityEngine;

public class ShopCartView : BaseView
{
#region Variables
    /// <summary>
    /// Wallet balance and bag ticket stock labels, written through goldCount, diamondCount and the
    /// ticket count properties.
    /// </summary>
    [SerializeField]
    private UILabel labelGoldCount;
    [SerializeField]
    private UILabel labelDiamondCount;
    [SerializeField]
    private UILabel labelTicketTenCount;
    [SerializeField]
    private UILabel labelTicketHundredCount;

    /// <summary>
    /// Ticket icons. SetNoDeduction hides them together with their count labels.
    /// </summary>
    [SerializeField]
    private UISprite m_SpriteTicketTen;
    [SerializeField]
    private UISprite m_SpriteTicketHundred;
    
    /// <summary>
    /// Cost breakdown. labelDiamondReduce1 shows the ten-ticket reduction and labelDiamondReduce2
    /// the hundred-ticket reduction.
    /// </summary>
    [SerializeField]
    private UILabel labelDiamondCostTotal;
    [SerializeField]
    private UILabel labelTicketTenUse;
    [SerializeField]
    private UILabel labelTicketHundredUse;
    [SerializeField]
    private UILabel labelDiamondReduce1;
    [SerializeField]
    private UILabel labelDiamondReduce2;
    [SerializeField]
    private UILabel labelDiamondActually;
    [SerializeField]
    private UILabel labelGoldActually;

    [SerializeField]
    private UICheckbox checkBoxSelAll;
    /// <summary>
    /// Long-click listeners. Each onLongClick raises one add or reduce event, so each callback
    /// changes ticket use by one step.
    /// </summary>
    [SerializeField]
    private UILongClickListener btnTicketTenUseAdd;
    [SerializeField]
    private UILongClickListener btnTicketTenUseReduce;
    [SerializeField]
    private UILongClickListener btnTicketHundredAdd;
    [SerializeField]
    private UILongClickListener btnTicketHundredReduce;
    /// <summary>
    /// The three mode checkboxes. Each raises its own event with its checked state, and receivers
    /// act only on true.
    /// </summary>
    [SerializeField]
    private UICheckbox btnBuy;
    [SerializeField]
    private UICheckbox btnGift;
    [SerializeField]
    private UICheckbox btnAgencyPay;
    [SerializeField]
    private UIDataView dataViewCartList;

    [SerializeField]
    private UIEventListener btnConfirm;

    [SerializeField]
    private UIPanel panelFriendList;
    [SerializeField]
    private UIDataView dataViewFriendList;
    [SerializeField]
    private Transform m_TransPopupNode;

    /// <summary>
    /// Sprites for the add and reduce buttons, switched between an active name and a name ending in
    /// 01 for inactive.
    /// </summary>
    [SerializeField]
    private UISprite m_SpriteDeductionTenAdd;
    [SerializeField]
    private UISprite m_SpriteDeductionTenReduce;
    [SerializeField]
    private UISprite m_SpriteDeductionHundredAdd;
    [SerializeField]
    private UISprite m_SpriteDeductionHundredReduce;

    /// <summary>
    /// Two alternative layouts. SetDeductionState activates exactly one of them.
    /// </summary>
    [SerializeField]
    private GameObject m_ObjNoDeductionUse;
    [SerializeField]
    private GameObject m_ObjDeductionUse;
    /// <summary>
    /// Copies of the net gold and diamond values for the no-deduction layout.
    /// </summary>
    [SerializeField]
    private UILabel m_LabelNoDeducGold;
    [SerializeField]
    private UILabel m_LabelNoDeducDiamond;

    [SerializeField]
    private PopupClose m_PopupClose;

    private float m_MaskDepth;
    private int   m_MaskLayer;

    // Local Variables
    private int friendListIndex = -1;
#endregion

#region UIScripts Outer Methods
    /// <summary>
    /// Each subscription here has a matching removal in OnDisable, so repeated enabling does not
    /// stack handlers.
    /// </summary>
    void OnEnable()
    {
        checkBoxSelAll.onStateChange += OnCheckBoxSelAllClick;
        btnTicketTenUseAdd.onLongClick += OnTicketTenUseAddClick;
        btnTicketTenUseReduce.onLongClick += OnTicketTenUseReduceClick;
        btnTicketHundredAdd.onLongClick += OnTicketHundredAddClick;
        btnTicketHundredReduce.onLongClick += OnTicketHundredReduceClick;
        btnBuy.onStateChange += OnBtnBuyClick;
        btnGift.onStateChange += OnBtnGiftClick;
        btnAgencyPay.onStateChange += OnBtnAgencyPayClick;

        btnConfirm.onClick += OnButtonConfirmClick;

        dataViewCartList.ItemClicked += OnCartListCellClick;

        friendListIndex = -1;

        // Passes this view as the event argument so the receiver can drive it.
        EventControl.TriggerEvent(GameEvent.SHOP_CARTVIEW_OPEN, this);
    }

    void OnDisable()
    {
        checkBoxSelAll.onStateChange -= OnCheckBoxSelAllClick;
        btnTicketTenUseAdd.onLongClick -= OnTicketTenUseAddClick;
        btnTicketTenUseReduce.onLongClick -= OnTicketTenUseReduceClick;
        btnTicketHundredAdd.onLongClick -= OnTicketHundredAddClick;
        btnTicketHundredReduce.onLongClick -= OnTicketHundredReduceClick;
        btnBuy.onStateChange -= OnBtnBuyClick;
        btnGift.onStateChange -= OnBtnGiftClick;
        btnAgencyPay.onStateChange -= OnBtnAgencyPayClick;
        
        btnConfirm.onClick -= OnButtonConfirmClick;

        dataViewCartList.ItemClicked -= OnCartListCellClick;

        // Raised with no argument, after every handler has been removed.
        EventControl.TriggerEvent(GameEvent.SHOP_CARTVIEW_CLOSE);
    }
#endregion

#region Outer Methods
    public void SetListDataCollection(IDataCollection dataCollection)
    {
        // Hands the cart collection to the list widget, which builds its cells from it.
        dataViewCartList.DataCollection = dataCollection;
    }

    public int goldCount
    {
        set{
            labelGoldCount.text = value.ToString();
        }
    }

    public int diamondCount
    {
        set{
            labelDiamondCount.text = value.ToString();
        }
    }

    public int ticketTenCount
    {
        set{
            // Counts are shown with an x prefix, so 3 becomes x3.
            labelTicketTenCount.text = "x" + value.ToString();
        }
    }

    public int ticketHundredCount
    {
        set{
            labelTicketHundredCount.text = "x" + value.ToString();
        }
    }

    public int ticketTenUse
    {
        set{
            labelTicketTenUse.text = "x" + value.ToString();
        }
    }

    public int ticketHundredUse
    {
        set{
            labelTicketHundredUse.text = "x" + value.ToString();
        }
    }

    public int diamondTotal
    {
        set{
            labelDiamondCostTotal.text = value.ToString();
        }
    }

    public int diamondReduceTen
    {
        set{
            labelDiamondReduce1.text = value.ToString();
        }
    }

    public int diamondReduceHundred
    {
        set{
            labelDiamondReduce2.text = value.ToString();
        }
    }

    public int diamondUseActually
    {
        set{
            // Writes the same number to both layouts, so whichever one SetDeductionState shows is
            // current.
            labelDiamondActually.text = value.ToString();
            m_LabelNoDeducDiamond.text = value.ToString();
        }
    }

    public int goldUseTotal
    {
        set{
            // Gold has no deduction, so its net label shows the total as given.
            labelGoldActually.text = value.ToString();
            m_LabelNoDeducGold.text = value.ToString();
        }
    }

    public void SetVIPState(bool state)
    {
        // True hides both the gift and agency-pay options, leaving Buy as the only mode.
        btnGift.gameObject.SetActive(!state);
        btnAgencyPay.gameObject.SetActive(!state);
    }

    public void SetCkbAllState(bool state)
    {
        checkBoxSelAll.SetState(state);
    }

    public void SetDeductionState(bool isUse)
    {
        // The two layouts are mutually exclusive.
        m_ObjDeductionUse.SetActive(isUse);
        m_ObjNoDeductionUse.SetActive(!isUse);
    }
    
    public void SetNoDeduction()
    {
        SetDeductionState(false);
        // These are hidden with alpha 0 rather than being deactivated, so their objects stay
        // active.
        labelTicketTenCount.alpha = 0;
        labelTicketHundredCount.alpha = 0;
        m_SpriteTicketTen.alpha = 0;
        m_SpriteTicketHundred.alpha = 0;
    }

    
    public void SetDeductionTenAddState(bool isActive)
    {
        if ( isActive )
        {
            // Sprite only. The long-click listener still fires when the button looks inactive.
            m_SpriteDeductionTenAdd.spriteName = "G_Bt_s_AddBt";
        }
        else
        {
            m_SpriteDeductionTenAdd.spriteName = "G_Bt_s_AddBt01";
        }
    }
    
    public void SetDeductionTenReduceState(bool isActive)
    {
        if ( isActive )
        {
            m_SpriteDeductionTenReduce.spriteName = "G_Bt_s_MinusBt";
        }
        else
        {
            m_SpriteDeductionTenReduce.spriteName = "G_Bt_s_MinusBt01";
        }
    }
    
    public void SetDeductionHundredAddState(bool isActive)
    {
        if ( isActive )
        {
            m_SpriteDeductionHundredAdd.spriteName = "G_Bt_s_AddBt";
        }
        else
        {
            m_SpriteDeductionHundredAdd.spriteName = "G_Bt_s_AddBt01";
        }
    }
    
    public void SetDeductionHundredReduceState(bool isActive)
    {
        if ( isActive )
        {
            m_SpriteDeductionHundredReduce.spriteName = "G_Bt_s_MinusBt";
        }
        else
        {
            m_SpriteDeductionHundredReduce.spriteName = "G_Bt_s_MinusBt01";
        }
    }

    public void CloseCart()
    {
        m_PopupClose.Close();
    }

    public void ShowPanelFriendList()
    {
        // Registers the panel with PopupMask and turns off autoCheckUp. HidePanelFriendList undoes
        // both, so the two calls are meant to be paired.
        panelFriendList.gameObject.SetActive(true);
        PopupMask.instance.Add(panelFriendList.transform, string.Empty);
        PopupMask.autoCheckUp = false;
    }

    public void HidePanelFriendList()
    {
        panelFriendList.gameObject.SetActive(false);
        // Removes the panel from PopupMask and turns autoCheckUp back on.
        PopupMask.instance.Remove(panelFriendList.transform);
        PopupMask.autoCheckUp = true;
    }

    public void PopupMessage(string message)
    {
        // Shows the message through the shared prompt dialog.
        PromptDlg.getInstance.initSimple(message, -250f);
    }
#endregion

#region UIScripts Callbacks
    void OnCheckBoxSelAllClick(bool isChecked)
    {
        EventControl.TriggerEvent(GameEvent.SHOP_BTNSELECTALL_CLICK, isChecked);
    }

    void OnTicketTenUseAddClick(GameObject obj)
    {
        EventControl.TriggerEvent(GameEvent.SHOP_CARTTICKETTENADD_CLICK);
    }

    void OnTicketTenUseReduceClick(GameObject obj)
    {
        EventControl.TriggerEvent(GameEvent.SHOP_CARTTICKETTENREDUCE_CLICK);
    }

    void OnTicketHundredAddClick(GameObject obj)
    {
        EventControl.TriggerEvent(GameEvent.SHOP_CARTTICKETHUNDREDADD_CLICK);
    }

    void OnTicketHundredReduceClick(GameObject obj)
    {
        EventControl.TriggerEvent(GameEvent.SHOP_CARTTICKETHUNDREDREDUCE_CLICK);
    }

    void OnBtnBuyClick(bool isChecked)
    {
        EventControl.TriggerEvent(GameEvent.SHOP_CARTCKBBUY_CLICK, isChecked);
    }

    void OnBtnGiftClick(bool isChecked)
    {
        EventControl.TriggerEvent(GameEvent.SHOP_CARTCKBGIFT_CLICK, isChecked);
    }

    void OnBtnAgencyPayClick(bool isChecked)
    {
        EventControl.TriggerEvent(GameEvent.SHOP_CARTCKBAGENCYPAY_CLICK, isChecked);
    }

    void OnCartListCellClick(int cellIndex, int dataIndex, string message)
    {
        // Maps the message string sent by a list cell to an event. dataIndex is the position in
        // the data collection, which the receiver uses as the cart index. ProductSelectN carries
        // product index N, from 0 to 3. Any other string is ignored.
        if(message.Equals("ItemSelect"))
        {
            EventControl.TriggerEvent(GameEvent.SHOP_ITEMSELECT_CLICK, dataIndex);
        }
        else if(message.Equals("ProductSelect0"))
        {
            EventControl.TriggerEvent(GameEvent.SHOP_PRODUCTSELECT_CLICK, dataIndex, 0);
        }
        else if(message.Equals("ProductSelect1"))
        {
            EventControl.TriggerEvent(GameEvent.SHOP_PRODUCTSELECT_CLICK, dataIndex, 1);
        }
        else if(message.Equals("ProductSelect2"))
        {
            EventControl.TriggerEvent(GameEvent.SHOP_PRODUCTSELECT_CLICK, dataIndex, 2);
        }
        else if(message.Equals("ProductSelect3"))
        {
            EventControl.TriggerEvent(GameEvent.SHOP_PRODUCTSELECT_CLICK, dataIndex, 3);
        }
        else if(message.Equals("ItemCancle"))
        {
            // Raises the remove-item event for that cart index.
            EventControl.TriggerEvent(GameEvent.SHOP_CANCELITEM_CLICK, dataIndex);
        }
    }

    void OnButtonConfirmClick(GameObject obj)
    {
        // Only raises the confirm event; checking the selection and choosing the buy mode happen
        // in its handler.
        EventControl.TriggerEvent(GameEvent.SHOP_CART_CONFIRM_CLICK);
    }
#endregion
}
