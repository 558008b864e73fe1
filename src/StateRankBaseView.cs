/*
 * Base view for a rank screen that pairs a list of rank entries with the player's own entry for
 * each rank list type. Both pairs are indexed by the RankListType value. Checkbox clicks, item
 * selections and touches are not handled here but raised as game events. RefreshDataview shows
 * only the pair that matches the current rank type. InitDataView and RemoveDataViewDel must be
 * called as a pair with the same flag. CreatRole and DeleteRole replace or remove the role group
 * shown through renderShow.
 */
using AppDto;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StateRankBaseView : BaseView
{
	#region SerializeField
	[SerializeField]
	private GameObject m_NoRankPanel;
	[SerializeField]
	private UIEventListener m_backBtn;

	[SerializeField]
	private RoleShowRule roleShowRule;
	[SerializeField]
	private RenderShow renderShow;

	[SerializeField]
	private List<GameObject> m_CheckBox;
	[SerializeField]
	private GameObject m_ShareBtn;
	#endregion
	private RoleGroup m_RoleGroup;

	[SerializeField]
	protected List<UIDataView> m_DataView = new List<UIDataView>();
	[SerializeField]
	protected List<UIDataView> m_SelfDataView = new List<UIDataView>();

	/// <summary>
	/// Each reference is null-checked, so the share button, back button or any checkbox slot may be
	/// left unassigned; an empty checkbox slot gets no click handler.
	/// </summary>
	protected virtual void Init()
	{
		
		if (m_ShareBtn != null)
		{
			m_ShareBtn.SetActive(false);
		}
		if (m_backBtn != null)
		{
			m_backBtn.onClick = OnBackBtnClick;
		}

		for (int i = 0; i < m_CheckBox.Count; i++)
		{
			if (m_CheckBox[i])
			{
				UIEventListener.Get(m_CheckBox[i]).onClick = OnButtonClick;
			}
		}
	}
	void OnButtonClick(GameObject btn)
	{
		// The checkbox's position in the list becomes the rank list type, so the list order must
		// follow the enum order; for example, the second checkbox sends value 1.
		int index = m_CheckBox.IndexOf(btn);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_RANKTYPE_CLICK,
		                                                                                    (StateRankData.RankListType)index);
	}
	protected virtual StateRankData.RankSort GetCurSort()
	{
		return StateRankData.RankSort.Total;
	}
	/// <summary>
	/// m_SelfDataView must be at least as long as m_DataView, because both are indexed by the same
	/// i. Handlers are added with +=, so calling this a second time without RemoveDataViewDel would
	/// fire each event twice.
	/// </summary>
	public virtual void InitDataView(bool needTouchItem = true)
	{
		for (int i = 0; i < m_DataView.Count; i++)
		{
			if (m_DataView[i])
			{
				m_DataView[i].DataCollection = DataShortcut.M_StateRankData.GetStateRankDataCollection(GetCurSort(), (StateRankData.RankListType)i);
				m_DataView[i].ItemSelected += SelectItem;
				if (needTouchItem)
				{
					m_DataView[i].ItemTouched += TouchItem;
				}
			}
			if (m_SelfDataView[i])
			{
				m_SelfDataView[i].DataCollection = DataShortcut.M_StateRankData.GetSelfDataCollection(GetCurSort(), (StateRankData.RankListType)i);
				m_SelfDataView[i].ItemSelected += SelectSelf;
			}
		}
		// CurRankType is used as an index into m_CheckBox, so it must lie within the list's range.
		m_CheckBox[(int)DataShortcut.M_StateRankData.CurRankType].GetComponent<UICheckbox>().startsChecked = true;
	}
	protected void TouchItem(int ceilindex, int dataindex, string msg)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_TOUCH_LIST_CLICK, dataindex);
	}

	protected void SelectSelf(int cellindex, int dataIndex, string msg)
	{
		// The last argument, 0, marks a click on the player's own row; SelectItem sends 1 for a
		// row in the main list.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_ITEM_READ_CLICK, dataIndex, 0);
	}
	protected void SelectItem(int cellindex, int dataIndex, string msg)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_ITEM_READ_CLICK, dataIndex, 1);
	}

	public void HideNoRankPanel()
	{
		m_NoRankPanel.SetActive(false);
	}
	public void ShowNoRankPanel()
	{
		m_NoRankPanel.SetActive(true);
	}

	public virtual void RefreshDataview()
	{
		int rankType = (int)DataShortcut.M_StateRankData.CurRankType;
		for (int i = 0; i < m_DataView.Count; i++)
		{
			// With rankType 2, only the two views at index 2 stay active and all others are
			// hidden.
			if (m_DataView[i]) m_DataView[i].gameObject.SetActive(rankType == i);
			if (m_SelfDataView[i]) m_SelfDataView[i].gameObject.SetActive(rankType == i);
		}
	}
	public virtual void RemoveDataViewDel(bool haveTouchItem = true)
	{
		for (int i = 0; i < m_DataView.Count; i++)
		{
			if (m_DataView[i])
			{
				m_DataView[i].ItemSelected -= SelectItem;
				if (haveTouchItem)
				{
					m_DataView[i].ItemTouched -= TouchItem;
				}
			}
			if (m_SelfDataView[i])
			{
				m_SelfDataView[i].ItemSelected -= SelectSelf;
			}
		}
	}
	void OnBackBtnClick(GameObject go)
	{
		// Clearing the handler first stops a second click from asking for another scene switch.
		m_backBtn.onClick = null;
		Singleton<SwitchSceneManager>.instance.BackToLastScene();
	}
	public void DeleteRole()
	{
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
		m_RoleGroup = null;
		renderShow.avatar = null;
	}
	public void CreatRole(RoleInfo roleInfoMain, RoleInfo roleInfoPartner = null)
	{
		// The old group is deleted first, so m_RoleGroup never holds more than one role group.
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
		m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRoles(
			roleInfoMain,
			roleInfoPartner,
			roleShowRule, true);
		RoleShowHelper.Link(m_RoleGroup, renderShow, null);
	}
}
