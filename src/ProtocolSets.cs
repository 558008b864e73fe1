// Constant sets that some files name the majors and minors by. Each stands for members of Major
// (the majors, kept there only) and of the *_BASE enums (the minors); a set's member is the enum
// member its callers mean, found from what they send (fields, the reply their handlers read) and
// the member's comment. Members whose number no enum holds say so.

/// <summary>Majors under the names DailyTaskDialog, DailyTaskNetEvent, ExchangeDialog and JumpToComment use.</summary>
public enum MajorProtocol
{
	VIP = (int)Major.VIP_BASE,
	MAIL = (int)Major.ML_BASE,
	/// <summary>The VIP sweep tickets (CLEAN_BASE, with SaoDangLogic's sweep).</summary>
	LOTTO = (int)Major.CLEAN_BASE,
	/// <summary>Room creation and code exchange are XG requests.</summary>
	ROOM = (int)Major.XG_BASE,
	/// <summary>Leaving the room (RM_OUTOF_REQ).</summary>
	USERINFO = (int)Major.RM_BASE,
	/// <summary>The mail list that holds the exchanged props.</summary>
	PROP = (int)Major.ML_BASE,
	/// <summary>The App Store comment reward (GX_APPSTORE_COMMENT_REWARD_*).</summary>
	MISCELLANEOUS = (int)Major.GX_BASE,
}

public enum VipProtocol
{
	GET_VIP_INFO_REQ = (int)VIP_BASE.GET_VIP_INFO_REQ,
	GET_VIP_REWARD_REQ = (int)VIP_BASE.GET_VIP_REWARD_REQ,
	GET_UC_VIP_REWARD_REQ = (int)VIP_BASE.GET_UC_VIP_REWARD_REQ,
	GET_VIP_GIFT_ENERGY_REQ = (int)VIP_BASE.VIP_GET_ENERGY_REQ,
	GET_VIP_GIFT_ENERGY_INFO = (int)VIP_BASE.VIP_GET_ENERGY_INFO_REQ,
}

public enum MailProtocol
{
	MAIL_READ_NUM_REQ = (int)ML_BASE.ML_MAILSTATE_REQ,
}

/// <summary>DailyTaskNetEvent.ClenaCanGetReq sends the INFO request: CLEAN_CAN_GET_REQ.</summary>
public enum LottoProtocol
{
	LOTTO_VIP_GET_CLEAN_INFO = (int)CLEAN_BASE.CLEAN_CAN_GET_REQ,
	LOTTO_VIP_GET_CLEAN_REQ = (int)CLEAN_BASE.CLEAN_GET_REQ,
}

public enum RoomProtocol
{
	ROOMCREATE_REQ = (int)XG_BASE.XG_ROOMCREATE_REQ,
	/// <summary>Answered by XG_GET_TYPE_PRIZE_ACK (ExchangeDialog.OnXGGetTypePrizeAck).</summary>
	EXCHANGE_REQ = (int)XG_BASE.XG_GET_TYPE_PRIZE_REQ,
}

public enum UserInfoProtocol
{
	OUT_OF_REQ = (int)RM_BASE.RM_OUTOF_REQ,
}

public enum PropProtocol
{
	XG_PROP_MAIL_LIST_REQ = (int)ML_BASE.ML_MAILLIST_REQ,
}

public enum MiscellaneousProtocol
{
	MISC_COMMENT_REQ = (int)GX_BASE.GX_APPSTORE_COMMENT_REWARD_REQ,
}

/// <summary>Majors under the names PropleDialog and RechargeAppStore use.</summary>
public enum MainProtocol
{
	/// <summary>The paid-gift reward (FP_GETREWARD_REQ).</summary>
	ED_ADVANCED = (int)Major.FIRST_PAY_BASE,
	PayProtocol = (int)Major.XG_BASE,
}

public enum AdvancedProtocol
{
	CS_ADVANCED_PAY_RECV = (int)FIRST_PAY_BASE.FP_GETREWARD_REQ,
}

public enum PayProtocol
{
	XG_GET_NOW_MB_REQ = (int)XG_BASE.XG_GET_NOW_MB_REQ,
}

/// <summary>Majors under the names GameCommonMessage uses.</summary>
public enum EMsgDB
{
	MSG_XG_OPERATE = (int)Major.XG_BASE,
	/// <summary>The activity group ("4500~4800全都是活动类").</summary>
	MSG_XG_GAME_ACT_COMMON = (int)Major.ACT_BASE,
}

public enum EMsgDBOperation_Zaldaza
{
	MSGGAMECOMMON_XG_GET_NOW_MB_REQ = (int)XG_BASE.XG_GET_NOW_MB_REQ,
	MSGGAMECOMMON_SAVE_CONFIG = (int)XG_BASE.XG_SAVECONFIG_REQ,
}

public enum EMsgDBOperation_GameActCommon
{
	/// <summary>
	/// No enum holds the version shield request: it takes the first number after ACT_BASE's, and
	/// its reply (ProtocolConst.RESP_RESIST_VERSION_NTF) the one after it.
	/// </summary>
	MSGGAMECOMMON_XG_REQUEST_VERSION_SHIELD = (int)ACT_BASE.ACIVITY_HAVA_REWARD_ACK + 1,
}

