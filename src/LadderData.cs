using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ladder store: the season state of the last LM_STARTVIEW reply, the members of the team the
/// player is in (by slot), the last inviter and the players of the last battle. Season rows come
/// from LadderCSVSeasonStatus (by season id), levels from LadderCSVLevel (by score).
/// </summary>
public class LadderData : BaseData
{
    public enum LadderState
    {
        singleGame,
        coupleGame,
    }

    /// <summary>The team that last invited the player (LM_INVITE_TEAM_ADD_NTF).</summary>
    public class Inviter
    {
        public int teamId;
        public byte idType;
        public string nickName = string.Empty;
    }

    /// <summary>One player of the battle that LM_BATTLE_START announced, in the server's order.</summary>
    public class MatchInfo
    {
        public string userName;
        public int rank;
        public int score;
        public int oldScore;
        public int gsCode;
    }

    /// <summary>
    /// The season as the server described it. The times are taken when the reply comes in and
    /// stay fixed: the views subtract the seconds passed since they read them.
    /// </summary>
    public class SeasonInfo
    {
        public int result = -1;
        public byte checkState;
        public byte state;
        public int score;
        public int rank;
        public byte level;
        public int nextScore;
        public byte nextLevel;
        public int coupleScore;
        public byte coupleState;
        public byte coupleLevel;
        public byte nextCoupleLevel;
        public byte nextState;
        public int seasonId;
        public int teamId;

        public LadderCSVSeasonStatusNode M_seasonState;
        public LadderCSVSeasonStatusNode M_nextSeasonState;
        public LadderCSVLevelNode M_levelCSVNode;

        private bool m_IsStart;
        private int m_LeftStartTime;
        private int m_LeftOverdate;
        private bool m_NeedForenotice;

        public bool IsValide()
        {
            return result == 0 && M_seasonState != null && M_levelCSVNode != null;
        }

        public bool IsHasTeam()
        {
            return teamId > 0;
        }

        public int GetTeamID()
        {
            return teamId;
        }

        public byte GetSeasonID()
        {
            return (byte)seasonId;
        }

        public byte GetNextSeasonID()
        {
            return (byte)(seasonId + 1);
        }

        public bool HasPreviewSeason()
        {
            return Singleton<LadderCSVSeasonStatus>.instance.ContainsKey(seasonId - 1);
        }

        public bool IsCoupleGame()
        {
            return M_seasonState != null && M_seasonState.mode == 1;
        }

        public LadderState GetSeasonType()
        {
            return IsCoupleGame() ? LadderState.coupleGame : LadderState.singleGame;
        }

        public bool IsGameStart()
        {
            return m_IsStart;
        }

        /// <summary>Seconds to the season start, or once it runs, to its end.</summary>
        public int GetLeftStartTime()
        {
            return m_LeftStartTime;
        }

        /// <summary>Seconds to the season end.</summary>
        public int GetLeftOverdate()
        {
            return m_LeftOverdate;
        }

        /// <summary>The server's check flag: 1 while the last season's reward waits to be claimed.</summary>
        public bool CanGetPrize()
        {
            return checkState == 1;
        }

        /// <summary>True inside the next season's notice window (its pre_notice/end_notice dates and times).</summary>
        public bool IsNeedToForenoticeNextSeason()
        {
            return m_NeedForenotice;
        }

        public void Refresh()
        {
            M_seasonState = Singleton<LadderCSVSeasonStatus>.instance.ContainsKey(seasonId) ? Singleton<LadderCSVSeasonStatus>.instance[seasonId] : null;
            M_nextSeasonState = Singleton<LadderCSVSeasonStatus>.instance.ContainsKey(seasonId + 1) ? Singleton<LadderCSVSeasonStatus>.instance[seasonId + 1] : null;
            M_levelCSVNode = Singleton<LadderCSVLevel>.instance.count > 0 ? Singleton<LadderCSVLevel>.instance.GetInfoByScore(IsCoupleGame() ? coupleScore : score) : null;
            m_IsStart = false;
            m_LeftStartTime = 0;
            m_LeftOverdate = 0;
            m_NeedForenotice = false;
            if (M_seasonState == null)
            {
                return;
            }
            DateTimeOffset now = Now();
            DateTimeOffset start = ParseDate(M_seasonState.start_date, null);
            DateTimeOffset end = ParseDate(M_seasonState.end_date, null);
            m_IsStart = now >= start && now < end;
            m_LeftStartTime = Seconds(m_IsStart ? end - now : start - now);
            m_LeftOverdate = Seconds(end - now);
            if (M_nextSeasonState != null && !string.IsNullOrEmpty(M_nextSeasonState.pre_notice_date))
            {
                DateTimeOffset noticeStart = ParseDate(M_nextSeasonState.pre_notice_date, M_nextSeasonState.start_time);
                DateTimeOffset noticeEnd = ParseDate(M_nextSeasonState.end_notice_date, M_nextSeasonState.end_time);
                m_NeedForenotice = now >= noticeStart && now <= noticeEnd;
            }
        }

