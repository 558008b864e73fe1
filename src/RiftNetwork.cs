/*
 * Runs one dance round in the rift mode. Awake registers handlers on the shared DanceControl event
 * hub and loads the song clip, holding preloading at 1 until the clip arrives. InitDance asks
 * RiftManager to send the finish-loading request, CheckStartTime starts the dance at once and
 * StartDance plays the clip, while each JudgeResult adds the hit's unitScore to the player's entry
 * in the shared danceData JSON string. The Ack methods take server Messages: the finish-loading
 * reply rebuilds danceData and the role list, and EndDance's score goes out so the end reply can
 * raise StatisDance.
 */
using UnityEngine;
using LitJson;

public class RiftNetwork : EventBehaviour
{
    public string[] extraFields;
    public GameObject[] extraItems;
    /// <summary>
    /// Holds the song name so OnDestroy can unload the same asset and callback that Awake loaded.
    /// </summary>
    private NetworkData _networkData = new NetworkData();

    void Awake()
    {
        if (Singleton<GlobalManager>.instance.IsRiftStillEnable)
            Singleton<ClientSocket>.instance.still = false;

        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitDance, InitDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.CheckStartTime, CheckStartTime);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, JudgeResult);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, EndDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartDance, StartDance);
        EventControl<DanceControl, int>.instance.onlineGame = false;
        // The song came with the fight reply; it is in danceData for the scene's first frame.
        DataShortcut.M_DanceData.SetSong(EventControl<DanceControl, int>.instance);
        // The round's song loads first; the server is told the scene has loaded once it is in
        // (PreloadFinish, then InitDance), as in the room's dance.
        EventControl<DanceControl, int>.instance.preloading = 1;
        // The folder is set on the shared clip manager before LoadAsset so the lookup runs in
        // Music; songID becomes the asset name.
        Singleton<AssetManager<AudioClip>>.instance.folder = "Music";
        _networkData.songName = DataShortcut.M_DanceData.songID.ToString();
        Singleton<AssetManager<AudioClip>>.instance.LoadAsset(this, _networkData.songName, OnSongLoadFinish);
    }

    void OnDestroy()
    {
        Singleton<RewardsManager>.instance.Clear();
        Singleton<AssetManager<AudioClip>>.instance.Unload(_networkData.songName, OnSongLoadFinish);
    }

    /// <summary>
    /// Adds the AudioSource that StartDance later plays, then sets preloading back to 0, ending the
    /// hold set in Awake.
    /// </summary>
    private void OnSongLoadFinish(AudioClip clip, params object[] args)
    {
        gameObject.AddComponent<AudioSource>().clip = clip;
        EventControl<DanceControl, int>.instance.preloading = 0;
    }

    private void StartDance(object[] args)
    {
        GetComponent<AudioSource>().Play();
    }

    private void InitDance(object[] args)
    {
        Singleton<RiftManager>.instance.OnTuiTuFinishLoadingReq();
    }

    private void CheckStartTime(object[] args)
    {
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.StartDance);
    }

    /// <summary>
    /// args[0] is a JSON string with the hit's grade, combo, notesLevel, baseScore, unitScore and
    /// PasName; these are copied into roleState with the player's nickname, and RoleState is raised
    /// whether or not the score update below ran.
    /// </summary>
    private void JudgeResult(object[] args)
    {
        string strArgs = (string)args[0];
        JsonData data = JsonMapper.ToObject(strArgs);
        int grade = data["grade"].ToInt();
        int combo = data["combo"].ToInt();
        int notesLevel = data["notesLevel"].ToInt();
        int baseScore = data["baseScore"].ToInt();
        int unitScore = data["unitScore"].ToInt();
        string pasName = data["PasName"].ToString();

        JsonData roleState = new JsonData();
        roleState["grade"] = grade;
        roleState["combo"] = combo;
        roleState["notesLevel"] = notesLevel;
        roleState["baseScore"] = baseScore;
        roleState["unitScore"] = unitScore;
        roleState["PasName"] = pasName;
        roleState["UserName"] = DataShortcut.GetMyDatail().M_NickName;

        // slots maps a nickname to an index into roles. With slot 0 holding 300 and unitScore 50,
        // roles[0].score becomes 350 and the string is rewritten, so the next hit starts from 350.
        JsonData obj = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        if (obj["slots"].ContainsKey(DataShortcut.GetMyDatail().M_NickName))
        {
            int index = obj["slots"][DataShortcut.GetMyDatail().M_NickName].ToInt();
            if (index < obj["roles"].Count)
            {
                int scroe = obj["roles"][index]["score"].ToInt();
                scroe += unitScore;
                obj["roles"][index]["score"] = scroe;
                EventControl<DanceControl, int>.instance.danceData = obj.ToJson();
            }
        }
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RoleState, roleState.ToJson());
    }

    /// <summary>
    /// The first role entry started at RiftManager.score and grew by each unitScore, so subtracting
    /// score and bonus leaves this round's gain: start 500, hits 100 and 200, bonus 0 gives 800 - 0
    /// - 500 = 300.
    /// </summary>
    private void EndDance(object[] args)
    {
        JsonData obj = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        int score = obj["roles"][0]["score"].ToInt() - Singleton<RiftManager>.instance.bonus - Singleton<RiftManager>.instance.score;
        Singleton<RiftManager>.instance.OnTuiTuEndReq(score);
    }

    /// <summary>
    /// A non-zero result switches back to the rift scene and builds nothing. Otherwise roles "0" is
    /// the player with 23 zero parts and 23 zero effects, and "1" is the opponent from
    /// RiftManager.misson with the reply's parts, effects, default parts and level.
    /// </summary>
    void OnTuiTuFinishLoadingAck(Message message)
    {
        byte lvl;
        int[] parts, partsEft, defaultParts;
        int result = Singleton<RiftManager>.instance.OnTuiTuFinishLoadingAck(message, out lvl, out parts, out partsEft, out defaultParts);
        if (result != 0)
        {
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateRift);
            return;
        }

        JsonData data = new JsonData();
        data["sequenceSeed"] = Random.RandomRange(0, int.MaxValue);
        JsonData roles = new JsonData();
        JsonData role = new JsonData();

        UserDetail detail = DataShortcut.GetMyDatail();
        role["name"] = detail.M_NickName;
        role["diamondvip"] = detail.M_Membership;
        role["vip_level"] = detail.M_VIPLevel;
        role["sex"] = (int)(byte)detail.M_Gender;

        JsonData fashions = new JsonData();
        JsonData effects = new JsonData();
        for (int i = 0; i != 23; i++)
            fashions.Add(0);
        for (int i = 0; i != 23; i++)
            effects.Add(0);

        role["parts"] = fashions;
        role["partsEft"] = effects;
        roles["0"] = role;

        fashions = new JsonData();
        effects = new JsonData();
        JsonData defalustParts = new JsonData();
        JsonData misson = new JsonData();
        misson["name"] = Singleton<RiftManager>.instance.misson.nickname;
        misson["diamondvip"] = 0;
        misson["vip_level"] = (int)lvl;
        misson["sex"] = (int)Singleton<RiftManager>.instance.misson.sex;

        foreach (int i in parts)
        {
            fashions.Add(i);
        }

        foreach (int i in partsEft)
        {
            effects.Add(i);
        }

        foreach (int i in defaultParts)
        {
            defalustParts.Add(i);
        }

        misson["parts"] = fashions;
        misson["partsEft"] = effects;
        misson["defaultParts"] = defalustParts;

        roles["1"] = misson;
        data["roles"] = roles;

        // danceData is rebuilt with the player alone at slot 0 holding the carried-in
        // RiftManager.score, and the opponent's nickname and passingScore in the npc lists; it is
        // written before InitData is raised, so JudgeResult and EndDance find this layout.
        JsonData obj = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        JsonData slots = new JsonData();
        JsonData _roles = new JsonData();
        JsonData npc = new JsonData();
        JsonData npc_scores = new JsonData();
        JsonData roleState = new JsonData();
        roleState["name"] = DataShortcut.GetMyDatail().M_NickName;
        roleState["score"] = Singleton<RiftManager>.instance.score;
        slots[DataShortcut.GetMyDatail().M_NickName] = 0;
        _roles["0"] = roleState;
        npc.Add(Singleton<RiftManager>.instance.misson.nickname);
        npc_scores.Add(Singleton<RiftManager>.instance.passingScore);
        obj["slots"] = slots;
        obj["roles"] = _roles;
        obj["npc"] = npc;
        obj["npc_scores"] = npc_scores;
        EventControl<DanceControl, int>.instance.danceData = obj.ToJson();
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.InitData, data.ToJson());

        HideSceneLoad.ShowScene = true;
    }

    /// <summary>
    /// Result 0 adds gold and EXP; any other result sends only result. RiftStatis.StatisDance reads
    /// these same keys, so they must stay in step.
    /// </summary>
    void OnTuiTuEndAck(Message message)
    {
        int gold = 0, exp = 0;
        int result = Singleton<RiftManager>.instance.OnTuiTuEndAck(message, out gold, out exp);
        JsonData data = new JsonData();
        data["result"] = result;

        if (result == 0)
        {
            data["gold"] = gold;
            data["EXP"] = exp;
        }
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.StatisDance, data.ToJson());
    }

    void OnTuiTuStartAck(Message message)
    {
        int result = Singleton<RiftManager>.instance.OnTuiTuStartAck(message);
        if (result == 0)
        {
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateRiftGame);
        }
    }

    /// <summary>
    /// The badge manager takes the current danceData and returns the string that replaces it,
    /// before CreateBadge is raised.
    /// </summary>
    public void BadgeDanceFinishLoadingAck(Message message)
    {
        EventControl<DanceControl, int>.instance.danceData = Singleton<BadgeSystemManager>.instance.badgeFinishLoadingStartDanceAck(message, EventControl<DanceControl, int>.instance.danceData);
        EventControl<DanceControl, int>.instance.TriggerEvent(RoleEvent.CreateBadge);
    }

    /// <summary>
    /// Fields are popped as pointType, result, oldValue, newValue, which must match the message
    /// layout; only newValue is kept.
    /// </summary>
    void OnLevelUpInfoAck(Message message)
    {
        message.Clear();
        byte pointType = 0;
        byte result = 0;
        short oldValue = 0;
        short newValue = 0;
        message.Pop(ref pointType).Pop(ref result).Pop(ref oldValue).Pop(ref newValue);
        Singleton<RiftManager>.instance.roleLevel = newValue;
    }

    class NetworkData
    {
        public string songName;
    }
}
