using UnityEngine;

/// <summary>
/// The player-info popup's view (the friend buttons' popup): it holds the social list and the
/// profile and shows the one PlayerInfoBaseControl names with PLAYERINFO_BASE_SHOW; Null closes
/// the popup.
/// </summary>
public class PlayerInfoBaseView : BaseView
{
	[SerializeField]
	private GameObject m_Social;
	[SerializeField]
	private GameObject m_Player;
	[SerializeField]
	private PopupClose m_PopupClose;

	/// <summary>
	/// The handler is added before the open event, since the control answers it with the panel to
	/// show at once.
	/// </summary>
	private void OnEnable()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.PLAYERINFO_BASE_SHOW, OnShow);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_VIEW_OPEN, this);
	}

	private void OnDisable()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.PLAYERINFO_BASE_SHOW, OnShow);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_VIEW_CLOSE, this);
	}

	/// <summary>objs[0] is the CommonData.ShowPanelType to show.</summary>
	private void OnShow(params object[] objs)
	{
		CommonData.ShowPanelType type = (CommonData.ShowPanelType)objs[0];
		m_Social.SetActive(type == CommonData.ShowPanelType.Social);
		m_Player.SetActive(type == CommonData.ShowPanelType.Player);
		if (type == CommonData.ShowPanelType.Null)
		{
			m_PopupClose.Close();
		}
	}
}
