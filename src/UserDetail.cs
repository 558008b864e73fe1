/*
 * Holds one player's profile: avatar name, gender, membership and VIP through AvatarInfo, plus
 * level, currencies, charm and star figures, leaderboard ranks, couple, family and channel data.
 * Mostly plain setters and getters filled from server data. The gold, diamond, R cash and level
 * setters also raise USER_PROPERTY_CHANGE, but only on the instance flagged by SetMyFlag.
 * BabyDetail is a smaller record of a player's baby. It has its own AvatarInfo, a name-change
 * count and a type, and its visibility comes from a hide byte.
 */
using UnityEngine;
using LitJson;



public class UserDetail : BaseData
{
    /// UserDetail 包括用户外形的详细资料，以及账户的相关信息。
    /// 每个用户都有自己的UserDetail数据，此类数据可以通过查看玩家资料获得。

    public string strUserId;

    /// <summary>
    /// 差额，战平得到的为0，赢的为正，输的为负
    /// </summary>
    public int revertDiff;

    /// <summary>
    /// 用户id
    /// </summary>
    public int userIndex;

    public string strHeadTime;

    /// <summary>
    /// 会员等级
    /// </summary>
    private int memeberLevel;

    public byte isFriend;
    public int dwDJItemcode;
    public int diamondvip;
    public byte byPlatformVIP;

    public byte byCharmLv;

    public int age;
    public string province;
    public string city;
    /// <summary>
    /// A separate public field, not linked to m_coupleLevel, which GetCoupleLevel returns.
    /// </summary>
    public int coupelLevel;
    // The same ring level that SetCoupleData stores in m_coupleRingLevel.
    public int ringLevel { get { return m_coupleRingLevel; } set { m_coupleRingLevel = (byte)value; } }
    /// <summary>
    /// Changed only through SetLevel, which also reports the change for the player's own detail.
    /// </summary>
    private ushort wLevel;

    /// <summary>
    /// SetGoldCash and SetDiamondCash clamp these to zero or more.
    /// </summary>
    private int goldCash;
    private int diamondCash;
    public string coupleName;

    public int bySongStarLevel;
    private int m_lvExp;		// 升级所需经验。
    private int m_charmGB;	// 男（GB）魅力值。
    private int m_charmMB;	// 女（MB）魅力值。
    private int m_allStar;	// 周星总点击数。

    private int m_avatarStar;     //本期星光值。

    private int m_avatarStarRank; //本期星光排名

    private byte m_coupleState; // 0-未婚；1-恋爱；2-已婚。
    private ushort m_coupleLevel;	// 情侣等级。
    private byte m_coupleRingLevel; // 戒指等级。
    // 已婚情侣状态下， m_coupleValue为情侣值；
    // 恋爱状态下，m_coupleValue 为恋爱值。
    private int m_coupleValue;

    /// <summary>
    /// The lower and upper couple-value bounds of the current level. GetCurrentCoupleExp and
    /// GetNextLvCoupleExp measure progress between them.
    /// </summary>
    private int m_previousLvCoupleValue;
    private int m_nextLvcoupleValue;

    private ushort m_rankConsume; // 消费排行榜名次
    private ushort m_rankLevel; // 等级排行榜名次
    private ushort m_rankCharm; // 魅力排行榜名次
    private ushort m_rankCouple; // 情侣排行榜名次
    private ushort m_rankSongStar; // 演唱会排行榜名次

    private bool m_familyState;	// 有家族 = ：true ，没有家族 = ：false
    private int m_familyID;     // 家族id
    private byte m_familyLevel;  // 家族等级

    private byte m_UCVip;

    private ushort wPlantID;
    private ushort wChannelID;
    private int m_CreateWeddingRoomCost; //创建婚宴所需羽点

    private UserCoupleFreeState m_UserCoupleFreeState;	//CE_COUPLE是创建婚宴只能是已婚情侣并且FREE标志为1 不需要高级珠宝标志   CE_GIRL只有女生自己可以用
    private AvatarInfo m_AvatarInfo = new AvatarInfo();
    /// <summary>
    /// Set by SetMyFlag and never cleared here. It gates every USER_PROPERTY_CHANGE event raised by
    /// this class.
    /// </summary>
    private bool isMy = false;
    //排行榜Demo
    private int m_rankWedding;

