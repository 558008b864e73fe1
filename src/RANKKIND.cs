/// <summary>
/// Six ranking kinds with explicit values from 0 to 5.
/// </summary>
public enum RANKKIND
{
    CONSUME=0,
    SKILL=1,
    COUPLE=2,
    WEDDING=3,
    CHARM=4,
    FAMILY=5, //家族排行榜
};
