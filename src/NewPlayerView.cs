using UnityEngine;

public class NewPlayerView : BaseView
{
    private void Awake()
    {
        // Announces itself so NewPlayerControl can bind this view.
        GameEventControl.instance.TriggerEvent(GameEvent.NEWPLAYER_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.NEWPLAYER_VIEW_CLOSE);
    }
}
