/// <summary>
/// States are numbered 0 to 3 in list order.
/// </summary>
public enum ActivityTaskState
{

		Overdue,
//已经过期了快去领取吧～／（ㄒoㄒ）／~~

		DontReceived,
//还不能领取哎~

		Unreceived,
		Received,
}
/// <summary>
/// Values are explicit and leave gaps, so a value missing from this list can still arrive.
/// </summary>
public enum AvatarType
{

		Avatar = 0,
//人物

		Prop = 1,
//道具

		Baby_Avatar = 5,
//宝宝人物（头发消失了）

		Baby_Stuff = 6,
//宝宝道具

		MarryScene = 7,
		Wedding = 8,
//婚礼

		ChangeModelCard = 61,
/// <summary>
/// 单系统选择角色卡
/// </summary>
		_Last = 62,
}
