/// <summary>
/// Message identifiers for requesting achievement info and rewards. Each request value is directly
/// followed by its acknowledgement value.
/// </summary>
public enum ACHIEVEMENT_BASE
{

		ACHIEVEMENT_GET_INFO_REQ,
//请求成就信息->friend_list

		ACHIEVEMENT_GET_INFO_ACK,
//接受成就信息->[long:achievement_id]+[int:state]+[int:process]+[int:all_process]

		ACHIEVEMENT_GET_REWARD_REQ,
//请求成就奖励->[long:achievement_id]+[int:level]

		ACHIEVEMENT_GET_REWARD_ACK,
//接受成就奖励->[long:achievement_id]+[int:money1]+[int:value1]+[int:value2]*开服成就服务器自动补 [cstring:category]+[cstring:value]
}