/// <summary>Majors under the names WeekRankMessage and SaoDangLogic use.</summary>
public enum MSGID
{
	GS_RANK_REQ = (int)Major.RK_BASE,
	/// <summary>The sweep (CLEAN_BASE).</summary>
	MSID_DEMO_DUNGEON = (int)Major.CLEAN_BASE,
	/// <summary>The PVE map (TUITU_BASE).</summary>
	MSID_PVE_DUNGEON = (int)Major.TUITU_BASE,
}

public enum PDMSGID
{
	/// <summary>No enum holds it: it takes the first number after TUITU_BASE's.</summary>
	PDMSG_SETIMMUNISE_REQ = (int)TUITU_BASE.TUITU_BUY_ACK + 1,
}

public enum SDPROTOCOL
{
	SDMSG_CLEAN_START_REQ = (int)CLEAN_BASE.CLEAN_START_REQ,
	SDMSG_CLEAN_NUMBER_REQ = (int)CLEAN_BASE.CLEAN_NUMBER_REQ,
}

public enum MSGSort
{
	MSGLadder = (int)Major.LM_BASE,
}

/// <summary>The major and minors SocialInfoManager uses.</summary>
public enum CG_CMD
{
	CG_CMD_OTHER = (int)Major.OTHER_BASE,
}

public enum CG_OTHER
{
	CG_OTHER_UPLOAD_PHOTO = (int)OTHER_BASE.UPLOAD_PHOTO_FINISH_REQ,
	CG_OTHER_ADD_VOICE = (int)OTHER_BASE.VOICE_SIGN_REQ,
	/// <summary>The XinGe push registration.</summary>
	CG_CMD_INIT_XINGE = (int)OTHER_BASE.PUSH_INFO_DETAIL_REQ,
}

/// <summary>The majors ChatManager sends its XG_BASE, RM_BASE and FAMILY_BASE minors with.</summary>
public enum MAIN_TYPE
{
	XIAOGUAN = (int)Major.XG_BASE,
	ROOM = (int)Major.RM_BASE,
	FAMILY = (int)Major.FAMILY_BASE,
}

/// <summary>The majors PictureChatManager sends with (used as int without a cast).</summary>
public static class ClientCmd
{
	public const int GameWorld = (int)Major.GW_BASE;
	public const int prvChart = (int)Major.XG_BASE;
	/// <summary>With minor 32: OTHER_SET_HEAD_REQ after a head photo upload.</summary>
	public const int file = (int)Major.OTHER_BASE;
}

/// <summary>The model change (OTHER_BASE.CHANGE_MODEL_*).</summary>
public enum PacketType
{
	PACKET_CS_ROOM = (int)Major.OTHER_BASE,
}

/// <summary>
/// The model change request, and the change kinds its broadcast carries (RoomData.ChangeModelType:
/// the skeleton sprite changes the whole model and sends all its parts at once).
/// </summary>
public enum CS_RoomMessage
{
	SUBTYPE_CHG_MODEL = (int)OTHER_BASE.CHANGE_MODEL_REQ,
	/// <summary>RoomData.ChangeModelType.ChangeAll.</summary>
	MODEL_SPRITE_CLAW = 0,
}

/// <summary>The model change reply's result; any other value is an error code.</summary>
public enum ChangeModelResult
{
	Result_Success = 0,
}

/// <summary>MarryMessage's minors under MARRY_SYS_BASE (used as int without a cast).</summary>
public static class SUBCODE
{
	public const int _0_MARRY_ALLOWMARRY_REQ = (int)MARRY_SYS_BASE.MR_PROPOSE_REQ;
	public const int _2_MARRY_BUYLOVELETTER = (int)MARRY_SYS_BASE.MR_BUY_LOVEBOOK_REQ;
	public const int _4_MR_CANCEL_FORBIDDEN_REQ = (int)MARRY_SYS_BASE.MR_CANCEL_FORBIDDEN_REQ;
}

namespace Protocol
{
	/// <summary>The week boards WeekRankMessage asks for, as RK_BASE minors.</summary>
	public enum RankType
	{
		/// <summary>Last week's boards, whose leaders WeekRankMessage.OnWeekFirstAck reads.</summary>
		WEEK_TOP_BUSINESS = (int)RK_BASE.LAST_WEEK_RK_REQ,
		WEEK_CONSUME = (int)RK_BASE.WEEK_RK_CONSUME_REQ,
		WEEK_LEVEL = (int)RK_BASE.WEEK_RK_LV_REQ,
		WEEK_FAMILY = (int)RK_BASE.WEEK_RK_FAMILY_REQ,
		WEEK_CHARM = (int)RK_BASE.WEEK_RK_CHARM_REQ,
		WEEK_COUPLE = (int)RK_BASE.WEEK_RK_COUPLE_REQ,
		WEEK_MARRY = (int)RK_BASE.RK_WEEK_MERRY_BLESS_REQ,
		WEEK_SPEAK = (int)RK_BASE.RK_WEEK_LABA_REQ,
	}
}
