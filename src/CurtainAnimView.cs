/*
 * When the end tweener finishes, closes the popup and raises SUPERGROUP_CURTAINANIM_FINISH; the
 * handler is attached in Awake and detached in OnDestroy.
 */
using UnityEngine;

public class CurtainAnimView : BaseView
{

    [SerializeField]
    private UITweener m_TweenerEnd;     
    
    [SerializeField]
    private PopupClose m_PopupClose;     
   
	void Awake () 
    {
        m_TweenerEnd.onFinished += OnFinishedTweener;
	}

    void OnDestroy()
    {
        m_TweenerEnd.onFinished -= OnFinishedTweener;
    }

    private void OnFinishedTweener(UITweener tween)
    {
        m_PopupClose.Close();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_CURTAINANIM_FINISH);
    }
}
