/// <summary>
/// Numbered from 0 in list order.
/// </summary>
public enum FIRST_PAY_BASE
{

		FP_GETINFO_REQ,
//请求首冲信息

		FP_GETINFO_ACK,
//获取首冲信息

		FP_GETREWARD_REQ,
//请求首冲奖励

		FP_GETREWARD_ACK,
}
public enum ELSE_DEMAND_BASE
{

		PRIVATE_ERR_ACK,
}
/// <summary>
/// the errcode of logic,return to the client
/// </summary>

internal enum ERESP_CLIENT_CODE
{
		ERESP_CLIENT_CODE_OK = 0,

		/// <summary>
		/// Client-side errors take the 100000000 to 100000022 range.
		/// </summary>
		ERESP_CLIENT_CODE_ProtoErrorr = 100000000,

		ERESP_CLIENT_CODE_SystemErrorr = 100000001,
		ERESP_CLIENT_CODE_ParamError = 100000002,
		ERESP_CLIENT_CODE_DBEROR = 100000003,
		ERESP_CLIENT_CODE_CONFIG = 100000004,
//diffcult unknow

		ELM_CODE_MatchError = 100000005,
//匹配失败

		ELM_CODE_NoStartMatch = 100000006,
//活动未开始

		ELM_CODE_NotOnline = 100000007,
//不在线

		ELM_CODE_NoMarry = 100000008,
//玩家未结婚

		ELM_CODE_Gaming = 100000009,
//游戏进行中

		ELM_CODE_NotTeam = 100000010,
//您没有团体

		ELM_CODE_TeamNoExist = 100000011,
//团体不存在

		ELM_CODE_InOneTeam = 100000012,
//您有努力的队伍

		ELM_CODE_TeamMebNoEnouth = 100000013,
//团体人数未满

		ELM_CODE_NotTeamLeader = 100000014,
//不是队长

		ELM_CODE_HAVEREWARD = 100000015,
//已领取

		ELM_CODE_RewardKeyError = 100000016,
//奖励key错误

		ELM_CODE_REFUSEADD = 100000017,
//队伍不允许申请

		ELM_CODE_NotJoinMatch = 100000018,
//当前人员没有参加活动

		ELM_CODE_LastMatchNoExit = 100000019,
//你不能退出

		ELM_CODE_Config = 100000020,
//配置文件错误

		ELM_CODE_RANKERROR = 100000021,
//排名报错

		ELM_CODE_REFUSE = 100000022,
//队长拒绝了你的申请

		ESHOP_RESP_CODE_BEGIN = 100001000,
		ESHOP_RESP_CODE_VIPNOPRI = 100001001,
//非vip不能购买vip物品

		ESHOP_RESP_CODE_VIPITEM_ERROR = 100001002,
//Vip购买数据错误

		ESHOP_RESP_CODE_SEND_NO_AVATA_ITEM = 100001003,
//不能赠送互斥的物品

		ESHOP_RESP_CODE_MONEY_ENOUGH = 100001004,
//钱不够

		ESHOP_RESP_CODE_SEXERROR = 100001005,
//性别错误

		ESHOP_RESP_CODE_MAILFULL = 100001006,
//邮箱满

		ESHOP_RESP_CODE_ITEMNOTSALE = 100001007,
//不能买

		ESHOP_RESP_CODE_NOTFINDPROID = 100001008,
//找不到商品套装

		ESHOP_RESP_CODE_NOTFINDITEM = 100001009,
//找不到商品

		ESHOP_RESP_CODE_NOTENOUGHTCOUPLE = 100001010,
//个人钱不够

		ESHOP_RESP_CODE_HAVEFORITEM = 100001011,
//已拥有服装

		ESHOP_RESP_CODE_ITEMMONEYERROR = 100001012,
//物品配置出错

		ESHOP_RESP_CODE_MONEYTYPEERROR = 100001013,
//暂不支持此货币

		ESHOP_RESP_CODE_ITEMCOUPLEERROR = 100001014,
//商品绑定出错

		ESHOP_RESP_CODE_OTHERNOPRI = 100001015,
//vip或徽章无法赠送
}
