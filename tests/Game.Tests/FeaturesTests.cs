using static TestGame;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The feature screens' jobs (ladder, wheel, capsules, rift, ranks, tasks, guide, …) through the
// replies GameMessageControl routes and the controls the views talk to, then the rules they rest on.
public class FeaturesTests : IDisposable
{
    public void Dispose()
    {
        Offline();
        // The settings table loads only while empty: the sweep's rows go with its test.
        Singleton<GlobalManager>.instance.Remove("sweep_cost");
        Singleton<GlobalManager>.instance.Remove("sweep_max");
    }

    /// <summary>The protocols of the requests a job sends once Online, in order.</summary>
    static int[] Protocols(Action job)
    {
        return Sent(job).Select(r => r.Key).ToArray();
    }

    /// <summary>
    /// The shipped ladder tables: seasons 1 and 2 over, 3 (single) running, 4 (couple) announced
    /// while 3 runs; levels from 0, 100, 200 ... points.
    /// </summary>
    static void LadderTables()
    {
        Singleton<LadderCSVSeasonStatus>.instance.Clear();
        Singleton<LadderCSVSeasonStatus>.instance.streamReader = Shipped("Ladder_SeasonStatus");
        Singleton<LadderCSVLevel>.instance.Clear();
        Singleton<LadderCSVLevel>.instance.streamReader = Shipped("Ladder_level");
    }

    [Fact]
    public void LadderSeasonReplyFillsTheSeasonAndTellsTheScreen()
    {
        Start(null);
        LadderTables();
        List<object[]> shown = Listen(GameEvent.LADDER_INTRO_MSG_STARTVIEW);
        int season = 3;
        Handle(ProtocolConst.RESP_LM_STARTVIEW_ACK, 0, (byte)1, (byte)2, 150, 7, (byte)3, 0, (byte)0,
            40, (byte)0, (byte)1, (byte)0, (byte)0, season);
        LadderData.SeasonInfo info = DataShortcut.M_LadderData.M_CurSeasonInfo;
        Assert.Single(shown);
        Assert.True(info.IsValide());
        Assert.True(info.CanGetPrize());
        Assert.Equal(season, (int)info.GetSeasonID());
        Assert.Equal(info.IsCoupleGame() ? 40 : 150, DataShortcut.M_LadderData.GetMyScore());
        Assert.Equal(7, DataShortcut.M_LadderData.GetMyRank());
        Assert.Equal(2, info.M_levelCSVNode.level);
        Assert.True(info.IsGameStart());
    }

    [Fact]
    public void WheelLoginAndOneSpinFillTheWheelStore()
    {
        Start(null);
        List<object[]> login = Listen(GameEvent.RECEVIE_MSG_LOGIN_ACK);
        List<object[]> spun = Listen(GameEvent.RECEVIE_MSG_TURN_ONE_ACK);
        Handle(ProtocolConst.RESP_MSG_LUCKDIAL_LOGIN_ACK, 0, (byte)0, 4, 30, 2);
        // diamonds left, free-spin seconds, tickets; grid 5 wins item 1001 x2 (days 7, times 0)
        // with extra item 2002 x1, and the wheel turns gold with 0 spins counted.
        Handle(ProtocolConst.RESP_LUCKDIAL_TURN_ONE_ACK, 0, 90, 0, 1, (byte)5, 1001, 2, 7, 0, 2002, 1, (byte)1, 0);
        CasinoData casino = DataShortcut.M_CasinoData;
        Assert.Single(login);
        Assert.Single(spun);
        Assert.True(casino.isTurnOneAck);
        Assert.Equal(2, casino.turnInfoList.Count);
        Assert.Equal(4, casino.turnInfoList[0].spendsTimes);
        CasinoData.TrunTableInfo won = casino.turnInfoList[1];
        Assert.Equal(CasinoData.TurnTableType.Common, won.tableType);
        Assert.Equal(CasinoData.TurnTableType.Gold, won.next_tableType);
        Assert.Equal(new[] { 5, 1001, 2, 7 }, new[] { won.winnerGrid, won.itemCode, won.itemCount, won.daysLimit });
        Assert.Equal(1, casino.extraItemNodeDictionary[2002].itemCount);
        Assert.Equal(90, casino.cur_Diamond_num);
        Assert.Equal(1, casino.exchangeItemCount);
    }

    [Fact]
    public void WheelMidReplyGivesTheEventsSecondsLeftWhenTheWheelIsOpen()
    {
        Start(null);
        List<object[]> mid = Listen(GameEvent.RECEVIE_MSG_MID_ACK);
        // status 0 (open, as the hall reads it), then the seconds left; a closed wheel tells no one.
        Handle(ProtocolConst.RESP_LUCKDIAL_GET_MID_ACK, 0, 3600);
        Handle(ProtocolConst.RESP_LUCKDIAL_GET_MID_ACK, 1);
        Assert.Single(mid);
        Assert.Equal(3600, DataShortcut.M_CasinoData.activeRemindTime);
    }

    [Fact]
    public void CapsuleDrawReplyKeepsTheItemsAndChargesTheDraw()
    {
        Start(null);
        List<object[]> charged = Listen(GameEvent.NIUDAN_UPDATEMONEY);
        List<object[]> drawn = Listen(GameEvent.NIUDAN_MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK);
        Handle(ProtocolConst.RESP_MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK, 0, 2, 3001, 7, 0, 3002, -1, -1);
        NiuDanData niuDan = DataShortcut.M_NiuDanData;
        Assert.Single(charged);
        Assert.Equal(0, (int)Assert.Single(drawn)[0]);
        Assert.Equal(new[] { 3001, 3002 }, niuDan.RewardItemInfoList.ConvertAll(i => i.itemcode).ToArray());
        Assert.Equal(-1, niuDan.RewardItemInfoList[1].nTimes);
    }

    [Fact]
    public void EnteringATeamSeatsItsMembers()
    {
        Start(null);
        List<object[]> refreshed = Listen(GameEvent.LADDERMSGRefreshAllPlayer);
        // team 77, owner state, 2 members: (slot, state, name, sex, 5 default parts, part count).
        Handle(ProtocolConst.RESP_LM_TEAM_ENTER_ACK, 0, 77, (byte)1, (byte)2,
            0, (byte)0, "amy", (byte)0, 1, 2, 3, 4, 5, 0,
            1, (byte)1, "bob", (byte)1, 1, 2, 3, 4, 5, 0);
        LadderData ladder = DataShortcut.M_LadderData;
        Assert.Equal(2, refreshed.Count);
        Assert.True(ladder.M_CurSeasonInfo.IsHasTeam());
        Assert.Equal(77, ladder.M_CurSeasonInfo.GetTeamID());
        Assert.Equal("bob", ladder.M_Players[1].M_MainAvatar.M_Name);
        Assert.Equal(1, ladder.M_MasterSlot);
    }

    [Fact]
    public void LadderTeamsTwoWomenIdleEachMotionForItsLength()
    {
        Start(null);
        AssetManager<AnimationClip>.instance.UnloadAll(); // no motion left loading by an earlier test's frames
        // Each woman's role idles as PlayerController.PlayMotionByParts starts it (no item motion).
        Animation[] roles = new[] { "amy", "me" }.Select(nick =>
        {
            GameObject role = new GameObject(nick);
            Animation animation = role.AddComponent<Animation>();
            role.AddComponent<FixedMotionControl>().Init(MotionConfig.GetIdleAnimNames(Gender.Female, false), null, null, "Motion/", true);
            return animation;
        }).ToArray();
        Assert.True(RunUntil(() => roles.All(a => a.clip != null))); // the idle motions load
        string[] idle = roles.Select(a => a.clip.name).ToArray();
        Engine.RunUntil(null, 0.5f);
        Assert.Equal(idle, roles.Select(a => a.clip.name));
        Assert.All(roles, a => Assert.True(a.IsPlaying(a.clip.name)));
    }

    [Fact]
    public void ItemMotionWithItsRestartPastTheListEndsAfterTheLastClip()
    {
        Start(null);
        AssetManager<AnimationClip>.instance.UnloadAll();
        GameObject role = new GameObject("amy");
        role.AddComponent<Animation>();
        bool ended = false;
        // Two clips with loop 254: the restart index lies past the list.
        role.AddComponent<FixedMotionControl>().Init("woman_daiji_00;woman_daiji_01", 254, null, "Motion/", () => ended = true);
        Assert.True(RunUntil(() => ended));
    }

    [Fact]
    public void LadderInvitationKeepsTheInvitingTeamForTheAnswer()
    {
        Start(null);
        List<object[]> invited = Listen(GameEvent.LADDER_INVITE_MSG_TEAM_ADD);
        Handle(ProtocolConst.RESP_LM_INVITE_TEAM_ADD_NTF, 55, (byte)1, "cat");
        Assert.Equal("cat", Assert.Single(invited)[0]);
        Assert.Equal(55, DataShortcut.M_LadderData.M_inviter.teamId);
    }

