/*
 * Main marriage screen. It announces itself with LOVERS_VIEW_OPEN in Awake and LOVERS_VIEW_CLOSE
 * in OnDestroy, and its public methods show or hide its panels (waiting, marrying, married, ring
 * upgrade, commemorative coin) and fill their labels, sprites and role models. Most button
 * handlers only raise a LOVERS_* event, or open a confirm dialog whose callback raises the event
 * or sends the room request. Ring level is shown in two forms throughout: as an index into
 * CoupleRingName and as a two-digit sprite name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 结婚界面
/// </summary>
public class MarryView : BaseView
{
    [SerializeField]
    private GameObject m_PanelWaiting;

    [SerializeField]
    private GameObject m_PanelDouble;

    [SerializeField]
    private GameObject m_PanelMyMarry;

    [SerializeField]
    private GameObject m_PanelRingUp;

    [SerializeField]
    private UILabel m_lblCoupleName;

    [SerializeField]
    private UILabel m_selfName;

    [SerializeField]
    private UILabel m_coupleName;

    [SerializeField]
    private GameObject m_picIcon;

    [SerializeField]
    private GameObject m_coupuPicIcon;

    [SerializeField]
    private UILabel m_lblIReWeddingInfo;

    [SerializeField]
    private UILabel m_lblRingName;

    [SerializeField]
    private UILabel m_lblCoupleLv;

    [SerializeField]
    private UISlider m_ProgressBar;

    [SerializeField]
    private UILabel m_lblPercentage;

    [SerializeField]
    private RoleShowRule m_RoleShowRule;

    [SerializeField]
    private RenderShow m_RenderShowRole;

    [SerializeField]
    private UISlicedSprite m_RingLevel;

    [SerializeField]
    private GameObject m_buyCommemorativeCoinPanel;

    [SerializeField]
    private GameObject m_StartButton;

    [SerializeField]
    private GameObject m_JoinButton;

    [SerializeField]
    private GameObject m_ReStartButton;

    [SerializeField]
    private GameObject m_ReJoinButton;

    float m_DepthOfPanelRing = 0.0f;

    /// <summary>
    /// Seventeen ring names are read from the language table when the component is constructed, so
    /// the table must already be loaded; ring level 0 maps to NAME_1 and 16 to NAME_17, and any
    /// level above 16 throws when used as an index.
    /// </summary>
    private string[] CoupleRingName = {
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_1],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_2],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_3],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_4],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_5],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_6],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_7],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_8],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_9],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_10],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_11],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_12],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_13],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_14],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_15],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_16],
                                          UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_17]
                                      };

    #region Unity Methord

    /// <summary>
    /// Passes itself with LOVERS_VIEW_OPEN so that listeners can call its public methods; OnDestroy
    /// sends the close event without the view.
    /// </summary>
    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_VIEW_OPEN, this);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    #endregion

    #region Public Methord

    /// <summary>
    /// 创建人物模型
    /// </summary>
    /// <param name="roleInfoSelf"></param>
    /// <param name="roleInfoCoup"></param>
    public void CreatePlayerModel(RoleInfo roleInfoSelf, RoleInfo roleInfoCoup)
    {
        // Nothing is created unless both role infos are given; the pair is built together and
        // linked to the render display.
        if (roleInfoSelf != null && roleInfoCoup != null)
        {
            RoleGroup aRoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRoles(roleInfoSelf, roleInfoCoup, m_RoleShowRule, true);
            RoleShowHelper.Link(aRoleGroup, m_RenderShowRole);
        }
    }

    /// <summary>
    /// 隐藏所有面板
    /// </summary>
    public void HideAllPanel()
    {
        // Hides the waiting, ring-upgrade, marrying and married panels; the coin panel and the
        // four buttons keep their state.
        m_PanelWaiting.SetActive(false);
        m_PanelRingUp.SetActive(false);
        HideMarryingPanel();
        HideMarriedPanel();
    }

    /// <summary>
    /// 刷新求婚按钮
    /// </summary>
    /// <param name="enable"></param>
    public void RefreshStartButton(bool enable)
    {
        // Each Refresh method only toggles the active state of one button.
        m_StartButton.SetActive(enable);
    }

    /// <summary>
    /// 刷新进入房间按钮
    /// </summary>
    /// <param name="enable"></param>
    public void RefreshJointButton(bool enable)
    {
        m_JoinButton.SetActive(enable);
    }

    /// <summary>
    /// 刷新重新求婚按钮
    /// </summary>
    /// <param name="enable"></param>
    public void RefreshReStartButton(bool enable)
    {
        m_ReStartButton.SetActive(enable);
    }

    /// <summary>
    /// 刷新重新进入房间按钮
    /// </summary>
    /// <param name="enable"></param>
    public void RefreshReJointButton(bool enable)
    {
        m_ReJoinButton.SetActive(enable);
    }

    #endregion

    #region Marrying Methord

    /// <summary>
    /// 准备婚礼界面
    /// </summary>
    /// <param name="coupleName"></param>
    public void ShowMarryingPanel(string coupleName, string selfname, string selfStrHeadTime, string coupleStrHeadTime, int selfUserIndex, int coupleUserIndex)
    {
        // The partner's name goes into both partner labels, and each head icon is fetched with its
        // own time string and user index.
        m_PanelMyMarry.SetActive(true);
        m_lblCoupleName.text = coupleName;
        m_coupleName.text = coupleName;
        m_selfName.text = selfname;

        iconSpriteInit.checkAndDownImage(coupleStrHeadTime, coupleUserIndex, m_coupuPicIcon);
        iconSpriteInit.checkAndDownImage(selfStrHeadTime, selfUserIndex, m_picIcon);
    }

    /// <summary>
    /// 隐藏准备婚礼面板
    /// </summary>
    public void HideMarryingPanel()
    {
        m_PanelMyMarry.SetActive(false);
    }

    #endregion

    #region Married Methord

    /// <summary>
    /// 显示婚礼完成面板
    /// </summary>
    /// <param name="ringLevelspriteName"></param>
    /// <param name="ringLevel"></param>
    /// <param name="progressValue"></param>
    /// <param name="progressText"></param>
    /// 
    public void ShowMarriedPanel(string ringLevelspriteName, int ringLevel, float progressValue, string progressText)
    {
        m_PanelDouble.SetActive(true);
        // ringLevel indexes CoupleRingName directly, so it must be 0 to 16; the couple level shown
        // comes from the player details, not from a parameter.
        m_lblIReWeddingInfo.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.MARRY_REQUEST_BUYCOMMEMORATIVECOIN],
                                    Singleton<GlobalManager>.instance.CommemorativeCoin);
        m_lblRingName.text = CoupleRingName[ringLevel];
        m_lblCoupleLv.text = "Lv." + DataShortcut.GetMyDatail().GetCoupleLevel().ToString();
        m_RingLevel.spriteName = ringLevelspriteName;
        // progressValue goes straight into the slider and progressText is shown as given; no
        // percentage is computed here.
        m_ProgressBar.sliderValue = progressValue;
        m_lblPercentage.text = progressText;
    }

    /// <summary>
    /// 隐藏婚礼完成后面板
    /// </summary>
    public void HideMarriedPanel()
    {
        m_PanelDouble.SetActive(false);
    }
    #endregion

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_VIEW_CLOSE);
    }

    #region Button Methord

    #region Divroce

    /// <summary>
    /// 结束婚姻请求
    /// </summary>
    void DivroceRequestClicked()
    {
        // Confirming this dialog calls OnDivroceRequestClicked, which requests divorce with byte
        // 0; the immediate path instead sends byte 1 from the dialog that ShowDivroceImmediacyInfo
        // opens.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg("", UserMgr.getInstance.languageReader["STATE_MARRY_DIV_MARRY_TIP_2"], "Notice", OnDivroceRequestClicked, null);
    }

    void OnDivroceRequestClicked()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_DIVORCE, (byte)0);
    }

    /// <summary>
    /// 立即离婚
    /// </summary>
    void DivroceImmediacyClicked()
    {
        // Only raises the event; the immediate-divorce request itself is sent from the dialog that
        // ShowDivroceImmediacyInfo opens.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_DIVROCE_IMMEDIACY_CLICKED);
    }

    void OnDivroceImmediacyClicked()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_DIVORCE, (byte)1);
    }

    /// <summary>
    /// 显示离婚提示
    /// </summary>
    /// <param name="message"></param>
    public void ShowDivroceImmediacyInfo(string message)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg("", message, "Notice", OnDivroceImmediacyClicked, null);
    }

    #endregion

    /// <summary>
    /// 简易信息提示
    /// </summary>
    /// <param name="msg"></param>
    public void ShowTipsInfo(string msg)
    {
        PromptDlg.getInstance.initSimple(msg, -250); 
    }

    #region Update Ring

    /// <summary>
    /// 显示升级道具
    /// </summary>
    void ShowUpdateRingButtonClicked()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_UPDATE_RING);
    }

    /// <summary>
    /// 显示升级道具面板
    /// </summary>
    public void ShowUpdateRingInfo()
    {
        // Adds the ring panel to the popup mask; CloseRingUpDlg removes the same transform when it
        // hides the panel.
        m_PanelRingUp.SetActive(true);
        PopupMask.instance.Add(m_PanelRingUp.transform);
    }

    /// <summary>
    /// 购买纪念币点击
    /// </summary>
    void BuyCommemocrativeCoinClicked()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_BUY_COMMEMORATIVE_COIN);
    }

    /// <summary>
    /// 关闭升级道具界面
    /// </summary>
    void CloseRingUpDlg()
    {
        m_PanelRingUp.SetActive(false);
        PopupMask.instance.Remove(m_PanelRingUp.transform);
    }

    /// <summary>
    /// 升级道具
    /// </summary>
    /// <param name="byRingLevel"></param>
    public void UpdateRing(byte byRingLevel)
    {
        // The sprite name is the level padded to two digits, so 3 becomes "03". The label takes
        // its level from the player details rather than from byRingLevel, while the prompt appends
        // NAME_ and level plus one, so level 3 names NAME_4, the same entry as CoupleRingName[3].
        m_RingLevel.spriteName = byRingLevel.ToString().PadLeft(2, '0');

        m_lblRingName.text = CoupleRingName[DataShortcut.GetMyDatail().ringLevel];
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_MG_CHANGERING_ACK_TIP1]
            + UserMgr.getInstance.languageReader["STATE_MARRY_COUPLE_RING_NAME_" + (byRingLevel + 1)], -250); 
    }

    #endregion

    /// <summary>
    /// 返回大厅
    /// </summary>
    void BackToCommunityHall()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateCommunityHall);
    }

    /// <summary>
    /// 逃离婚姻
    /// </summary>
    void EscapeMarry()
    {
        // Confirming this dialog calls EscapeClick, which raises LOVERS_ESCAPE_CLICKED.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg("", UserMgr.getInstance.languageReader["LANGUUAGE_KEY_458"], "Notice", EscapeClick, null);
    }

    void EscapeClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_ESCAPE_CLICKED);
    }

    /// <summary>
    /// 创建房间
    /// </summary>
    void CreateWeddinRoom()
    {
        // The room name fills the WEDDINGROOMNAME format with the player's and the partner's
        // nicknames, and the room is requested with an empty second argument and the WEDDING room
        // type.
        string roomName = string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDINGROOMNAME], DataShortcut.GetMyDatail().M_NickName, DataShortcut.GetMyDatail().coupleName);
        RoomMessage.XG_ROOMCREATE_REQ(roomName, string.Empty, ROOM_TYPE.WEDDING);
    }

    /// <summary>
    /// 创建按钮点击
    /// </summary>
    void OnCreateButtonClick()
    {
        // Only raises the event; the create confirmation comes from ShowCreateTips, whose confirm
        // callback runs CreateWeddinRoom.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_CREATE_BUTTON_CLICKED);
    }

    public void ShowCreateTips(string info)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg("", info, "Notice", CreateWeddinRoom, null);
    }

    /// <summary>
    /// 等待图标
    /// </summary>
    public void ShowWaitting()
    {
        // Only shows the waiting panel; HideAllPanel is what hides it.
        m_PanelWaiting.SetActive(true);
    }

    /// <summary>
    /// 重新结婚
    /// </summary>
    void ReWedding()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_REWEDDING_BUTTON_CLICKED);
    }

    /// <summary>
    /// 显示购买纪念币面板
    /// </summary>
    public void ShowBuyCommemorativeCoinPanel()
    {
        // Used in pairs with HideBuyCommemorativeCoinPanel, which removes this transform from the
        // popup mask again.
        m_buyCommemorativeCoinPanel.SetActive(true);
        PopupMask.instance.Add(m_buyCommemorativeCoinPanel.transform);
    }

    /// <summary>
    /// 隐藏购买纪念币面板
    /// </summary>
    public void HideBuyCommemorativeCoinPanel()
    {
        PopupMask.autoCheckUp = true;
        m_buyCommemorativeCoinPanel.SetActive(false);
        PopupMask.instance.Remove(m_buyCommemorativeCoinPanel.transform);
    }

    /// <summary>
    /// 购买纪念币点击
    /// </summary>
    void BuyCommemorativeCoinClicked()
    {
        // Raises the same event as BuyCommemocrativeCoinClicked, so either method can serve as the
        // button handler.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_BUY_COMMEMORATIVE_COIN);
    }

    /// <summary>
    /// 显示升级提示
    /// </summary>
    void ShowRingTips()
    {
        // Shows the static ring tip through the tips system rather than a confirm dialog.
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowTips(UserMgr.getInstance.languageReader[LanguageKey.SCENE_MARRY_STATIC_TIP1], "", "Notice");
    }

    /// <summary>
    /// 显示离婚提示
    /// </summary>
    void ShowDivorceTips()
    {
        // Joins two tip strings into one tip.
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowTips(UserMgr.getInstance.languageReader[LanguageKey.SCENE_MARRY_STATIC_TIP2] +
                                                                            UserMgr.getInstance.languageReader[LanguageKey.SCENE_MARRY_STATIC_TIP3], "", "Notice");
    }
#endregion

    #region internal method
    /// <summary>
    /// 刷新戒指信息
    /// </summary>
    public void RefreshRingInfo()
    {
        // Reads the ring level from the player details for both the name and the sprite, so level
        // 12 gives NAME_13 and the sprite "12".
        m_lblRingName.text = CoupleRingName[DataShortcut.GetMyDatail().ringLevel];

        m_RingLevel.spriteName = DataShortcut.GetMyDatail().ringLevel.ToString().PadLeft(2, '0');
    }

    #endregion

}
