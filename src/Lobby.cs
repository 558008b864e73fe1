/// <summary>
/// Holds only the _Last member, which has the value zero.
/// </summary>
internal enum Lobby
{
    _Last
}
