/// <summary>
/// Guide directions, with center as the default zero value and noIcon last.
/// </summary>
public enum GuideDirection
{
    center,
    up,
    down,
    left,
    right,
    noIcon
}
