using UnityEngine;

/// <summary>
/// Holds the channel adapter (IPlatform; Msg sets the Android one) and the channel sign-in state.
/// </summary>
public class Platform : Singleton<Platform>
{
    /// <summary>
    /// None: the channel SDK has not finished initialising.
    /// </summary>
    public enum State
    {
        None,
        Inited,
        Logined,
        SwitchAccount,
    }

    public IPlatform platform { get; set; }

    public State state { get; set; }

    /// <summary>
    /// Set from the channel's error report ("quit"): the back key is left to the game even when
    /// the channel has its own quit dialog.
    /// </summary>
    public bool isBackDown;

    /// <summary>
    /// True when the back key came down and the game should ask about quitting. A channel with its
    /// own quit dialog shows that one instead.
    /// </summary>
    public bool isEscapeDown()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return false;
        }

        if (platform.hasQuit && !isBackDown)
        {
            platform.Quit();
            return false;
        }

        return true;
    }

    /// <summary>
    /// True when the channel has no sign-in of its own, so the game's own account and password
    /// are used (PanelChange, UserInfo.txt).
    /// </summary>
    public bool IsNoLoginPlatform()
    {
        return !platform.hasLogin;
    }
}
