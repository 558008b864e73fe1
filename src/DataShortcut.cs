/*
 * Gives static, cached access to the feature data objects owned by the GameData of the
 * GameMainControl singleton, so any code can reach them without holding references. Each property
 * reads its static field and, when needed, fetches the object through GetGameData() and stores it.
 * Five properties (user, common, casino, family, auto-speakers) check the valid flag and fall back
 * to a fresh invalid object, so they never return null. The rest fetch only while their field is
 * null and can return null. Clear drops every cached reference, so the next access fetches again.
 */
using UnityEngine;

public class DataShortcut 
{
	/// <summary>
	/// Cached references into GameData; each stays null until its property is first read and is set
	/// back to null by Clear.
	/// </summary>
	private static GameUserData m_UserData;
	private static RoomData m_RoomData;
	private static DanceData m_DanceData;
	private static CommonData m_CommonData;
	private static GameSettingData  m_GameSettingData;
	private static PayData  m_PayData;
	private static ChaseRoomData  m_ChaseRoomData;
	private static NiuDanData  m_NiuDanData;
	private static SocialData m_SocialData;
	private static CasinoData m_CasinoData;
	private static FamilyData m_FamilyData;
	private static AutoSpeakersData m_AutoSpeakeresData;
	private static LadderData m_LadderData;
	private static BattleTeamData m_battleTeamData;
    private static MarryData m_MarryData;
    private static BadgeData m_BadgeData;
	private static WeddingData m_WeddingData;
    private static AntiPlugData m_AntiPlugData;
    private static ShopData m_ShopData;
	private static WeddingRankData m_WeddingRankData;
	private static WeddingRingData m_WeddingRingData;
	private static WeddingCommemorativeData m_WeddingCommemorativeData;
	private static RankData m_RankData;
	private static LoginData m_LoginData;
    private static ChannelData m_ChannelData;
    private static MailData m_MailData;
    private static BagData m_BagData;
    private static ActivityData m_ActivityData;
    private static BagBatchUseData m_BagBatchUseData;
	private static SuperGroupData m_SuperGroupData;
	private static StarForceData m_StarForceData;
	private static StateRankData m_StateRankData;
    private static TransfigurationData m_PanelTransfigurationData;
    private static ServerListData m_ServerListData;
    private static SevenDayGiftData m_SevenGiftRewardData;

	//\u6e05\u540e\u7f6e\u6570\u636e
	public static void Clear()
	{
        // Only the cached references are dropped; the objects inside GameData keep their contents,
        // and GameData.Reset handles those. Running this after GameData.Init has built new objects
        // matters, because the null-only properties would otherwise keep returning the previous
        // instances.
        m_UserData = null;
		m_RoomData = null;
		m_DanceData = null;
		m_CommonData = null;
		m_GameSettingData = null;
		m_PayData = null;
		m_ChaseRoomData = null;
		m_NiuDanData = null;
		m_SocialData = null;
		m_CasinoData = null;
        m_FamilyData = null;
        m_AutoSpeakeresData = null;
		m_LadderData = null;
		m_battleTeamData = null;
		m_MarryData = null;
        m_BadgeData = null;
        m_WeddingData = null;
        m_AntiPlugData = null;
        m_ShopData = null;
	    m_WeddingRankData = null;
    	m_WeddingRingData = null;
    	m_WeddingCommemorativeData = null;
		m_RankData = null;
		m_LoginData = null;
        m_ChannelData = null;
        m_MailData = null;
        m_BagData = null;
        m_ActivityData = null;
        m_BagBatchUseData = null;
		m_SuperGroupData = null;
		m_StarForceData = null;
		m_StateRankData = null;
        m_PanelTransfigurationData = null;
        m_ServerListData = null;
        m_SevenGiftRewardData = null;
	}
	
	/// <summary>
	/// Goes through M_UserData, which never yields null, so before GameData is ready this returns
	/// the ID held by an invalid placeholder.
	/// </summary>
	public static string M_UserID 
	{
		get
		{
			return M_UserData.M_UserID;
		}
	}

	public static GameUserData M_UserData 
	{
		get 
		{
			// The object is looked up again when nothing is cached or when the cached object is
			// valid. GameData.Init raises the flag on its user data, so a live object is re-read
			// from GameData on every access and the field only keeps the latest result.
			if( m_UserData == null || m_UserData.M_IsValid )
			{
				m_UserData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData();
			}
			// GameData gave back null, for example before Init: a new GameUserData flagged invalid
			// is stored and returned, so callers get an object rather than null. Because the check
			// above skips invalid objects, that placeholder is then returned as is until Clear
			// nulls the field.
			if( m_UserData == null )
			{
				m_UserData = new GameUserData();
				m_UserData.SetValidFlag( false );
			}
			return m_UserData;
		}
	}