    [Fact]
    public void BattleStartSetsTheRoomAndThePlayersOfTheMatch()
    {
        Start(null);
        List<object[]> started = Listen(GameEvent.LADDER_START_ACK);
        // side, mega server, port, song, game type, couple flag, difficulty, map, the song, then 2 players
        // (name, rank, score, old score, server code).
        Handle(ProtocolConst.RESP_LM_BATTLE_START_ACK, 0, (byte)0, "bs1", 9000, 12, (byte)1, (byte)0, (byte)2, 5,
            12, 120f, 8f, 40f, (byte)2, 100, 2, "amy", 3, 250, 240, 11, "bob", 9, 120, 130, 12);
        int score, rank, gsCode;
        DataShortcut.M_LadderData.GetBattleMatchInfo(1, out score, out rank, out gsCode);
        Assert.Equal(0, (int)Assert.Single(started)[0]);
        Assert.Equal("bs1", DataShortcut.M_RoomData.GetBSCode());
        Assert.Equal(new[] { 120, 9, 12 }, new[] { score, rank, gsCode });
    }

    [Fact]
    public void LadderRankListFillsTheBoardInArrivalOrder()
    {
        Start(null);
        LadderTables();
        List<object[]> changed = Listen(GameEvent.LADDER_RANK_LIST_CHANGE);
        Handle(ProtocolConst.RESP_LM_RANKLIST_ACK, 0, (byte)0, 2, "amy", 250, "XX", "bob", 120, "YY");
        LadderRankModel board = Singleton<LadderRankModel>.instance;
        Assert.Single(changed);
        Assert.Equal(2, board.count);
        Assert.Equal("bob", board[2].nick);
        Assert.Equal(2, board[2].level);
        Assert.Equal(3, board[1].level);
    }

    [Fact]
    public void MainTaskListReachesTheStoreAndTheGuideConditions()
    {
        Start(null);
        Singleton<TaskListDataContainer>.instance.Clear();
        new GameObject("TaskNetEvent").AddComponent<TaskNetEvent>();
        EventControlSingleton<GlobleEventController, int> scene = Singleton<EventControlSingleton<GlobleEventController, int>>.instance;
        scene.Clear();
        List<object[]> changed = new List<object[]>();
        scene.AddEventHandler(GlobleEvent.TaskStatusChange, args => changed.Add(args));
        // two tasks: (id, state, progress, reward count, rewards).
        HandleByName((int)Major.TASK_BASE + (int)TASK_BASE.TASK_GET_LIST_ACK, 0, 2,
            101, (byte)2, 3, (byte)1, 1, -1, 500, 102, (byte)0, 0, (byte)0);
        TaskListDataContainer tasks = Singleton<TaskListDataContainer>.instance;
        Assert.Equal(2, tasks.count);
        Assert.Equal(500, tasks[101].listRewards[0].nTimes);
        Assert.Equal(2, changed.Count);
        Assert.Equal(new object[] { 101, (byte)2 }, changed[0]);
    }

    [Fact]
    public void SevenDayInfoListsTheDaysAndTheBonus()
    {
        Start(null);
        List<object[]> shown = Listen(GameEvent.SEVENDAY_GET_INFO_ACK);
        // status 2, 7 days (day, state, re-sign cost, item count, items): day 1 signed, day 2 to
        // re-sign for 20, the rest not signed; then the bonus (flag, item count, items).
        List<object> fields = new List<object> { 2, 7 };
        for (int day = 1; day <= 7; day++)
        {
            fields.AddRange(new object[] { day, day == 1 ? 1 : day == 2 ? 2 : 0, day == 2 ? 20 : 0, 1, 4000 + day, -1, 3 });
        }
        fields.AddRange(new object[] { 0, 1, 4009, -1, -1 });
        Handle(ProtocolConst.RESP_SEVEN_DAY_INFO_ACK, fields.ToArray());
        SevenDayGiftData gifts = DataShortcut.M_SevenGiftRewardData;
        Assert.Single(shown);
        Assert.Equal(SevenDayGiftData.SevenDayGiftState.Signed, gifts.GetGiftState(0));
        Assert.Equal(SevenDayGiftData.SevenDayGiftState.Resign, gifts.GetGiftState(1));
        Assert.Equal(20, gifts.GetResignCost(1));
        Assert.Equal(4009, gifts.GetGiftItemCode(7, 0));
        Assert.False(gifts.IsSignedToday());
    }

    [Fact]
    public void StarForceSuccessAddsTheStars()
    {
        Start(null);
        List<object[]> acked = Listen(GameEvent.HO_FORCEITEM_ACK);
        int before = DataShortcut.GetMyDetail().GetAvatarStar();
        Handle(ProtocolConst.RESP_MSG_HO_FORCEITEM_ACK, 0, 3, 9);
        Handle(ProtocolConst.RESP_MSG_HO_FORCEITEM_ACK, 2);
        Assert.Equal(before + 3, DataShortcut.GetMyDetail().GetAvatarStar());
        Assert.Equal(new object[] { 0, 3, 9 }, acked[0]);
        Assert.Equal(new object[] { 2 }, acked[1]);
    }

    [Fact]
    public void TaskRedPointReachesTheMenu()
    {
        Start(null);
        List<object[]> menu = Listen(GameEvent.MENU_TASK_REFRESH);
        Handle(ProtocolConst.RESP_GOAL_REWARD_ACK, (byte)1, (byte)0);
        Assert.Equal(new object[] { (byte)1, (byte)0 }, Assert.Single(menu));
    }

    [Fact]
    public void RiftRefreshAndDetailsSetTheCurrentMission()
    {
        RiftManager rift = Singleton<RiftManager>.instance;
        rift.Clear();
        int resetTimes;
        byte state;
        // result, state, resets; chapter 1 of 2 missions, index, resurrections, cost, level.
        Assert.Equal(0, rift.OnTuiTuRefreshAck(Reply(12009, 0, (byte)1, 2, 1, 2, 1, 3, 50, (short)12), out resetTimes, out state));
        int total;
        rift.OnTuiTuNPCDetailAck(Reply(12011, 0, 0, "npc0", (byte)0, "h0", 1, 100, 0, 0), out total);
        rift.OnTuiTuNPCDetailAck(Reply(12011, 0, 1, "npc1", (byte)1, "h1", 2, 300, 40, 5), out total);
        Assert.Equal(new[] { 2, 1, 3, 50, 12 }, new[] { resetTimes, (int)state, rift.resurrectTimes, rift.rebornCost, rift.roleLevel });
        Assert.Equal(1, total);
        Assert.Equal("npc1", rift.misson.nickname);
        Assert.Equal(new[] { 300, 40, 5 }, new[] { rift.passingScore, rift.score, rift.bonus });
    }

