/*
 * Renders the Disney shop screen and turns its clicks into game events. OnEnable subscribes the
 * buy-all, exit and product-type handlers and raises DISNEYSHOP_VIEW_OPEN with this view.
 * OnDisable undoes all three subscriptions and raises DISNEYSHOP_VIEW_CLOSE. The public setters
 * fill the currency, voucher and category widgets, build or update the displayed role held in
 * m_RoleGroup, and show prompts.
 */
using UnityEngine;

public class DisneyShopView : ShopBaseView
{
    [SerializeField]
    private UIEventListener m_BtnBuyAll = null;

    [SerializeField]
    private UIEventListener m_BtnExit = null;

    [SerializeField]
    private UIDataView m_DataViewProductType = null;

    [SerializeField]
    private UILabel m_LabelGlodCount = null;

    [SerializeField]
    private UILabel m_LabelDiamondCount = null;
	
    /// <summary>
    /// 抵扣券信息
    /// </summary>
    [SerializeField]
    private UILabel m_LabelDeductionTenCount = null;

    [SerializeField]
    private UILabel m_LabelDeductionThousandCount = null;

    [SerializeField]
    private RenderShow m_RenderShowRole = null;

    [SerializeField]
    private RoleShowRule m_RoleShowRule = null;

    public DisneyShopView()
        : base()
    {
    }

    /// <summary>
    /// Handlers are added on every enable and removed on every disable.
    /// </summary>
    private void OnEnable()
    {
        m_BtnBuyAll.onClick += OnBtnBuyAllClick;
        m_BtnExit.onClick += OnBtnExitClick;
        m_DataViewProductType.ItemClicked += OnProductTypeClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DISNEYSHOP_VIEW_OPEN, this);
    }

    private void OnDisable()
    {
        m_BtnBuyAll.onClick -= OnBtnBuyAllClick;
        m_BtnExit.onClick -= OnBtnExitClick;
        m_DataViewProductType.ItemClicked -= OnProductTypeClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DISNEYSHOP_VIEW_CLOSE);
    }

    private void OnBtnBuyAllClick(GameObject obj)
    {
        // The clicked button's GameObject is passed on as the event argument; the add-all cart
        // handler reads it to get the animation's start position.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_ALLADDCART_CLICK, obj);
    }

    private void OnBtnExitClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_EXIT_CLICK);
    }

    private void OnProductTypeClick(int cellIndex, int dataIndex, string message)
    {
        // Only item clicks whose message is "ProductType" are forwarded, and they carry the data
        // index rather than the cell index.
        if (message.Equals("ProductType"))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DISNEYSHOP_PRODUCTTYPE_CLICK, dataIndex);
        }
    }

    #region 视图刷新
    public void SetGoldCount(int goldCount)
    {
        m_LabelGlodCount.text = goldCount.ToString();
    }

    public void SetDiamondCount(int diamondCount)
    {
        m_LabelDiamondCount.text = diamondCount.ToString();
    }

    public void SetDeductionTen(int deductionTenCount)
    {
        // Voucher counts are shown with an "x" prefix; for example, 3 becomes "x3".
        m_LabelDeductionTenCount.text = "x" + deductionTenCount.ToString();
    }
    public void SetDeductionThousand(int deductionThousandCount)
    {
        m_LabelDeductionThousandCount.text = "x" + deductionThousandCount.ToString();
    }

    public void SetItemTypeData(DisneyProductTitleDataCollection dataCollection)
    {
        m_DataViewProductType.DataCollection = dataCollection;
        // The category list is activated when data is assigned while it is hidden; later calls
        // only swap the collection.
        if (!m_DataViewProductType.gameObject.activeSelf)
        {
            m_DataViewProductType.gameObject.SetActive(true);
        }
    }

    public void CreatRole(RoleInfo roleInfo)
    {
        // The current role group is handed to DeleteRole before anything else, even when roleInfo
        // is null; a new group is created only for a non-null roleInfo.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);

        if (roleInfo != null)
        {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo,true,m_RoleShowRule);
            RoleShowHelper.Link(m_RoleGroup, m_RenderShowRole);
            m_RoleGroup.AllowScale();
        }
    }

    public void PopupMessage(string message)
    {
        // The prompt is given a fixed position vector and the object tagged "Prompt", and is
        // titled "Notice".
        PromptDlg.getInstance.init(
            message,
            new Vector3(0, 90, -250),
            GameObject.FindGameObjectWithTag("Prompt"),
            0,
            0,
            "Notice",
            null
                );
    }

    public void PopUpNoticeDlg(string message)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, message, (NoticeDlgControl.NoticeBtnClick)null, null, false);
    }


    public void RefreshRoleAvatar(AvatarInfo aInfo)
    {
        // Avatar changes are ignored while no role group exists.
        if (m_RoleGroup != null)
        {
            m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, aInfo);
        }
    }
    #endregion
}
