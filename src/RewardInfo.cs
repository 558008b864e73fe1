/// <summary>
/// Summed count and days for one reward item code.
/// </summary>
public class RewardInfo
{
	public int times;
	public int days;
}
