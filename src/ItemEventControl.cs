/// <summary>
/// Specializes EventControlSingleton with itself and int, adding no members.
/// </summary>
public class ItemEventControl : EventControlSingleton<ItemEventControl, int>
{
}
