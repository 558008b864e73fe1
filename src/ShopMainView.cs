/*
 * Main shop screen. It wires the VIP-detail, exit and buy-all buttons to game events and raises
 * open and close events with itself as the argument. It exposes write-only setters that format
 * currency and ticket labels. It also hosts a role preview built through RoleFactory and linked to
 * a RenderShow; the preview is removed on disable. Normal and VIP modes toggle mirrored sets of
 * sprites, backgrounds and filter objects. The VIP notice panel is closed by polling PopupMask
 * each frame.
 */
using UnityEngine;
using System.Collections;
using soldenex.csharp;

public class ShopMainView : ShopBaseView
{
    [SerializeField]
    private UIEventListener buttonVIPShopDetail;

    [SerializeField]
    private UILabel labelGold;
    [SerializeField]
    private UILabel labelDiamond;
    [SerializeField]
    private UILabel labelTicketTen;
    [SerializeField]
    private UILabel labelTicketHundred;

    [SerializeField]
    private GameObject objPopMessageNode;

    [SerializeField]
    private UIEventListener btnExit;
    [SerializeField]
    private GameObject objVipBGs;

    [SerializeField]
    private RoleShowRule showRule;
    [SerializeField]
    private RenderShow m_RenderShowRole;
    [SerializeField]
    private UIEventListener btnBuyAll;
    [SerializeField]
    private UIPanel m_PanelVIPNotice;
    [SerializeField]
    private Popup m_PopupVIP;

    [SerializeField]
    private UISprite m_SpriteShopType;
    [SerializeField]
    private UISprite m_SpriteNormalShopText;
    [SerializeField]
    private UISlicedSprite m_SpriteShopListBG;

    [SerializeField]
    private GameObject m_ObjNormalBG;
    [SerializeField]
    private GameObject m_ObjVIPBG;

    [SerializeField]
    private GameObject m_ObjNormalFilter;
    [SerializeField]
    private GameObject m_ObjVIPFilter;

    

    float m_MaskDepth;
    int m_MaskLayer;
    int friendListIndex = -1;

    /// <summary>
    /// friendListIndex is reset to -1 on every enable.
    /// </summary>
    void OnEnable()
    {
        buttonVIPShopDetail.onClick += OnButtonVIPShopDetailClick;

        btnExit.onClick += OnExitClick;
        btnBuyAll.onClick += OnBtnBuyAllClick;

        friendListIndex = -1;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_MAINVIEW_OPEN, this);
    }

    void OnDisable()
    {
        buttonVIPShopDetail.onClick -= OnButtonVIPShopDetailClick;

        btnExit.onClick -= OnExitClick;
        btnBuyAll.onClick -= OnBtnBuyAllClick;

        // The preview role is removed before the close event is raised.
        DestroyRole();

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_MAINVIEW_CLOSE);
    }
    
    /// <summary>
    /// Setter only. It shows or hides the VIP detail button's whole GameObject.
    /// </summary>
    public bool buttonVIPShopDetailActive
    {
        set
        {
            buttonVIPShopDetail.gameObject.SetActive(value);
        }
    }

    public int goldCount
    {
        set
        {
            labelGold.text = value.ToString();
        }
    }

    public int diamondCount
    {
        set
        {
            labelDiamond.text = value.ToString();
        }
    }

    /// <summary>
    /// Ticket counts get an "x" prefix, so 3 shows as "x3". Gold and diamond are shown as bare
    /// numbers.
    /// </summary>
    public int ticketTenCount
    {
        set
        {
            labelTicketTen.text = "x" + value.ToString();
        }
    }

    public int ticketHundredCount
    {
        set
        {
            labelTicketHundred.text = "x" + value.ToString();
        }
    }
    
    public void ShowItemDetail(int i, string detail)
    {
    }

    #region PopupMeaasge
    public void PopupMessage(string message)
    {
        // Shows a prompt at a fixed local offset under objPopMessageNode.
        PromptDlg.getInstance.init(message, new Vector3(0f, 90f, -10f), objPopMessageNode, -10, 0, "Notice");
    }

    public void PopUpNoticeDlg(string message)
    {
        // Passes PopupVIPPanel to the notice system as its callback, which links the notice to
        // opening the VIP popup.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, message, "Notice", PopupVIPPanel);
    }

    public void PopupVIPPanel()
    {
        m_PopupVIP.Open();
    }
    #endregion

    /// <summary>
    /// Any existing role group is handed to DeleteRole first. A new one is created, linked to the
    /// render view and allowed to scale only when roleInfo is not null.
    /// </summary>
    public void CreatRole(RoleInfo roleInfo)
    {
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        if (roleInfo != null)
        {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo,
                true, showRule);

            RoleShowHelper.Link(m_RoleGroup, m_RenderShowRole);
            m_RoleGroup.AllowScale();
        }
    }

    public void RefreshRoleAvatar(AvatarInfo aInfo)
    {
        // Does nothing until CreatRole has produced a role group.
        if(m_RoleGroup != null)
        {
            m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, aInfo);
        }
    }

    public void DestroyRole()
    {
        if (m_RoleGroup != null)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        }
    }

    void OnExitClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_EXIT_CLICK);
    }

    /// <summary>
    /// Opens the notice panel only when it is hidden, so repeat clicks start no extra polling
    /// coroutine.
    /// </summary>
    void OnButtonVIPShopDetailClick(GameObject obj)
    {
        if (m_PanelVIPNotice.gameObject.activeSelf == false)
        {
            SetGameObjectActive(m_PanelVIPNotice.gameObject, true, string.Empty);
            StartCoroutine(CheckMaskClose());
        }
    }

    void HidePanelVIPNotice()
    {
        SetGameObjectActive(m_PanelVIPNotice.gameObject, false, string.Empty);
    }

    void OnResCellBtnClick(object content, Transform cell)
    {
        int index = (int)content;
    }

    /// <summary>
    /// SetNormalShopUI and SetVIPShopUI set the same eight elements to opposite states, so calling
    /// either fully switches the mode.
    /// </summary>
    public void SetNormalShopUI()
    {
        m_SpriteShopType.spriteName = "Titlediban";
        m_SpriteNormalShopText.alpha = 1f;
        m_SpriteShopListBG.spriteName = "slc_Dadiban";
        m_ObjNormalBG.SetActive(true);
        m_ObjVIPBG.SetActive(false);
        buttonVIPShopDetailActive = false;
        m_ObjNormalFilter.SetActive(true);
        m_ObjVIPFilter.SetActive(false);
    }

    public void SetVIPShopUI()
    {
        m_SpriteShopType.spriteName = "VIPshopbiaoti";
        m_SpriteNormalShopText.alpha = 0f;
        m_SpriteShopListBG.spriteName = "slc_VIPDiban";
        m_ObjNormalBG.SetActive(false);
        m_ObjVIPBG.SetActive(true);
        buttonVIPShopDetailActive = true;
        m_ObjNormalFilter.SetActive(false);
        m_ObjVIPFilter.SetActive(true);
    }

    void OnCheckBoxGender(bool isChecked)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_CHANGEGENDER_CLICK, isChecked);
    }

    void OnBtnBuyAllClick(GameObject obj)
    {
        // The clicked button object is passed as the event argument.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_ALLADDCART_CLICK, obj);
    }

    /// <summary>
    /// Waits one frame at a time until the popup mask reports a selection, then hides the VIP
    /// notice panel.
    /// </summary>
    System.Collections.IEnumerator CheckMaskClose()
    {
        while (!PopupMask.selected)
        {
            yield return 1;
        }

        HidePanelVIPNotice();
    }
}
