/*
 * View script that announces its own opening, passing itself, on Awake and its closing on
 * OnDestroy, and raises a click event carrying the code typed into m_ExchangeCode.
 */
using UnityEngine;

public class ExchangeView : BaseView
{
	[SerializeField]
	private UIInput m_ExchangeCode;

    private void Awake()
    {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.EXCHANGE_VIEW_OPEN, this);
    }
    
    private void OnDestroy()
    {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.EXCHANGE_VIEW_CLOSE);
    }

	private void OnUserGetPraiseClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.EXCHANGE_USER_GET_PRAISE_CLICK, m_ExchangeCode.text);
	}

	public void OnRefreshWidget(int memberShip, byte vipRewardState, byte ucVip, byte everyDayState)
	{
		if(memberShip == 0)
		{
		}
	}
}
