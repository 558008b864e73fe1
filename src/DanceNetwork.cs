/// <summary>
/// Dance-side network state: the source of the fake roles of the guide's new-player room, set
/// while that room is shown and cleared when the guide step stops.
/// </summary>
public class DanceNetwork
{
	public static IFakeRoleDataSource fakeRoleDataSource;
}
