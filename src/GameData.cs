/*
 * Owns one instance of each feature data object and defines BaseData, a single valid flag that
 * marks an object as real rather than a fallback. Init has to run first: it creates the objects
 * and raises the flag on those in its second list, and DataShortcut's flag-checking properties
 * rely on that flag to keep re-reading from here. The Get methods return the stored fields, which
 * DataShortcut caches. Reset asks the listed objects to reset in place and keeps the instances,
 * whereas calling Init again replaces them.
 */
using UnityEngine;

public class BaseData
{
	/// <summary>
	/// False by default, so an object not given SetValidFlag(true) counts as invalid.
	/// DataShortcut's fallback objects stay in that state, and its flag-checking properties then
	/// stop re-reading them.
	/// </summary>
	protected bool m_IsValid = false;	
	
	/// <summary>
	/// Read by DataShortcut: true means the object came from GameData and may be looked up again,
	/// false marks a placeholder.
	/// </summary>
	public bool M_IsValid
	{
		get { return m_IsValid; }
	}
	
	/// <summary>
	/// Public, so any code can change the flag; GameData.Init sets it true and DataShortcut sets it
	/// false on its fallback objects.
	/// </summary>
	public void SetValidFlag( bool value )
	{
		m_IsValid = value;
	}
}

/// <summary>
/// Single container of the feature data; DataShortcut reaches it through GetGameData() on the
/// GameMainControl singleton.
/// </summary>
public class GameData 
{
	/// <summary>
	/// All fields stay null until Init, so Get methods called earlier return null and Reset would
	/// throw a NullReferenceException.
	/// </summary>
	private GameUserData m_UserData = null;
	private CasinoData m_CasinoData = null;
	private FamilyData m_FamilytaskData = null;
	private NiuDanData m_NiuDanData = null;
	private AutoSpeakersData m_AutoSpeakeresData = null;
	private LadderData m_LadderData = null;
	private ChaseRoomData 	m_ChasrRoomData = null;//\u8ffd\u5a36\u623f\u6570\u636e
	private BattleTeamData m_battleTeamData = null;
	//\u516c\u5171\u6444\u50cf\u673a\u6570\u636e
	private CommonData m_CommonData = null;
	private MarryData m_MarryData = null;
    private BadgeData m_BadgeData = null;
	//\u623f\u95f4\u6570\u636e\u5bf9\u8c61
	private RoomData m_RoomData = null;
	//\u5a5a\u793c\u5bf9\u5e94\u7684\u6570\u636e
	private WeddingData m_WeddingData = null;
	private AntiPlugData m_AntiPlugData = null;
	//Social\u4e2d\u7684\u76f8\u5173\u6570\u636e
	private SocialData m_SocialData = null;
	//\u5145\u5165\u66f4\u65b0\u754c\u9762\u4f7f\u7528
	private PayData m_PayData = null;
	//\u5546\u57ce\u7cfb\u7edf
	private ShopData m_ShopData = null;
	//\u821e\u9053\u7cfb\u7edf\u6570\u636e
	private DanceData m_DanceData = null;
	/// <summary>
	/// Settings object served through GetSettingData and read by DataShortcut.M_GetGameSettingData.
	/// </summary>
	private GameSettingData  m_GameSettingData = null;
	
	//\u5a5a\u793c\u6392\u884c\u699c
	private WeddingRankData m_WeddingRankData = null;
	// \u5a5a\u6212
	private WeddingRingData m_WeddingRingData = null;
	// \u5a5a\u793c\u7eaa\u5ff5\u5f55
	private WeddingCommemorativeData m_WeddingCommemorativeData = null;
	private RankData m_RankData = null;
	private LoginData  m_LoginData = null;
    private ChannelData m_ChannelData = null;
    private MailData m_MailData = null;
    private ActivityData m_ActivityData = null;
    // bag
    private BagData m_BagData = null;
    // batch use
    private BagBatchUseData m_BagBatchUseData = null;
	// supergroup
	private SuperGroupData m_SuperGroupData = null;
	// superstar
	private StarForceData m_StarForceData = null;
	// state rank
	private StateRankData m_StateRankData = null;
    private SevenDayGiftData m_SevenGiftRewardData = null;

    /// <summary>
    /// Served by GetPanelTransfigurationData, which DataShortcut exposes as M_TransfigurationData.
    /// </summary>
    private TransfigurationData m_PanelTransfigurationData = null;
    private ServerListData m_ServerListData = null;
	
