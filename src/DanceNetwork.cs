using UnityEngine;
using LitJson;

/// <summary>
/// Online side of a room's dance (the online sibling of RiftNetwork): tells the server the scene
/// has loaded, starts the dance for everyone, sends each judgement and passes on the other
/// dancers' states, expressions, revert difficulties and leaves, then the results. It also plays
/// the song and the dance's sounds. Dance slots are the room's seats (0-3); anyone else watches.
///
/// Replies (GX_BASE, or BATTLE_NODE_BASE in battle mode):
/// The song came with the room's start reply (DanceData.PopSong) and is put into danceData as the
/// scene loads, for its first frame. FINISHLOADING_ACK: int result, then on 0 int sequenceSeed.
/// DANCE_START_ACK: nothing. PLAYING_ACK: cstring nickName, byte grade,
/// int combo, int notesLevel, int baseScore, int unitScore, cstring pasName, int score (total).
/// EXPRESSION_ACK: cstring nickName, cstring expression. END_ACK: int innings, int energy,
/// int heart, int earnExp, int extraExp, int vipExtraExp, int baseExp, int earnGold, int extraGold,
/// int vipExtraGold, int baseGold, byte nowStars, int earnDiamond, int diamond, byte marriageState,
/// cstring extraExpInfo, cstring extraGoldInfo, byte rewardCount times (int rewardID, int times,
/// int days), byte roleCount times (cstring nickname, byte rank, int combo, int score, byte grade,
/// cstring head), then in battle mode byte winFlag.
/// </summary>
public class DanceNetwork : EventBehaviour
{
    /// <summary>
    /// The new-player guide's made-up dancers; they dance as NPCs while it is set.
    /// </summary>
    public static IFakeRoleDataSource fakeRoleDataSource;

    public string[] extraFields;
    public GameObject[] extraItems;

    private AudioSource m_Song;
    private AudioSource m_Sound;
    private string m_SongName = string.Empty;
    private bool m_SongStarted;

    private static DanceControl Dance
    {
        get { return EventControl<DanceControl, int>.instance; }
    }

    private bool isMega
    {
        get { return Dance.GetDanceData("mega_flag").ToInt() == 1; }
    }

    void Awake()
    {
        Dance.AddEventHanlder(DanceEvent.InitDance, InitDance);
        Dance.AddEventHanlder(DanceEvent.CheckStartTime, CheckStartTime);
        Dance.AddEventHanlder(DanceEvent.StartDance, StartDance);
        Dance.AddEventHanlder(DanceEvent.JudgeResult, JudgeResult);
        Dance.AddEventHanlder(DanceEvent.EndDance, EndDance);
        Dance.AddEventHanlder(DanceEvent.DanceSendExpression, SendExpression);
        Dance.AddEventHanlder(DanceEvent.SelectDiff, SelectDiff);
        Dance.AddEventHanlder(DanceEvent.IniRevertDiffUI, IniRevertDiffUI);
        Dance.AddEventHanlder(DanceEvent.DanceLeave, DanceLeave);
        Dance.AddEventHanlder(DanceEvent.PlaySound, PlaySound);
        Dance.AddEventHanlder(DanceEvent.PlayStep, PlayStep);
        Dance.onlineGame = true;
        DataShortcut.M_DanceData.SetSong(Dance);
        m_Song = gameObject.AddComponent<AudioSource>();
        m_Sound = gameObject.AddComponent<AudioSource>();
        // The room's song loads first; the server is told the scene has loaded once it is in
        // (PreloadFinish, then InitDance).
        Dance.preloading = 1;
        m_SongName = DataShortcut.M_DanceData.songID.ToString();
        Singleton<AssetManager<AudioClip>>.instance.folder = "Music";
        Singleton<AssetManager<AudioClip>>.instance.LoadAsset(this, m_SongName, OnSongLoadFinish);
    }

    void OnDestroy()
    {
        if (!string.IsNullOrEmpty(m_SongName))
        {
            Singleton<AssetManager<AudioClip>>.instance.Unload(m_SongName, OnSongLoadFinish);
        }
        SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().Play();
    }

    private void Send(int minor, int megaMinor, params object[] args)
    {
        if (isMega)
        {
            Singleton<ClientSocket>.instance.SendMessage((int)Major.BATTLE_NODE_BASE, megaMinor, args);
        }
        else
        {
            Singleton<ClientSocket>.instance.SendMessage((int)Major.GX_BASE, minor, args);
        }
    }

