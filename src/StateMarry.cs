/*
 * Holds the inspector references and lookup tables for the marriage screen: panels, labels and
 * buttons, three parallel ring-effect slots, and two tables that both have 17 entries, ring names
 * and effect names matched by position.
 */
using UnityEngine;
using HT;
using HT.Framework;

public class StateMarry : EventBehaviour
{
    public GameObject PanelNotice;
    public UILabel NoticeText;
    public GameObject PanelWaiting;
    public GameObject PanelDouble;
    public GameObject PanelMarry;
    public GameObject PanelMyMarry;
    public GameObject PanelPlayerList;
    public UILabel coupleName;
    public UILabel manName;
    public UILabel womanName;
    public UISlider ProgressBar;
    public UILabel Percentage;
    public UILabel RingName;
    public UILabel RankCouple;
    public GameObject Picture;
    public GameObject EnterBtn;
    public GameObject StartBtn;
    public UISlicedSprite RingLevel;
    public UIInput SelectName;

    public GameObject picIcon;
    public GameObject coupuPicIcon;
    public GameObject zuanshiIcon;
    string function = string.Empty;
    bool alreadyCreate = false;
    /// <summary>
    /// ringEftNames, RingEftGo and onRingEftLoadFinishs are parallel, so slot i holds a name, the
    /// object loaded for it and its load callback, with three slots in all.
    /// </summary>
    string[] ringEftNames = new string[3];
    GameObject[] RingEftGo = new GameObject[3];
    AssetManager<GameObject>.OnLoadFinish[] onRingEftLoadFinishs = new AssetManager<GameObject>.OnLoadFinish[3];

    #region 求婚模块
    byte MarryKind;
    byte m_byRoomNo;
    ushort m_wPlanetID;
    ushort m_wChannelID;
    public GameObject PanelRingUp;
    public UILabel RingCash;
    public UISprite RingPic1;
    public UISprite RingPic2;
    public UISprite RingPrice;
    bool doubleRider = false;
    public UILabel RingNameBefore;
    public UILabel RingNameAfter;
    #endregion

    [SerializeField]
    RenderShow renderShowRole;
    float tempDepthOfPanelRing = 0;
    public RoleShowRule roleShowRule;
    public GameObject buyCommemorativeCoinPanel;

    /// <summary>
    /// Couple level cap, held as 50.
    /// </summary>
    ushort wCoupleLevel_Max = 50;

    /// <summary>
    /// Filled in a field initializer, which runs when Unity creates the component and before Awake,
    /// so the language data must already be loaded by then.
    /// </summary>
    private string[] CoupleRingName = new string[]
    {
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
        UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_COUPLE_RING_NAME_17],
    };

    /// <summary>
    /// Effect names matched to CoupleRingName by position; positions 12 to 17 all repeat the
    /// twelfth name, so those rings share one effect.
    /// </summary>
    public static string[] RingEft = new string[17]
    {
        "jiezhi01",
        "jiezhi02",
        "jiezhi03",
        "jiezhi04",
        "jiezhi05",
        "jiezhi06",
        "jiezhi07",
        "jiezhi08",
        "jiezhi09",
        "jiezhi10",
        "jiezhi11",
        "jiezhi12",
        "jiezhi12",
        "jiezhi12",
        "jiezhi12",
        "jiezhi12",
        "jiezhi12",
    };
    public GameObject btnRewedding;
    [SerializeField]
    private UILabel lblIReWeddingInfo;
}
