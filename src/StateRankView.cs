/*
 * Unity view for the total leaderboard: Awake initialises it and announces STATERANK_VIEW_OPEN
 * with itself, OnDestroy announces STATERANK_VIEW_CLOSE, and GetCurSort always returns Total.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateRankView : StateRankBaseView {


    public StateRankView() {
    }

    void Awake() {
        Init();

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_VIEW_OPEN, this);
    }

    void OnDestroy() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_VIEW_CLOSE);
    }

    protected override StateRankData.RankSort GetCurSort() {
        return StateRankData.RankSort.Total;
    }
}
