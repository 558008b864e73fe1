/*
 * Popup where the player types a group name. Awake and OnDestroy tie the control's open and close
 * events to the object's lifetime, and the name is sent on unchecked because the control validates
 * it.
 */
using UnityEngine;

public class SuperGroupCreateView : BaseView
{
	#region SerializeField
	[SerializeField]
	private UIInput m_CreateName;
	[SerializeField]
	private UILabel m_CreateCost;
	[SerializeField]
	private PopupClose m_PopupClose;
	#endregion

	#region Regist event
	void Awake()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPCREATE_VIEW_OPEN, this);
	}
	void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPCREATE_VIEW_CLOSE);
	}
	#endregion

	#region Responsed event
	void OnCreateGroupClick()
	{
		// The text is passed on as typed, without trimming.
		string groupName = m_CreateName.text;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_CREATE_CLICK,
			groupName);
	}
	#endregion

	public void OnCreateCost(string content)
	{
		m_CreateCost.text = content;
	}
	public void OnPopupClose()
	{
		m_PopupClose.Close();
	}
}
