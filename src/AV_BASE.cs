/// <summary>
/// Values are implicit and follow list order from 0.
/// </summary>
public enum AV_BASE
{

		AV_ALL_INFO_REQ,
/*查看所有avatar数据请求*/

		AV_ALL_INFO_ACK,
/*返回all info*/

		AV_DETAIL_INFO_REQ,
/* 查看avatar详情请求*/

		AV_DETAIL_INFO_ACK,
/*返回dInfo*/

		AV_GET_PRIZE_REQ,
//领用avatar奖励

		AV_GET_PRIZE_ACK,
		/// <summary>
		/// AV_GET_PRIZE_ACK has no comment, but it still takes the number between its request and
		/// AV_NEW_INFO_REQ.
		/// </summary>
		AV_NEW_INFO_REQ,
//获取全部的新avatar信息

		AV_NEW_INFO_ACK,
//上传可获得的全部奖励状态

		AV_PRIZE_INFO_REQ,
//上传那些奖励已领取

		AV_PRIZE_INFO_ACK,
//上注册项的领取奖励

		ACHIEVE_PRIZE_NOT_GET_REQ,
//根据rank获取没有领取的奖励list

		ACHIEVE_PRIZE_NOT_GET_ACK,
}
