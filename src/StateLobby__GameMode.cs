public partial class StateLobby
{
    /// <summary>
    /// Five modes; declaration order sets the values, from FreeMode 0 to RevertSynchronousMode 4.
    /// </summary>
    private enum GameMode
    {
        FreeMode,
        SynchronousMode,
        CoupleMode,
        RevertFreeMode,
        RevertSynchronousMode
    }
}