    private int m_speakerRank;

    /// <summary>
    /// These start as empty strings, so their getters return empty rather than null before any
    /// setter runs.
    /// </summary>
    private string m_strDistance = string.Empty;
    private string m_signature = string.Empty;
    private string m_constellation = string.Empty;

    private string m_familyName = string.Empty;

    private int m_RCash;

    public UserDetail()
    {

    }

    public void Reset()
    {

    }

    /// <summary>
    /// Only this instance raises USER_PROPERTY_CHANGE for gold, diamonds, R cash and level.
    /// </summary>
    public void SetMyFlag()
    {
        isMy = true;
    }

    #region get public
    public AvatarInfo GetAvatarInfo()
    {
        return m_AvatarInfo;
    }

    /// <summary>
    /// GameUserData caches details under this name, so it has to be set through Init before the
    /// detail is added there.
    /// </summary>
    public string M_NickName
    {
        get
        {
            return m_AvatarInfo.M_Name;
        }
    }

    public Gender M_Gender
    {
        get
        {
            return m_AvatarInfo.M_Gender;
        }
    }

    public int M_Membership
    {
        get
        {
            return m_AvatarInfo.Membership;
        }
    }

    public int M_VIPLevel
    {
        get
        {
            return m_AvatarInfo.VIPLevel;
        }
    }

    public ushort M_Level
    {
        get
        {
            return wLevel;
        }
    }

    public int M_DiamondCash
    {
        get
        {
            return diamondCash;
        }
    }

    public int M_GoldCash
    {
        get
        {
            return goldCash;
        }
    }

    public int M_RCash
    {
        get
        {
            return m_RCash;
        }
    }

    #endregion

    /// ----------------------------
    /// Get方法.
    /// ----------------------------

    // 初始化默认形象
    public void InitDefaultAvatar(int hair, int face, int coat, int pants, int shoes)
    {
        // Starts from an empty item list, applies the five default parts, then refreshes the
        // appearance.
        m_AvatarInfo.ClearItemList();
        m_AvatarInfo.SetDefaultParts(hair, face, coat, pants, shoes);
        m_AvatarInfo.Refresh();
    }

    public void EquipItem(int itemcode, int quality)
    {
        m_AvatarInfo.EquipItem(itemcode, quality);
    }

    public void UnEquipItem(int itemcode)
    {
        m_AvatarInfo.UnEquipItem(itemcode);
    }


    /// <summary>
    /// The byte sex is cast directly to Gender, and the nickname becomes the avatar name that
    /// M_NickName returns.
    /// </summary>
    public void Init(byte sex, string nickName)
    {
        m_AvatarInfo.Init((Gender)sex, nickName);
    }

    /// <summary>
    /// 设置会员等级
    /// </summary>
    /// <param name="value"></param>
    public void SetMemberLevel(int value)
    {
        m_AvatarInfo.Membership = value;
    }

    /// <summary>
    /// 设置VIP等级
    /// </summary>
    /// <param name="value"></param>
    public void SetVIPLevel(int value)
    {
        m_AvatarInfo.VIPLevel = value;
    }

    /// <summary>
    /// The signature is stored as given. A null or empty constellation is replaced by a localized
    /// placeholder from the language reader.
    /// </summary>
    public void SetBaseData(string signature, string constellation, int lvExp, int charmGB, int charmMB, int allStar, int avatarStar, int avatarStarRank)
    {
        m_signature = signature;

        // 把日月星辰替换成....
        m_constellation = string.IsNullOrEmpty(constellation) ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_PROVINCE_TIP1] : constellation;

        m_lvExp = lvExp;
        m_charmGB = charmGB;
        m_charmMB = charmMB;
        m_allStar = allStar;