	//\u6570\u636e\u7684\u5185\u5b58\u5206\u914d\uff0c\u56de\u6536
	public void Init()
	{
		// Creates fresh objects on every call and drops the earlier instances. DataShortcut's
		// null-only properties keep pointing at the old ones until DataShortcut.Clear runs.
		m_UserData = new GameUserData();
		m_CasinoData = new CasinoData();
		m_FamilytaskData = new FamilyData();
		m_NiuDanData = new NiuDanData();
		m_AutoSpeakeresData = new AutoSpeakersData();
		m_LadderData = new LadderData();
		m_ChasrRoomData = new ChaseRoomData();
		m_battleTeamData = new BattleTeamData();
		m_CommonData = new CommonData();
		m_MarryData = new MarryData();
        m_BadgeData = new BadgeData();
		m_RoomData = new RoomData();
		m_WeddingData = new WeddingData();
		m_AntiPlugData = new AntiPlugData();
		m_SocialData = new SocialData();
		m_PayData = new PayData();
		m_ShopData = new ShopData();
		m_DanceData = new DanceData();
		m_GameSettingData = new GameSettingData();
		m_WeddingRankData = new WeddingRankData();
		m_WeddingRingData = new WeddingRingData();
		m_WeddingCommemorativeData = new WeddingCommemorativeData();
		m_RankData = new RankData();
		m_LoginData = new LoginData();
        m_ChannelData = new ChannelData();
        m_MailData = new MailData();
        m_ActivityData = new ActivityData();
        m_BagData = new BagData();
        m_BagBatchUseData = new BagBatchUseData();
		m_SuperGroupData = new SuperGroupData();
		m_StarForceData = new StarForceData();
		m_StateRankData = new StateRankData();
        m_SevenGiftRewardData = new SevenDayGiftData();
        m_PanelTransfigurationData = new TransfigurationData();
        m_ServerListData = new ServerListData();

		// Flags are raised only after all the objects exist. For DataShortcut's user, common,
		// casino, family and auto-speakers properties, a valid object means reading again from
		// GameData on each access.
		m_UserData.SetValidFlag( true );
		m_CasinoData.SetValidFlag(true);
		m_FamilytaskData.SetValidFlag(true);
		m_NiuDanData.SetValidFlag(true);
		m_AutoSpeakeresData.SetValidFlag(true);
		m_LadderData.SetValidFlag(true);
		m_ChasrRoomData.SetValidFlag( true );
		m_battleTeamData.SetValidFlag(true);
		m_CommonData.SetValidFlag( true );
		m_MarryData.SetValidFlag( true );
        m_BadgeData.SetValidFlag(true);
		m_RoomData.SetValidFlag( true );
		m_WeddingData.SetValidFlag( true );
		m_AntiPlugData.SetValidFlag( true );
		m_SocialData.SetValidFlag( true );
		m_PayData.SetValidFlag( true );
		m_ShopData.SetValidFlag( true );
		m_DanceData.SetValidFlag( true );
		m_GameSettingData.SetValidFlag( true );
		m_WeddingRankData.SetValidFlag(true);
		m_WeddingRingData.SetValidFlag(true);
		m_WeddingCommemorativeData.SetValidFlag(true);
		m_LoginData.SetValidFlag(true);
        m_ChannelData.SetValidFlag(true);
        m_MailData.SetValidFlag(true);
        m_ActivityData.SetValidFlag(true);
        m_BagData.SetValidFlag(true);
        m_BagBatchUseData.SetValidFlag(true);
		m_SuperGroupData.SetValidFlag(true);
		m_StarForceData.SetValidFlag(true);
        m_SevenGiftRewardData.SetValidFlag(true);
		m_StateRankData.SetValidFlag(true);
        m_PanelTransfigurationData.SetValidFlag(true);
        m_ServerListData.SetValidFlag(true);
	}
	
	public DanceData	GetDanceData()
	{
		return m_DanceData;
	}
	
	public CasinoData	GetCasinoData()
	{
		return m_CasinoData;
	}
	/// <summary>
	/// Family data lives in m_FamilytaskData and is fetched by DataShortcut.M_FamilyData through
	/// this name.
	/// </summary>
	public FamilyData	GetFamilytaskData()
	{
		return m_FamilytaskData;
	}

	public NiuDanData	GetNiuDanData()
	{
		return m_NiuDanData;
	}
	
	public AutoSpeakersData	GetAutoSpeakersData()
	{
		return m_AutoSpeakeresData;
	}

	/// <summary>
	/// DataShortcut.M_UserData calls this on each access while the returned object is valid.
	/// </summary>
	public GameUserData GetUserData()
	{
		return m_UserData;
	}
	
	public LadderData GetLadderData()
	{
		return m_LadderData;
	}
	
