/// <summary>
/// Identifiers for team-change and team-info messages, each request followed by its
/// acknowledgement.
/// </summary>
public enum DW_MODE_BASE
{

		DW_CHANGE_TEAM_REQ,
//换组术

		DW_CHANGE_TEAM_ACK,
		DW_ONE_TEAM_INFO_REQ,
//一组队伍信息

		DW_ONE_TEAM_INFO_ACK,
		DW_ALL_TEAM_INFO_REQ,
//所有队伍信息

		DW_ALL_TEAM_INFO_ACK,
}