        m_avatarStar = avatarStar;
        m_avatarStarRank = avatarStarRank;

    }

    public void SetAvatarStar(int value)
    {
        m_avatarStar = value;
    }
    /// <summary>
    /// 增加星光值
    /// </summary>
    public void AddAvatarStar(int value)
    {
        m_avatarStar += value;
    }
    public void SetAvatarStarRank(int value)
    {
        m_avatarStarRank = value;
    }

    /// <summary>
    /// 设置详细资料里的签名
    /// </summary>
    /// <param name="signature"></param>
    public void SetBaseSignature(string signature)
    {
        m_signature = signature;
    }
    /// <summary>
    /// Unlike SetBaseData, this makes no placeholder substitution, so an empty constellation stays
    /// empty.
    /// </summary>
    public void SetBaseDataByConstellation(string constellation)
    {
        m_constellation = constellation;
    }

    public void SetWeddinRank(int wedddingrank)
    {
        m_rankWedding = wedddingrank;
    }

    public int GetRankWedding()
    {
        return m_rankWedding;
    }

    public int GetSpeakerRank()
    {
        return m_speakerRank;
    }

    public void SetSpeakerRank(int rank)
    {
        m_speakerRank = rank;
    }


    /// <summary>
    /// The couple rank goes through SetCoupleRank; the other four ranks are stored directly.
    /// </summary>
    public void SetRankData(ushort consume, ushort level, ushort charm, ushort couple, ushort songStar)
    {
        m_rankConsume = consume;
        m_rankLevel = level;
        m_rankCharm = charm;
        SetCoupleRank(couple);
        m_rankSongStar = songStar;
    }

    public void SetCoupleRank(ushort couple)
    {
        m_rankCouple = couple;
    }

    public void SetCoupleState(byte state)
    {
        m_coupleState = state;
    }

    /// <summary>
    /// Returns the same field as GetCreateWeddingRoomCost.
    /// </summary>
    public int GetRoomCost()
    {
        return m_CreateWeddingRoomCost;
    }

    /// <summary>
    /// This overload leaves m_coupleLevel unchanged. The four-argument overload also sets it.
    /// </summary>
    public void SetCoupleData(byte state, byte ringLv, int value)
    {
        SetCoupleState(state);
        m_coupleRingLevel = ringLv;
        m_coupleValue = value;
    }

    public void SetCoupleData(byte state, ushort level, byte ringLv, int value)
    {
        SetCoupleState(state);
        m_coupleLevel = level;
        m_coupleRingLevel = ringLv;
        m_coupleValue = value;

    }

    public void SetCoupleInfo(int preCoupleValue, int nextCoupleValue)
    {
        m_previousLvCoupleValue = preCoupleValue;
        m_nextLvcoupleValue = nextCoupleValue;
    }

    /// <summary>
    /// Sets level, value and both bounds together, so the progress getters read a consistent set.
    /// </summary>
    public void RefreshCoupleValue(ushort coupleLv, int currentCoupleValue, int previousLvCoupleValue, int nextLvCoupleValue)
    {
        m_coupleLevel = coupleLv;
        m_coupleValue = currentCoupleValue;
        m_previousLvCoupleValue = previousLvCoupleValue;
        m_nextLvcoupleValue = nextLvCoupleValue;
    }

    public void SetCreateWeddingRoomCost(int roomcost)
    {
        m_CreateWeddingRoomCost = roomcost;
    }

    public void SetUserCoupleFreeState(UserCoupleFreeState coupleFreeState)
    {
        m_UserCoupleFreeState = coupleFreeState;
    }

    public int GetCreateWeddingRoomCost()
    {
        return m_CreateWeddingRoomCost;
    }

    public UserCoupleFreeState GetUserCoupleFreeState()
    {
        return m_UserCoupleFreeState;
    }
    public void SetDistance(string distext)
    {
        m_strDistance = distext;
    }

    public void SetFamilyData(bool state, int familyID, string familyName, byte level)
    {
        m_familyState = state;
        m_familyID = familyID;
        m_familyName = familyName;
        m_familyLevel = level;
    }

    public void SetUCVip(byte vip)
    {
        m_UCVip = vip;
    }

    /// <summary>
    /// member 与 vip分开
    /// </summary>
    /// <param name="memberVip">member等级</param>
    /// <param name="vip">vip等级</param>
    public void SetVip(byte memberVip, byte vip)
    {
        // Membership is capped at 15, so 20 is stored as 15. The VIP level is stored without a
        // cap.
        if (memberVip >= 15)
        {
            memberVip = 15;
        }
        m_AvatarInfo.Membership = memberVip;
        m_AvatarInfo.VIPLevel = vip;
    }

    /// <summary>
    /// 增加金币
    /// </summary>
    /// <param name="value"></param>
    public void AddGoldCash(int value)
    {
        // Routed through SetGoldCash so the clamp and event still apply. Example: gold 50 plus -80
        // gives -30, which is stored as 0.
        int newUserGoldCash = goldCash + value;

        SetGoldCash(newUserGoldCash);
    }

    /// <summary>
    /// 设置玩家金币数量
    /// </summary>
    /// <param name="value"></param>
    public void SetGoldCash(int value)
    {
        // Negative values become 0. The event fires only when the stored value actually changes,
        // and it carries the new value.
        if (value <= 0)
        {
            value = 0;
        }
        if (goldCash != value)
        {
            goldCash = value;
            if (isMy)
            {
                EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.USER_PROPERTY_CHANGE, new object[] { (int)userProperty.GCash, value });
            }
        }
    }

    /// <summary>
    /// 设置家族id
    /// </summary>
    /// <param name="familyId"></param>
    public void SetFamilyID(int familyId)
    {
        m_familyID = familyId;
    }

    /// <summary>
    /// 设置玩家钻石数量
    /// </summary>
    /// <param name="value"></param>
    public void SetDiamondCash(int value)
    {
        // Same clamp and change-only event as gold, reported as MCash.
        if (value <= 0)
        {
            value = 0;
        }
        if (diamondCash != value)
        {
            diamondCash = value;
            if (isMy)
            {
                EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.USER_PROPERTY_CHANGE, new object[] { (int)userProperty.MCash, value });
            }
        }
    }

    /// <summary>
    /// 增加玩家钻石数量
    /// </summary>
    /// <param name="value"></param>
    public void AddDiamondCash(int value)
    {
        int newUserDiamondCash = diamondCash + value;
        SetDiamondCash(newUserDiamondCash);
    }

    /// <summary>
    /// 设置玩家R币数量
    /// </summary>
    /// <param name="value"></param>
    public void SetRCash(int value)
    {
        // No clamp here, so unlike gold and diamonds the R cash balance can go negative.
        if (m_RCash != value)
        {
            m_RCash = value;
            if (isMy)
            {
                EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.USER_PROPERTY_CHANGE, new object[] { (int)userProperty.RCash, value });
            }
        }
    }

    /// <summary>
    /// 增加玩家R币数量
    /// </summary>
    /// <param name="value"></param>
    public void AddRCash(int value)
    {
        SetRCash(m_RCash + value);
    }


    public void SetLevel(ushort value)
    {
        // The event is raised before wLevel is updated and carries the new level, then the old
        // one. Example: a change from 9 to 10 sends Level, 10, 9, while M_Level still reads 9
        // inside listeners.
        if (wLevel != value)
        {
            if (isMy)
            {
                EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.USER_PROPERTY_CHANGE, new object[] { (int)userProperty.Level, (int)value, (int)wLevel });
            }
            wLevel = value;
        }
    }

    public void SetChannelInfo(ushort plantID, ushort channelID)
    {
        wPlantID = plantID;
        wChannelID = channelID;
        // Raises SHOW_CHANNELNAME on every instance, not only the player's own, and even when the
        // IDs are unchanged.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOW_CHANNELNAME, new object[] { });
    }

    public byte GetUCVip()
    {
        return m_UCVip;
    }

    public string GetDistance()
    {
        return m_strDistance;
    }

    public string GetSignature()
    {
        return m_signature;
    }

    public string GetConstellation()
    {
        return m_constellation;
    }

    /// <summary>
    /// 增加升级所需的经验.
    /// </summary>
    public void AddLvExp(int value)
    {
        SetLvExp(m_lvExp + value);
    }

    /// <summary>
    /// 设置升级所需的经验.
    /// </summary>
    public void SetLvExp(int value)
    {
        // Unlike the currency setters, this raises no event.
        if (m_lvExp != value)
        {
            m_lvExp = value;
        }
    }

    /// <summary>
    /// 获取升级经验.
    /// </summary>
    public int GetLvExp()
    {
        return m_lvExp;
    }

    public int GetCharmGB()
    {
        return m_charmGB;
    }

    public int GetCharmMB()
    {
        return m_charmMB;
    }

    public int GetAllStar()
    {
        return m_allStar;
    }

    public int GetAvatarStar()
    {
        return m_avatarStar;
    }

    public int GetAvatarStarRank()
    {
        return m_avatarStarRank;
    }

    /// <summary>
    /// 用于界面显示,如果大于9999则显示:9999+,小于0显示:未上榜
    /// </summary>
    public int GetAvatarStarRankDisplay()
    {
        // Both out-of-range cases return -1. Example: 0 and 10000 give -1, while 25 gives 25.
        if (m_avatarStarRank <= 0 || m_avatarStarRank > 9999)
        {
            return -1;
        }
        return m_avatarStarRank;
    }

    /// <summary>
    /// 获取消费榜排名
    /// </summary>
    public ushort GetRankConsume()
    {
        return m_rankConsume;
    }

    /// <summary>
    /// 获取等级榜排名
    /// </summary>
    public ushort GetRankLevel()
    {
        return m_rankLevel;
    }

    /// <summary>
    /// 获取魅力榜排名
    /// </summary>
    public ushort GetRankCharm()
    {
        return m_rankCharm;
    }
    /// <summary>
    /// 获取情侣榜排名
    /// </summary>
    public ushort GetRankCouple()
    {
        return m_rankCouple;
    }

    /// <summary>
    /// 获取演唱会排名
    /// </summary>
    public ushort GetRankSongStar()
    {
        return m_rankSongStar;
    }

    /// <summary>
    /// 获取情侣状态， 0-未婚；1-恋爱；2-已婚。
    /// </summary>
    public byte GetCoupleState()
    {
        return m_coupleState;
    }

    /// <summary>
    /// 获取情侣等级.
    /// </summary>
    public ushort GetCoupleLevel()
    {
        return m_coupleLevel;
    }

    public byte GetCoupleRingLevel()
    {
        return m_coupleRingLevel;
    }
    public void SetCoupleRingLevel(byte ringlevel)
    {
        m_coupleRingLevel = ringlevel;
    }

    /// <summary>
    /// 无论情侣难度，情侣值都可代指当前情侣难度。
    /// </summary>	
    public int GetCoupleValue()
    {
        return m_coupleValue;
    }

    /// <summary>
    /// 获取情侣等级下一级的情侣值。
    /// </summary>	
    public int GetNextLvCoupleValue()
    {
        return m_nextLvcoupleValue;
    }

    /// <summary>
    /// 获取情侣等级前一级的情侣值。
    /// </summary>	
    public int GetPreviousLvCoupleValue()
    {
        return m_previousLvCoupleValue;
    }

    /// <summary>
    /// 获取当前等级所得的情侣值
    /// </summary>	
    public int GetCurrentCoupleExp()
    {
        // Example: couple value 350 with bounds 300 and 500 gives 50 earned in this level out of
        // 200 needed.
        return GetCoupleValue() - GetPreviousLvCoupleValue();
    }

    /// <summary>
    /// 获取当前等级升级所需的情侣值
    /// </summary>	
    public int GetNextLvCoupleExp()
    {
        return GetNextLvCoupleValue() - GetPreviousLvCoupleValue();
    }
    /// <summary>
    /// 有家族 = ：true ，没有家族 = ：false
    /// </summary>
    public bool GetFamilyState()
    {
        return m_familyState;
    }
    /// <summary>
    /// 获取家族名称
    /// </summary>
    public string GetFamilyName()
    {
        return m_familyName;
    }

    public byte GetFamilyLevel()
    {
        return m_familyLevel;
    }
    /// <summary>
    /// 获取家族id
    /// </summary>
    /// <returns></returns>
    public int GetFamilyID()
    {
        return m_familyID;
    }

    /// <summary>
    /// 获取星球ID
    /// </summary>
    /// <returns></returns>
    public ushort GetPlanetID()
    {
        return wPlantID;
    }

    /// <summary>
    /// 获取服务器ID
    /// </summary>
    /// <returns></returns>
    public ushort GetChannelID()
    {
        return wChannelID;
    }
    /// <summary>
    /// 提交用户数据
    /// </summary>
    public void submitExtendData(int roleType, int level = -1)
    {
        // Forwards to the platform layer's efunTrackEvent with no arguments.
        Platform.instance.platform.efunTrackEvent();
    }
}

