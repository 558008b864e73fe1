/// <summary>
/// Holds a user index, a nickname and a head-time string; SocialData stores one per nickname.
/// </summary>
public class PlayerHeadInformation
{
	public int     iUserIndex;
	public string  strUserNick = string.Empty;
	public string  strHeadTime = string.Empty;
}
