/// <summary>
/// Numbering is implicit, so these names must stay in the same order the server uses.
/// </summary>
public enum ACT_BASE
{

		/// <summary>
		/// A listed activity with status 3 has ended and is left out of the activity list.
		/// </summary>
		ACT_GET_LIST_REQ,
//玩家请求当下活动  空

		ACT_GET_LIST_ACK,
//(list <<1><<1><<1><<cstring> ) ->[int<<id> +int<<type> +int< <status> +cstring<<describe> ]  回复玩家当下活动……status为3即结束状态，此条活动数据不需要显示在活动列表里

		ACT_GET_REWARD_REQ,
//(list<<2><<1><cstring>) ->[int<<id> +cstring< <></>pass <>> ] 请求领取活动奖励

		ACT_GET_REWARD_ACK,
//ACT返回errrorCode

		ACIVITY_HAVA_REWARD_REQ,
//玩家请求是否有可领取的活动奖励  空

		ACIVITY_HAVA_REWARD_ACK,
//返回玩家是否有可领取的活动奖励… [int<charid>+int<iHavaReward>]//有返回1， 没有返回0
}