/// <summary>
/// A player's baby, cached by GameUserData. Its hide flag decides whether GetRoleInfoByDetails adds
/// it to a RoleInfo.
/// </summary>
public class BabyDetail : BaseData
{
    /// <summary>
    /// Also exposed read-only through M_nExp.
    /// </summary>
    public int m_nExp;// 升级进度.

    private int m_ChangeNameTimes;

    public string m_UserName = string.Empty;

    AvatarInfo m_AvatarInfo = new AvatarInfo();

    // 0 = NORMAL;1 = INFINITE
    private int m_Type = 0;

    /// <summary>
    /// Stays false until Init or SetShowState runs, so a new instance counts as hidden.
    /// </summary>
    private bool m_bIsShow = false;

    public BabyDetail()
    {

    }

    public void Reset()
    {

    }

    public string M_UserName
    {
        get
        {
            return m_UserName;
        }
    }

    public Gender M_Gender
    {
        get
        {
            return m_AvatarInfo.M_Gender;
        }
    }


    public int M_nExp
    {
        get
        {
            return m_nExp;
        }
    }

    public string M_NickName
    {
        get
        {
            return m_AvatarInfo.M_Name;
        }
    }

    public void Init(int type, string userName, byte gender, int exp, string babyname, int changeNameTimes, byte isHide)
    {
        // The avatar is initialised with its gender first because the default parts are chosen
        // from the avatar's gender. The item list is cleared and the appearance refreshed
        // afterwards.
        m_AvatarInfo.Init((Gender)gender, babyname);
        m_AvatarInfo.SetDefaultParts(AvatarUtil.GetDefaultBabyPartBySex((int)m_AvatarInfo.M_Gender));
        m_AvatarInfo.ClearItemList();
        m_AvatarInfo.Refresh();
        m_UserName = userName;
        m_nExp = exp;
        m_ChangeNameTimes = changeNameTimes;
        m_Type = type;
        SetShowState(isHide);
    }