    // The rift's round from the fight reply to the result and back to the map: the song comes with the
    // fight reply, the round joins through the song's preload, the keys are judged, the song ends.
    [Fact]
    public void RiftRoundFromTheFightToTheResultAndBack()
    {
        Start("Dancer");
        DanceTables();
        new GameObject("PopupMask").AddComponent<PopupMask>();
        Online("Dancer");
        try
        {
            RiftManager rift = Singleton<RiftManager>.instance;
            int total;
            rift.OnTuiTuNPCDetailAck(Reply(12011, 0, 0, "npc0", (byte)0, "h0", 1, 100, 0, 0), out total);
            // As the rift map takes the fight reply.
            Assert.Equal(0, rift.OnTuiTuStartAck(Reply(12001, 0, 101, 120f, 8f, 40f, (byte)1, 100)));
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateRiftGame);
            Assert.True(RunUntil(() => Singleton<SwitchSceneManager>.instance.IsIdle() && GameObject.Find("StateRiftGame") != null));
            GameObject scene = Scene("Rift", "Dance.prefab", "Network: RiftNetwork\nStatis: RiftStatis\nStatis/Success: UILabel\nStatis/Success.active = false\n" +
                "Statis/Failure: UILabel\nStatis/Again: UILabel\nStatis.items[0] = @Statis/Success\nStatis.items[1] = @Statis/Failure\nStatis.items[2] = @Statis/Again");
            DanceControl dance = scene.GetComponent<DanceControl>();
            Assert.Contains(Sent(() => RunUntil(() => dance.preloading == 0)), r => r.Key == 12002);
            HandleByName(12003, 0, (byte)1, 2, 0, 0, 2, 0, 0, 5, 0, 0, 0, 0, 0);
            Assert.True(dance.startDance);

            dance.startGameTime = dance.realTime - 8.1f;
            RunUntil(() => scene.transform.Find("Notes/Panel/NoteGroup").childCount > 0);
            dance.startGameTime = dance.realTime - 9.55f;
            Assert.Contains(Sent(() => DanceKeys("Rift")), r => r.Key == (int)Major.XG_BASE + 154);
            Assert.NotEqual("0", scene.transform.Find("UI/Rank0/Score").GetComponent<UILabel>().text);

            dance.startGameTime = dance.realTime - 41f;
            Assert.Contains(Sent(() => { Engine.Frame(); Engine.Frame(); }), r => r.Key == 12004);
            HandleByName(12005, 0, 100, 50, 1, 1001, 2, -1);
            Assert.True(scene.transform.Find("Statis/Success").gameObject.activeSelf);
            scene.transform.Find("Statis").SendMessage("OnBackClick");
            Assert.Equal(State.StateRift, Singleton<SwitchSceneManager>.instance.GetCurState());
        }
        finally
        {
            Offline();
        }
    }

    // The ladder's round from the battle start to the ladder result and back to the team: the song comes
    // with the start, the dancers come from the battle server as a room's members, the keys are judged,
    // the round's end brings the win flag and the ladder's end the score and rank change.
    [Fact]
    public void LadderRoundFromTheBattleStartToTheResultAndBack()
    {
        Start("Dancer");
        DanceTables();
        LadderTables();
        Online("Dancer");
        try
        {
            int node = (int)Major.BATTLE_NODE_BASE;
            Hub.TriggerEvent(GameEvent.LADDER_HUD_OPEN, new object[] { null });
            Handle(ProtocolConst.RESP_LM_BATTLE_START_ACK, 0, (byte)0, "127.0.0.1", 16010, 101, (byte)0, (byte)0, (byte)1, 3,
                101, 120f, 8f, 40f, (byte)1, 100, 2, "Dancer", 7, 150, 140, 0, "amy", 3, 250, 240, 0);
            Assert.True(RunUntil(() => Singleton<SwitchSceneManager>.instance.IsIdle() && GameObject.Find("StateLadderGame") != null));
            GameObject scene = Scene("Dance", "Dance.prefab", "Network: DanceNetwork\nLStatis: LadderStatis\nLStatis/Panel: UILabel\n" +
                "LStatis/Panel.active = false\nLStatis/Panel/WinStar: LadderLevelStatis\nLStatis.m_LadderLevelStatis[0] = @LStatis/Panel/WinStar");
            DanceControl dance = scene.GetComponent<DanceControl>();
            Assert.Contains(Sent(() => RunUntil(() => dance.preloading == 0)), r => r.Key == node + (int)BATTLE_NODE_BASE.DW_NODE_GX_FINISHLOADING_REQ);
            Handle(ProtocolConst.RESP_RM_INTO_BROADCAST_ACK, (byte)0, LobbyRoomDanceTests.Member("Dancer", team: 0));
            Handle(ProtocolConst.RESP_RM_INTO_BROADCAST_ACK, (byte)1, LobbyRoomDanceTests.Member("amy", team: 1));
            Assert.Contains(Sent(() => HandleByName(node + (int)BATTLE_NODE_BASE.DW_NODE_GX_FINISHLOADING_ACK, 0, 7)), r => r.Key == node + (int)BATTLE_NODE_BASE.DW_NODE_GX_DANCE_START_REQ);
            HandleByName(node + (int)BATTLE_NODE_BASE.DW_NODE_GX_DANCE_START_ACK);

            Assert.Equal("amy", scene.transform.Find("UI/Rank1/Name").GetComponent<UILabel>().text);
            LobbyRoomDanceTests.RoundToTheResults(dance, "Dancer", (byte)0, 4, 400, (byte)0, "head", "amy", (byte)1, 0, 100, (byte)3, "head");
            Handle(ProtocolConst.RESP_LM_BATTLE_END_NTF_ACK, 150, 7, 160, 6);
            Assert.True(scene.transform.Find("LStatis/Panel/WinStar").gameObject.activeInHierarchy);
            Assert.Equal("Shenli", scene.transform.Find("LStatis/Panel/WinStar/m_WinFlag").GetComponent<UISprite>().spriteName);
            scene.transform.Find("LStatis").SendMessage("OnBackClick");
            Assert.Equal(State.StateLadder, Singleton<SwitchSceneManager>.instance.GetCurState());
            Assert.False(DataShortcut.M_RoomData.M_HasRoom);
        }
        finally
        {
            Offline();
        }
    }

    [Fact]
    public void LadderSeasonStatesFollowTheDatesAndTheMode()
    {
        Start(null);
        LadderTables();
        LadderData ladder = DataShortcut.M_LadderData;
        LadderData.SeasonInfo info = ladder.M_CurSeasonInfo;
        // Season 3 runs (single): the countdown is to its end, the next season is announced.
        ladder.UpdateCurSeasonInfo(0, 0, 1, 150, 4, 2, 0, 0, 240, 0, 3, 0, 0, 3);
        Assert.True(info.IsGameStart());
        Assert.Equal(info.GetLeftOverdate(), info.GetLeftStartTime());
        Assert.True(info.IsNeedToForenoticeNextSeason());
        Assert.False(info.CanGetPrize());
        Assert.True(info.HasPreviewSeason());
        Assert.Equal(LadderData.LadderState.singleGame, info.GetSeasonType());
        // Season 4 (couple) has not begun: the countdown is to its start, the couple score counts.
        ladder.UpdateCurSeasonInfo(0, 0, 1, 150, 4, 2, 0, 0, 240, 0, 3, 0, 0, 4);
        Assert.False(info.IsGameStart());
        Assert.InRange(info.GetLeftStartTime(), 1, info.GetLeftOverdate() - 86400);
        Assert.False(info.IsNeedToForenoticeNextSeason());
        Assert.Equal(LadderData.LadderState.coupleGame, info.GetSeasonType());
        Assert.Equal(240, ladder.GetMyScore());
        Assert.Equal(3, info.M_levelCSVNode.level);
        // A season the table does not know is not valid.
        ladder.UpdateCurSeasonInfo(0, 0, 1, 150, 4, 2, 0, 0, 240, 0, 3, 0, 0, 9);
        Assert.False(info.IsValide());
        Assert.False(info.HasPreviewSeason());
    }

    [Fact]
    public void SeasonRewardScreenListsTheRunningSeasonsRewards()
    {
        Start(null);
        SingletonBehaviour<GameMainControl>.instance.InitGameControl();
        LadderTables();
        Singleton<LadderCSVBonus>.instance.Clear();
        Singleton<LadderCSVBonus>.instance.streamReader = Shipped("Ladder_Bonus");
        DataShortcut.M_LadderData.UpdateCurSeasonInfo(0, 0, 1, 150, 4, 2, 0, 0, 240, 0, 3, 0, 0, 3);
        new GameObject("PopupMask").AddComponent<PopupMask>();
        GameObject title = ((UISprite)Child(typeof(UISprite))).gameObject;
        View<LadderSeasonRewardView>(("titleSprite", title), ("timeLabel", Child(typeof(UILabel))), ("m_AvatarSprite", Child(typeof(UISprite))),
            ("m_RewardDataView", Child(typeof(UIDataView))), ("m_RewardTips", Child(typeof(Popup))), ("m_PopupMask", Child(typeof(PopupMask))));
        // Season 3's three reward rows: rank 1, ranks 2-3, ranks 4-10; the title is season 3's.
        LadderBonusSeasonData rewards = Singleton<LadderBonusSeasonData>.instance;
        Assert.Equal(new[] { 1, 2, 4 }, rewards.keys.ConvertAll(k => rewards[k].start_Num).ToArray());
        Assert.Equal(1, rewards[1].FirstThree);
        Assert.Equal(1, rewards[3].M_showRankWord);
        Assert.Equal("LadderTitle3", title.GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void TenSpinsChainTheTablesAndPoolTheExtraItems()
    {
        Start(null);
        List<object[]> spun = Listen(GameEvent.RECEVIE_MSG_TURN_TEN_ACK);
        Handle(ProtocolConst.RESP_MSG_LUCKDIAL_LOGIN_ACK, 0, (byte)0, 9, 0, 0);
        // 3 results: the first turns the wheel gold, the second stays gold, the third back to
        // common; two carry the same extra item.
        Handle(ProtocolConst.RESP_LUCKDIAL_TURN_TEN_ACK, 0, 50, 0, 0, 3,
            (byte)1, 11, 1, -1, 1, 2002, 1, (byte)1, 0,
            (byte)2, 12, 1, -1, 1, 0, 0, (byte)1, 1,
            (byte)3, 13, 1, -1, 1, 2002, 2, (byte)0, 0);
        CasinoData casino = DataShortcut.M_CasinoData;
        Assert.Single(spun);
        Assert.False(casino.isTurnOneAck);
        Assert.Equal(new[] { CasinoData.TurnTableType.Common, CasinoData.TurnTableType.Common, CasinoData.TurnTableType.Gold, CasinoData.TurnTableType.Gold },
            casino.turnInfoList.ConvertAll(t => t.tableType).ToArray());
        Assert.Equal(3, Assert.Single(casino.extraItemNodeDictionary).Value.itemCount);
        // A refused spin leaves the wheel as it is and tells no one.
        Handle(ProtocolConst.RESP_LUCKDIAL_TURN_TEN_ACK, 7);
        Assert.Single(spun);
        Assert.Equal(4, casino.turnInfoList.Count);
        // Once shown, the last result is the wheel as it stands.
        casino.RemoveTenTableInfo();
        Assert.Equal(13, Assert.Single(casino.turnInfoList).itemCode);
        Assert.Equal(CasinoData.TurnTableType.Common, casino.turnInfoList[0].next_tableType);
    }

    [Fact]
    public void TaskProgressIsAnnouncedOnlyWhenAStateChanges()
    {
        Start(null);
        TaskListDataContainer tasks = Singleton<TaskListDataContainer>.instance;
        tasks.Clear();
        EventControlSingleton<GlobleEventController, int> scene = Singleton<EventControlSingleton<GlobleEventController, int>>.instance;
        scene.Clear();
        List<object[]> changed = new List<object[]>();
        scene.AddEventHandler(GlobleEvent.TaskStatusChange, args => changed.Add(args));
        int lists = 0;
        tasks.onGetTaskList = args => lists++;
        tasks.GetTaskList(Reply(4001, 0, 2, 101, (byte)1, 0, (byte)0, 102, (byte)1, 0, (byte)0));
        tasks.GetTaskList(Reply(4001, 0, 2, 101, (byte)1, 2, (byte)0, 102, (byte)2, 5, (byte)0));
        Assert.Equal(3, changed.Count);
        Assert.Equal(new object[] { 102, (byte)2 }, changed[2]);
        Assert.Equal(5, tasks[102].finishId);
        // A failed list keeps the tasks; the panel is told either way.
        Assert.Equal(3, tasks.GetTaskList(Reply(4001, 3)));
        Assert.Equal(2, tasks.count);
        Assert.Equal(3, lists);
    }

    [Fact]
    public void GuideStartsOnATaskAndWalksItsSteps()
    {
        Start(null);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.Clear();
        if (NewPlayerGuideManager.instance == null)
        {
            new GameObject("NewPlayerGuideManager").AddComponent<NewPlayerGuideManager>();
        }
        if (NewGuideNetEvent.instance == null)
        {
            new GameObject("NewGuideNetEvent").AddComponent<NewGuideNetEvent>();
        }
        // Guide 2 starts when task 101 becomes claimable: a click, then a delay.
        Singleton<GuideCsvManager>.instance.Clear();
        Singleton<GuideCsvManager>.instance.streamReader = Shipped("Guide");
        Singleton<StepCsvManager>.instance.Clear();
        Singleton<StepCsvManager>.instance.streamReader = Shipped("Step");
        NewGuideData guide = new NewGuideData();
        int started = 0;
        guide.startCallBack = () => started++;
        // The server: guide 1 is done.
        guide.OnGuideGetStepIdAck(Reply(4401, (byte)0, 1, (byte)1));
        Assert.Null(guide.GetCurrentInstruction());
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.TaskStatusChange, 101, (byte)2);
        Assert.Equal(2, started);
        Assert.Equal("Click", guide.GetCurrentInstruction()[0]);
        Assert.True(guide.StepOn());
        Assert.Equal("Delay", guide.GetCurrentInstruction()[0]);
    }

    [Fact]
    public void LadderTeamSceneStartsAndStopsMatchingAndLeaves()
    {
        Start(null);
        Online();
        int[] sent = Protocols(() =>
        {
            // The scene's HUD opens its control (here without its widgets), then its buttons.
            Hub.TriggerEvent(GameEvent.LADDER_HUD_OPEN, new object[] { null });
            Hub.TriggerEvent(GameEvent.LADDER_START_MATCHING, true);
            Hub.TriggerEvent(GameEvent.LADDER_START_MATCHING, false);
            Hub.TriggerEvent(GameEvent.LADDER_LEAVE_TEAM);
        });
        int ladder = (int)Major.LM_BASE;
        Assert.Equal(new[] { ladder + (int)LM_BASE.LM_START_MATCH_REQ, ladder + (int)LM_BASE.LM_STOP_MATCH_REQ, ladder + (int)LM_BASE.LM_TEAM_LEAVE_REQ },
            sent);
    }

    [Fact]
    public void LadderRankScreenStillClosesWhenItsSceneGoesAfterAnotherMaskTookOver()
    {
        Start(null);
        new GameObject("PopupMask").AddComponent<PopupMask>();
        List<object[]> closed = Listen(GameEvent.LADDER_RANK_CLOSE);
        LadderRankView rank = View<LadderRankView>(("m_RankDataView", Child(typeof(UIDataView))), ("rankPanelRenderShow", Child(typeof(RenderShow))));
        // A second mask wakes (its Awake empties the count and becomes the instance), then the
        // scene goes: the screen leaves the empty mask and still says it closed.
        new GameObject("PopupMask").AddComponent<PopupMask>();
        UnityEngine.Object.DestroyImmediate(rank.gameObject);
        Assert.Single(closed);
    }

    [Fact]
    public void SeasonRewardIsClaimedOnceUntilItArrives()
    {
        Start(null);
        LadderTables();
        ShopTables();   // item 1 is gold
        Online();
        LadderIntroView view = null;
        int[] sent = Protocols(() =>
        {
            // Season 3 with its prize waiting.
            DataShortcut.M_LadderData.UpdateCurSeasonInfo(0, 1, 2, 150, 7, 3, 0, 0, 40, 0, 1, 0, 0, 3);
            view = View<LadderIntroView>(("m_seasonRewardUI", Child(typeof(GameObject))), ("m_RewardButtonEft", Child(typeof(Animation))));
            Hub.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_SEASONPRIZE);
            Hub.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_SEASONPRIZE);
        });
        int startView = (int)Major.LM_BASE + (int)LM_BASE.LM_STARTVIEW_REQ, reward = (int)Major.LM_BASE + (int)LM_BASE.LM_REWARD_REQ;
        // The screen asks for the season, the first click claims, the second shows the list.
        Assert.Equal(new[] { startView, reward }, sent);
        Assert.True(view.m_seasonRewardUI.activeSelf);
        sent = Protocols(() =>
        {
            int gold = DataShortcut.GetMyDatail().M_GoldCash;
            // 500 gold (type 0, item 1).
            Handle(ProtocolConst.RESP_LM_REWARD_ACK, 0, 1, 0, 1, 500);
            Assert.Equal(gold + 500, DataShortcut.GetMyDatail().M_GoldCash);
            Hub.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_SEASONPRIZE);
        });
        // Once the prize has come, the next click claims again.
        Assert.Equal(new[] { reward }, sent);
    }

    /// <summary>The capsule screen as its prefab makes it (its buttons, reward backdrop), without lists.</summary>
    static NiuDanView NiuDanScreen(NiuDanData data)
    {
        return View<NiuDanView>(("m_data", data), ("M_GameObj", Enumerable.Range(0, 8).Select(i => (GameObject)Child(typeof(GameObject))).ToArray()),
            ("m_RewardBlackBgTw", Child(typeof(TweenAlpha))), ("m_RewardBlackBgBoxColl", Child(typeof(BoxCollider))));
    }

    [Fact]
    public void CapsuleScreenAsksForPricesAndTicketsAndChecksTheBalance()
    {
        Start(null);
        Online();
        NiuDanData data = DataShortcut.M_NiuDanData;
        int lottery = (int)Major.LOTTERY_BASE, info = lottery + (int)LOTTERY_BASE.LOTTERY_GET_NiuDan_INFO_REQ,
            tickets = lottery + (int)LOTTERY_BASE.LOTTERY_GET_EGG_QUAN_REQ, draw = lottery + (int)LOTTERY_BASE.LOTTERY_GET_NiuDan_EGG_PRIZE_REQ;
        Assert.Equal(new[] { info, tickets }, Protocols(() => NiuDanScreen(data)));
        int[] sent = Protocols(() =>
        {
            // 50 gold and 30 diamonds; a coin draw costs 100, a VIP draw 30; the free draw waits.
            DataShortcut.GetMyDatail().SetGoldCash(50);
            DataShortcut.GetMyDatail().SetDiamondCash(30);
            data.GCash = 100;
            data.VipCash = 30;
            data.CoinQuanNum = 0;
            data.M_EndGTime = 5f;
            Hub.TriggerEvent(GameEvent.NIUDAN_ONCLICKGONE, (byte)0, (byte)1);
            // A ticket pays for one draw, not for ten.
            data.CoinQuanNum = 1;
            Hub.TriggerEvent(GameEvent.NIUDAN_ONCLICKGONE, (byte)0, (byte)1);
            Hub.TriggerEvent(GameEvent.NIUDAN_ONCLICKGTEN, (byte)0, (byte)10);
            Hub.TriggerEvent(GameEvent.NIUDAN_ONCLICKVIP, (byte)2, (byte)1);
        });
        Assert.Equal(new[] { draw, draw }, sent);
    }

    [Fact]
    public void CapsuleCountdownGoesOnWhenTheScreenOpensAgain()
    {
        Start(null);
        NiuDanData data = DataShortcut.M_NiuDanData;
        UILabel[] labels = Enumerable.Range(0, 15).Select(i => (UILabel)Child(typeof(UILabel))).ToArray();
        NiuDanView view = View<NiuDanView>(("M_UILabel", labels), ("m_ItemConStarOne", Child(typeof(ItemContrainStar))),
            ("m_ItemConStarSpecial", Child(typeof(ItemContrainStar))), ("m_ItemConStarTen", new ItemContrainStar[0]));
        // The free coin draw comes in 3725 s, then, after the screen is closed and opened, in 7325 s.
        data.M_EndGTime = Time.time + 3725f;
        for (int i = 0; i < 15; i++) Engine.Frame();
        Assert.StartsWith("01:02:0", labels[4].text);
        view.gameObject.SetActive(false);
        view.gameObject.SetActive(true);
        data.M_EndGTime = Time.time + 7325f;
        for (int i = 0; i < 15; i++) Engine.Frame();
        Assert.StartsWith("02:02:0", labels[4].text);
    }

    [Fact]
    public void SavedSettingsReplyStoresThemAndSetsTheMusicVolume()
    {
        Start(null);
        BGMusicSystem music = SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem();
        // The music object as the first track leaves it.
        BGMusicControl control = (BGMusicControl)typeof(BaseSystem<BGMusicControl>).GetField("control", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(music);
        typeof(BGMusicControl).GetField("m_AudioSource", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(control, Child(typeof(AudioSource)));
        List<object[]> refreshed = Listen(GameEvent.GAMESETTING_REFRESH);
        GameSettingData settings = DataShortcut.M_GetGameSettingData;
        Handle(ProtocolConst.GAME_GX_SAVECONFIG_ACK, 0, (byte)80, (byte)1, (byte)0);
        Assert.Single(refreshed);
        Assert.Equal(80f, settings.GetBGVolume());
        Assert.Equal(0.8f, music.GetVolume(), 3);
        Assert.True(settings.IsForbidInvite());
        Assert.False(settings.IsPopupTip());
        // A refused save changes nothing.
        Handle(ProtocolConst.GAME_GX_SAVECONFIG_ACK, 1);
        Assert.Single(refreshed);
        Assert.Equal(80f, settings.GetBGVolume());
    }

    [Fact]
    public void BadgesInUseAreKeptPerPlayer()
    {
        Start("me");
        BadgeTable();
        List<object[]> acked = Listen(GameEvent.BADGE_MSG_INUSING_ACK);
        // bob wears 201 and 101 of his three badges: (id, state, worn); kept in head-slot order.
        Handle(ProtocolConst.RESP_BADGEINUSING_ACK, (byte)0, "bob", (byte)1, 3, 201, (byte)1, (byte)1, 102, (byte)1, (byte)0, 101, (byte)1, (byte)1);
        // Operation 2 carries a second name before the list.
        Handle(ProtocolConst.RESP_BADGEINUSING_ACK, (byte)0, "me", (byte)2, "other", 1, 102, (byte)1, (byte)1);
        // A failed look-up leaves an empty detail.
        Handle(ProtocolConst.RESP_BADGEINUSING_ACK, (byte)1, "cat");
        GameUserData users = DataShortcut.M_UserData;
        Assert.Equal(3, acked.Count);
        Assert.Equal(new List<int> { 101, 201 }, users.GetBadgeDetail("bob").GetBadgesEquiped());
        Assert.Equal(new List<int> { 102 }, users.GetMyBadgeDetail().GetBadgesEquiped());
        Assert.Empty(users.GetBadgeDetail("cat").GetBadgesEquiped());
    }

    /// <summary>The shipped badges: 101 (upgrading to 102) and 102 shown on head slot 1, 201 (to 202) and 202 on slot 2.</summary>
    static void BadgeTable()
    {
        Singleton<BadgeCSVData>.instance.Clear();
        Singleton<BadgeCSVData>.instance.streamReader = Shipped("Badge_attribute");
    }

    [Fact]
    public void BadgeLoginAndCheckFillTheBadgeStore()
    {
        Start(null);
        BadgeTable();
        BadgeSystemManager manager = Singleton<BadgeSystemManager>.instance;
        manager.Clear();
        Handle(ProtocolConst.RESP_BADGEGETLOGIN_ACK, 2, 101, 201);
        Assert.Equal(new Dictionary<int, int> { { 0, 101 }, { 1, 201 } }, manager.adornBadgeTable);
        List<object[]> checkedAck = Listen(GameEvent.BADGE_CHECK_ACK);
        // points and player values; one badge to activate (102); two owned: 101 worn, 201 not.
        Handle(ProtocolConst.RESP_BADGECHECK_ACK, (byte)0, 40, 10, (byte)0, 1, 2, 3, 4,
            1, 102,
            2, 101, (byte)1, (byte)1, "", 201, (byte)0, (byte)0, "2030-01-01");
        Assert.Single(checkedAck);
        Assert.Equal(40, manager.badgepPoint);
        Assert.Equal(2, manager[102].badgeState);
        Assert.Equal("2030-01-01", manager[201].badgeTime);
        Assert.Equal(new List<int> { 101, 201 }, manager.badgeAdornOwnList);
    }

    [Fact]
    public void UpgradingAWornBadgeWearsItsSuccessor()
    {
        Start(null);
        BadgeTable();
        BadgeSystemManager manager = Singleton<BadgeSystemManager>.instance;
        manager.Clear();
        Handle(ProtocolConst.RESP_BADGEGETLOGIN_ACK, 2, 101, 201);
        // The check, as the badge scene asks before any upgrade, sets up the badge styles' lists.
        Handle(ProtocolConst.RESP_BADGECHECK_ACK, (byte)0, 40, 10, (byte)0, 1, 2, 3, 4, 1, 102, 2, 101, (byte)1, (byte)1, "", 201, (byte)0, (byte)0, "2030-01-01");
        // result, points left, activated, expiry (none).
        Assert.Equal(20, manager.badgeUpgrateAck(Reply(15005, (byte)0, 35, (byte)1, ""), 101));
        Assert.Equal(35, manager.badgepPoint);
        Assert.False(manager.ContainsKey(101));
        Assert.Equal("-1", manager[102].badgeTime);
        Assert.Equal(1, manager[102].isUsedBadge);
        Assert.Contains(102, manager.adornBadgeArray);
        Assert.DoesNotContain(101, manager.adornBadgeArray);
        // A refusal passes its code back and changes nothing.
        Assert.Equal(3, manager.badgeUpgrateAck(Reply(15005, (byte)3), 102));
        Assert.True(manager.ContainsKey(102));
        // Taking off 201 rebuilds the worn list from the slots; the successor stays worn.
        Assert.Equal(0, manager.badgeNoUseAck(Reply(15009, (byte)0, 201)));
        Assert.Equal(new List<int> { 102 }, manager.adornBadgeArray);
    }

    [Fact]
    public void ReplacingAWornBadgeTakesTheTickOffTheOldOne()
    {
        Start(null);
        BadgeTable();
        BadgeSystemManager manager = Singleton<BadgeSystemManager>.instance;
        manager.Clear();
        Handle(ProtocolConst.RESP_BADGECHECK_ACK, (byte)0, 40, 10, (byte)0, 1, 2, 3, 4, 1, 102, 2, 101, (byte)1, (byte)1, "", 201, (byte)0, (byte)0, "2030-01-01");
        GridIntContents ids = (GridIntContents)Child(typeof(GridIntContents));
        View<StateBadgeSystem>(("intbadgeIds", ids));
        // 101 is worn on head slot 1; then 102, selected, takes that slot: 101's removal is acked, then 102's wearing.
        ids.intContents = new List<int> { 101 };
        HandleByName(15007, (byte)0, 101);
        ids.intContents = new List<int> { 102 };
        HandleByName(15009, (byte)0, 101);
        HandleByName(15007, (byte)0, 102);
        Assert.Equal(BadgeTickEquip.RemoveShow, Singleton<BadgeCSVData>.instance[101].badgeTickShow);
        Assert.Equal(BadgeTickEquip.TickShow, Singleton<BadgeCSVData>.instance[102].badgeTickShow);
    }

    [Fact]
    public void ActivityListRewardAndNoticeReachTheStoreAndTheMenu()
    {
        Start(null);
        // Activity 1 holds tasks 11 and 12; task 12 is for VIP 3 and up.
        Singleton<ActivityInfoTable>.instance.Clear();
        Singleton<ActivityInfoTable>.instance.streamReader = Shipped("Opt_act");
        Singleton<ActivityTaskTable>.instance.Clear();
        Singleton<ActivityTaskTable>.instance.streamReader = Shipped("Opt_act_rule");
        ActivityData data = DataShortcut.M_ActivityData;
        data.InitNewFlags(string.Empty);
        List<object[]> listed = Listen(GameEvent.ACTIVITY_GET_LIST_ACK);
        List<object[]> rewarded = Listen(GameEvent.ACTIVITY_GET_REWARD_ACK);
        List<object[]> notice = Listen(GameEvent.ACTIVITY_HAVE_REWARD_ACK);
        // Activity 1 with task 11 claimable: (id, state, progress, overdue).
        Handle(ProtocolConst.RESP_ACTIVITY_GETLIST_ACK, (byte)1, 1, (byte)1, 11, (byte)ActivityTaskState.Unreceived, 5, (byte)0);
        Assert.Single(listed);
        Assert.Equal(new List<int> { 11 }, data.GetTaskIDs(1));
        Assert.True(data.GetActInfoByIndex(0).pleaseReceive);
        // A refused claim is dropped; a granted one marks the task and the activity.
        Handle(ProtocolConst.RESP_ACTIVITY_GETRWARD_ACK, 1, 11, (byte)2);
        Assert.True(data.GetActTaskData(11).M_CanReceive);
        Handle(ProtocolConst.RESP_ACTIVITY_GETRWARD_ACK, 1, 11, (byte)0);
        Assert.Single(rewarded);
        Assert.True(data.GetActTaskData(11).M_DoneReceive);
        Assert.False(data.GetActInfoByIndex(0).pleaseReceive);
        Handle(ProtocolConst.RESP_ACTIVITY_HAVEREWARD_ACK, (byte)1);
        Assert.Equal(new object[] { (byte)1 }, Assert.Single(notice));
    }

    [Fact]
    public void DailyTaskListKeepsKnownOpenTasksWithTheirTextsAndClaimsDropThem()
    {
        Start(null);
        // The daily tasks 5 to 8.
        Singleton<DailyTaskManager>.instance.Clear();
        Singleton<DailyTaskManager>.instance.streamReader = Shipped("Task_daily");
        DailyTaskListDataContainer list = Singleton<DailyTaskListDataContainer>.instance;
        list.Clear();
        new GameObject("DailyTaskNetEvent").AddComponent<DailyTaskNetEvent>();
        // (id, progress, state): 5 in progress, 6 done, 7 claimed, 9 unknown, 8 done.
        HandleByName((int)Major.TASK_BASE + (int)TASK_BASE.DAILY_TASK_GET_LIST_ACK, 0, 5,
            5, 1, (byte)1, 6, 3, (byte)2, 7, 3, (byte)3, 9, 0, (byte)1, 8, 2, (byte)2);
        Assert.Equal(new List<int> { 6, 8, 5 }, list.keys);
        // A row gives its task's text with the progress, and its reward (task 6: 50 exp, item 5).
        ListDailyTask flowers = list.GetDataValueAt(0);
        Assert.Equal(("Flowers sent today: 3", "5", "50"), (flowers.condition, flowers.rewardItemCode, flowers.rewardCount));
        Assert.Equal(DailyTaskManager.TaskState.Completed, Singleton<DailyTaskManager>.instance[6].state);
        List<string[]> claims = new List<string[]>();
        list.onGetReward = args => claims.Add(args);
        // Bought with diamonds: (result, id, diamonds).
        HandleByName((int)Major.TASK_BASE + (int)TASK_BASE.DAILY_TASK_BUY_ACK, 0, 5, 20);
        HandleByName((int)Major.TASK_BASE + (int)TASK_BASE.DAILY_TASK_GET_REWARD_ACK, 2);
        Assert.Equal(new List<int> { 6, 8 }, list.keys);
        Assert.Equal(new[] { "0", "5", "20", "True" }, claims[0]);
        Assert.True(bool.Parse(claims[0][3]));
        Assert.Equal(new[] { "2", "0", "0", "False" }, claims[1]);
    }

    [Fact]
    public void VipCleanInfoAnsweredAgainRefreshesTheDailyTaskList()
    {
        Start(null);
        Singleton<DailyTaskManager>.instance.Clear();
        Singleton<DailyTaskManager>.instance.streamReader = Shipped("Task_daily");
        Singleton<VIPNewManager>.instance.streamReader = Shipped("VIP2");
        DailyTaskListDataContainer list = Singleton<DailyTaskListDataContainer>.instance;
        list.Clear();
        new GameObject("DailyTaskNetEvent").AddComponent<DailyTaskNetEvent>();
        int refreshed = 0;
        list.DataChanged = () => refreshed++;
        // The clean can be claimed, asked on opening the dialog and again on reopening it.
        HandleByName(ProtocolConst.RESP_VIP_GET_CLEAN_INFO_ACK, (byte)1);
        HandleByName(ProtocolConst.RESP_VIP_GET_CLEAN_INFO_ACK, (byte)1);
        Assert.Equal(2, refreshed);
        Assert.Equal(new List<int> { 1 }, list.keys);
    }

    [Fact]
    public void DailyTaskClaimNamesTheShippedExpAndBadgePointItems()
    {
        Start(null);
        ShopTables();
        Singleton<DailyTaskManager>.instance.Clear();
        Singleton<DailyTaskManager>.instance.streamReader = Shipped("Task_daily");
        Singleton<VIPNewManager>.instance.streamReader = Shipped("VIP2");   // no member bonus
        new GameObject("DailyTaskNetEvent").AddComponent<DailyTaskNetEvent>();
        new GameObject("Prompt") { tag = "Prompt" };
        Func<GameObject> list = () => ((UIDataView)Child(typeof(UIDataView))).gameObject;
        View<PanelTaskDlg>(("panelTaskList", list()), ("panelDailyTaskList", list()));
        // Task 6 gives 50 exp (item 5), task 7 10 badge points (item 10).
        HandleByName((int)Major.TASK_BASE + (int)TASK_BASE.DAILY_TASK_GET_REWARD_ACK, 0, 6, 0);
        Assert.Equal("Expx50\n", PromptDlg.getInstance.text);
        HandleByName((int)Major.TASK_BASE + (int)TASK_BASE.DAILY_TASK_GET_REWARD_ACK, 0, 7, 0);
        Assert.Equal("Badge pointsx10", PromptDlg.getInstance.text);
    }

    [Fact]
    public void EnergyIsBoughtByTierUntilTheTiersRunOut()
    {
        Start(null);
        // Shipped: 120 energy at most without membership; two tiers a day, 10 and 30 diamonds.
        Singleton<VIPNewManager>.instance.streamReader = Shipped("VIP2");
        EnergyInfoManager tiers = Singleton<EnergyInfoManager>.instance;
        tiers.Clear();
        tiers.streamReader = Shipped("Energy");
        new GameObject("PopupMask").AddComponent<PopupMask>();
        GameObject confirm = (GameObject)Child(typeof(GameObject));
        confirm.SetActive(false);
        EnergyLogic panel = View<EnergyLogic>(("ConfirmDlg", confirm), ("label1", Child(typeof(UILabel))), ("label2", Child(typeof(UILabel))),
            ("ProgressBar", Child(typeof(UISlider))), ("LabelBar", Child(typeof(UILabel))));
        DataShortcut.GetMyDatail().SetDiamondCash(100);
        int vip = (int)Major.VIP_BASE;
        // 30 energy, one tier bought today: the next costs 30.
        HandleByName(vip + (int)VIP_BASE.VIP_GET_ENERGY_VALUE_ACK, 0, 30, 1);
        Assert.Equal("30/120", panel.LabelBar.text);
        panel.SendMessage("OnButtonAdd");
        Assert.True(confirm.activeSelf);
        Assert.EndsWith("30", panel.label1.text);
        HandleByName(vip + (int)VIP_BASE.VIP_BUY_ENERGY_ACK, 0, 90, 30);
        Assert.Equal(70, DataShortcut.GetMyDatail().M_DiamondCash);
        Assert.Equal(0.75f, panel.ProgressBar.sliderValue);
        Assert.False(confirm.activeSelf);
        // Both tiers bought: no more offers.
        panel.SendMessage("OnButtonAdd");
        Assert.False(confirm.activeSelf);
    }

    [Fact]
    public void ComposeBuysAWholeProductButNoUnpricedCondition()
    {
        Start(null);
        // Shipped product 101: condition 0 needs 3, the whole product costs 30 diamonds.
        ComposeInformationManager products = Singleton<ComposeInformationManager>.instance;
        products.Clear();
        products.streamReader = Shipped("Compose");
        ComposeManager compose = Singleton<ComposeManager>.instance;
        Online();
        int[] sent = Protocols(() =>
        {
            // Levels 1 to 1, refresh cost and time, then product 101 in progress at 1 of 3.
            compose.OnComposeRewardGetInfoAck(Reply(5037, 1, 1, 10, "t", 1, 101, 1, 1, 0, 0, 0, 0, 0));
            compose.selectedProductID = 101;
            compose.selectedConditionIndex = 0;
            Assert.Equal(0, compose.selectedCost);
            compose.OnComposeCompleteTaskReq();
            compose.OnComposeCompleteAllTaskReq();
        });
        Assert.Equal(new[] { 5000 + (int)OTHER_BASE.COMPOSE_COMPLETE_ALL_TASK_REQ }, sent);
    }

    /// <summary>A rank board screen as its prefab makes it: the no-rank panel and a tab (checkbox)
    /// per board, without lists.</summary>
    static GameObject RankView<T>() where T : StateRankBaseView
    {
        GameObject noRank = (GameObject)Child(typeof(GameObject));
        List<GameObject> tabs = Enum.GetValues(typeof(StateRankData.RankListType)).Cast<object>().Select(t => ((UICheckbox)Child(typeof(UICheckbox))).gameObject).ToList();
        View<T>(("m_NoRankPanel", noRank), ("m_CheckBox", tabs));
        return noRank;
    }

    [Fact]
    public void RankBoardsPageOnAndReloadWhenTheServerRefreshes()
    {
        Start(null);
        Online();
        StateRankData ranks = DataShortcut.M_StateRankData;
        int perPage = Singleton<GlobalManager>.instance.M_SuperGroupPraiseRankPerPageCount;
        int level = (int)Major.RK_BASE + (int)RK_BASE.RK_LV_RANK_REQ, charm = level + 4;
        int[] sent = Protocols(() =>
        {
            GameObject noRank = RankView<StateRankView>();
            // Page 0 of 2 (stamp 7), the player not ranked, two rows (name, member, vip, level, last).
            object[] rows = { 2, "amy", (byte)0, (byte)1, (ushort)30, 0, "bob", (byte)0, (byte)0, (ushort)20, 0 };
            Handle(ProtocolConst.RESP_NK_LV_ADD_ACK, 0, 2, 7, -1, rows);
            Assert.True(noRank.activeSelf);
            Assert.Equal("bob", ranks.GetRankInfoByIndex(StateRankData.RankSort.Total, 1).M_PlayerName);
            // Scrolling past the middle of the page asks for the next one.
            Hub.TriggerEvent(GameEvent.STATERANK_TOUCH_LIST_CLICK, perPage / 2);
            Hub.TriggerEvent(GameEvent.STATERANK_TOUCH_LIST_CLICK, perPage / 2 + 1);
            // Page 1 comes with a new stamp: the board is emptied and reloaded from page 0 up to 1.
            Handle(ProtocolConst.RESP_NK_LV_ADD_ACK, 1, 2, 8, rows);
            Assert.Equal(0, ranks.GetRankInfoCount(StateRankData.RankSort.Total));
            Assert.Equal(1, ranks.TargetPage);
            Handle(ProtocolConst.RESP_NK_LV_ADD_ACK, 0, 2, 8, -1, rows);
            Assert.Equal(-1, ranks.TargetPage);
            Handle(ProtocolConst.RESP_NK_LV_ADD_ACK, 1, 2, 8, rows);
            Assert.Equal(4, ranks.GetRankInfoCount(StateRankData.RankSort.Total));
            // A held board is drawn without asking; another board is asked for.
            Hub.TriggerEvent(GameEvent.STATERANK_RANKTYPE_CLICK, StateRankData.RankListType.LV);
            Hub.TriggerEvent(GameEvent.STATERANK_RANKTYPE_CLICK, StateRankData.RankListType.Charm);
        });
        Assert.Equal(new[] { level, level, level, level, charm }, sent);
    }

    [Fact]
    public void StarRankListsTheRowsAndThePlayersOwnRank()
    {
        Start(null);
        Online();
        GameObject noRank = null;
        Assert.Equal(new[] { (int)Major.RK_BASE + 26 }, Protocols(() =>
        {
            DataShortcut.GetMyDatail().SetAvatarStarRank(5);
            DataShortcut.GetMyDatail().SetAvatarStar(120);
            noRank = RankView<StarRankView>();
        }));
        // Page 0 of 0, stamp 3; rows (name, fortune, charm, stars).
        Handle(ProtocolConst.RESP_RK_WEEK_FIRST_STAR_ACK, 0, 0, 3, 2, "amy", (byte)0, (byte)0, 300, "bob", (byte)0, (byte)0, 200);
        StateRankData ranks = DataShortcut.M_StateRankData;
        Assert.Equal(StateRankData.RankListType.Star, ranks.CurRankType);
        Assert.Equal("amy", ranks.GetRankInfoByIndex(StateRankData.RankSort.Total, 0).M_PlayerName);
        RankInfo own = ranks.GetSelfRankInfoByIndex(StateRankData.RankSort.Total, 0);
        Assert.Equal(new[] { "5", "120" }, new[] { own.M_Top, own.M_Value });
        Assert.False(noRank.activeSelf);
    }

    [Fact]
    public void SuperTeamRankWeekButtonSwitchesTheShownList()
    {
        Start(null);
        Online();
        Func<List<UIDataView>> two = () => new List<UIDataView> { (UIDataView)Child(typeof(UIDataView)), (UIDataView)Child(typeof(UIDataView)) };
        List<UIDataView> lists = two();
        GameObject week = (GameObject)Child(typeof(GameObject));
        int[] sent = Protocols(() =>
        {
            View<SuperTeamRankView>(("m_DataView", lists), ("m_SelfDataView", two()), ("m_WeekBtn", week),
                ("m_TotalBtn", Child(typeof(GameObject))), ("m_NoRankPanel", Child(typeof(GameObject))), ("m_NoGroup", Child(typeof(UISprite))));
            week.SendMessage("OnClick");
        });
        Assert.Equal(new[] { ProtocolConst.RESP_SG_RANK_ACK - 1, ProtocolConst.RESP_SG_WEEK_RANK_ACK - 1 }, sent);
        // Page 0 of 1 (stamp 1), no own row, no rows.
        Handle(ProtocolConst.RESP_SG_WEEK_RANK_ACK, 0, 0, 1, 1, -1, 0);
        Assert.Equal(new[] { false, true }, lists.Select(l => l.gameObject.activeSelf).ToArray());
    }

    [Fact]
    public void AchievementRewardPassesTheTypeToItsNextStep()
    {
        Start(null);
        ShopTables();   // item 1 is gold
        AchieveInformationManager table = Singleton<AchieveInformationManager>.instance;
        table.Clear();
        // Type 0 chains 1001 (100 gold) into 1002; type 1 holds 2001 (50 gold).
        table.streamReader = Shipped("Achievement");
        AchieveManager achievements = Singleton<AchieveManager>.instance;
        byte completed = (byte)AchieveManager.AchieveState.Completed;
        // (id, progress, state): both done, not claimed.
        achievements.OnAchievementGetInfoAck(Reply(4301, 2, 1001, 10, completed, 2001, 3, completed));
        Assert.Equal(1, achievements[0].unreceivedCount);
        Assert.Equal(new List<int> { 1001 }, achievements[0].achievementIDs);
        int gold = DataShortcut.GetMyDatail().M_GoldCash;
        // Claimed 1001, next 1002 in progress; claimed 2001 with no next step.
        Assert.Equal(0, achievements.OnAchievementGetRewardAck(Reply(4303, 0, 1001, 1002, 0, (byte)AchieveManager.AchieveState.InProgress)));
        Assert.Equal(0, achievements.OnAchievementGetRewardAck(Reply(4303, 0, 2001, 0)));
        Assert.Equal(new List<int> { 1002 }, achievements[0].achievementIDs);
        Assert.Equal(0, achievements[0].unreceivedCount);
        int claimed = 2001;
        Assert.True(achievements[claimed].received);
        Assert.Equal(gold + 150, DataShortcut.GetMyDatail().M_GoldCash);
        // A refusal changes nothing.
        Assert.Equal(2, achievements.OnAchievementGetRewardAck(Reply(4303, 2)));
        Assert.Equal(gold + 150, DataShortcut.GetMyDatail().M_GoldCash);
    }

    /// <summary>The tip that its control loaded from its prefab (Tips/Tips under data/) and opened
    /// under the "Prompt" root.</summary>
    static TipsView TipView()
    {
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<TipsView>() != null));
        return UnityEngine.Object.FindObjectOfType<TipsView>();
    }

    static string Text(TipsView view, string field)
    {
        return ((UILabel)typeof(TipsView).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(view)).text;
    }

    [Fact]
    public void ATipShowsOneAtATimeAndItsButtonCallsBack()
    {
        Start(null);
        new GameObject("PopupMask").AddComponent<PopupMask>();
        new GameObject("Prompt") { tag = "Prompt" };
        new GameObject("UICamera").AddComponent<Camera>().gameObject.AddComponent<UICamera>();
        ShopTables();   // the chest (210100) is used, not worn
        TipsSystem tips = SingletonBehaviour<GameMainControl>.instance.GetTipsSystem();
        List<int> used = new List<int>();
        tips.ShowPackageTips(210100, 1, code => used.Add(code));
        TipsView view = TipView();
        // A second tip while one is open is dropped.
        tips.ShowTips("other", "text");
        Assert.Equal("Chest", Text(view, "m_TipsName"));
        Assert.Equal("Opens into a reward", Text(view, "m_TipsText"));
        Assert.Equal(UserMgr.getInstance.languageReader[LanguageKey.PANEL_NOTICE_TIP_USE_EQUIP], Text(view, "m_TipsBtnText"));
        Hub.TriggerEvent(GameEvent.TIPS_CLICK);
        Assert.Equal(new List<int> { 210100 }, used);
        Assert.True(view == null);
        // Once closed, the next tip shows.
        tips.ShowTips("other", "text");
        Assert.Equal("other", Text(TipView(), "m_TipsName"));
    }

    /// <summary>The sweep dialog as its prefab makes it, without its record template; sweeps cost
    /// 5 diamonds a clear and at most 3 clears.</summary>
    static SaoDangLogic SweepDialog()
    {
        GlobalManager global = Singleton<GlobalManager>.instance;
        global.AddInformation("sweep_cost", new GlobalManager.GlobalData { key = "sweep_cost", value = "5" });
        global.AddInformation("sweep_max", new GlobalManager.GlobalData { key = "sweep_max", value = "3" });
        (string, object)[] objects = new[] { "Panel_SaoDangBan", "vipButton", "xunwenneirong", "ZuanshiIcon", "QuanSprite", "saoDangButton", "Panel_Sure", "slc_inner" }
            .Select(name => (name, Child(typeof(GameObject)))).ToArray();
        return View<SaoDangLogic>(objects.Concat(new (string, object)[] { ("m_ButtonSkip", Child(typeof(UIEventListener))), ("m_LabelSkip", Child(typeof(UILabel))),
            ("SaoDang_label1", Child(typeof(UILabel))), ("SaoDang_label2", Child(typeof(UILabel))) }).ToArray());
    }

    static GameObject Field(SaoDangLogic dialog, string name)
    {
        return (GameObject)typeof(SaoDangLogic).GetField(name).GetValue(dialog);
    }

    [Fact]
    public void SweepCountsTheTicketsSweepsAndTakesTheRewards()
    {
        Start(null);
        Online();
        SaoDangLogic dialog = null;
        int clean = (int)Major.CLEAN_BASE;
        // The dialog asks for the tickets on its first frame.
        Assert.Equal(new[] { clean + (int)CLEAN_BASE.CLEAN_NUMBER_REQ }, Protocols(() =>
        {
            dialog = SweepDialog();
            Engine.Frame();
        }));
        // 7 tickets and 40 energy: 4 clears, capped at 3.
        UserMgr.getInstance.byEnergy = 40;
        HandleByName(clean + (int)CLEAN_BASE.CLEAN_NUMBER_ACK, 7);
        Assert.Equal(string.Format(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_CLEAN_NUMBER_ACK_TIP1], 3), dialog.SaoDang_label1.text);
        Assert.True(Field(dialog, "saoDangButton").activeSelf);
        List<KeyValuePair<int, byte[]>> sent = Sent(() => dialog.SendMessage("StartSaoDang"));
        // The immunity first, then the sweep paid in tickets.
        Assert.Equal(new[] { (int)Major.TUITU_BASE + (int)TUITU_BASE.TUITU_BUY_ACK + 1, clean + (int)CLEAN_BASE.CLEAN_START_REQ }, sent.Select(r => r.Key).ToArray());
        Assert.Equal(Fields((byte)0), sent[1].Value);
        UserDetail me = DataShortcut.GetMyDatail();
        int gold = me.M_GoldCash;
        // 2 clears: (coin, exp) each, then the items of each clear.
        HandleByName(clean + (int)CLEAN_BASE.CLEAN_START_ACK, 0, 2, 100, 5, 50, 5, 1, 3001, 1, -1, 0);
        Assert.Equal(gold + 150, me.M_GoldCash);
        Assert.Equal(20, UserMgr.getInstance.byEnergy);
        Assert.True(Field(dialog, "Panel_SaoDangBan").activeSelf);
    }

    [Fact]
    public void SweepWithoutTicketsIsPaidInDiamondsWhenTheyCoverIt()
    {
        Start(null);
        Online();
        SaoDangLogic dialog = null;
        int clean = (int)Major.CLEAN_BASE;
        Protocols(() =>
        {
            dialog = SweepDialog();
            Engine.Frame();
        });
        // No tickets, 35 energy: 3 clears at 5 diamonds, the sweep cap not counted.
        UserMgr.getInstance.byEnergy = 35;
        HandleByName(clean + (int)CLEAN_BASE.CLEAN_NUMBER_ACK, 0);
        Assert.Equal(string.Format(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_CLEAN_NUMBER_ACK_TIP3], 15), dialog.SaoDang_label1.text);
        Assert.True(Field(dialog, "ZuanshiIcon").activeSelf);
        UserDetail me = DataShortcut.GetMyDatail();
        me.SetDiamondCash(14);
        Assert.Empty(Sent(() => dialog.SendMessage("StartSaoDang")));
        Assert.Equal(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_START_TIP], PromptDlg.getInstance.text);
        me.SetDiamondCash(20);
        List<KeyValuePair<int, byte[]>> sent = Sent(() => dialog.SendMessage("StartSaoDang"));
        Assert.Equal(Fields((byte)1), sent.Last().Value);
        Assert.Equal(5, me.M_DiamondCash);
        // A refused sweep (no challenges left) says so and shows no records.
        HandleByName(clean + (int)CLEAN_BASE.CLEAN_START_ACK, 3);
        Assert.Equal(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_CLEAN_START_ACK_TIP2], PromptDlg.getInstance.text);
        Assert.False(Field(dialog, "Panel_SaoDangBan").activeSelf);
    }

    [Fact]
    public void OneYearPanelShowsTheClickedTabOpensItsPageAndTellsTheHallOnClose()
    {
        Start(null);
        // The in-game controls, as after login.
        SingletonBehaviour<GameMainControl>.instance.InitGameControl();
        OneYearActivityPanelModel model = OneYearActivityPanelModel.instance;
        model.Clear();
        // Record 0 is the home page; tabs 1 and 2 show their images in atlas slots 0 and 1.
        model.streamReader = Shipped("OneYearActivityPanel");
        UISprite[] big = { (UISprite)Child(typeof(UISprite)), (UISprite)Child(typeof(UISprite)) };
        big[1].gameObject.SetActive(false);
        OneYearActivityPanelView view = View<OneYearActivityPanelView>(("m_dataview", Child(typeof(UIDataView))), ("m_defaultURLSP", Child(typeof(UISprite))), ("m_bigGroup", big));
        Engine.Frame();
        List<object[]> hallClosed = Listen(GameEvent.COMMUNITYHALL_CLOSE_ACTIVITY);
        // The second tab (record 2) is clicked: its image shows in its slot.
        Hub.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_TAB_CLICKED, 1);
        Assert.True(model[2].isSelect);
        Assert.True(big[1].gameObject.activeSelf);
        Assert.Equal("Gifts", big[1].spriteName);
        // The big image and the home page open their pages through the native popup.
        Hub.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_BIGIMAGE_CLICKED);
        Hub.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_HOMEPAGE_CLICKED);
        UnityEngine.Object.Destroy(view.gameObject);
        Engine.Frame();
        Assert.Single(hallClosed);
        // Once closed, the tabs no longer reach the control.
        model[1].isSelect = false;
        Hub.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_TAB_CLICKED, 0);
        Assert.False(model[1].isSelect);
    }

    [Fact]
    public void MusicPlaysPausesResumesAndStops()
    {
        Start(null);
        BGMusicSystem music = SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem();
        // The music object as the first track leaves it.
        BGMusicControl control = (BGMusicControl)typeof(BaseSystem<BGMusicControl>).GetField("control", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(music);
        AudioSource source = (AudioSource)Child(typeof(AudioSource));
        AudioListener listener = source.gameObject.AddComponent<AudioListener>();
        listener.enabled = false;
        typeof(BGMusicControl).GetField("m_AudioSource", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(control, source);
        typeof(BGMusicControl).GetField("m_AudioListener", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(control, listener);
        Assert.Equal(BGMusicState.Stop, music.GetPlayingState());
        // Paused or stopped, nothing to pause.
        music.Pause();
        Assert.Equal(BGMusicState.Stop, music.GetPlayingState());
        music.Play();
        Assert.Equal(BGMusicState.Loading, music.GetPlayingState());
        Assert.True(RunUntil(() => music.GetPlayingState() == BGMusicState.Playing));
        Assert.True(listener.enabled);
        music.Pause();
        Assert.Equal(BGMusicState.Pause, music.GetPlayingState());
        music.Play();
        Assert.Equal(BGMusicState.Playing, music.GetPlayingState());
        music.Stop();
        Assert.Equal(BGMusicState.Stop, music.GetPlayingState());
        Assert.False(listener.enabled);
        // A stop while the track loads leaves the music stopped.
        music.Play();
        music.Stop();
        Assert.False(RunUntil(() => music.GetPlayingState() != BGMusicState.Stop));
        // The volume is held between 0 and 100.
        music.SetVolume(-3f);
        Assert.Equal(0f, music.GetVolume());
    }

    [Fact]
    public void MusicStoppedBeforeTheFirstTrackHasLoadedStaysStopped()
    {
        Start(null);
        BGMusicSystem music = SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem();
        music.Play();
        music.Stop();
        Assert.Equal(BGMusicState.Stop, music.GetPlayingState());
    }

    [Fact]
    public void CapsuleAgainButtonsDrawTheLastKindWhenItIsPaidFor()
    {
        Start(null);
        Online();
        NiuDanData data = DataShortcut.M_NiuDanData;
        int draw = (int)Major.LOTTERY_BASE + (int)LOTTERY_BASE.LOTTERY_GET_NiuDan_EGG_PRIZE_REQ;
        Protocols(() => NiuDanScreen(data));
        List<KeyValuePair<int, byte[]>> sent = Sent(() =>
        {
            // 50 gold, 20 diamonds; a coin draw costs 10, a VIP draw 30; no tickets.
            DataShortcut.GetMyDatail().SetGoldCash(50);
            DataShortcut.GetMyDatail().SetDiamondCash(20);
            data.GCash = 10;
            data.VipCash = 30;
            data.CoinQuanNum = 0;
            data.M_EndGTime = 5f;
            Hub.TriggerEvent(GameEvent.NIUDAN_ONCLICKGONE, (byte)0, (byte)1);
            // Once more is paid for, ten more (90 gold) is not.
            Hub.TriggerEvent(GameEvent.NIUDAN_ONCLICKONEAGAIN);
            Hub.TriggerEvent(GameEvent.NIUDAN_ONCLICKTENAGAIN);
            // A VIP draw once more is short of diamonds.
            data.niuDanType = NiuDanData.NiuDanType.Vip;
            Hub.TriggerEvent(GameEvent.NIUDAN_ONCLICKONEAGAIN);
        });
        Assert.Equal(new[] { draw, draw }, sent.Select(r => r.Key).ToArray());
        Assert.Equal(Fields((byte)0, (byte)1), sent[1].Value);
    }
}
