/// <summary>
/// Bridges two scene-navigation game events to SwitchSceneManager: once AddEvent registers them,
/// SCENE_BACK_TO_LAST_MAIN returns to the last main scene and SCENE_BACK_TO_PREVIOUS to the
/// previous one. Both handlers ignore the event arguments, and the other overrides do nothing.
/// </summary>
public class SceneEnterControl : BaseControl
{
    public SceneEnterControl()
    {
        return;
    }

    private void BackToLastMain(params object[] objs)
    {
        Singleton<SwitchSceneManager>.instance.BackToLastMainScene();
        return;
    }

    private void BackToPrevious(params object[] objs)
    {
        Singleton<SwitchSceneManager>.instance.BackToPreviousScene();
        return;
    }

    protected override void AddEvent()
    {
        this.AddCustomerEvent(GameEvent.SCENE_BACK_TO_LAST_MAIN, new EventHandler(this.BackToLastMain));
        this.AddCustomerEvent(GameEvent.SCENE_BACK_TO_PREVIOUS, new EventHandler(this.BackToPrevious));
        return;
    }

    public override void Reset()
    {
        return;
    }

    protected override void OnInit()
    {
        return;
    }

    protected override void OnUpdate()
    {
        return;
    }
}
