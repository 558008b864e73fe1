/*
 * Shows the apply list of a group and raises events for the control to act on. OnEnable announces
 * the view with SUPERGROUPAPPLY_VIEW_OPEN and OnDisable closes it. Each of the two also adds or
 * removes the ItemSelected subscription, keeping them paired.
 */
using UnityEngine;

public class SuperGroupApplyView : BaseView
{
	#region SerializeField
	[SerializeField]
	private UIDataView m_DataView;
	[SerializeField]
	private UIChangeButton m_ApplyAll;
	[SerializeField]
	private UIChangeButton m_RemoveAll;
	#endregion

	#region Regist event
	void OnEnable()
	{
		m_DataView.ItemSelected += OnItemSelect;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPAPPLY_VIEW_OPEN,
			this);
	}
	void OnDisable()
	{
		m_DataView.ItemSelected -= OnItemSelect;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPAPPLY_VIEW_CLOSE);
	}
	#endregion

	public void InitDataView(SuperGroupApplyInfoCollection applyData)
	{
		m_DataView.DataCollection = applyData;
	}

	#region Responsed event
	void OnItemSelect(int cellIndex, int dataIndex, string message)
	{
		byte oper = 0x00;
		// Only the message "Agree" maps to 0x00; any other text, including null, sends 0x01.
		if (message == "Agree")
		{
			oper = 0x00;
		}
		else
		{
			oper = 0x01;
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPAPPLY_OPER_CLICK,
			dataIndex, oper);
	}
	#endregion

	public void RefreshWidget(bool full, bool hasApply)
	{
		// Agree-all needs at least one apply and a list that isn't full; delete-all only needs at
		// least one apply.
		m_ApplyAll.isEnabled = !full && hasApply;
		m_RemoveAll.isEnabled = hasApply;
	}

	void OnAllAgreeClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPAPPLY_OPER_All_AGREE_CLICK);
	}
	void OnAllDeleteClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPAPPLY_OPER_All_DELETE_CLICK);
	}
}
