/// <summary>
/// Female is 0, Male is 1 and _NONE is 2, following declaration order.
/// </summary>
public enum Gender
{
	Female,
	Male,
	_NONE
}
