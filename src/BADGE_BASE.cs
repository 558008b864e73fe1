/// <summary>
/// Values are implicit; each request is even and its ACK is the next odd number.
/// </summary>
public enum BADGE_BASE
{

		BADGE_GET_LOGIN_REQ,
/*获取玩家勋章信息请求(登录的时候请求) */

		BADGE_GET_LOGIN_ACK,
/*玩家勋章信息返回 [int:charid][byte:level][byte:used][rank{int:id}]*/

		BADGE_JIHUO_REQ,
/* 激活勋章请求  [int:id] */

		BADGE_JIHUO_ACK,
/*激活勋章返回  [int:errCode] */

		BADGE_UP_REQ,
/*勋章升级请求  [int:id] */

		BADGE_UP_ACK,
/*勋章升级返回  [int:errCode] */

		BADGE_USE_REQ,
/* 装备勋章请求  [int:id] */

		BADGE_USE_ACK,
/*装备勋章返回  [int:errCode] */

		BADGE_NO_USE_REQ,
/* 取消装备请求  [int:id] */

		BADGE_NO_USE_ACK,
/* 取消装备返回  [int:errCode] */

		BADGE_CHECK_REQ,
/*查看玩家其他勋章信息请求  [int:charid] */

		BADGE_CHECK_ACK,
/*查看玩家其他勋章信息返回 [int:charid][byte:level][byte:used][rank{int:id}]  */

		BADGE_ROOMMSG_TOCHAR_REQ,
/*勋章房间->多人  [charid]  */

		BADGE_ROOMMSG_TOCHAR_ACK,
/*勋章通知多人[rank{long:id},int:charid,byte[used]]  */

		BADGE_CHARMSG_ROOMCHAR_REQ,
/*勋章多人->房间  [charid]*/

		BADGE_CHARMSG_ROOMCHAR_ACK,
/*多人勋章通知房间人[charid][rank{long:id},bites[used]]   */

		BADGE_FINISHLOADING_REQ,
/*进入房间时勋章消息通知(自己)*/

		BADGE_FINISHLOADING_ACK,
/*获取房间人员：[rank{charid}]*/

		BADGE_INUSING_REQ,
/*进入房间时勋章消息通知(房间)*/

		BADGE_INUSING_ACK,
/*房间人员[charid][rank{long:id}647-basic STr][bitest{used621-basic STr}]获得之后把位置信息对应发来*/
}
