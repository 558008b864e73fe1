using System.Collections.Generic;



/// <summary>
/// Numbering is implicit from list order.
/// </summary>
public enum CLEAN_BASE
{

		/// <summary>
		/// a=0 starts from the last unclaimed reward; a=1 starts from this week's Monday.
		/// </summary>
		CLEAN_START_REQ,
//[玩家请求从哪里开始]a[0：从上一次没有领取的奖励开始   1：从这一周的星期一开始领取] / b表示领取的奖励的值

		CLEAN_START_ACK,
//[回复玩家从哪里开始领取奖励]  返回t   -1表示该领取的时间已经过完，不能领取了，0，能领取

		CLEAN_NUMBER_REQ,
//[玩家请求第二天剩余领取次数]人物属性变化通知 –[int:charld][int:property][int:value       b表示领取的奖励的值

		CLEAN_NUMBER_ACK,
//[返回第二天剩余领取次数]List<<1><<2><<3  r[int: <charid>+int: <type>+int: <value>]  注释：这个是系统变化推送，用property和value返回剩余的领取次数  ->[int: <id>+int: <type>+int: <value>]

		CLEAN_CAN_GET_REQ,
//[玩家查询当天是否可以领取奖励]a[玩家周日没领取的天数]

		CLEAN_CAN_GET_ACK,
//[返回当下玩家是否可以领取奖励]b[r=0:表示可以领取     r=-1:表示不能领取]

		CLEAN_GET_REQ,
//[玩家领取奖励] c

		CLEAN_GET_ACK,
//[返回玩家领奖信息,当下领取成功才推送，领取失败不推送]
}
