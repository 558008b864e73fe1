/// <summary>
/// Event control singleton keyed by int; all behaviour comes from its base.
/// </summary>
public class CharactorEventController : EventControlSingleton<CharactorEventController, int>
{

}
