/// <summary>
/// Three choices numbered 0 to 2, named after the counts 1, 10 and 100.
/// </summary>
public enum PraiseBtnType
{
    Cnt1 = 0,
    Cnt10 = 1,
    Cnt100 = 2
}
