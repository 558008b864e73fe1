/// <summary>
/// 按照价格排序
/// </summary>
public enum SortPrice
{
    ExpensiveFirst,
    CheapFirst,
    None
}
