/*
 * Runs the star leaderboard screen on top of StateRankBaseControl. Creating the view switches to
 * State.StateStarRank, opening it queries page 0 of the Star list, and page requests go through
 * StateRankMessage.OnStarRankReq. The help event looks up the player's displayed star rank in
 * StarLevelManager and fills up to three reward slots from that row.
 */
using System;

/// <summary>
/// 升星排名控制句柄
/// </summary>
public class StarRankControl : StateRankBaseControl<StarRankView>
{
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.STARRANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.STARRANK_VIEW_CLOSE);
        AddCreateViewEvent(GameEvent.STARRANK_VIEW_CREATE);
        AddSingleViewEvent(GameEvent.STARRANK_OPENHELP_CLICK,new EventHandler(OpenHelpDialog));
        // Also registers whatever events the base class adds.
        base.AddEvent();
    }

    #region EVENT
    protected override void OnCreateView(params object[] objs)
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateStarRank);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (this.kg != null)
        {
            kg.InitDataView(true);
            SendListQuery(0, StateRankData.RankListType.Star);
            kg.HideNoRankPanel();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("StateRank View Missing!");
        }
    }

    #endregion

    protected override void SendReq(int page)
    {
        StateRankMessage.OnStarRankReq(page);
    }

    protected override void OnRefreshView(params object[] objs)
    {
        base.OnRefreshView(objs);
    }

    private void OpenHelpDialog(params object[] objs)
    {
        int iStarRank = DataShortcut.GetMyDatail().GetAvatarStarRankDisplay();
        StarLevelManager.StarLevelInfo starLevelInfo = Singleton<StarLevelManager>.instance[iStarRank];
        // The help panel opens either way and is told whether a reward row exists for this rank.
        kg.OpenHelpPanel(starLevelInfo != null);

        if (starLevelInfo != null)
        {
            // Slot 0 uses the fixed item code 2 with reward1 as its count. Slots 1 and 2 take
            // itemcode1/num1 and itemcode2/num2.
            SetRewardData(0, 2, Singleton<StarLevelManager>.instance[iStarRank].reward1);
            SetRewardData(1, Singleton<StarLevelManager>.instance[iStarRank].itemcode1,
                          Singleton<StarLevelManager>.instance[iStarRank].num1);
            SetRewardData(2, Singleton<StarLevelManager>.instance[iStarRank].itemcode2,
                          Singleton<StarLevelManager>.instance[iStarRank].num2);
            kg.SetHelpListNo(
                string.Format(UserMgr.getInstance.languageReader[LanguageKey.STAR_RANK_HELP_RANK_ONLIST], iStarRank));
        }
    }

    private void SetRewardData(int index, int itemCode, int Count)
    {
        // A zero code, or one that ItemInformationManager returns null for, hides the slot.
        // Otherwise the icon name is the code as text and the count reads as "x" plus the number,
        // e.g. 5 becomes "x5".
        if (itemCode != 0 && Singleton<ItemInformationManager>.instance[itemCode] != null)
        {
            kg.SetRewardActive(index, true);
            kg.SetReWardData(index, itemCode.ToString(), Singleton<ItemInformationManager>.instance[itemCode].itemName,
                             "x" + Count);
        }
        else
        {
            kg.SetRewardActive(index, false);
        }
    }

}