    #region dance events
    private void InitDance(object[] args)
    {
        Send((int)GX_BASE.GX_FINISHLOADING_REQ, (int)BATTLE_NODE_BASE.DW_NODE_GX_FINISHLOADING_REQ);
    }

    private void CheckStartTime(object[] args)
    {
        Send((int)GX_BASE.GX_DANCE_START_REQ, (int)BATTLE_NODE_BASE.DW_NODE_GX_DANCE_START_REQ);
    }

    private void StartDance(object[] args)
    {
        SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().Pause();
        PlaySong();
    }

    /// <summary>
    /// Sends the judgement and keeps the own running score in danceData; the own state is shown at
    /// once, the others' come back in PLAYING_ACK.
    /// </summary>
    private void JudgeResult(object[] args)
    {
        JsonData judge = JsonMapper.ToObject((string)args[0]);
        int unitScore = judge["unitScore"].ToInt();
        Send((int)GX_BASE.GX_PLAYING_REQ, (int)BATTLE_NODE_BASE.DW_NODE_GX_PLAYING_REQ,
            (byte)judge["grade"].ToInt(), judge["combo"].ToInt(), judge["notesLevel"].ToInt(),
            judge["baseScore"].ToInt(), unitScore, judge["PasName"].ToString());

        string nickName = DataShortcut.GetMyDatail().M_NickName;
        JsonData danceData = JsonMapper.ToObject(Dance.danceData);
        if (danceData["slots"].ContainsKey(nickName))
        {
            JsonData role = danceData["roles"][danceData["slots"][nickName].ToString()];
            role["score"] = role["score"].ToInt() + unitScore;
            Dance.danceData = danceData.ToJson();
        }
        Dance.TriggerEvent(DanceEvent.RoleState, judge.ToJson());
    }

    private void EndDance(object[] args)
    {
        Send((int)GX_BASE.GX_END_REQ, (int)BATTLE_NODE_BASE.DW_NODE_GX_END_REQ);
    }

    private void SendExpression(object[] args)
    {
        string expression = JsonMapper.ToObject((string)args[0])["expression"].ToString();
        Send((int)GX_BASE.GX_EXPRESSION_REQ, (int)BATTLE_NODE_BASE.BATTLE_GX_EXPRESSION_REQ, expression);
    }

    private void SelectDiff(object[] args)
    {
        int diff = JsonMapper.ToObject((string)args[0])["selectDiff"].ToInt();
        if (isMega)
        {
            Singleton<ClientSocket>.instance.SendMessage((int)Major.BATTLE_NODE_BASE, (int)BATTLE_NODE_BASE.BATTLE_RM_CHANGE_REVERTMODE_REQ, (byte)diff);
        }
        else
        {
            RoomMessage.RM_CHANGE_REVERTMODE_REQ(diff);
        }
    }

    /// <summary>
    /// Shows each dancer's revert difficulty as the room has it.
    /// </summary>
    private void IniRevertDiffUI(object[] args)
    {
        JsonData danceData = JsonMapper.ToObject(Dance.danceData);
        JsonData list = new JsonData();
        list.SetJsonType(JsonType.Array);
        foreach (string nickName in danceData["slots"].Keys)
        {
            int slot = danceData["slots"][nickName].ToInt();
            JsonData item = new JsonData();
            item["slot"] = slot;
            item["revertDiff"] = DataShortcut.M_RoomData.GetRevertDiff(slot);
            list.Add(item);
        }
        JsonData ui = new JsonData();
        ui["jsonDatas"] = list;
        Dance.TriggerEvent(DanceEvent.RevertDiffUI, ui.ToJson());
    }

