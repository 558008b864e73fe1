/// <summary>
/// IDLE is zero, followed by three loading stages numbered 1 to 3.
/// </summary>
internal enum SwitchSceneState
{
    IDLE,
    LoadingPreload,
    LoadingSceneAsset,
    LoadingLevel
};
