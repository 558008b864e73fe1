/// <summary>
/// Eight shop kinds numbered 0 to 7; Last equals eight, their count.
/// </summary>
public enum ShopType
{
    Normal,
    Vip,
    Rift,
	Marry,
    Baby,
    Disney,
    Ladder, //天梯
    ChangeModel,//变身
    Last
}
