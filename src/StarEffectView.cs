/*
 * Announces itself with STAREFFECT_VIEW_OPEN (passing itself) on Awake and with
 * STAREFFECT_VIEW_CLOSE on destroy. It opens its serialized popup when PopupStarEft is called.
 */
using UnityEngine;

/// <summary>
/// 升星界面
/// </summary>
public class StarEffectView : BaseView
{
	[SerializeField]
    private Popup m_PopupStarEft;

    #region 系统函数

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STAREFFECT_VIEW_OPEN, this);
    }
     
    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STAREFFECT_VIEW_CLOSE);
    }
	#endregion

    public void PopupStarEft()
    {
        m_PopupStarEft.Open();
    }
 }
