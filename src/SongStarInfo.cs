/// <summary>
/// Holds a song's id, star count, play count with display text, and weight.
/// </summary>
public class SongStarInfo
{
	public int m_songID;

	public byte m_starNum;

	public int m_playCount;

	public string m_playCountText;

	public int m_Weight;
}
