/// <summary>
/// The total boards (StateRankView): level, charm, couple, song star, consumption, wedding and
/// horn, each asked for page by page.
/// </summary>
public class StateRankControl : StateRankBaseControl<StateRankView>
{
    protected override void AddEvent()
    {
        // The view events are added first, then base.AddEvent adds the board events of the base
        // class.
        AddCreateViewEvent(GameEvent.STATERANK_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.STATERANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.STATERANK_VIEW_CLOSE);
        base.AddEvent();
    }

    protected override void OnCreateView(params object[] objs)
    {
        // Sets the Total sort before switching scenes, matching the Total that GetCurSort returns,
        // since this class does not override it.
        DataShortcut.M_StateRankData.CurRanakSort = StateRankData.RankSort.Total;
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateRank);
    }

    protected override void SendReq(int page)
    {
        // SendListQuery sets CurRankType before calling this, so the request follows the board
        // just chosen; Speak asks for the horn board, and a type not listed here sends nothing.
        switch (DataShortcut.M_StateRankData.CurRankType)
        {
            case StateRankData.RankListType.LV:
                StateRankMessage.OnRKLvReq(page);
                break;
            case StateRankData.RankListType.Charm:
                StateRankMessage.OnRKFlowerCharmReq(page);
                break;
            case StateRankData.RankListType.Couple:
                StateRankMessage.OnRKCoupleValueReq(page);
                break;
            case StateRankData.RankListType.SongStar:
                StateRankMessage.OnRKSongStarReq(page);
                break;
            case StateRankData.RankListType.Consumption:
                StateRankMessage.OnRKConsumptionReq(page);
                break;
            case StateRankData.RankListType.Wedding:
                StateRankMessage.OnRkWeddingReq(page);
                break;
            case StateRankData.RankListType.Speak:
                StateRankMessage.OnRkHornReq(page);
                break;
        }
    }
}
