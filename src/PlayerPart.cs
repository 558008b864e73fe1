/// <summary>
/// Slots are numbered by order; _Last is 23, the number of slots, and can size per-slot arrays.
/// </summary>
public enum PlayerPart
{
    Hair,     //头发
    Face,     //脸
    Coat,    //上衣
    Pants,   //裤子
    Shoes,   //鞋子
    RightHand,    //右手的星星
    Wing,     //翅膀
    Tail,   //尾巴
    Pack,    //背包
    Pate,   //头顶的光环
    Shoulder,    //护肩 
    Leg,   //护腿
    Glasses,   //眼镜
    Horse,   //跨下马匹的骨骼
    Mouth,   //卫衣
    Mark,   //标志道具类，如结婚侍女的标识和用来抓人带走的绳子
    HandBand,   //腕带
    FootHalo,   //脚下的光环
    Necklace,   //项链
    Item,   //跳舞后，获得的那个道具物品
    Rider,   //角色坐骑
    Back, //背的道具 在背包上 尾巴下面
    ChangeAll,//变身替换整体模型
    _Last,
};