        private static int Seconds(TimeSpan span)
        {
            return span.TotalSeconds > 0 ? (int)span.TotalSeconds : 0;
        }

        /// <summary>The server clock when synced (TimeUtils), otherwise the local one.</summary>
        private static DateTimeOffset Now()
        {
            TimeUtils time = Singleton<TimeUtils>.instance;
            if (time.serverTime > 0)
            {
                return DateTimeOffset.FromUnixTimeSeconds(time.serverTime + (long)(Time.realtimeSinceStartup - time.syncTime));
            }
            return DateTimeOffset.Now;
        }

        /// <summary>
        /// The table's dates are full timestamps (2014-02-21T23:59:59+08:00); a time of day, when
        /// given, replaces the date's own.
        /// </summary>
        private static DateTimeOffset ParseDate(string date, string timeOfDay)
        {
            DateTimeOffset value;
            if (!DateTimeOffset.TryParse(date, out value))
            {
                return DateTimeOffset.MaxValue;
            }
            TimeSpan tod;
            if (!string.IsNullOrEmpty(timeOfDay) && TimeSpan.TryParse(timeOfDay, out tod))
            {
                value = new DateTimeOffset(value.Date + tod, value.Offset);
            }
            return value;
        }
    }

    private SeasonInfo m_CurSeasonInfo = new SeasonInfo();
    private Inviter m_inviter = new Inviter();
    private Dictionary<int, RoleInfo> m_Players = new Dictionary<int, RoleInfo>();
    private int m_MasterSlot = -1;
    private List<MatchInfo> m_MatchInfos = new List<MatchInfo>();

    public SeasonInfo M_CurSeasonInfo { get { return m_CurSeasonInfo; } }

    public LadderCSVSeasonStatusNode M_CurSeasonState { get { return m_CurSeasonInfo.M_seasonState; } }

    public LadderCSVSeasonStatusNode M_nextSeasonState { get { return m_CurSeasonInfo.M_nextSeasonState; } }

    /// <summary>True while the season screen shows the next season instead of the current one.</summary>
    public bool M_IsSwitchToNextSeason { get; set; }

    public Inviter M_inviter { get { return m_inviter; } }

    public Dictionary<int, RoleInfo> M_Players { get { return m_Players; } }

    public int M_MasterSlot { get { return m_MasterSlot; } }

    public void UpdateCurSeasonInfo(int nRet, byte checkState, byte curSeasonState, int curSeasonScore, int curSeasonRank, byte curSeasonLevel,
        int nextSeasonScore, byte nextSeasonLevel, int curCoupleSeasonScore, byte curCoupleSeasonState, byte curCoupleSeasonLevel,
        byte nextCoupleSeasonLevel, byte nextSeasonState, int nSeasonID)
    {
        SeasonInfo info = m_CurSeasonInfo;
        info.result = nRet;
        info.checkState = checkState;
        info.state = curSeasonState;
        info.score = curSeasonScore;
        info.rank = curSeasonRank;
        info.level = curSeasonLevel;
        info.nextScore = nextSeasonScore;
        info.nextLevel = nextSeasonLevel;
        info.coupleScore = curCoupleSeasonScore;
        info.coupleState = curCoupleSeasonState;
        info.coupleLevel = curCoupleSeasonLevel;
        info.nextCoupleLevel = nextCoupleSeasonLevel;
        info.nextState = nextSeasonState;
        info.seasonId = nSeasonID;
        info.Refresh();
    }