	public static CommonData M_CommonData 
	{
		get 
		{
			// Same pattern as M_UserData: re-read while null or valid, with an invalid CommonData
			// as the fallback when GameData returns null.
			if( m_CommonData == null || m_CommonData.M_IsValid )
			{
				m_CommonData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCommonData();
			}
			if( m_CommonData == null )
			{
				m_CommonData = new CommonData();
				m_CommonData.SetValidFlag( false );
			}
			return m_CommonData;
		}
	}

	public static CasinoData M_CasinoData
	{
		get
		{
			// Same re-read and fallback rules as M_UserData, applied to the casino data.
			if (m_CasinoData == null || m_CasinoData.M_IsValid)
			{
				m_CasinoData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCasinoData();
			}
			if (m_CasinoData == null)
			{
				m_CasinoData = new CasinoData();
				m_CasinoData.SetValidFlag(false);
			}
			return m_CasinoData;
		}
	}
    public static FamilyData M_FamilyData
    {
        get
        {
            // Family data comes from GetFamilytaskData; lookup and invalid fallback follow
            // M_UserData.
            if (m_FamilyData == null || m_FamilyData.M_IsValid)
            {
                m_FamilyData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetFamilytaskData();
            }
            if (m_FamilyData == null)
            {
                m_FamilyData = new FamilyData();
                m_FamilyData.SetValidFlag(false);
            }
            return m_FamilyData;
        }
    }

    public static AutoSpeakersData M_AutoSpeakeresData
    {
        get
        {
            // Same re-read and fallback rules as M_UserData; the field keeps the AutoSpeakeres
            // spelling used in GameData.
            if (m_AutoSpeakeresData == null || m_AutoSpeakeresData.M_IsValid)
            {
                m_AutoSpeakeresData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetAutoSpeakersData();
            }
            if (m_AutoSpeakeresData == null)
            {
                m_AutoSpeakeresData = new AutoSpeakersData();
                m_AutoSpeakeresData.SetValidFlag(false);
            }
            return m_AutoSpeakeresData;
        }
    }
	/// <summary>
	/// Both this and GetMyDetail return M_MyDetail of M_UserData; GameCommonMessage calls this
	/// spelling.
	/// </summary>
	public static UserDetail GetMyDatail()
	{
		return M_UserData.M_MyDetail;
	}
	public static UserDetail GetMyDetail()
	{
		return M_UserData.M_MyDetail;
	}

	public static RoomData M_RoomData 
	{
		get
		{
			// From here on the properties ignore the valid flag. They fetch only while the field
			// is null and cache the first non-null result until Clear. A null from GameData goes
			// straight to the caller, and the lookup is retried on the next read.
			if( m_RoomData == null )
			{
				m_RoomData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetRoomData();
			}
			return m_RoomData;
		}
	}
	
	public static DanceData M_DanceData 
	{
		get
		{
			if( m_DanceData == null )
			{
				m_DanceData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetDanceData();
			}
			return m_DanceData;
		}
	}
	public static GameSettingData M_GetGameSettingData 
	{
		get 
		{
			// Read as M_GetGameSettingData but filled from GameData.GetSettingData;
			// GameCommonMessage writes saved config through it.
			if( m_GameSettingData == null )
			{
				m_GameSettingData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetSettingData();
			}
			return m_GameSettingData;
		}
	}
	
	public static PayData M_PayData 
	{
		get 
		{
			if( m_PayData == null )
			{
				m_PayData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetPayData();
			}
			return m_PayData;
		}
	}
	
	public static ChaseRoomData M_ChaseRoomData
	{
		get 
		{
			// Cached until Clear, so a ChaseRoomData created later by GameData.Init is not seen
			// before then.
			if( m_ChaseRoomData == null )
			{
				m_ChaseRoomData= SingletonBehaviour<GameMainControl>.instance.GetGameData().GetChaseRoomData();
			}
			return m_ChaseRoomData;
		}
	}
	
	public static NiuDanData M_NiuDanData
	{
		get 
		{
			if( m_NiuDanData == null )
			{
				m_NiuDanData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetNiuDanData();
			}
			return m_NiuDanData;
		}
	}
	
	public static SocialData M_SocialData
	{
		get 
		{
			if( m_SocialData == null )
			{
				m_SocialData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetSocialData();
			}
			return m_SocialData;
		}
	}
	public static LadderData M_LadderData
	{
		get
		{
			// Before GameData.Init this returns null and the lookup repeats on the next read.
			if (m_LadderData == null)
			{
				m_LadderData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetLadderData();
			}
			return m_LadderData;
		}
	}

	public static BattleTeamData M_BattleTeamData
	{
		get
		{
			if (m_battleTeamData == null)
			{
				m_battleTeamData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetBattleTeamData();
			}
			return m_battleTeamData;
		}
	}

	public static WeddingData M_WeddingData
	{
		get 
		{
			// The wedding, wedding rank, ring and commemorative objects are cached separately,
			// each on its own first read.
			if( m_WeddingData == null)
			{
				m_WeddingData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetWeddingData();
			}
			return m_WeddingData;
		}
	}

