/// <summary>
/// Rewards of a heartbeat (club) round, in the order the reward cards were turned (ClubStatis).
/// </summary>
public class ClubRewardsManager : CollectionSingleton<ClubRewardsManager, ClubRewardsManager.RewardInformation, int>
{
    public class RewardInformation : RewardsManager.RewardInformation
    {
    }

    protected override int indexerFieldID
    {
        get
        {
            return 0;
        }
    }
}
