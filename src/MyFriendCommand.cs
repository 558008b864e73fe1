/// <summary>
/// Friend requests within CommandServerPlayer.PROTO_MYFRIEND.
/// </summary>
public enum MyFriendCommand
{
    PROTO_ADDFRIEND = XG_BASE.XG_FRIENDADD_REQ,
}