	/// <summary>
	/// Returns m_ChasrRoomData, the field behind DataShortcut.M_ChaseRoomData.
	/// </summary>
	public ChaseRoomData GetChaseRoomData()
	{
		return m_ChasrRoomData;
	}

	/// <summary>
	/// Fetched by DataShortcut.M_CommonData, which falls back to its own invalid object when this
	/// returns null.
	/// </summary>
	public CommonData GetCommonData()
	{
		return m_CommonData;
	}
	
	public BattleTeamData GetBattleTeamData()
	{
		return m_battleTeamData;
	}

	public MarryData GetMarryData()
	{
		return m_MarryData;
	}

    public BadgeData GetBadgeData()
    {
        return m_BadgeData;
    }
	
	public RoomData GetRoomData()
	{
		return m_RoomData;
	}

	public WeddingData GetWeddingData()
	{
		return m_WeddingData;
	}

	public AntiPlugData GetAntiPlugData()
	{
		return m_AntiPlugData;
	}

	public SocialData GetSocialData()
	{
		return m_SocialData;
	}
	
	public PayData GetPayData()
	{
		return m_PayData;
	}
	
	public ShopData GetShopData()
	{
		return m_ShopData;
	}

	public WeddingRankData GetWeddingRankData()
	{
		return m_WeddingRankData;
	}

	public WeddingRingData GetWeddingRingData()
	{
		return m_WeddingRingData;
	}

	public WeddingCommemorativeData GetWeddingCommemorativeData()
	{
		return m_WeddingCommemorativeData;
	}
	
	/// <summary>
	/// Named GetSettingData, not GetGameSettingData; DataShortcut.M_GetGameSettingData calls it.
	/// </summary>
	public GameSettingData GetSettingData()
	{
		return m_GameSettingData;
	}
	
	public LoginData GetLoginData()
	{
		return m_LoginData;
	}
	
	public RankData GetRankData()
	{
		return m_RankData;
	}

    public ActivityData GetActivityData()
    {
        return m_ActivityData;
    }
    
    public MailData GetMailData()
    {
    	return m_MailData;
    }

    /// <summary>
    /// Bag contents and batch-use state are separate objects, returned by this method and by
    /// GetBagBatchUseData.
    /// </summary>
    public BagData GetBagData()
    {
        return m_BagData;
    }
    public ChannelData GetChannelData()
    {
    	return m_ChannelData;
    }

    public BagBatchUseData GetBagBatchUseData()
    {
        return m_BagBatchUseData;
    }

	public SuperGroupData GetSuperGroupData()
	{
		return m_SuperGroupData;
	}

	public StarForceData GetStarForceData()
	{
		return m_StarForceData;
	}

	public StateRankData GetStateRankData()
	{
		return m_StateRankData;
	}

    public TransfigurationData GetPanelTransfigurationData()
    {
        return m_PanelTransfigurationData;
    }
    /// <summary>
    /// Backs DataShortcut.M_ServerListData, which caches the first non-null result.
    /// </summary>
    public ServerListData GetServerListData()
    {
        return m_ServerListData;
    }

    /// <summary>
    /// Backs DataShortcut.M_SevenGiftRewardData.
    /// </summary>
    public SevenDayGiftData GetSevenGiftRewardData()
    {
        return m_SevenGiftRewardData;
    }

	public void Reset()
	{
		// Needs Init first, since the fields are dereferenced without null checks. The instances
		// are kept, so references already cached in DataShortcut stay in use and see the reset
		// state.
		m_UserData.Reset();
		m_CasinoData.Reset();
		m_FamilytaskData.Reset();
		m_NiuDanData.Reset();
		m_AutoSpeakeresData.Reset();
		m_LadderData.Reset();
		m_ChasrRoomData.Reset();
		m_battleTeamData.Reset();
		m_CommonData.Reset();
		m_MarryData.Reset();
        m_BadgeData.Reset();
		m_RoomData.Reset();
		m_WeddingData.Reset();
		m_AntiPlugData.Reset();
		m_SocialData.Reset();
		m_PayData.Reset();
		m_ShopData.Reset();
		m_DanceData.Reset();
		m_GameSettingData.Reset();
		m_WeddingRankData.Reset();
		m_WeddingRingData.Reset();
		m_WeddingCommemorativeData.Reset();
		m_LoginData.Reset();
        m_ChannelData.Reset();
        m_MailData.Reset();
        m_ActivityData.Reset();
        m_BagData.Reset();
        m_BagBatchUseData.Reset();
		m_SuperGroupData.Reset();
		m_StarForceData.Reset();
		m_StateRankData.Reset();
        m_SevenGiftRewardData.Reset();
        m_PanelTransfigurationData.Reset();
        m_ServerListData.Reset();
	}
}
