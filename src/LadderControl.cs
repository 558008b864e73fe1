/// <summary>
/// Controller of the ladder team scene (StateLadder): shows the members of LadderData by slot,
/// starts and stops matching, invites the couple partner, leaves the team, and goes to the ladder
/// game when the battle starts.
/// </summary>
public class LadderControl : BaseViewControl<StateLadder>
{
    private bool m_IsMatching;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.LADDER_HUD_OPEN);
        AddCloseViewEvent(GameEvent.LADDER_HUD_CLOSE);
        AddSingleViewEvent(GameEvent.LADDER_START_MATCHING, StartMatching);
        AddSingleViewEvent(GameEvent.LADDER_CLICK_INVITE_COUPLE, InviteCouple);
        AddSingleViewEvent(GameEvent.LADDER_LEAVE_TEAM, LeaveTeam);
        AddSingleViewEvent(GameEvent.LADDER_STATE_BACK, StateBack);
        AddSingleViewEvent(GameEvent.LM_START_MSG_MATCH_BEGIN, MatchBegin);
        AddSingleViewEvent(GameEvent.LM_START_MSG_MATCH_CANCLE, MatchCancel);
        AddSingleViewEvent(GameEvent.LADDER_MSG_PLAYER_REFRESH, PlayerRefresh);
        AddSingleViewEvent(GameEvent.LADDERMSGRefreshAllPlayer, RefreshAllPlayer);
        AddSingleViewEvent(GameEvent.LADDER_SCENCE_LEAVE_TEAM, PlayerLeave);
        AddSingleViewEvent(GameEvent.LADDER_START_ACK, BattleStart);
    }

    public override void Reset()
    {
        m_IsMatching = false;
        kg = null;
    }

    protected override void OnInitView(params object[] objs)
    {
        if (kg == null)
        {
            return;
        }
        LadderData ladderData = DataShortcut.M_LadderData;
        LadderData.SeasonInfo seasonInfo = ladderData.M_CurSeasonInfo;
        kg.SetHudUI(seasonInfo.IsCoupleGame());
        kg.SetAllInviteFalse();
        RefreshAllPlayer();
        m_IsMatching = false;
        kg.MatchState(ladderData.IsMaster(), false);
        kg.ShowLevelPad(ladderData.GetMyScore(), ladderData.GetMyRank());
        kg.SetBeginTimeTip(seasonInfo.IsGameStart(), seasonInfo.GetLeftStartTime().ToString());
        HideSceneLoad.ShowScene = true;
    }

    protected override void OnUpdate()
    {
    }

    private void StartMatching(params object[] objs)
    {
        if ((bool)objs[0])
        {
            LadderMessage.LM_START_MATCH_REQ();
        }
        else
        {
            LadderMessage.LM_STOP_MATCH_REQ();
        }
    }

    private void InviteCouple(params object[] objs)
    {
        LadderMessage.LM_INVITE_TEAM_MEM_REQ();
    }

    private void LeaveTeam(params object[] objs)
    {
        LadderMessage.LM_TEAM_LEAVE_REQ();
    }

    /// <summary>
    /// Back keeps the team: the season screen re-enters it by its id (LM_TEAM_ENTER_REQ). A running
    /// match is stopped first.
    /// </summary>
    private void StateBack(params object[] objs)
    {
        if (m_IsMatching)
        {
            LadderMessage.LM_STOP_MATCH_REQ();
        }
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLadderPanel);
    }

    private void MatchBegin(params object[] objs)
    {
        m_IsMatching = true;
        kg.MatchState(DataShortcut.M_LadderData.IsMaster(), true);
    }

    private void MatchCancel(params object[] objs)
    {
        m_IsMatching = false;
        kg.MatchState(DataShortcut.M_LadderData.IsMaster(), false);
    }

    private void PlayerRefresh(params object[] objs)
    {
        int slot = (int)objs[0];
        RoleInfo roleInfo;
        if (DataShortcut.M_LadderData.M_Players.TryGetValue(slot, out roleInfo))
        {
            kg.CreatePlayerInfo(slot, roleInfo);
        }
        kg.MatchState(DataShortcut.M_LadderData.IsMaster(), m_IsMatching);
    }

    /// <summary>
    /// Draws every member. In a couple season an empty slot offers the invite button to the
    /// master.
    /// </summary>
    private void RefreshAllPlayer(params object[] objs)
    {
        LadderData ladderData = DataShortcut.M_LadderData;
        bool canInvite = ladderData.M_CurSeasonInfo.IsCoupleGame() && ladderData.IsMaster();
        for (int slot = 0; slot < kg.slotTransform.Length; slot++)
        {
            RoleInfo roleInfo;
            if (ladderData.M_Players.TryGetValue(slot, out roleInfo))
            {
                kg.CreatePlayerInfo(slot, roleInfo);
            }
            else
            {
                kg.SetInviteState(slot, canInvite);
            }
        }
    }

    /// <summary>
    /// objs[0] is the leaver's nickname: the player's own leave ends the team and returns to the
    /// season screen; another member's leave empties that slot.
    /// </summary>
    private void PlayerLeave(params object[] objs)
    {
        string nickName = (string)objs[0];
        LadderData ladderData = DataShortcut.M_LadderData;
        if (nickName == DataShortcut.M_UserData.M_MyNickName)
        {
            ladderData.ClearTeam();
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLadderPanel);
            return;
        }
        foreach (System.Collections.Generic.KeyValuePair<int, RoleInfo> pair in ladderData.M_Players)
        {
            if (pair.Value.M_MainAvatar.M_Name == nickName)
            {
                int slot = pair.Key;
                ladderData.RemovePlayerInfo(slot);
                kg.DestroyPlayerBySlot(slot);
                break;
            }
        }
        m_IsMatching = false;
        kg.MatchState(ladderData.IsMaster(), false);
    }

    private void BattleStart(params object[] objs)
    {
        if ((int)objs[0] == 0)
        {
            m_IsMatching = false;
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLadderGame);
        }
    }
}
