/*
 * Rank popup view with a total list and a weekly list, each backed by a data view and a self-entry
 * view at parallel indexes 0 and 1. Button clicks and list item clicks become game events for
 * SuperTeamRankControl, and SetDataCollection records which sort RefreshDataview should show.
 */
using UnityEngine;

public class SuperTeamRankView : StateRankBaseView
{
	[SerializeField]
	private GameObject m_TotalBtn;
	[SerializeField]
	private GameObject m_WeekBtn;
	[SerializeField]
	private PopupClose m_PopupClose;
	[SerializeField]
	private UISprite m_NoGroup;
	
	private StateRankData.RankSort m_CurRankSort;

	void Awake()
	{
		// Registers with the controller through the open event and wires up the two sort buttons.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_VIEW_OPEN, this);
		UIEventListener.Get(m_TotalBtn).onClick = OnTotalBtnClick;
		UIEventListener.Get(m_WeekBtn).onClick = OnWeekBtnClick;
	}

	void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_VIEW_CLOSE);
	}

	void OnTotalBtnClick(GameObject btn)
	{
		// 1 selects the total ranking in the controller's ChangeSort, while the weekly button
		// sends 0.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_CHANGESORT_CLICK, 1);
	}

	void OnWeekBtnClick(GameObject btn)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_CHANGESORT_CLICK, 0);
	}

	public override void RefreshDataview ()
	{
		// Index 0 holds the total views and index 1 the weekly ones; only the pair matching the
		// current sort is active.
		m_DataView[0].gameObject.SetActive(m_CurRankSort == StateRankData.RankSort.Total);
		m_SelfDataView[0].gameObject.SetActive(m_CurRankSort == StateRankData.RankSort.Total);
		m_DataView[1].gameObject.SetActive(m_CurRankSort == StateRankData.RankSort.Week);
		m_SelfDataView[1].gameObject.SetActive(m_CurRankSort == StateRankData.RankSort.Week);
	}
	
	void ClickItem(int ceilindex,int dataindex, string msg)
	{
		// Item messages other than Select and Apply are ignored, and the data index, not the cell
		// index, is forwarded.
		if(msg == "Select")
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_GROUP_INFO_CLICK, dataindex);
		}
		else if(msg == "Apply")
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_APPLY_CLICK, dataindex);
		}
	}
	
	public override void InitDataView(bool needTouchItem = true)
	{
		for (int i = 0; i < m_DataView.Count; i++)
		{
			// List 0 is bound to the total data and every later list to weekly data. Handlers are
			// added with +=, so each further call subscribes them again.
			StateRankData.RankSort rankSort = (i == 0 ? StateRankData.RankSort.Total : StateRankData.RankSort.Week);
			m_DataView[i].DataCollection = DataShortcut.M_StateRankData.GetStateRankDataCollection(rankSort, StateRankData.RankListType.SuperTeam);
			m_SelfDataView[i].DataCollection = DataShortcut.M_StateRankData.GetSelfDataCollection(rankSort, StateRankData.RankListType.SuperTeam);
			m_DataView[i].ItemTouched += TouchItem;
			m_DataView[i].ItemClicked += ClickItem;
		}
	}
	
	public void SetDataCollection(StateRankData.RankSort _rankSort)
	{
		m_CurRankSort = _rankSort;
	}
	
	public void OnPopupClose()
	{
		m_PopupClose.Close();
	}
	
	public void ShowNoGroupPanel(bool active)
	{
		// The sprite is shown or hidden by alpha only, and its object stays active.
		m_NoGroup.alpha = active ? 1f : 0f;
	}
}