    /// <summary>The player's score in the current season's mode.</summary>
    public int GetMyScore()
    {
        return m_CurSeasonInfo.IsCoupleGame() ? m_CurSeasonInfo.coupleScore : m_CurSeasonInfo.score;
    }

    public int GetMyRank()
    {
        return m_CurSeasonInfo.rank;
    }

    /// <summary>A team the player just created: the player alone, as master, in slot 0.</summary>
    public void CreateDefalutValue(RoleInfo roleInfo)
    {
        m_Players.Clear();
        m_Players[0] = roleInfo;
        m_MasterSlot = 0;
    }

    public void SetTeamID(int teamId)
    {
        m_CurSeasonInfo.teamId = teamId;
    }

    public void SetInviterInfo(int teamId, byte idType, string nickName)
    {
        m_inviter.teamId = teamId;
        m_inviter.idType = idType;
        m_inviter.nickName = nickName;
    }

    public void AddPlayerInfo(int slot, RoleInfo roleInfo)
    {
        m_Players[slot] = roleInfo;
    }

    public void RemovePlayerInfo(int slot)
    {
        m_Players.Remove(slot);
    }

    public void SetMasterSlot(int slot)
    {
        m_MasterSlot = slot;
    }

    /// <summary>The slot of the player's own role, or -1.</summary>
    public int GetMySlot()
    {
        string myNick = DataShortcut.M_UserData.M_MyNickName;
        foreach (KeyValuePair<int, RoleInfo> pair in m_Players)
        {
            if (pair.Value != null && pair.Value.M_MainAvatar != null && pair.Value.M_MainAvatar.M_Name == myNick)
            {
                return pair.Key;
            }
        }
        return -1;
    }

    public bool IsMaster()
    {
        return m_MasterSlot >= 0 && m_MasterSlot == GetMySlot();
    }

    public void ClearTeam()
    {
        m_Players.Clear();
        m_MasterSlot = -1;
        m_CurSeasonInfo.teamId = 0;
    }

    public void ResetMatchInfo()
    {
        m_MatchInfos.Clear();
    }

    /// <summary>
    /// One row of the battle start: name, rank, score, score before, and the fifth field, the only
    /// per-player code the reply carries, kept as the player's game-server code for the cross-server
    /// ladder (GetGSCode).
    /// </summary>
    public void AddMatchInfo(string userName, int rank, int score, int oldScore, int gsCode)
    {
        MatchInfo info = new MatchInfo();
        info.userName = userName;
        info.rank = rank;
        info.score = score;
        info.oldScore = oldScore;
        info.gsCode = gsCode;
        m_MatchInfos.Add(info);
    }

    /// <summary>Score, rank and server code of the index-th player of the battle (zeros when absent).</summary>
    public void GetBattleMatchInfo(int index, out int score, out int rank, out int gsCode)
    {
        score = 0;
        rank = -1;
        gsCode = 0;
        if (index >= 0 && index < m_MatchInfos.Count)
        {
            score = m_MatchInfos[index].score;
            rank = m_MatchInfos[index].rank;
            gsCode = m_MatchInfos[index].gsCode;
        }
    }

    public int GetGSCode(int index)
    {
        return index >= 0 && index < m_MatchInfos.Count ? m_MatchInfos[index].gsCode : 0;
    }

    /// <summary>The medal sprite of a ladder level: the level row's icon.</summary>
    public static string GetDanceBadgePngNameByLevel(int level)
    {
        if (Singleton<LadderCSVLevel>.instance.ContainsKey(level))
        {
            return Singleton<LadderCSVLevel>.instance[level].iconName;
        }
        return string.Empty;
    }

    /// <summary>The rank picture of the first three places.</summary>
    public static string GetIconNameByRank(int rank)
    {
        return rank >= 1 && rank <= 3 ? "Icon_Rank" + rank : string.Empty;
    }

    public void Reset()
    {
        m_CurSeasonInfo = new SeasonInfo();
        m_inviter = new Inviter();
        m_Players.Clear();
        m_MasterSlot = -1;
        m_MatchInfos.Clear();
        M_IsSwitchToNextSeason = false;
    }
}