    public static AntiPlugData M_AntiPlugData
    {
        get
        {
            if (m_AntiPlugData == null)
            {
                m_AntiPlugData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetAntiPlugData();
            }
            return m_AntiPlugData;
        }
    }

    public static ShopData M_ShopData
    {
        get
        {
            if (m_ShopData == null)
            {
                m_ShopData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetShopData();
            }
            return m_ShopData;
        }
    }
    public static MarryData M_MarryData
    {
        get
        {
            if (m_MarryData == null)
            {
                // Marriage data is kept apart from the wedding objects below and cached on its
                // own.
                m_MarryData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetMarryData();
            }
            return m_MarryData;
        }
    }

    public static BadgeData M_BadgeData
    {
        get
        {
            if (m_BadgeData == null)
            {
                m_BadgeData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetBadgeData();
            }
            return m_BadgeData;
        }
    }

    public static WeddingRankData M_WeddingRankData
	{
		get 
		{
			if( m_WeddingRankData == null)
			{
				m_WeddingRankData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetWeddingRankData();
			}
			return m_WeddingRankData;
		}
	}

	public static WeddingRingData M_WeddingRingData
	{
		get 
		{
			if( m_WeddingRingData == null)
			{
				m_WeddingRingData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetWeddingRingData();
			}
			return m_WeddingRingData;
		}
	}

	public static WeddingCommemorativeData M_WeddingCommemorativeData
	{
		get 
		{
			if( m_WeddingCommemorativeData == null)
			{
				m_WeddingCommemorativeData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetWeddingCommemorativeData();
			}
			return m_WeddingCommemorativeData;
		}
	}

	public static RankData M_RankData
	{
		get 
		{
			// Same null-only caching as the properties above, backed by GameData.GetRankData.
			if( m_RankData == null)
			{
				m_RankData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetRankData();
			}
			return m_RankData;
		}
	}
	
	public static LoginData M_LoginData
	{
		get 
		{
			if( m_LoginData == null)
			{
				// Login data is cached like the others, so reading it before GameData.Init returns
				// null without storing anything.
				m_LoginData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetLoginData();
			}
			return m_LoginData;
		}
	}

    public static ChannelData M_ChannelData
    {
        get
        {
            if (m_ChannelData == null)
            {
                m_ChannelData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetChannelData();
            }
            return m_ChannelData;
        }
    }

    public static MailData M_MailData
    {
        get
        {
            if (m_MailData == null)
            {
                m_MailData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetMailData();
            }
            return m_MailData;
        }
    }

    public static ActivityData M_ActivityData
    {
        get
        {
            if (m_ActivityData == null)
            {
                m_ActivityData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetActivityData();
            }
            return m_ActivityData;
        }
    }

    public static BagData M_BagData
    {
        get
        {
            if (m_BagData == null)
            {
                // The bag and batch-use objects are separate entries in GameData and are cached
                // independently.
                m_BagData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetBagData();
            }
            return m_BagData;
        }
    }

    public static BagBatchUseData M_BagBatchUseData
    {
        get
        {
            if (m_BagBatchUseData == null)
            {
                m_BagBatchUseData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetBagBatchUseData();
            }
            return m_BagBatchUseData;
        }
    }

	public static SuperGroupData M_SuperGroupData
	{
		get 
		{
			if( m_SuperGroupData == null)
			{
				m_SuperGroupData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetSuperGroupData();
			}
			return m_SuperGroupData;
		}
	}

	public static StarForceData M_StarForceData
	{
		get
		{
			if (m_StarForceData == null)
			{
				m_StarForceData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetStarForceData();
			}
			return m_StarForceData;
		}
	}

	public static StateRankData M_StateRankData
	{
		get
		{
			if (m_StateRankData == null)
			{
				// State rank and star force data come from separate GameData getters and are
				// cached independently.
				m_StateRankData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetStateRankData();
			}
			return m_StateRankData;
		}
	}

    public static SevenDayGiftData M_SevenGiftRewardData
    {
        get
        {
            if (m_SevenGiftRewardData == null)
            {
                // The type is SevenDayGiftData, while the field, the property and the GameData
                // getter use the SevenGiftReward name.
                m_SevenGiftRewardData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetSevenGiftRewardData();
            }
            return m_SevenGiftRewardData;
        }
    }

    public static TransfigurationData M_TransfigurationData
    {
        get
        {
            // The public name drops the Panel prefix that the field and
            // GameData.GetPanelTransfigurationData keep.
            if (m_PanelTransfigurationData == null)
            {
                m_PanelTransfigurationData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetPanelTransfigurationData();
            }
            return m_PanelTransfigurationData;
        }
    }

    public static ServerListData M_ServerListData
    {
        get
        {
            // Like the rest, a ServerListData replaced in GameData is seen here only after Clear.
            if (m_ServerListData == null)
            {
                m_ServerListData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetServerListData();
            }
            return m_ServerListData;
        }
    }
	


}
