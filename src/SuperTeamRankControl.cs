/*
 * Drives the super team rank popup: when the view is initialised it binds the list views and
 * requests page 0 of the total ranking, and it switches between the total and weekly lists when
 * the view raises the sort event. Apply and group-info clicks arrive as events carrying a row
 * index into the current sort's rank data. An apply request keeps that index in dataIndex, so the
 * acknowledgement that follows marks the same row as applied and marks the matching group in the
 * other sort's list as well.
 */
using UnityEngine;

public class SuperTeamRankControl : StateRankBaseControl<SuperTeamRankView>
{
	private StateRankData.RankSort curSort;
	private int dataIndex;

	protected override void OnInit()
	{
	}
	
	protected override void OnInitView (params object[] objs)
	{
		// kg is the bound view; without it nothing is requested and an error is logged.
		if( kg != null)
		{
			kg.InitDataView();

			curSort = StateRankData.RankSort.Total;
			SendListQuery(0, StateRankData.RankListType.SuperTeam);
		}
		else
		{
			LogManager.instance.DebugLogError("StateRank View Missing!");
		}
	}

	protected override void AddEvent ()
	{
		AddCreateViewEvent(GameEvent.SUPERTEAMRANK_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.SUPERTEAMRANK_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.SUPERTEAMRANK_VIEW_CLOSE);

		AddSingleViewEvent(GameEvent.SUPERTEAMRANK_CHANGESORT_CLICK, ChangeSort);
		AddSingleViewEvent(GameEvent.SUPERTEAMRANK_APPLY_CLICK, OnApplyClick);
		AddSingleViewEvent(GameEvent.SUPERTEAMRANK_APPLY_ACK, OnApplyACK);
		AddSingleViewEvent(GameEvent.SUPERTEAMRANK_GROUP_INFO_CLICK, OnGroupInfoClick);

		base.AddEvent ();
	}

	protected override void OnCreateView (params object[] objs)
	{
	}

	protected override void SendReq (int page)
	{
		// Total requests the overall rank list, and any other sort requests the weekly list.
		switch(curSort)
		{
		case StateRankData.RankSort.Total:
			SuperGroupMessage.OnSuperGroupRankListReq(page);
			break;
		default:
			SuperGroupMessage.OnSuperGroupWeekRankListReq(page);
			break;
		}
	}

	protected override StateRankData.RankSort GetCurSort ()
	{
		return curSort;
	}
	
	protected override void OnRefreshView (params object[] objs)
	{
		DataShortcut.M_StateRankData.AcceptChange(GetCurSort());
		
		// With no group, the no-group sprite is hidden and the no-rank panel shown; with a group
		// but no self entry at index 0, the no-group sprite shows instead; otherwise both are
		// hidden.
		if(DataShortcut.M_SuperGroupData.HasMyGroup() == false)
		{
			kg.ShowNoGroupPanel(false);
			kg.ShowNoRankPanel();
		}
		else if(DataShortcut.M_StateRankData.GetSelfRankInfoByIndex(GetCurSort(), 0) == null)
		{
			kg.HideNoRankPanel();
			kg.ShowNoGroupPanel(true);
		}
		else
		{
			kg.HideNoRankPanel();
			kg.ShowNoGroupPanel(false);
		}
		DataShortcut.M_StateRankData.SelfAcceptChange(GetCurSort());
	}
	
	void ChangeSort (object[] objs)
	{
		var curtyp = (int)objs[0];
		// The view sends 1 for the total button and 0 for the weekly one, and any value other than
		// 1 selects Week. The list restarts at page 0.
		curSort = curtyp == 1 ? StateRankData.RankSort.Total : StateRankData.RankSort.Week;
		kg.SetDataCollection(curSort);
		SendListQuery(0, StateRankData.RankListType.SuperTeam);
	}
	
	void OnApplyClick (object[] objs)
	{
		// Stored for OnApplyACK, which treats the acknowledgement as referring to this row in the
		// same sort.
		dataIndex = (int)objs[0];
		int id = int.Parse(DataShortcut.M_StateRankData.GetRankInfoByIndex(GetCurSort(),dataIndex).M_id);
		SuperGroupMessage.OnSuperGroupApplyReq(id);
	}
	
	void OnApplyACK (object[] objs)
	{
		string groupId = objs[0].ToString();
		// M_Value3 set to "1" flags the group as applied. The other sort's list is searched by
		// group id because the same group may sit at another index there, and both lists are then
		// refreshed.
		DataShortcut.M_StateRankData.GetRankInfoByIndex(GetCurSort(), dataIndex).M_Value3 = "1";
		SetApplySucData( groupId, GetCurSort() == StateRankData.RankSort.Week ? StateRankData.RankSort.Total :  StateRankData.RankSort.Week);
		DataShortcut.M_StateRankData.AcceptChange(StateRankData.RankSort.Total);
		DataShortcut.M_StateRankData.AcceptChange(StateRankData.RankSort.Week);
	}
	
	void SetApplySucData (string groupId, StateRankData.RankSort _rankSort)
	{
		// Linear scan that stops at the first row whose id matches; if nothing matches, nothing
		// changes.
		for(int i = 0; i < DataShortcut.M_StateRankData.GetStateRankDataCollection(_rankSort, StateRankData.RankListType.SuperTeam).count; ++i )
		{
			if(DataShortcut.M_StateRankData.GetRankInfoByIndex(_rankSort, i).M_id == groupId)
			{
				DataShortcut.M_StateRankData.GetRankInfoByIndex(_rankSort, i).M_Value3 = "1";
				break;
			}
		}
	}
	
	void OnGroupInfoClick (object[] objs)
	{
		int index = (int)objs[0];
		int id = int.Parse(DataShortcut.M_StateRankData.GetRankInfoByIndex(GetCurSort(),index).M_id);
		// Group info is requested only when a different group is selected, and the popup closes
		// either way.
		if(!DataShortcut.M_SuperGroupData.IsSameSelectSuperGroupID(id))
		{
			SuperGroupMessage.OnSuperGroupInfoReq(id);
		}
		kg.OnPopupClose();
	}
}
