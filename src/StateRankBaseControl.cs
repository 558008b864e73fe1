using System.Collections.Generic;

/// <summary>
/// Base of the rank board controllers. It keeps StateRankData's current board, asks for a board
/// (from cache when its page is held), pages on when the list is scrolled past the middle of the
/// last page, redraws on STATERANK_REFRESH_ACK and shows the role of a chosen row
/// (RANKROLESHOW_VIEW_CREATE). Subclasses name the request of each board in SendReq.
/// </summary>
public abstract class StateRankBaseControl<TView> : BaseViewControl<TView>
    where TView : StateRankBaseView
{
    protected abstract void SendReq(int page);

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddSingleViewEvent(GameEvent.STATERANK_RANKTYPE_CLICK, OnRankTypeClick);
        AddSingleViewEvent(GameEvent.STATERANK_REFRESH_ACK, OnRefreshAck);
        AddSingleViewEvent(GameEvent.STATERANK_TOUCH_LIST_CLICK, OnTouchList);
        AddSingleViewEvent(GameEvent.STATERANK_ITEM_READ_CLICK, OnItemRead);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (kg != null)
        {
            kg.InitDataView(true);
            SendListQuery(0, DataShortcut.M_StateRankData.CurRankType);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("StateRank View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        if (kg != null)
        {
            kg.RemoveDataViewDel(true);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKROLESHOW_VIEW_CLOSE);
        kg = null;
    }

    protected virtual StateRankData.RankSort GetCurSort()
    {
        return StateRankData.RankSort.Total;
    }

    /// <summary>Shows a board: a page already held is drawn at once, otherwise it is asked for.</summary>
    protected void SendListQuery(int page, StateRankData.RankListType rankType)
    {
        StateRankData rankData = DataShortcut.M_StateRankData;
        rankData.CurRankType = rankType;
        if (rankData.HasCurPage(GetCurSort(), page))
        {
            OnRefreshAck(page);
            return;
        }
        SendReq(page);
    }

    /// <summary>Commits the board's rows and own row and shows the no-rank panel when there is no own row.</summary>
    protected virtual void OnRefreshView(params object[] objs)
    {
        StateRankData rankData = DataShortcut.M_StateRankData;
        rankData.AcceptChange(GetCurSort());
        if (rankData.GetSelfRankInfoByIndex(GetCurSort(), 0) == null)
        {
            kg.ShowNoRankPanel();
        }
        else
        {
            kg.HideNoRankPanel();
        }
        rankData.SelfAcceptChange(GetCurSort());
    }

    /// <summary>A board's rows arrived or are held: the board's own OnRefreshView, then the shown list switches to it.</summary>
    private void OnRefreshAck(params object[] objs)
    {
        OnRefreshView(objs);
        kg.RefreshDataview();
    }

    private void OnRankTypeClick(params object[] objs)
    {
        StateRankData.RankListType rankType = (StateRankData.RankListType)objs[0];
        DataShortcut.M_StateRankData.SetLastSelectFalse(GetCurSort());
        SendListQuery(0, rankType);
    }

    private void OnTouchList(params object[] objs)
    {
        int dataIndex = (int)objs[0];
        StateRankData rankData = DataShortcut.M_StateRankData;
        if (rankData.CanQueryNextPage(GetCurSort(), dataIndex))
        {
            SendReq(rankData.GetCurPage(GetCurSort()) + 1);
        }
    }

    /// <summary>objs: row index, 1 for a listed row or 0 for the own row.</summary>
    private void OnItemRead(params object[] objs)
    {
        int dataIndex = (int)objs[0];
        bool isSelf = (int)objs[1] == 0;
        StateRankData rankData = DataShortcut.M_StateRankData;
        RankInfo rankInfo = isSelf ? rankData.GetSelfRankInfoByIndex(GetCurSort(), dataIndex) : rankData.GetRankInfoByIndex(GetCurSort(), dataIndex);
        if (rankInfo == null)
        {
            return;
        }
        rankData.SetSelect(GetCurSort(), dataIndex, isSelf);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKROLESHOW_VIEW_CREATE, kg, rankInfo.M_PlayerName, rankInfo.M_PlayerName2);
    }
}
