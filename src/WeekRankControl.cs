/*
 * Controller for the weekly rank screen, built on StateRankBaseControl. Creating the view records
 * Week as the current rank sort and then switches to the talent scene. SendReq sends the
 * WeekRankMessage request that matches the current rank list type, and WeekRankMessage also holds
 * the parsers that fill the shared StateRankData.
 */
using System;
using Protocol;

public class WeekRankControl : StateRankBaseControl<WeekRankView>
{
    public WeekRankControl()
    {
        
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.WEEKRANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.WEEKRANK_VIEW_CLOSE);
        AddCreateViewEvent(GameEvent.WEEKRANK_VIEW_CREATE);
        
        base.AddEvent();
    }

    protected override void OnCreateView(params System.Object[] objs)
    {
        // The sort is set before the scene switch, so it is already in place when the scene
        // changes.
        DataShortcut.M_StateRankData.CurRanakSort = StateRankData.RankSort.Week;
        SwitchSceneManager.instance.GotoNextScene(State.StateTalent);
    }

    /// <summary>
    /// page is not used here; each request carries only its rank type. SongStar and any type
    /// without a case send no request.
    /// </summary>
    protected override void SendReq(int page)
    {
        switch(DataShortcut.M_StateRankData.CurRankType)
        {
            case StateRankData.RankListType.LV:
                {
                    WeekRankMessage.OnWeekLvReq();
                }
                break;
            case StateRankData.RankListType.Charm:
                {
                    WeekRankMessage.OnWeekCharmReq();
                }
                break;
            case StateRankData.RankListType.Consumption:
                {
                    WeekRankMessage.OnWeekConsumeReq();
                }
                break;
            case StateRankData.RankListType.Couple:
                {
                    WeekRankMessage.OnWeekCoupleReq();
                }
                break;
            case StateRankData.RankListType.SongStar:
                {
                    
                }
                break;
            case StateRankData.RankListType.Wedding:
                {
                    WeekRankMessage.OnWeekWeedingReq();
                }
                break;
            case StateRankData.RankListType.Speak:
                {
                    WeekRankMessage.OnWeekSpeakReq();
                }
                break;
            case StateRankData.RankListType.Family:
                {
                    WeekRankMessage.OnWeekFamilyReq();
                }
                break;
        }
    }

    /// <summary>
    /// Fixes this controller to the weekly sort.
    /// </summary>
    protected override StateRankData.RankSort GetCurSort()
    {
        return StateRankData.RankSort.Week;
    }
    
    
}
