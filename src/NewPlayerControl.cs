/*
 * Controls the new-player scene. OnInit arms a one-shot flag, so the first OnCreateView call
 * switches to State.StateNewPlayer, while NewPlayerView's Awake and OnDestroy raise the open and
 * close events.
 */
using UnityEngine;

public class NewPlayerControl : BaseViewControl<StateNewPlayer>
{
    protected override void OnInit()
    {
        SetActive(true);
    }

    protected override void AddEvent()
	{
        AddCreateViewEvent(GameEvent.NEWPLAYER_CREATE);
        AddOpenViewEvent(GameEvent.NEWPLAYER_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.NEWPLAYER_VIEW_CLOSE);
	}

	protected override void OnInitView(params object[] objs)
	{
        if (kg != null)
        {

        }
        else
        {
            LogManager.instance.DebugLogError("NewPlayer View Missing!");
        }
	}

    protected override void OnUpdate()
	{

	}

    protected override void OnCreateView(params object[] objs)
    {
        if (IsActive())
        {
            SwitchSceneManager.instance.GotoNextScene(State.StateNewPlayer);
            // Clearing the flag makes later OnCreateView calls do nothing until something sets it
            // active again.
            SetActive(false);
        }
    }

    public override void Reset()
    {
    }
}
