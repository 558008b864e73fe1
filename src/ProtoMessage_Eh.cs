/// <summary>
/// Implicit numbering; the reply sends all its fields together in one message.
/// </summary>
internal enum LANRARO_BASE
{

		LANRARO_TIME_REQ,
/*请求返回客户端的系统时间*/

		LANRARO_TIME_ACK,
/*返回客户端的系统时间 rfJson //s{ “sysTime”："2010-01-15 12:01:22"，"expireDate":"2010-02-20","leftDate":38}### 连着返回，不要分开返回 */
}
/// <summary>
/// Numbered from 0; EH_GAME_ASK_REQ (4) has no reply listed.
/// </summary>
public enum EH_BASE
{

		EH_ALIVE_REQ,
/*gw发，代表在前台还活着*/

		EH_ALIVE_ACK,
/*ok by gw*/

		EH_COUNTUSER_REQ,
/*gw向db请求激情节人数*/

		EH_COUNTUSER_ACK,
/*返回激情节人数（列表中玩家的头像，不知道客户端是否需要显示具体哪些人）*/

		EH_GAME_ASK_REQ,
/*单任务系统的开关*/
}
