/// <summary>
/// Drives the ladder intro screen from game events: AddEvent binds each event to a handler.
/// Handlers read the shared DataShortcut.M_LadderData and push titles, dates, countdown and button
/// states through calls on kg. OnInitView sends LM_STARTVIEW_REQ, and the
/// LADDER_INTRO_MSG_STARTVIEW handler fills the screen from M_CurSeasonInfo; a countdown reaching
/// zero sends the same request again. The current and next season buttons toggle
/// M_IsSwitchToNextSeason, which ClickSeasonPrize and the bonus rows read, and Reset clears it.
/// m_IsGettingReward blocks repeated reward requests until the success message arrives.
/// </summary>
public class LadderIntroControl : BaseViewControl<LadderIntroView>
{
    /// <summary>
    /// Set when a reward request is sent and cleared only by MSGRewardSuccess; until then
    /// ClickSeasonPrize opens the reward panel instead of sending again.
    /// </summary>
    bool m_IsGettingReward;

    #region implemented abstract members of BaseViewControl

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.LADDER_INTRO_OPEN);
        AddCloseViewEvent(GameEvent.LADDER_INTRO_ClOSE);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_CLICK_CLOSE, ClickCloseBtn);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_MSG_STARTVIEW, LADDER_INTRO_MSG_STARTVIEW);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_MSG_CREATETEAM,CreateTeam);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_CLICK_CREATETRAM,ClickCreateTeamHandle);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_CLICK_CURRENT_SEASON_BTN,ClickCurrentSeasonBtn);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_CLICK_NEXT_SEASON_BTN,ClickNextSeasonBtn);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_MSG_REWARD_SUCCESS,MSGRewardSuccess);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_COUNTDOWN_ZERO,LadderIntroCountDownHandle);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_CLICK_Rankinglist,ClickRankList);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_CLICK_SEASONPRIZE, ClickSeasonPrize);
    }

    public override void Reset()
    {
        // The flag lives in shared LadderData, so clearing it here also resets the bonus rows'
        // player highlights.
        DataShortcut.M_LadderData.M_IsSwitchToNextSeason = false;
    }
    protected override void OnInitView(params object[] objs)
    {
        if (null != kg)
        {
            // Only sent when kg is set; the same request is repeated when the countdown reaches
            // zero.
            LadderMessage.LM_STARTVIEW_REQ();
        }
    }

    protected override void OnUpdate()
    {
    }
    #endregion

    private void ClickCreateTeamHandle(params object[] objs)
    {
        LadderData myLadderData = DataShortcut.M_LadderData;
        
        // With a team already in the current season, enter it by ID; otherwise ask to create one.
        if( myLadderData.M_CurSeasonInfo.IsHasTeam())
        {
            LadderMessage.LM_TEAM_ENTER_REQ(myLadderData.M_CurSeasonInfo.GetTeamID());
        }
        else
            LadderMessage.LM_CREATEM_TEAM_REQ();
    }


    public void LADDER_INTRO_MSG_STARTVIEW(params object[] objs)
    {


        LadderData.SeasonInfo curSeasonInfo = DataShortcut.M_LadderData.M_CurSeasonInfo;


        // Nothing is drawn for an invalid season, but ShowScene is still set at the end so the
        // scene is shown either way.
        if (curSeasonInfo.IsValide())
        {
            if (null != kg)
            {
                kg.SetMedalSprite(curSeasonInfo.M_levelCSVNode.level);

               
                string seasonTitle = curSeasonInfo.M_seasonState.name;

                if (curSeasonInfo.IsCoupleGame())
                {
                    kg.SetSeasonTitle(string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Season_Title_Couple], seasonTitle));
                }
                else
                {
                    kg.SetSeasonTitle(string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Season_Title_Single], seasonTitle));
                }
                kg.SetSeasonDuringTime(curSeasonInfo.M_seasonState.start_data_format,curSeasonInfo.M_seasonState.end_data_format);

                LadderData ladderData = DataShortcut.M_LadderData;
                kg.ShowLevelPad(ladderData.GetMyScore(), ladderData.GetMyRank());


                kg.SetGameStateSprite(curSeasonInfo.GetSeasonType());

                // Seconds are divided into whole days with truncation: 200000 gives 2, and
                // anything under 86400 gives 0 and hides the end text.
                int leftOverDay = curSeasonInfo.GetLeftOverdate() / 3600 / 24;
                if (leftOverDay > 0)
                {
                    kg.SetSeasonTime(string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Season_End1], leftOverDay.ToString()));
                }
                else
                {
                    kg.HideSeasonTime();
                }
                kg.SetBeginTimeTip(curSeasonInfo.IsGameStart(), curSeasonInfo.GetLeftStartTime().ToString());
                bool canGetPrize = curSeasonInfo.CanGetPrize();
                kg.SetBtnParticle(canGetPrize);


                // Both season buttons start hidden; only the next-season button is shown, and only
                // while the next season is being announced.
                kg.SetCurrentSonBtnState(false);
                if (curSeasonInfo.IsNeedToForenoticeNextSeason())
                {
                    kg.SetCurrentSonBtnState(false);
                    kg.SetNextSeasonBtnState(true);
                }
                else
                {
                    kg.SetCurrentSonBtnState(false);
                    kg.SetNextSeasonBtnState(false);
                }
            }


            kg.SetBackground(curSeasonInfo.M_seasonState.bg_main);
        }

        HideSceneLoad.ShowScene = true;
    }


    public void CreateTeam(params object[] objs)
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLadder);
    }


    public void ClickBackBtn()
    {
        Singleton<SwitchSceneManager>.instance.BackToPreviousScene();
    }

    public void ClickCurrentSeasonBtn(params object[] objs)
    {
        LadderData myLadderData = DataShortcut.M_LadderData;
        myLadderData.M_IsSwitchToNextSeason = false;

        // Passing true here and false in ClickNextSeasonBtn switches the controls between the two
        // season modes.
        kg.SetNextSeasonUI(true);

        LadderData.SeasonInfo curSeason = myLadderData.M_CurSeasonInfo;

        if (myLadderData.M_CurSeasonInfo.IsCoupleGame())
        {
            kg.SetSeasonTitle(string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Season_Title_Couple], curSeason.M_seasonState.name));
        }
        else
        {
            kg.SetSeasonTitle(string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Season_Title_Single], curSeason.M_seasonState.name));
        }
        kg.SetBackground(curSeason.M_seasonState.bg_main);

        kg.SetSeasonDuringTime(curSeason.M_seasonState.start_data_format,curSeason.M_seasonState.end_data_format);

        LadderData.SeasonInfo curSeasonInfo = myLadderData.M_CurSeasonInfo;
        int leftOverDay = curSeasonInfo.GetLeftOverdate() / 3600 / 24;

        if (leftOverDay > 0)
        {
            kg.SetSeasonTime(string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Season_End1], leftOverDay.ToString()));
        }
        else
        {
            kg.HideSeasonTime();
        }
    }

    public void ClickNextSeasonBtn(params object[] objs)
    {
        LadderData myLadderData = DataShortcut.M_LadderData;

        // Set before redrawing so the bonus rows and ClickSeasonPrize see next-season mode; the
        // next season shows no remaining-days text.
        myLadderData.M_IsSwitchToNextSeason = true;

        kg.SetNextSeasonUI(false);

        LadderCSVSeasonStatusNode nextSeason = myLadderData.M_nextSeasonState;

        // mode 1 takes the couple title; any other value takes the single title.
        if (nextSeason.mode == 1)
        {
            kg.SetSeasonTitle(string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Season_Title_Couple], nextSeason.name));
        }
        else
        {
            kg.SetSeasonTitle(string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Season_Title_Single], nextSeason.name));
        }

        kg.SetBackground(nextSeason.bg_main);

        kg.SetSeasonDuringTime(nextSeason.start_data_format, nextSeason.end_data_format);

        kg.HideSeasonTime();

    }

    private void MSGRewardSuccess(params object[] objs)
    {
        // Also stops the reward button effect.
        kg.SetBtnParticle(false);
        //允许领取奖励
        m_IsGettingReward = false;
    }

    private void LadderIntroCountDownHandle(params object[] objs)
    {
        // Same request as OnInitView, but sent without checking kg.
        LadderMessage.LM_STARTVIEW_REQ();
    }

    private void ClickCloseBtn( params object[] objs)
    {
        Singleton<SwitchSceneManager>.instance.BackToLastMainScene();
        
    }

    private void ClickRankList(params object[] objs)
    {
        kg.SetRankUI(true);
    }

    private void ClickSeasonPrize(params object[] objs)
    {
        LadderData myLadderData = DataShortcut.M_LadderData;

        // A request is sent only when none is pending, the current season is shown and a prize can
        // be claimed; in every other case the season reward panel opens instead.
        if (!m_IsGettingReward && !myLadderData.M_IsSwitchToNextSeason && myLadderData.M_CurSeasonInfo.CanGetPrize())
        {
            LadderMessage.LM_REWARD_REQ();
            m_IsGettingReward = true;
        }
        else
        {
            kg.SetSeasonRewardUI(true);
        }
    }
}
