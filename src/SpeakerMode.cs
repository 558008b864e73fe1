/// <summary>
/// Local is zero and Remote is one.
/// </summary>
public enum SpeakerMode
{
	Local,
	Remote
}
