/// <summary>
/// States of following a friend into a room (ChaseRoomData.M_iChaseRoomState): nothing pending,
/// a room to enter once the lobby is open, or the friend was found but is in no room.
/// </summary>
public class ChaseRoomEnum
{
    public enum ChaseRoomStateEnum
    {
        LOBBY_CHASEROOM_NONE = 0,
        LOBBY_CHASEROOM_STARTENTER = 1,
        LOBBY_CHASEROOM_NOROOM = 2,
    }
}