    public void SetShowState(byte value)
    {
        // Only a hide byte of 0 shows the baby; any other value hides it.
        m_bIsShow = value == 0;
    }

    public bool M_IsShow
    {
        get
        {
            return m_bIsShow;
        }
    }

    /// <summary>
    /// 检验该道具是否用于装备
    /// </summary>
    /// <param name="itemcode"></param>
    /// <returns></returns>
    public bool HasItem(int itemcode)
    {
        return m_AvatarInfo.IsEquip(itemcode);
    }

    public void AddItem(int itemcode)
    {
        // Equips with quality 0.
        m_AvatarInfo.EquipItem(itemcode, 0);
    }

    public void RemoveItem(int itemcode)
    {
        m_AvatarInfo.UnEquipItem(itemcode);
    }

    public AvatarInfo GetAvatarInfo()
    {
        return m_AvatarInfo;
    }

    public void SetBabyType(int type)
    {
        m_Type = type;
    }

    /// <summary>
    /// Returns the baby type. Through a BabyDetail reference this member is chosen over
    /// object.GetType().
    /// </summary>
    public int GetType()
    {
        return m_Type;
    }

    public void ChangeName(string babyName, int changeNameTimes)
    {
        // Reuses the current gender and changes only the name and the change count.
        m_AvatarInfo.Init(M_Gender, babyName);
        m_ChangeNameTimes = changeNameTimes;
    }

    public int GetChangeNameTimes()
    {
        return m_ChangeNameTimes;
    }
}
