/// <summary>
/// All at 0 shows every item; the others filter.
/// </summary>
public enum ProductType
{
    All = 0,        //全部商品
    NotForSale,     //非卖品
    Discount,       //折扣商品
}
