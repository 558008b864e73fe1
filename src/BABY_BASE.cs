/// <summary>
/// Message identifiers for the baby feature, paired as request then acknowledgement. No values are
/// assigned, so each member's number is its position, and inserting a member shifts every later
/// one.
/// </summary>
public enum BABY_BASE
{

		/// <summary>
		/// The pairs start at zero with no gaps, so every REQ value here is even and every ACK
		/// value is odd.
		/// </summary>
		BB_BABY_INFO_REQ,
//查看宝宝信息

		BB_BABY_INFO_ACK,
		BB_BABY_ADOPT_REQ,
//收养宝宝（scene=0领养，scene=1开导）

		BB_BABY_ADOPT_ACK,
		BB_BABY_GKINFO_REQ,
//查看宝宝探险信息

		BB_BABY_GKINFO_ACK,
		BB_GK_EXPLORE_REQ,
//探险

		BB_GK_EXPLORE_ACK,
		BB_GK_SPEED_REQ,
//用钱飞升

		BB_GK_SPEED_ACK,
		BB_GK_REWARD_REQ,
//领取奖励

		BB_GK_REWARD_ACK,
		BB_GK_BUYTIMES_REQ,
//购买次数

		BB_GK_BUYTIMES_ACK,
		BB_STAGE_LEFTTIMES_REQ,
//关卡剩余次数

		BB_STAGE_LEFTTIMES_ACK,
		BB_BABY_SHOPBUY_REQ,
//购买seq=1蛋壳（数量传参），seq=2股票（不用传参）

		BB_BABY_SHOPBUY_ACK,
		BB_BABY_PACKAGE_REQ,
//钥匙包

		BB_BABY_PACKAGE_ACK,
		BB_GK_SPEED_MCASH_REQ,
//用m_cash飞升

		BB_GK_SPEED_MCASH_ACK,
		BB_AVATAR_INFO_REQ,
//宝宝换装查看信息

		BB_AVATAR_INFO_ACK,
		BB_AVATAR_CHANGE_REQ,
//宝宝换装

		BB_AVATAR_CHANGE_ACK,
		BB_RM_BABY_AVATARINFO_S_REQ,
//获取宝宝烘干机所有时间

		BB_RM_BABY_AVATARINFO_S_ACK,
		BB_RM_BABY_AVATARINFO_REQ,
//获取宝宝烘干机单个时间

		BB_RM_BABY_AVATARINFO_ACK,
		BB_RM_BABY_AVATAR_CHANGER_REQ,
//烘干一次

		BB_RM_BABY_AVATAR_CHANGER_ACK,
		BB_COMPOSE_REQ,
//收集组装

		BB_COMPOSE_ACK,
		BABY_CHANGE_NAME_REQ,
//修改宝宝名字

		BABY_CHANGE_NAME_ACK,
		BABY_INFO_HIDE_REQ,
//主面板宝宝显示

		BABY_INFO_HIDE_ACK,
}
