/// <summary>
/// Guide steps run in this order; _Last equals the number of steps, 14.
/// </summary>
internal enum NewStep
{
    CheckIn,//登录场景指引
    Lobby,//跳转大厅
    CreateRoom,//指引创建房间
    EnterRoom,//房间中练习舞步
	Shoes,//指引购买鞋子
	RightHand,//指引购买小星星
    Wing,//指引购买翅膀
    Tail,//指引购买尾巴
    Pack,//指引购买背包
	Pate,//指引购买光环
    Shoulder,//指引购买护肩
    Leg,//指引购买护腿
	Glasses,//指引购买专属专业安妮
    Horse,//指引购买墨玉骓
    _Last
}
