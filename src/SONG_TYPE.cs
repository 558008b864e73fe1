/// <summary>
/// Five song filters numbered 0 to 4, with NONE as the zero default.
/// </summary>
public enum SONG_TYPE
{
    NONE,
    ALL,
    NEW,
    EASY,
    DIFF,
};
