//roomInfo
public enum ROOM_STATE
{
    /// <summary>
    /// Values 0, 1 and 2 are set explicitly, so member order does not change them.
    /// </summary>
    ROOM_EMPTY = 0,
    ROOM_WATING = 1,
    ROOM_PLAYING = 2,
};
