/*
 * Runs one dance round as a per-frame state machine, talking to other components only through JSON
 * events on EventControl<DanceControl, int>. Awake registers the handlers and stores room
 * settings. Start reads song timing and pushes it out. Update moves `_step` from the countdown
 * through the note phase to the end, and calls OnBeatTime every frame plus OnBeatEnd/OnBeatStart
 * at each beat boundary. NotesJudge grades a hit by its timing within the beat, updates combo and
 * score, and sets `m_levelStep`. OnBeatEnd then works through that step beat by beat to decide
 * when to request new notes. Subclasses change the flow through isAsync, OnBeatTime,
 * OnBeatEndHandler and the two score methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class DanceMode : MonoBehaviour {
    public string[] extraFields;
    public GameObject[] extraItems;

    /// <summary>
    /// OnBeatEnd advances this step once per beat. NotesJudge, OnBuildNotesDone and GotoNextBeat
    /// choose which step comes next.
    /// </summary>
    protected enum LEVEL_STEP
    {
        LS_NONE,                // 非练习流程
        LS_WAIT_FOR_HITTING,    // 等待击键
        LS_SHOW_PAS,            // 练习流程，显示舞步
        LS_PUNISHMENT,          // 惩罚状态
        LS_FINISH_MOVE,         // 完成时移动
    };

    // Danced mode data
    int m_curLevel;
    LEVEL_STEP m_levelStep = LEVEL_STEP.LS_NONE;
    int m_punishmentCount = 0;    // 惩罚次数计数
    int m_pasCount = 0;           // 练习的舞步的计数
    /// @brief 决定完成时每拍更新一次位置还是每4拍
    int m_finishMoveLevel;
    int m_finishMoveCountDown;    // 完成时移动计数
    bool m_canHit;
    /// <summary>
    /// Copied from the "perfectTime" of BuildNotesDone. NotesJudge moves it into m_lastPerfectTime,
    /// which sets how many beats may pass before the combo is reset.
    /// </summary>
    int m_perfectTime;
    int m_lastPerfectTime;
    protected int m_nextBuildTime;
    /// <summary>
    /// Taken from the "index" of GetNotesAck and echoed back in the next GetNotesReq.
    /// </summary>
    protected int m_npcNoteIndex;
    protected bool m_hasBeat;  // 重叠音符打击计数
    protected int m_curNotesLen;  // 当前音符的长度应为2或4拍
    /// <summary>
    /// Holds five values from GlobalManager, indexed by revertKeysNum in CalculateBaseScore, so
    /// that value must lie in 0 to 4.
    /// </summary>
    List<float> antibondList;
    
    /// <summary>
    /// The protected properties below read and write this object, so all of that state lives in one
    /// place.
    /// </summary>
    private DanceModeData _modeData = new DanceModeData();    
    // protected controllData    
    protected bool _onlooker { get { return _modeData.onlooker; } set { _modeData.onlooker = value; } }
    protected int _step { get { return _modeData.step; } set { _modeData.step = value; } }
    protected int _beatStep { get { return _modeData.beatStep; } set { _modeData.beatStep = value; } }
    protected float _startNotesTime { get { return _modeData.startNotesTime; } set { _modeData.startNotesTime = value; } }
    protected float _oneBeatTime { get { return _modeData.oneBeatTime; } set { _modeData.oneBeatTime = value; } }
    protected int _beats { get { return _modeData.beats; } set { _modeData.beats = value; } }
    protected int _judgeBeats { get { return _modeData.judgeBeats; } set { _modeData.judgeBeats = value; } }
    protected int _combo { get { return _modeData.combo; } set { _modeData.combo = value; } }
    /// <summary>
    /// Read from the event bus on every access. Awake stores it from the room type.
    /// </summary>
    protected byte _danceType { get { return EventControl<DanceControl, int>.instance.GetDanceData("danceType").ToByte(); } }
    protected byte _danceMode { get { return EventControl<DanceControl, int>.instance.GetDanceData("danceMode").ToByte(); } }

    // Inspector 可修改数据
    [SerializeField]
    private int[] maxRoles = new int[]{4, 2, 4, 4};
    /// <summary>
    /// Offsets in seconds from the 3/4 point of a beat. The first range that strictly contains the
    /// offset gives the grade, and no match means grade 4. An offset of exactly 0 falls outside
    /// range 0 but inside range 1.
    /// </summary>
    [SerializeField]
    private Vector2[] judageRange = new Vector2[] {
        new Vector2(0f, 0.1f),
        new Vector2(-0.1f, 0.23f),
        new Vector2(-0.23f, 0.41f),
        new Vector2(-0.41f, 0.54f) };
    [SerializeField]
    private float[] scoreFactors = new float[] { 1.5f, 1.0f, 0.7f, 0.3f };
    [SerializeField]
    private float[] noteGroupValue = new float[] { 1f, 1.5f, 2f, 2.5f, 3f, 4f, 5f, 6f, 7f, 8f };
    [SerializeField]
    private string[] gradeEffects = new string[]{"perfectEft", "greatEft", "coolEft", "badEft"};
    [SerializeField]
    private string[] keyEffects = new string[]{"note_c_b", "note_c_r", "note_c_y", "baozha "};

    // mode's param
    private string m_curPasName = string.Empty;
    protected string curPasName
    {
        get { return m_curPasName; }
        set { m_curPasName = value; }
    }

    // 子类可改写此属性
    protected virtual bool isAsync 
    { 
        get { 
            if (_danceMode == 0) return true; 
            return false; 
        } 
    }

    /// <summary>
    /// Called from Awake before anything else. An override that skips the base call loses every
    /// handler listed here.
    /// </summary>
    protected virtual void InitEventHandler()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.PreloadFinish, InitDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartDance, StartDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.NoteClick, OnKeyClick);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SpaceClick, OnKeyClick);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.NotesJudge, NotesJudge);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleState, RoleState);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.BuildNotesDone, OnBuildNotesDone);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.GetNotesAck, OnGetNoteAck);
    }

    private void Awake()
    {
        Singleton<ClientSocket>.instance.waitingClose = true;   // 跳舞需要socket一直连结
        InitEventHandler();

        //  存储房间传递的数据
        RoomData roomData = DataShortcut.M_RoomData;
        // The three values stored below are read back later through GetDanceData, for example by
        // _danceType and _danceMode.
        bool isMega = roomData.IsMegaServerMode(roomData.M_DanceMode);

        EventControl<DanceControl, int>.instance.SetDanceData("danceType", (byte)roomData.M_RoomType);
        EventControl<DanceControl, int>.instance.SetDanceData("danceMode", (byte)roomData.M_DanceMode);
        EventControl<DanceControl, int>.instance.SetDanceData("mega_flag", isMega ? (byte)1 : (byte)0);

        // Cleared at the start of each round. The keyboard adds entries through ANTIPLUG_KEYBOARD.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ANTIPLUG_CLEAR_DATA);
    }

    private void Start()
    {
        // danceData
        _startNotesTime = EventControl<DanceControl, int>.instance.GetDanceData("songStartTime").ToFloat();
        // A BPM of 120 gives 240 / 120 = 2 seconds per beat unit, which is what all later beat
        // arithmetic uses.
        _oneBeatTime = BPM2BeatTime(EventControl<DanceControl, int>.instance.GetDanceData("songBPM").ToFloat());
        int songDifficulty = EventControl<DanceControl, int>.instance.GetDanceData("songDifficulty").ToInt();
        // Difficulty 2 or higher selects 9 instead of 6.
        m_finishMoveLevel = 6;
        if (songDifficulty >= 2)
            m_finishMoveLevel = 9;
        // 向底层PushData
        LitJson.JsonData jd = new LitJson.JsonData();
        // Downstream listeners get the same timing this class uses, so their beat positions match.
        jd["OneBeatTime"] = _oneBeatTime;
        jd["StartNotesTime"] = _startNotesTime;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.PushData, jd.ToJson());

        antibondList = new List<float>();
        for (int i = 0; i < 5; ++i)
        {
            antibondList.Add(Singleton<GlobalManager>.instance.getAntibond(i));
        }

        // Hook for subclasses, run after timing and antibond values are ready.
        OnStart();
    }

    protected virtual void OnStart()
    {
    }

    private void Update()
    {
        // Nothing happens until the controller's startDance flag is set, so passTime comparisons
        // only begin then.
        if (!EventControl<DanceControl, int>.instance.startDance)
            return;
        float endTime = EventControl<DanceControl, int>.instance.GetDanceData("songEndTime").ToFloat();
        switch (_step)
        {
            case 0: // 读秒阶段，动作流程未开始
                // Six seconds before notes begin, the ready effect and sound play once. The step
                // change stops them from repeating.
                if (EventControl<DanceControl, int>.instance.passTime > _startNotesTime - 6)
                {
                    // 读秒 Effect and Sound
                    EffectPlay("Data/ReadyGo", "ReadyGoNew");
                    SoundPlay("ready");
                    _step = 1;
                }
                break;

            case 1: // 读秒结束
                if (EventControl<DanceControl, int>.instance.passTime > _startNotesTime)
                {
                    // Key Event
                    if (_onlooker)
                    {
                        // 旁观者
                        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.OnlookerSet);
                    } else {
                        // 开始出音符
                        LitJson.JsonData jd = new LitJson.JsonData();
                        jd["oneBeatTime"] = _oneBeatTime;
                        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.StartNotes, jd.ToJson());
                        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.PlayStep);
                        // Only players get these handlers. They are removed again in the end
                        // branch, so onlookers never react to clicks.
                        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.NoteClick, OnNoteClick);
                        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SpaceClick, OnSpaceClick);

                        // Resets the beat and level state so the first buildNotes starts from a
                        // clean flow.
                        _beatStep = 1;  // 节拍状态重置
                        m_levelStep = LEVEL_STEP.LS_NONE;  // 课程状态重置
                        buildNotes();
                    }
                    _step = 2;
                    // Runs once for the first beat here, because the step-2 branch only calls
                    // OnBeatStart when the beat number changes.
                    OnBeatStart();
                }
                break;

            case 2: // 音符出现阶段
                // check beats
                int beats = (int)((EventControl<DanceControl, int>.instance.passTime - _startNotesTime) / _oneBeatTime);
                // `beats` counts whole beats since notes began, and deltaTime is the time into the
                // current beat. With start 10, beat 2 s and passTime 15.5, beats is 2 and
                // deltaTime is 1.5, which is the 0.75 point.
                float deltaTime = (EventControl<DanceControl, int>.instance.passTime - _startNotesTime) % _oneBeatTime;
                // 技能相关
				if (!_onlooker) {
                    Singleton<AllPMgr>.instance.update();
                    // Past 3/4 of each beat, AllPMgr gets a space input while it reports on.
                    if (Singleton<AllPMgr>.instance.isOn()&&(deltaTime/_oneBeatTime)>=0.75 ) {
                        Singleton<AllPMgr>.instance.space();
                    }
				}

                OnBeatTime(beats, deltaTime, m_levelStep);
                // At a beat boundary the previous beat is closed before `_beats` updates. No new
                // beat starts in the last five seconds.
                if (_beats != beats)
                {
                    // beat end
                    OnBeatEnd();
                    _beats = beats;
                    if (EventControl<DanceControl, int>.instance.passTime < endTime - 5)
                    {
                        // beat start
                        OnBeatStart();
                    }
                }
                
                // The final five seconds tear down input or onlooker mode once. Moving to step 3
                // keeps this from running again.
                if (EventControl<DanceControl, int>.instance.passTime > endTime-5)
                {
                    // clear
                    if (!_onlooker)
                    {
                        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.EndNotes);
                        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.NoteClick, OnNoteClick);
                        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.SpaceClick, OnSpaceClick);
                    } else {
                        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.OnlookerEnd);
                    }
                    SoundPlay("AllDanceWin_family");
                    _step = 3;
                }
                break;

            case 3: // 结束阶段，结算页面
                if (EventControl<DanceControl, int>.instance.passTime > endTime)
                {
                    EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.EndDance);
                    KeyboardSwitch(false);
                    // Step 4 has no case, so Update does nothing more for this round.
                    _step = 4;
                }
                break;
        }
    }

    private void OnDestroy()
    {
        Singleton<ClientSocket>.instance.waitingClose = false;
    }

    protected virtual float BPM2BeatTime(float bpm)
    {
        // 240 / bpm is four beats at the given tempo, e.g. 120 bpm gives 2.0 seconds.
        return 240f/bpm;
    }

	/// <summary>
	/// Answers the BuildNotes request. The new level, step name and counters take effect here, and
	/// LS_WAIT_FOR_HITTING stops OnBeatEnd from requesting more notes.
	/// </summary>
	private void OnBuildNotesDone(object[] args)
	{
		string argsStr = (string)args[0];
		LitJson.JsonData jd = LitJson.JsonMapper.ToObject(argsStr);
        m_curLevel = jd["level"].ToInt();
        m_curPasName = jd["pasName"].ToString();
        m_punishmentCount = jd["punishmentCount"].ToInt();
        m_perfectTime = jd["perfectTime"].ToInt();
        m_nextBuildTime = m_perfectTime;
        m_levelStep = LEVEL_STEP.LS_WAIT_FOR_HITTING; // 等待键击
		
		// 技能显示
		Singleton<AllPMgr>.instance.changeNotes(Mathf.Abs(m_curLevel));
	}

	/// <summary>
	/// Requests notes, shows the keyboard and marks the skill-hit phase. OnBuildNotesDone arrives
	/// later with the details.
	/// </summary>
	private void buildNotes()
    {        
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.BuildNotes);
        KeyboardSwitch(true);
        m_canHit = true;
        _beatStep = 2;  // 等待击技能阶段
    }

    /// <summary>
    /// At the 3/4 point of each beat, this runs once per beat. The m_hasBeat guard is cleared in
    /// OnBeatEnd. When m_curNotesLen reaches 0 it asks for the next NPC notes. The counter keeps
    /// falling, so the request repeats each beat until OnGetNoteAck sets a new length.
    /// </summary>
    protected virtual void OnBeatTime(int beats, float deltaTime, LEVEL_STEP levelStep) { 
        if ((deltaTime/_oneBeatTime) >= 0.75 && !m_hasBeat) {
            m_curNotesLen--;
            if (m_curNotesLen <= 0) {
                LitJson.JsonData jd = new LitJson.JsonData();
                jd["index"] = m_npcNoteIndex;
                EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.GetNotesReq, jd.ToJson());
            }
            m_hasBeat = true;
        }
    }
    protected virtual void OnBeatStart() { }
    protected virtual void OnBeatEnd()
    {
        if (_onlooker)
        {
            return;
        }
        // A subclass returning true replaces the whole step switch for this beat, though m_hasBeat
        // is still cleared.
        if (OnBeatEndHandler(m_levelStep))
        {
            m_hasBeat =false;
            return;
        }

        // 流程控制
        switch (m_levelStep)
        {
            case LEVEL_STEP.LS_NONE:
                // In LS_NONE, notes are requested at every beat end until OnBuildNotesDone moves
                // the step on.
                buildNotes();
                break;

            case LEVEL_STEP.LS_WAIT_FOR_HITTING:
                // 没有停顿就直接消失没有击发表示击空了
                if (!isAsync) {
                    EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SpaceClick);
                    OnBeatEnd();
                }
                break;

            case LEVEL_STEP.LS_SHOW_PAS:
                // With m_pasCount 3, three beat ends pass before LS_NONE. The next beat end then
                // builds notes.
                m_pasCount--;
                if (m_pasCount <= 0)
                {
                    m_levelStep = LEVEL_STEP.LS_NONE;
                }
                break;

            case LEVEL_STEP.LS_PUNISHMENT:
                // The count comes from the "punishmentCount" of BuildNotesDone. Each beat end uses
                // up one.
                m_punishmentCount--;
                if (m_punishmentCount <= 0)
                {
                    m_levelStep = LEVEL_STEP.LS_NONE;
                    if (!isAsync) {
                        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.NextNote);
                    }
                }
                break;
            case LEVEL_STEP.LS_FINISH_MOVE:
                m_finishMoveCountDown--;
                if (m_finishMoveCountDown <= 0)
                {
                    m_levelStep = LEVEL_STEP.LS_NONE;
                }
                break;
            default:
                break;
        }
        // Lets OnBeatTime fire again in the next beat.
        m_hasBeat = false;
    }

    protected virtual bool OnBeatEndHandler(LEVEL_STEP levelStep) {
        return false;
    }

    protected void SwitchNotes(bool show)
    {
        LitJson.JsonData jd = new LitJson.JsonData();
        jd["show"] = show;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwitchNotes, jd.ToJson());
    }

    /// <summary>
    /// Handled by DanceKeyboard.SwitchKeyboard. With `layer` true the keys change layer instead of
    /// being deactivated.
    /// </summary>
    protected void KeyboardSwitch(bool show, bool layer = false)
    {
        LitJson.JsonData jd = new LitJson.JsonData();
        jd["show"] = show;
        jd["layer"] = layer;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwitchKeyboard, jd.ToJson());
    }

    private void SwapCamera(int toCamera)
    {
        LitJson.JsonData jd = new LitJson.JsonData();
        jd["toCamera"] = toCamera;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.CameraSwap, jd.ToJson());
    }

    private void EffectPlay(string effectFolder, string effectName)
    {
        LitJson.JsonData jd = new LitJson.JsonData();
        jd["effectFolder"] = effectFolder;
        jd["effectName"] = effectName;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.PlayEffect, jd.ToJson());
    }

    private void SoundPlay(string soundName)
    {
        LitJson.JsonData jd = new LitJson.JsonData();
        jd["soundName"] = soundName;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.PlaySound, jd.ToJson());
    }

    void InitDance(object[] args)
    {
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.InitDance);
    }

    /// <summary>
    /// The player is an onlooker if their nickname has no slot, or if the slot is beyond the role
    /// limit for this dance type. The result is written back into the shared danceData so other
    /// listeners read the same flag.
    /// </summary>
    void StartDance(object[] args)
    {
        SwapCamera(1);
        // Slot
        LitJson.JsonData dance_data = LitJson.JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        if (dance_data["slots"].ContainsKey(DataShortcut.GetMyDatail().M_NickName))
        {
            int slot = dance_data["slots"][DataShortcut.GetMyDatail().M_NickName].ToInt();
            _onlooker = (slot >= maxRoles[(int)_danceType]);
        }
        else
        {
            _onlooker = true;
        }
        dance_data["onlooker"] = _onlooker;
        EventControl<DanceControl, int>.instance.danceData = dance_data.ToJson();
        
        // Keyboard
        KeyboardSwitch(!_onlooker);
    }

    private void OnNoteClick(object[] args)
    {
    }

    /// <summary>
    /// Registered only for players during the note phase. Any space press ends hitting for this
    /// round of notes by hiding the keyboard.
    /// </summary>
    private void OnSpaceClick(object[] args)
    {
        m_canHit = false;
        KeyboardSwitch(false);
    }

    void OnKeyClick(object[] args)
    {
        // An empty SpaceClick, such as the one sent by OnBeatEnd, has no key data and is ignored
        // here.
        if (args.Length == 0)
            return;

        string argsStr = (string)args[0];
        GameObject key = (GameObject)args[1];
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(argsStr);
        // Used as an index into keyEffects and passed to AllPMgr, so it must be a valid key
        // number.
        int key_down = jd["key_down"].ToInt();
        if (key != null)
        {
            LitJson.JsonData note_eft_jd = new LitJson.JsonData();
            note_eft_jd["effectFolder"] = "Data";
            note_eft_jd["effectName"] = keyEffects[key_down];
            LitJson.JsonData pos_jd = new LitJson.JsonData();
            pos_jd["x"] = key.transform.position.x;
            pos_jd["y"] = key.transform.position.y;
            pos_jd["z"] = key.transform.position.z;
            note_eft_jd["pos"] = pos_jd;
            
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.PlayEffect, note_eft_jd.ToJson());    
        }

        // 技能触发按钮
        Singleton<AllPMgr>.instance.inputKey(key_down, key);
    }
	
    // 判定反馈
	void NotesJudge(object[] args)
    {
        // Receives the hit result for the current notes. It grades the timing, updates the combo,
        // plays feedback, picks the next level step and broadcasts JudgeResult with the scores.
        string argsStr = (string)args[0];

        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(argsStr);

        int notesHit = jd["notesHit"].ToInt();
        int notesLevel = jd["notesLevel"].ToInt();
        int notesLevelAbs = Mathf.Abs(jd["notesLevel"].ToInt());
        int revertKeysNum = jd["revertKeysNum"].ToInt();
        // Grade 4 means a miss. It stays 4 unless every note was hit and the timing fell inside a
        // range.
        int grade = 4;
        float baseScore = 0;
        float score = 0;
        // The offset is measured from the 3/4 point of the beat. With beat 2 s and 9.55 s elapsed,
        // 1.55 - 1.5 = 0.05 gives grade 0, while 9.3 s gives -0.2 and grade 2.
        float deltaTime = (EventControl<DanceControl, int>.instance.passTime - _startNotesTime) % _oneBeatTime - _oneBeatTime * 0.75f;
        // Only a hit count equal to the absolute note level counts as a full hit. Anything else
        // breaks the combo.
        if (notesHit == notesLevelAbs)
        {
            // 连击计数
            // 如果已经过了两个半拍，先归零之前的连击数再开始计数
            if (_beats - _judgeBeats > m_lastPerfectTime) _combo = 0;
            m_lastPerfectTime = m_perfectTime; // 非静态音符的第二拍判定会持续刷新这个时间
            
            for (int i = 0; i != judageRange.Length; ++i)
            {
                Vector2 range = judageRange[i];
                if (deltaTime > range.x && deltaTime < range.y)
                {
                    grade = i;
                    // Only a perfect adds to the combo. Any other grade resets it before scoring,
                    // so the score uses the updated combo.
                    _combo = grade == 0 ? _combo+1 : 0;
                    baseScore = CalculateBaseScore(grade, notesLevelAbs, _combo, revertKeysNum);
                    score = baseScore + CalculateExtraScore(grade, notesLevelAbs, _combo);
                    break;
                }
            }
            // A full hit that matched no range is still a miss and resets the combo.
            _combo = grade == 4 ? 0 : _combo;
        } else {
            _combo = 0;
        }

        _judgeBeats = _beats;
        _beatStep = 0;  // 结束击音符阶段

        // grade effect
        if (grade < 4)
        {
            EffectPlay("EffectPrefab", gradeEffects[grade]);
        }

        string soundName = null;
        // Combo 2, combo 5 and then every multiple of 5 from 10 play a sound and swap to camera 7.
        if (_combo == 2)
        {
            soundName = "combo2";
        } else if (_combo == 5) {
            soundName = "Five_Combo";
        } else if (_combo > 0 && _combo%5 == 0) {
            soundName = "excellent";
        }
        if (!string.IsNullOrEmpty(soundName)) {
            SoundPlay(soundName);
            SwapCamera(7);
        }

        // 步伐状态
        if (grade == 4)
        {
            // On a miss, a negative level moves for three beats and any other level enters
            // punishment. On a hit, the step follows the same rules as GotoNextBeat.
            if (m_curLevel < 0)
            {
                m_levelStep = LEVEL_STEP.LS_FINISH_MOVE;
                m_finishMoveCountDown = 3;
            }
            else
            {
                m_levelStep = LEVEL_STEP.LS_PUNISHMENT;
            }
        }
        else
        {
            if (m_curLevel < 0)
            {
                m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
                m_pasCount = 3;
            }
            else if (m_curLevel < 6)
            {
                m_levelStep = LEVEL_STEP.LS_NONE;
            }
            else
            {
                m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
                m_pasCount = 1;
            }
        }
        // Overrides the 0 set above, so the flow ends in the dance-step phase.
        _beatStep = 1;  // 播放舞步阶段

        // Sound
        switch (grade) 
        {
            case 0:
                if (_combo >= 3) {
                    SoundPlay("effect_p3");
                } else {
                    SoundPlay("effect_p");
                }
                break;
            case 1:
                SoundPlay("effect_g");
                break;
            case 2:
                SoundPlay("effect_c");
                break;
            case 3:
                SoundPlay("effect_b");
                break;
            case 4:
                SoundPlay("effect_m");
                break;
            default:
                break;
        }
        
        LitJson.JsonData judgeData = new LitJson.JsonData();
        judgeData["grade"] = grade;
        judgeData["combo"] = _combo;
        // The signed level is sent, unlike the absolute value used for scoring, so receivers can
        // still tell negative levels apart.
        judgeData["notesLevel"] = jd["notesLevel"].ToInt();
        judgeData["baseScore"] = (int)baseScore;
        judgeData["unitScore"] = (int)score;
        judgeData["PasName"] = m_curPasName;
        judgeData["UserName"] = DataShortcut.GetMyDatail().M_NickName;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.JudgeResult, judgeData.ToJson());
    }

    /// @brief 计算基础分数
    /// @param grade 命中信息
    /// @param notesLevel 音符等级
    /// @param combo 音符计数
    /// @param revertKeysNum 键位错误音符计数
    protected virtual float CalculateBaseScore(int grade, int notesLevel, int combo, int revertKeysNum)
    {
        // Level 2 (1.5) with grade 1 (1.0) gives 100 * (1.5 + antibond).
        float antibond = antibondList[revertKeysNum];
        return 100 * (noteGroupValue[notesLevel-1] + antibond) * scoreFactors[grade];
    }

    /// @brief 计算额外分数
    /// @param grade 命中信息
    /// @param notesLevel 音符等级
    /// @param combo 音符计数
    protected virtual float CalculateExtraScore(int grade, int notesLevel, int combo)
    {
        // The combo bonus comes only from ComboScoreManager, whatever the grade or level.
        return Singleton<ComboScoreManager>.instance.GetScore(combo);
    }

    void RoleState(object[] args)
    {
        string argsStr = (string)args[0];
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(argsStr);
        string username = jd["UserName"].ToString();

        // 如果是npc过滤掉
        LitJson.JsonData _dance_data = LitJson.JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        // Names listed under "npc" in danceData are skipped, so NPC roles get no grade or star
        // effects here.
        if (_dance_data.ContainsKey("npc") && _dance_data["npc"].Contains(username)) return;

        int grade = jd["grade"].ToInt();
        int combo = jd["combo"].ToInt();
        // grade effect
        PlayGradeEffect(username, grade, combo);

        // Effects
        PlayRoleEffect(username, "EffectPrefab", "perfectstar", new Vector3(0, 0.78f));
        // Combo effects P_01 to P_03 are shown only on the local player's own role.
        if (username == DataShortcut.GetMyDatail().M_NickName)
        {
            if (combo == 1)
            {
                PlayRoleEffect(username, "EffectPrefab/notesP", "P_01", Vector3.zero);
            } else if (combo == 2) {
                PlayRoleEffect(username, "EffectPrefab/notesP", "P_02", Vector3.zero);
            } else if (combo > 2) {
                PlayRoleEffect(username, "EffectPrefab/notesP", "P_03", Vector3.zero);
            }
        }

        // A graded hit on a negative level also plays the showtime effect.
        if (jd["notesLevel"].ToInt() < 0 && grade < 4) {
            PlayRoleEffect(username, "EffectPrefab/notesP", "p_04_showtime", Vector3.zero);
        }
    }

    protected virtual void PlayGradeEffect(string roleName, int grade, int combo) { 
        // The callback gets the spawned effect object in args[0]. It stops ForwardValue, aims the
        // object at the camera on the "3D" layer and sets up the rolling counter.
        PlayRoleEffect(roleName, "EffectPrefab", "PerfectTimes", new Vector3(0, 0.9f), delegate(object[] callBackArgs) {
            GameObject roleObj = (GameObject)callBackArgs[0];
            roleObj.GetComponent<ForwardValue>().enabled = false;
            LookAtTarget la = roleObj.GetComponent<LookAtTarget>();
            la.target = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D")).transform;
            TweenRollPerfectSP tp = roleObj.GetComponentInChildren<TweenRollPerfectSP>();
            tp.grade = grade;
            // A combo of 1 shows 0, and any other combo shows its own value.
            if (combo == 1) {
                tp.from = 0;
                tp.to = 0;
            } else {
                tp.from = combo;
                tp.to = combo;
            }
            tp.duration = 2.0f;
        });
    }
    
    private void PlayRoleEffect(string roleName, string effectFolder, string effectName, Vector3 offset, EventCallBack eventCallBack = null, bool unload = true)
    {
        LitJson.JsonData eff_jd = new LitJson.JsonData();
        eff_jd["roleName"] = roleName;
        eff_jd["effectFolder"] = effectFolder;
        eff_jd["effectName"] = effectName;
        LitJson.JsonData offset_jd = new LitJson.JsonData();
        offset_jd["x"] = offset.x;
        offset_jd["y"] = offset.y;
        offset_jd["z"] = offset.z;
        eff_jd["offset"] = offset_jd;
        eff_jd["unload"] = unload;
        // The "call_back" flag tells the receiver that a callback follows the JSON as the next
        // argument.
        if (eventCallBack != null) {
            eff_jd["call_back"] = 1;
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RoleEffect, eff_jd.ToJson(), eventCallBack);    
        } else {
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RoleEffect, eff_jd.ToJson());    
        }
    }

    /// <summary>
    /// Acts only when danceData has an "npc" list. It sets how many beats pass before the next note
    /// request (4 for negative levels, 1 below 6, otherwise 2) and sends a zero-score RoleState for
    /// each NPC name.
    /// </summary>
    void OnGetNoteAck(object[] args) {
        // 查看是否有npc数据
        LitJson.JsonData danceData = LitJson.JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        if (!danceData.ContainsKey("npc")) return;

        string argsStr = (string)args[0];
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(argsStr);

        m_npcNoteIndex = jd["index"].ToInt();
        int pasLvl = jd["pasLvl"].ToInt();
        string pasName = jd["pasName"].ToString();
        if (pasLvl < 0) {
            m_curNotesLen = 4;
        } else if (pasLvl < 6) {
            m_curNotesLen = 1;
        } else {
            m_curNotesLen = 2;
        }

        LitJson.JsonData nameList = danceData["npc"];
        for (int i=0; i!=nameList.Count; ++i) {
            LitJson.JsonData role = new LitJson.JsonData();
            role["grade"] = 0;
            role["combo"] = 0;
            role["notesLevel"] = pasLvl;
            role["baseScore"] = 0;
            role["unitScore"] = 0;
            role["PasName"] = pasName;
            role["UserName"] = nameList[i].ToString();
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RoleState, role.ToJson());
        }
    }

    /// <summary>
    /// Uses the same level rules as after a hit in NotesJudge, then asks for the next note.
    /// </summary>
    protected void GotoNextBeat() {
        if (m_curLevel < 0)
        {
            m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
            m_pasCount = 3;
        }
        else if (m_curLevel < 6)
        {
            m_levelStep = LEVEL_STEP.LS_NONE;
        }
        else
        {
            m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
            m_pasCount = 1;
        }
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.NextNote);
    }

    private class DanceModeData
    {
        public bool onlooker = false;
        public int step = 0;
        public int beatStep = 0;
        public float startNotesTime = 0;
        public float oneBeatTime = 0;
        public int beats = 0;
        /// <summary>
        /// -1 lets the first combo check in NotesJudge treat the round as having no earlier
        /// judgement.
        /// </summary>
        public int judgeBeats = -1;
        public int combo = 0;
    }
}
