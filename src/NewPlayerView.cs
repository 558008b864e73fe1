using UnityEngine;

// An EventBehaviour, so the new-role scene (StateNewPlayer) takes the server's replies by name.
public class NewPlayerView : EventBehaviour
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
