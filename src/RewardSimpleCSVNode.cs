/// <summary>
/// One reward row: its id, the rewardkey group it belongs to, and item text and count for male (_m)
/// and female (_f).
/// </summary>
public class RewardSimpleCSVNode
{
    public int id;

    public int rewardkey;

    public string item_m = string.Empty;

    public string item_f = string.Empty;

    public int number_m;

    public int number_f;
}
