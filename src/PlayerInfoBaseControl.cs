using UnityEngine;

/// <summary>
/// The player-info popup that holds the social list and the profile. CommonControl pushes the
/// panel to show (PLAYERINFO_BASE_OPEN_CHILD); this control tells the open popup which one with
/// PLAYERINFO_BASE_SHOW, at once or when the popup opens. Return pops back to the panel below,
/// and PLAYERINFO_BASE_SHOW with Null closes the popup.
/// </summary>
public class PlayerInfoBaseControl : BaseControl
{
	private Component m_BaseView;

	protected override void OnInit()
	{
	}

	protected override void AddEvent()
	{
		AddCustomerEvent(GameEvent.PLAYERINFO_BASE_VIEW_OPEN, OnViewOpen);
		AddCustomerEvent(GameEvent.PLAYERINFO_BASE_VIEW_CLOSE, OnViewClose);
		AddCustomerEvent(GameEvent.PLAYERINFO_BASE_OPEN_CHILD, OnOpenChild);
		AddCustomerEvent(GameEvent.PLAYERINFO_BASE_SWITCH_VIEW, OnSwitchView);
		AddCustomerEvent(GameEvent.PLAYERINFO_ONCLICK_RETURN, OnClickReturn);
	}

	public override void Reset()
	{
		m_BaseView = null;
	}

	protected override void OnUpdate()
	{
	}

	private void Show(CommonData.ShowPanelType type)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_SHOW, type);
	}

	/// <summary>objs[0] is the popup; it shows the panel pushed before it opened.</summary>
	private void OnViewOpen(params object[] objs)
	{
		m_BaseView = objs.Length > 0 ? objs[0] as Component : null;
		Show(DataShortcut.M_CommonData.GetOpenPanelType());
	}

	private void OnViewClose(params object[] objs)
	{
		m_BaseView = null;
		DataShortcut.M_CommonData.Reset();
	}

	private void OnOpenChild(params object[] objs)
	{
		if (m_BaseView != null)
		{
			Show((CommonData.ShowPanelType)objs[0]);
		}
	}

	/// <summary>A row of the social list opens that player's profile (objs[0] is the nickname).</summary>
	private void OnSwitchView(params object[] objs)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_OPEN, CommonData.ShowPanelType.Player, (string)objs[0]);
	}

	private void OnClickReturn(params object[] objs)
	{
		DataShortcut.M_CommonData.RemoveOpenPanelType();
		Show(DataShortcut.M_CommonData.GetOpenPanelType());
	}
}
