/// <summary>
/// Four states numbered 0 to 3, in the same order as ROOM_USERDETAIL_TYPE.
/// </summary>
public enum RoomUserState
{
    IsCancel,
    IsReady,
    IsMaster,
    IsLookOn
};
