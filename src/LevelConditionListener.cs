/// <summary>
/// Parses param as a level and checks once, at start, whether the player's current level is at
/// least that value, then calls the init callback with 0.
/// </summary>
public class LevelConditionListener : IConditionListenr
{
    private ListenerInitCallBack initCallBack;

    private int level;
    private bool result = false;

    public void StartListen(string param, ListenerInitCallBack initCallBack = null)
    {
        this.initCallBack = initCallBack;
        level = int.Parse(param);
        if (DataShortcut.GetMyDatail().M_Level >= level)
            result = true;
        else
            result = false;
        if (initCallBack != null)
            initCallBack(0);
    }

    public bool FinishResult()
    {
        return result;
    }
}
