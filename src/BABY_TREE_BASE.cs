/// <summary>
/// Values follow list order from 0, with requests and replies alternating.
/// </summary>
public enum BABY_TREE_BASE
{

		BABY_TREE_ENTER_REQ,
/*请求进入宝宝树界面*/

		BABY_TREE_ENTER_ACK,
/*收到宝宝树信息*/

		BABY_TREE_PRAY_REQ,
/*请求许愿(是否选择许愿一张，许愿道具id，许愿数量？)*/

		BABY_TREE_PRAY_ACK,
/*领取道具，领取结果 0领取成功，1愿望未许，2重复领取，3领取道具失败*/

		BABY_TREE_GAIN_REQ,
/*领取奖励*/

		BABY_TREE_GAIN_ACK,
/*领取奖励结果，返回奖励道具*/

		BABY_TREE_WATERMYSELF_REQ,
/*给自己树浇水*/

		BABY_TREE_WATERMYSELF_ACK,
/*收到浇水结果*/

		BABY_TREE_VISITORLIST_REQ,
/*请求可以访问的玩家列表*/

		BABY_TREE_VISITORLIST_ACK,
/*返回可访问玩家列表*/

		BABY_TREE_FRIENDLIST_REQ,
/*请求好友列表*/

		BABY_TREE_FRIENDLIST_ACK,
/*返回好友列表*/

		BABY_TREE_VISIT_REQ,
/*请求访问某人宝宝树*/

		BABY_TREE_VISIT_ACK,
/*返回访问某人宝宝树*/

		BABY_TREE_WATER_REQ,
		/// <summary>
		/// The watering pair has no comments, but both members still take numbers in the sequence.
		/// </summary>
		BABY_TREE_WATER_ACK,
		BABY_TREE_RED_POINT_REQ,
/*红点，可许愿，可浇水，有奖励时候显示*/

		BABY_TREE_RED_POINT_ACK,
}
