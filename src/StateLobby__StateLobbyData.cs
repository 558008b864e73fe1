public partial class StateLobby
{
    /// <summary>
    /// Holds no members; the lobby keeps one instance in its data field.
    /// </summary>
    private class StateLobbyData
    {
    }
}
