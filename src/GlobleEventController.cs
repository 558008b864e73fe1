/// <summary>
/// Specializes EventControlSingleton with itself and int, adding no members.
/// </summary>
public class GlobleEventController : EventControlSingleton<GlobleEventController, int>
{
}
