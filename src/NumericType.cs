/// <summary>
/// Explicit values keep each currency stable; _Last follows Star and is 9.
/// </summary>
public enum NumericType
{
    None = 0,           //无
    Gold = 1,           //金币
    Diamond = 2,        //钻石
    Charm = 3,          //魅力
    Heart = 4,          //爱心
    Exp = 5,            //经验值
    Hope = 6,           //礼物道具 希望 是最低等级的礼物道具
    Energy = 7,         //体力
    Star = 8,           // 社区大厅玩家得分--星星
    _Last, 
};
