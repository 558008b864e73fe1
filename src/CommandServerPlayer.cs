/// <summary>
/// Message group of player requests: the system server's group (Major.XG_BASE).
/// </summary>
public enum CommandServerPlayer
{
    PROTO_MYFRIEND = Major.XG_BASE,
}
