using System.Collections.Generic;

/// <summary>
/// The rift (TuiTu) map: requests on TUITU_BASE and the parsing of their replies for StateRift and
/// RiftNetwork, which call the Ack methods from their message handlers and act on the returned
/// result code (0 is success).
/// Refresh reply: result, state (byte), resets left, then on 0 or 2: chapter, mission count,
/// mission index, resurrections left, resurrection cost, role level (short). One NPC detail reply
/// follows per mission: result, its index, nickname, sex (byte), head, star fashion, passing
/// score, stored score, bonus.
/// </summary>
public class RiftManager : Singleton<RiftManager>
{
    /// <summary>The opponent of a mission.</summary>
    public class Mission
    {
        public string nickname = string.Empty;
        public byte sex;
        public string head = string.Empty;
        public int starFashion;
        public int passingScore;
        public int score;
        public int bonus;
    }

    public int chapterIndex;
    public int missionCount;
    public int missionIndex;
    public int resurrectTimes;
    public int rebornCost;
    public int roleLevel;
    /// <summary>Score already made on the current mission; a new round starts from it.</summary>
    public int score;
    public int bonus;
    public int passingScore;
    /// <summary>The current mission's opponent (the one at the current chapter).</summary>
    public Mission misson;

    private Dictionary<int, Mission> m_Missions = new Dictionary<int, Mission>();

    private void Send(TUITU_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.TUITU_BASE, (int)minor, args);
    }

    public void OnTuiTuRefreshReq()
    {
        Send(TUITU_BASE.TUITU_REFRESH_REQ);
    }

    /// <summary>1: the player's reset (uses a reset); 0: the reset after a data error.</summary>
    public void OnTuiTuResetReq(int flag)
    {
        Send(TUITU_BASE.TUITU_RESET_REQ, (byte)flag);
    }

    public void OnTuiTuStartReq()
    {
        Send(TUITU_BASE.TUITU_START_REQ);
    }

    public void OnTuiTuFinishLoadingReq()
    {
        Send(TUITU_BASE.TUITU_FINISHLOADING_REQ);
    }

    /// <summary>The points made in this round only.</summary>
    public void OnTuiTuEndReq(int roundScore)
    {
        Send(TUITU_BASE.TUITU_END_REQ, roundScore);
    }

    public int OnTuiTuRefreshAck(Message message, out int resetTimes, out byte state)
    {
        message.Clear();
        int result = 0;
        resetTimes = 0;
        state = 0;
        message.Pop(ref result).Pop(ref state).Pop(ref resetTimes);
        if (result == 0 || result == 2)
        {
            short level = 0;
            message.Pop(ref chapterIndex).Pop(ref missionCount).Pop(ref missionIndex).Pop(ref resurrectTimes).Pop(ref rebornCost).Pop(ref level);
            roleLevel = level;
            m_Missions.Clear();
        }
        return result;
    }

    /// <summary>total is the index of the mission described, so the last one is missionCount - 1.</summary>
    public int OnTuiTuNPCDetailAck(Message message, out int total)
    {
        message.Clear();
        int result = 0;
        total = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            Mission mission = new Mission();
            message.Pop(ref total).Pop(ref mission.nickname).Pop(ref mission.sex).Pop(ref mission.head).Pop(ref mission.starFashion)
                .Pop(ref mission.passingScore).Pop(ref mission.score).Pop(ref mission.bonus);
            m_Missions[total] = mission;
            if (total == chapterIndex)
            {
                SetCurrentMission(mission);
            }
        }
        return result;
    }

    private void SetCurrentMission(Mission mission)
    {
        misson = mission;
        passingScore = mission.passingScore;
        score = mission.score;
        bonus = mission.bonus;
    }

    /// <summary>A reset map is asked for again.</summary>
    public int OnTuiTuResetAck(Message message)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            OnTuiTuRefreshReq();
        }
        return result;
    }

    /// <summary>
    /// result; on 0 the round's song (DanceData.PopSong). The round is danced as a general room's
    /// free dance (the dance reads the room's type and mode), as the ladder's start sets its own.
    /// </summary>
    public int OnTuiTuStartAck(Message message)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            DataShortcut.M_DanceData.PopSong(message);
            DataShortcut.M_RoomData.SetRoomBaseInfo((byte)ROOM_TYPE.GENERAL, 0, string.Empty, (byte)DANCE_MODE.DANCEMODE_FREE);
        }
        return result;
    }

    public int OnTuiTuEndAck(Message message)
    {
        int gold, exp;
        return OnTuiTuEndAck(message, out gold, out exp);
    }

    /// <summary>
    /// result; on 0: gold, experience, then the reward items (count; code, times, days each),
    /// kept in RewardsManager from key 0 for the result popup.
    /// </summary>
    public int OnTuiTuEndAck(Message message, out int gold, out int exp)
    {
        message.Clear();
        int result = 0;
        gold = 0;
        exp = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            int count = 0;
            message.Pop(ref gold).Pop(ref exp).Pop(ref count);
            Singleton<RewardsManager>.instance.Clear();
            for (int i = 0; i < count; i++)
            {
                RewardsManager.RewardInformation information = new RewardsManager.RewardInformation();
                message.Pop(ref information.itemCode).Pop(ref information.times).Pop(ref information.days);
                Singleton<RewardsManager>.instance.AddInformation(i, information);
            }
        }
        return result;
    }

    /// <summary>
    /// result; on 0: the opponent's VIP level (byte), then its parts, part effects and default
    /// parts, each as a count followed by the item codes.
    /// </summary>
    public int OnTuiTuFinishLoadingAck(Message message, out byte lvl, out int[] parts, out int[] partsEft, out int[] defaultParts)
    {
        message.Clear();
        int result = 0;
        lvl = 0;
        parts = new int[0];
        partsEft = new int[0];
        defaultParts = new int[0];
        message.Pop(ref result);
        if (result == 0)
        {
            message.Pop(ref lvl);
            parts = PopInts(message);
            partsEft = PopInts(message);
            defaultParts = PopInts(message);
        }
        return result;
    }

    private static int[] PopInts(Message message)
    {
        int count = 0;
        message.Pop(ref count);
        int[] values = new int[count];
        for (int i = 0; i < count; i++)
        {
            message.Pop(ref values[i]);
        }
        return values;
    }

    public void Clear()
    {
        chapterIndex = 0;
        missionCount = 0;
        missionIndex = 0;
        resurrectTimes = 0;
        rebornCost = 0;
        roleLevel = 0;
        score = 0;
        bonus = 0;
        passingScore = 0;
        misson = null;
        m_Missions.Clear();
    }
}
