/// <summary>
/// Two item event sources where Backpack is 0 and shop is 1.
/// </summary>
public enum ItemEvent
{
	Backpack,
	shop
}
