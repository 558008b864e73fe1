using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The feature screens' jobs (ladder, wheel, capsules, rift, ranks, tasks, guide, …) through the
// replies GameMessageControl routes and the controls the views talk to, then the rules they rest on.
public class FeaturesTests
{
    static EventControlSingleton<GameEventControl, GameEvent> Hub
    {
        get { return Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance; }
    }

    /// <summary>A running game: the main control, fresh data stores and an empty event hub.</summary>
    static void StartGame()
    {
        if (SingletonBehaviour<GameMainControl>.instance == null)
        {
            new GameObject("GameMainControl").AddComponent<GameMainControl>();
        }
        Hub.Clear();
        DataShortcut.Clear();
        SingletonBehaviour<GameMainControl>.instance.GetGameData().Init();
    }

    /// <summary>A server reply as it comes off the wire: [length][protocol][fields].</summary>
    static Message Reply(int protocol, params object[] fields)
    {
        List<byte> body = new List<byte>(BitConverter.GetBytes(protocol));
        foreach (object field in fields)
        {
            if (field is string)
            {
                body.AddRange(System.Text.Encoding.UTF8.GetBytes((string)field + "\0"));
            }
            else
            {
                body.AddRange(BinaryDigit.GetBytes(field));
            }
        }
        return new Message(body.Count + 4, body.ToArray());
    }

    static void Receive(int protocol, params object[] fields)
    {
        new GameMessageControl().HandleMessage(Reply(protocol, fields));
    }

    /// <summary>Every firing of the event, with its arguments.</summary>
    static List<object[]> Listen(GameEvent gameEvent)
    {
        List<object[]> seen = new List<object[]>();
        Hub.AddEventHandler(gameEvent, args => seen.Add(args));
        return seen;
    }

    /// <summary>
    /// The ladder tables in data/ hold no rows: season 3 (single, running from yesterday for ten
    /// days, season 4 announced) and levels 1-3 from 0, 100 and 200 points.
    /// </summary>
    static void LadderTables()
    {
        LadderCSVSeasonStatus seasons = Singleton<LadderCSVSeasonStatus>.instance;
        seasons.Clear();
        DateTimeOffset now = DateTimeOffset.Now;
        seasons.AddInformation(3, new LadderCSVSeasonStatusNode { id = 3, mode = 0, start_date = now.AddDays(-1).ToString("o"), end_date = now.AddDays(9).ToString("o") });
        seasons.AddInformation(4, new LadderCSVSeasonStatusNode { id = 4, mode = 1, start_date = now.AddDays(9).ToString("o"), end_date = now.AddDays(20).ToString("o"),
            pre_notice_date = now.AddDays(-1).ToString("o"), end_notice_date = now.AddDays(9).ToString("o"), start_time = "00:00:00", end_time = "23:59:59" });
        LadderCSVLevel levels = Singleton<LadderCSVLevel>.instance;
        levels.Clear();
        for (int level = 1; level <= 3; level++)
        {
            levels.AddInformation(level, new LadderCSVLevelNode { level = level, score = (level - 1) * 100 });
        }
    }

    [Fact]
    public void LadderSeasonReplyFillsTheSeasonAndTellsTheScreen()
    {
        StartGame();
        LadderTables();
        List<object[]> shown = Listen(GameEvent.LADDER_INTRO_MSG_STARTVIEW);
        int season = 3;
        Receive(ProtocolConst.RESP_LM_STARTVIEW_ACK, 0, (byte)1, (byte)2, 150, 7, (byte)3, 0, (byte)0,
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
        StartGame();
        List<object[]> login = Listen(GameEvent.RECEVIE_MSG_LOGIN_ACK);
        List<object[]> spun = Listen(GameEvent.RECEVIE_MSG_TURN_ONE_ACK);
        Receive(ProtocolConst.RESP_MSG_LUCKDIAL_LOGIN_ACK, 0, (byte)0, 4, 30, 2);
        // diamonds left, free-spin seconds, tickets; grid 5 wins item 1001 x2 (days 7, times 0)
        // with extra item 2002 x1, and the wheel turns gold with 0 spins counted.
        Receive(ProtocolConst.RESP_LUCKDIAL_TURN_ONE_ACK, 0, 90, 0, 1, (byte)5, 1001, 2, 7, 0, 2002, 1, (byte)1, 0);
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
    public void CapsuleDrawReplyKeepsTheItemsAndChargesTheDraw()
    {
        StartGame();
        List<object[]> charged = Listen(GameEvent.NIUDAN_UPDATEMONEY);
        List<object[]> drawn = Listen(GameEvent.NIUDAN_MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK);
        Receive(ProtocolConst.RESP_MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK, 0, 2, 3001, 7, 0, 3002, -1, -1);
        NiuDanData niuDan = DataShortcut.M_NiuDanData;
        Assert.Single(charged);
        Assert.Equal(0, (int)Assert.Single(drawn)[0]);
        Assert.Equal(new[] { 3001, 3002 }, niuDan.RewardItemInfoList.ConvertAll(i => i.itemcode).ToArray());
        Assert.Equal(-1, niuDan.RewardItemInfoList[1].nTimes);
    }
}
