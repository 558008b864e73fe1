/// <summary>
/// A check-in day's state (byState) as the VIP rows read it: COMMON, nothing claimed yet, so a
/// member is shown the doubled count; VIP, the common part claimed and a member may still claim
/// the VIP part. 1 is all claimed.
/// </summary>
public enum CHECKMONTH_REWARD_TYPE
{
	CHECKMONTH_REWARD_COMMON = 0,
	CHECKMONTH_REWARD_VIP = 2,
}
