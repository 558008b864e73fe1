/// <summary>
/// The new-player scene (State.StateNewPlayer), named after it. It is the view NewPlayerControl
/// binds: NewPlayerView announces itself with NEWPLAYER_VIEW_OPEN when the scene loads.
/// </summary>
public class StateNewPlayer : NewPlayerView
{
}
