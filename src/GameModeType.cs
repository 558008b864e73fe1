/// <summary>
/// Dance modes as danceData "danceMode" holds them (DANCE_MODE): free, synchronous, and the couple
/// (heartbeat) mode; battle has no member of its own here.
/// </summary>
public enum GameModeType : byte
{
    FREE = DANCE_MODE.DANCEMODE_FREE,
    SYNCHRONOUS = DANCE_MODE.DANCEMODE_SYNCH,
    ONLY_FEET = DANCE_MODE.DANCEMODE_HEARTBEAT,
}
