/*
 * Controls the rank entry screen. Creating it switches to the rank entry scene, and when the view
 * reports open, the scene is allowed to show. The view's click events become create events for the
 * total, star or week ranking screens, or a return to the last main scene.
 */
using UnityEngine;
using System;

public class RankEntryControl : BaseViewControl<RankEntryView>
{
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        // Create, open and close events are tied to this control; RankEntryView raises the open
        // and close events itself from Awake and OnDestroy.
        AddCreateViewEvent(GameEvent.RANKENTRY_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.RANKENTRY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.RANKENTRY_VIEW_CLOSE);
        // The view raises these click events once its exit animation ends, so each handler runs
        // after the player's choice has been animated.
        AddSingleViewEvent(GameEvent.RANKENTRY_TOTALRANK_CLICK, new EventHandler(OnTotalRankBtnClick));
        AddSingleViewEvent(GameEvent.RANKENTRY_STARRANK_CLICK, new EventHandler(OnStarRankBtnClik));
        AddSingleViewEvent(GameEvent.RANKENTRY_WEEKRANK_CLICK, new EventHandler(OnWeekRankBtnClick));
        AddSingleViewEvent(GameEvent.RANKENTRY_EXIST_CLICK, new EventHandler(OnBackBtnClick));
    }

    protected override void OnCreateView(params object[] objs)
    {
        // Creating means switching to StateRankEntry; the view is not instantiated here.
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateRankEntry);
    }

    protected override void OnInitView(params object[] objs)
    {
        // ShowScene is set only when kg is set; otherwise just the error is logged.
        if (kg != null)
        {
            HideSceneLoad.ShowScene = true;
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("RankEntry View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    private void OnTotalRankBtnClick(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_VIEW_CREATE);
    }

    private void OnWeekRankBtnClick(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEEKRANK_VIEW_CREATE);
    }

    private void OnStarRankBtnClik(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARRANK_VIEW_CREATE);
    }

    private void OnBackBtnClick(params object[] objs)
    {
        // Exit leaves for the last main scene, not for the scene before this one.
        Singleton<SwitchSceneManager>.instance.BackToLastMainScene();
    }
}