    /// <summary>
    /// A watcher leaves the dance, and with it the room, for the lobby.
    /// </summary>
    private void DanceLeave(object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_OUTOF, State.StateLobby);
    }

    private void PlaySound(object[] args)
    {
        string soundName = JsonMapper.ToObject((string)args[0])["soundName"].ToString();
        Singleton<AssetManager<AudioClip>>.instance.folder = "SoundEffect";
        Singleton<AssetManager<AudioClip>>.instance.LoadAsset(this, soundName, OnSoundLoadFinish);
    }

    private void OnSoundLoadFinish(AudioClip clip, params object[] args)
    {
        m_Sound.clip = clip;
        m_Sound.Play();
        Singleton<AssetManager<AudioClip>>.instance.Unload(clip.name, OnSoundLoadFinish);
    }

    /// <summary>
    /// The notes start: the song must be playing by now, even if it finished loading after the
    /// dance started.
    /// </summary>
    private void PlayStep(object[] args)
    {
        PlaySong();
    }

    private void PlaySong()
    {
        if (!m_SongStarted && m_Song.clip != null && Dance.startDance)
        {
            m_SongStarted = true;
            m_Song.loop = false;
            m_Song.Play();
        }
    }

    private void OnSongLoadFinish(AudioClip clip, params object[] args)
    {
        m_Song.clip = clip;
        Dance.preloading = 0;
        PlaySong();
    }
    #endregion

    #region server
    void GX_FINISHLOADING_ACK(Message msg)
    {
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_OUTOF, State.StateLobby);
            return;
        }
        int sequenceSeed = 0;
        msg.Pop(ref sequenceSeed);

        RoomData roomData = DataShortcut.M_RoomData;
        JsonData danceData = JsonMapper.ToObject(Dance.danceData);
        JsonData slots = new JsonData();
        JsonData roles = new JsonData();
        JsonData scores = new JsonData();
        JsonData redTeam = new JsonData();
        JsonData blueTeam = new JsonData();
        JsonData npc = new JsonData();
        slots.SetJsonType(JsonType.Object);
        redTeam.SetJsonType(JsonType.Array);
        blueTeam.SetJsonType(JsonType.Array);
        npc.SetJsonType(JsonType.Array);
        PlayerField[] fakePlayers = fakeRoleDataSource == null ? null : fakeRoleDataSource.GetFakePlayerField();
        roomData.ForeachRoomDataDetail(delegate(System.Collections.Generic.KeyValuePair<string, RoomUserDetail> o)
        {
            RoomUserDetail member = o.Value;
            if (member.m_Slot < 0 || member.m_Slot >= roomData.M_RoomSlotNum)
            {
                return;
            }
            string key = member.m_Slot.ToString();
            slots[o.Key] = member.m_Slot;
            roles[key] = CreateRole(member);
            JsonData score = new JsonData();
            score["name"] = o.Key;
            score["score"] = 0;
            score["curState"] = (int)member.M_RoomUserState;
            score["badgeArray"] = roles[key]["badgeArray"];
            score["head"] = member.m_UserDatails.strHeadTime;
            scores[key] = score;
            if (member.m_Team == 0) redTeam.Add(member.m_Slot);
            if (member.m_Team == 1) blueTeam.Add(member.m_Slot);
            if (fakePlayers != null && System.Array.Exists(fakePlayers, f => f != null && f.name == o.Key)) npc.Add(o.Key);
        });
        danceData["slots"] = slots;
        danceData["roles"] = scores;
        danceData["roleCount"] = slots.Count;
        danceData["my_slot"] = roomData.GetMySlot();
        if (roomData.M_DanceMode == DANCE_MODE.DANCEMODE_BATTLE)
        {
            danceData["red_team"] = redTeam;
            danceData["blue_team"] = blueTeam;
        }
        if (npc.Count > 0)
        {
            danceData["npc"] = npc;
        }
        danceData["greenhand"] = fakeRoleDataSource != null ? 1 : 0;
        danceData["ban"] = 0;
        Dance.danceData = danceData.ToJson();

        JsonData data = new JsonData();
        data["sequenceSeed"] = sequenceSeed;
        data["roles"] = roles;
        Dance.TriggerEvent(DanceEvent.InitData, data.ToJson());
        HideSceneLoad.ShowScene = true;
    }

    void DW_NODE_GX_FINISHLOADING_ACK(Message msg)
    {
        GX_FINISHLOADING_ACK(msg);
    }

    /// <summary>
    /// A dancer as DanceRole builds it: name, sex, VIP marks, the five default parts and the worn
    /// items with their qualities.
    /// </summary>
    private JsonData CreateRole(RoomUserDetail member)
    {
        UserDetail detail = member.m_UserDatails;
        AvatarInfo avatar = detail.GetAvatarInfo();
        JsonData role = new JsonData();
        role["name"] = detail.M_NickName;
        role["sex"] = (int)(byte)detail.M_Gender;
        role["diamondvip"] = detail.M_VIPLevel;
        role["vip_level"] = detail.M_Membership;
        role["curState"] = (int)member.M_RoomUserState;
        JsonData defaultParts = new JsonData();
        JsonData parts = new JsonData();
        JsonData partsEft = new JsonData();
        JsonData badges = new JsonData();
        defaultParts.SetJsonType(JsonType.Array);
        parts.SetJsonType(JsonType.Array);
        partsEft.SetJsonType(JsonType.Array);
        badges.SetJsonType(JsonType.Array);
        foreach (int part in avatar.GetDefaultParts())
        {
            defaultParts.Add(part);
        }
        foreach (System.Collections.Generic.KeyValuePair<int, int> item in avatar.GetEquipItemsDic())
        {
            parts.Add(item.Key);
            partsEft.Add(item.Value);
        }
        if (member.GetBadgeDetail() != null)
        {
            foreach (int badge in member.GetBadgeDetail().GetBadgesEquiped())
            {
                badges.Add(badge);
            }
        }
        role["defaultParts"] = defaultParts;
        role["parts"] = parts;
        role["partsEft"] = partsEft;
        role["badgeArray"] = badges;
        return role;
    }

    void GX_DANCE_START_ACK(Message msg)
    {
        Dance.TriggerEvent(DanceEvent.StartDance);
    }

    void DW_NODE_GX_DANCE_START_ACK(Message msg)
    {
        GX_DANCE_START_ACK(msg);
    }

    /// <summary>
    /// Another dancer's judgement: their score is stored and their state shown.
    /// </summary>
    void GX_PLAYING_ACK(Message msg)
    {
        string nickName = string.Empty, pasName = string.Empty;
        byte grade = 0;
        int combo = 0, notesLevel = 0, baseScore = 0, unitScore = 0, score = 0;
        msg.Pop(ref nickName).Pop(ref grade).Pop(ref combo).Pop(ref notesLevel).Pop(ref baseScore)
           .Pop(ref unitScore).Pop(ref pasName).Pop(ref score);
        JsonData danceData = JsonMapper.ToObject(Dance.danceData);
        if (nickName == DataShortcut.GetMyDatail().M_NickName || !danceData["slots"].ContainsKey(nickName))
        {
            return;
        }
        danceData["roles"][danceData["slots"][nickName].ToString()]["score"] = score;
        Dance.danceData = danceData.ToJson();

        JsonData roleState = new JsonData();
        roleState["grade"] = (int)grade;
        roleState["combo"] = combo;
        roleState["notesLevel"] = notesLevel;
        roleState["baseScore"] = baseScore;
        roleState["unitScore"] = unitScore;
        roleState["PasName"] = pasName;
        roleState["UserName"] = nickName;
        Dance.TriggerEvent(DanceEvent.RoleState, roleState.ToJson());
    }

    void DW_NODE_GX_PLAYING_ACK(Message msg)
    {
        GX_PLAYING_ACK(msg);
    }

    void GX_EXPRESSION_ACK(Message msg)
    {
        string nickName = string.Empty, expression = string.Empty;
        msg.Pop(ref nickName).Pop(ref expression);
        JsonData slots = JsonMapper.ToObject(Dance.danceData)["slots"];
        if (slots.ContainsKey(nickName))
        {
            JsonData data = new JsonData();
            data["slot"] = slots[nickName].ToInt();
            data["expression"] = expression;
            Dance.TriggerEvent(DanceEvent.DanceGetExpression, data.ToJson());
        }
    }

    void BATTLE_GX_EXPRESSION_ACK(Message msg)
    {
        GX_EXPRESSION_ACK(msg);
    }

    /// <summary>
    /// A dancer changed their revert difficulty (RoomMessage has stored it in the room).
    /// </summary>
    void RM_CHANGE_REVERTMODE_ACK(Message msg)
    {
        IniRevertDiffUI(null);
    }

    void BATTLE_RM_CHANGE_REVERTMODE_ACK(Message msg)
    {
        string nickName = string.Empty;
        byte revertDiff = 0;
        msg.Pop(ref nickName).Pop(ref revertDiff);
        DataShortcut.M_RoomData.SetRevertData(nickName, revertDiff);
        IniRevertDiffUI(null);
    }

    /// <summary>
    /// A dancer left the room (byte slot first): their model and score go.
    /// </summary>
    void RM_OUTOF_BROADCAST_ACK(Message msg)
    {
        byte slot = 0;
        msg.Pop(ref slot);
        JsonData danceData = JsonMapper.ToObject(Dance.danceData);
        foreach (string nickName in danceData["slots"].Keys)
        {
            if (danceData["slots"][nickName].ToInt() == slot)
            {
                danceData["slots"].Remove(nickName);
                danceData["roles"].Remove(slot.ToString());
                Dance.danceData = danceData.ToJson();
                JsonData leave = new JsonData();
                leave["slot"] = (int)slot;
                Dance.TriggerEvent(DanceEvent.RoleLeave, leave.ToJson());
                return;
            }
        }
    }

    /// <summary>
    /// Removed from the room during the dance: the results don't lead back into it.
    /// </summary>
    void RM_BAN_ACK(Message msg)
    {
        Dance.SetDanceData("ban", 1);
    }

    void GX_END_ACK(Message msg)
    {
        int innings = 0, energy = 0, heart = 0, earnExp = 0, extraExp = 0, vipExtraExp = 0, baseExp = 0;
        int earnGold = 0, extraGold = 0, vipExtraGold = 0, baseGold = 0, earnDiamond = 0, diamond = 0;
        byte nowStars = 0, marriageState = 0, rewardCount = 0, roleCount = 0;
        string extraExpInfo = string.Empty, extraGoldInfo = string.Empty;
        msg.Pop(ref innings).Pop(ref energy).Pop(ref heart).Pop(ref earnExp).Pop(ref extraExp).Pop(ref vipExtraExp)
           .Pop(ref baseExp).Pop(ref earnGold).Pop(ref extraGold).Pop(ref vipExtraGold).Pop(ref baseGold)
           .Pop(ref nowStars).Pop(ref earnDiamond).Pop(ref diamond).Pop(ref marriageState)
           .Pop(ref extraExpInfo).Pop(ref extraGoldInfo).Pop(ref rewardCount);

        JsonData rewards = new JsonData();
        rewards.SetJsonType(JsonType.Array);
        for (int i = 0; i < rewardCount; i++)
        {
            int rewardID = 0, times = 0, days = 0;
            msg.Pop(ref rewardID).Pop(ref times).Pop(ref days);
            JsonData reward = new JsonData();
            reward["rewardID"] = rewardID;
            reward["times"] = times;
            reward["days"] = days;
            rewards.Add(reward);
        }
        msg.Pop(ref roleCount);
        JsonData roles = new JsonData();
        roles.SetJsonType(JsonType.Array);
        for (int i = 0; i < roleCount; i++)
        {
            string nickName = string.Empty, head = string.Empty;
            byte rank = 0, grade = 0;
            int combo = 0, score = 0;
            msg.Pop(ref nickName).Pop(ref rank).Pop(ref combo).Pop(ref score).Pop(ref grade).Pop(ref head);
            JsonData role = new JsonData();
            role["nickname"] = nickName;
            role["rank"] = (int)rank;
            role["combo"] = combo;
            role["score"] = score;
            role["grade"] = (int)grade;
            role["head"] = head;
            role["team"] = DataShortcut.M_RoomData.GetTeam(DataShortcut.M_RoomData.GetSlotByNickName(nickName));
            roles.Add(role);
        }

        JsonData info = new JsonData();
        info["playerCount"] = (int)roleCount;
        info["innings"] = innings;
        info["energy"] = energy;
        info["heart"] = heart;
        info["earnExp"] = earnExp;
        info["extraExp"] = extraExp;
        info["vipExtraExp2"] = vipExtraExp;
        info["BaseExp"] = baseExp;
        info["earnGold"] = earnGold;
        info["extraGold"] = extraGold;
        info["vipExtraGold2"] = vipExtraGold;
        info["BaseGold"] = baseGold;
        info["nowStars"] = (int)nowStars;
        info["earnDiamond"] = earnDiamond;
        info["diamond"] = diamond;
        info["marriageState"] = (int)marriageState;
        info["extraExpInfo"] = extraExpInfo;
        info["extraGoldInfo"] = extraGoldInfo;

        JsonData statis = new JsonData();
        // In battle mode the player's side's result follows the roles: byte winFlag (0 win, 1 loss,
        // 2 draw, 3 winning streak), which the ladder's result shows.
        if (isMega)
        {
            byte winFlag = 0;
            msg.Pop(ref winFlag);
            statis["win_flag"] = (int)winFlag;
        }
        statis["info"] = info;
        statis["rewards"] = rewards;
        statis["roles"] = roles;
        if (Dance.GetDanceData("danceMode").ToInt() == (int)DANCE_MODE.DANCEMODE_HEARTBEAT)
        {
            Dance.TriggerEvent(ClubStatisEvent.StatisDance, statis.ToJson());
        }
        Dance.TriggerEvent(DanceEvent.StatisDance, statis.ToJson());
    }

    void DW_NODE_GX_END_ACK(Message msg)
    {
        GX_END_ACK(msg);
    }
    #endregion
}
