public enum ACTIVITY_BASE
{

		/// <summary>
		/// Numbers follow list order from 0, so inserting or reordering members changes what the
		/// server receives.
		/// </summary>
		ACTIVITY_INFO_REQ,
//申请活动详情 ->[int:sys]

		ACTIVITY_INFO_ACT,
//活动详情人数变化(推送) -> [int:charid][int:num] char数量-[rule{int:rule_id}+int:drop_num]

		ACTIVITY_INFO_UPDATE_REQ,
//活动详情更新 ->[cstring:new_msg]

		ACTIVITY_INFO_UPDATE_ACK,
//活动新详情 -> [int:charid][int:num] char数量-[rule{int:rule_id}+int:drop_num]

		ACTIVITY_PRIZE_GET_REQ,
//奖品领取请求 -> [int:sys]

		ACTIVITY_PRIZE_GET_ACK,
//订单显示->剩余次数
}
