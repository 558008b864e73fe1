/// <summary>
/// Kind of dance, as danceData "danceType" holds it: the room type the dance was started from.
/// </summary>
public enum DanceType
{
    Normal = ROOM_TYPE.GENERAL,
    Marry = ROOM_TYPE.WEDDING,
}
