/// <summary>
/// Four kinds numbered 0 to 3; only CANCEL is given an explicit value.
/// </summary>
public enum ROOM_USERDETAIL_TYPE
{
    CANCEL = 0,
    ISREADY,
    MASTER,
    LOOKON,
};
