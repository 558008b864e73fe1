/// <summary>
/// Four server states numbered 0 to 3, starting with free.
/// </summary>
public enum ServerState
{
	 free,
	 busy,
	 hot,
	 repair
}
