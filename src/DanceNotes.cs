/*
 * Drives the on-screen note bar of a dance round. It listens on the DanceControl event bus and
 * builds a per-round list of note sequences through a DanceNotesAbstract strategy. It spawns one
 * note object per key of the current sequence and checks key presses against it. InitData picks
 * the normal or reversed strategy and fills the list, and StartNotes registers the per-round
 * handlers, so building, clicks and judging reach this component only from then on. Each round
 * runs BuildNotes, then the asset load that sends BuildNotesDone, key clicks, a space press that
 * sends NotesJudge, and JudgeResult, which fires NextNote to advance the strategy's indices.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class DanceNotes : EventBehaviour
{
    protected const int m_FINISHMOVE_COUNT = 3;
    /// <summary>
    /// Strategy chosen in InitData; every index and sequence property below reads through it, so
    /// none of them can be used before InitData has run.
    /// </summary>
    DanceNotesAbstract danceNotesAbstract;
    /// <summary>
    /// Each value is an index into items, so the inspector array must list its objects in exactly
    /// this order.
    /// </summary>
    private enum ItemFlag
    {
        Panel,
        NoteGroup,
        NoteGroup_Backgroud,
        NoteGroup_Mask,
        Note_Progress,
        Heart_Beat,
        Ball_Backgroud,
        NoteLevelTip,
        NoteLevelImage,
        NoteFinishMove,
        GreenhandGuide
    }

    int[] tempViewNotes; // 炫技模式下使用
    protected int m_noteStep;
    public string[] noteSpriteNames;
    public GameObject[] items;    // Assign items to pet panel
    public string[] extraFields;  // define extra values you need in script to see it in inspector
    public GameObject[] extraItems;   // Assign extra  items to pet panel
    /// <summary>
    /// Counts keys matched so far in the current sequence; it is set back to 0 on every build and
    /// on any wrong key.
    /// </summary>
    protected int m_curHitNotesIndex = -1;  // 当前点中的音符下标
    protected int m_nextNoteIndex
    {
        get { return danceNotesAbstract.m_nextNoteIndex; }
    }

    protected int m_curNoteIndex
    {
        get { return danceNotesAbstract.m_curNoteIndex; }
    }
 
    protected List<DanceListManager.Pas> m_notes
    {
        get { return danceNotesAbstract.m_notes; }
    }


    /// <summary>
    /// Looks items up on the static container rather than on its own owner, so it works only once
    /// some DanceNotes has run Awake.
    /// </summary>
    class ItemInterator
    {
        public GameObject this[ItemFlag flag]
        {
            get { return NotesData.container.items[(int)flag]; }
        }
    }

    ItemInterator _itemInterator
    {
        get { return _notesData.itemInterator; }
    }

    /// <summary>
    /// Per-instance cache of the note grid, its anchor position, the spawned note objects and the
    /// round start time.
    /// </summary>
    class NotesData
    {
        private UIGrid _noteGroup;
        public UIGrid noteGroup
        {
            get
            {
                // Resolved lazily on first use, because the lookup needs container to be set
                // first.
                if (_noteGroup == null)
                {
                    _noteGroup = itemInterator[ItemFlag.NoteGroup].GetComponent<UIGrid>();
                }
                return _noteGroup;
            }
        }

        public Vector3 noteGroupCenter = Vector3.zero;
        public List<GameObject> notes = new List<GameObject>();

        public ItemInterator itemInterator = new ItemInterator();
        public float startNotesTime;

        /// <summary>
        /// Static, so it is shared by every DanceNotes instance; the instance whose Awake ran last
        /// is the one all item lookups reach.
        /// </summary>
        public static DanceNotes container = null;
    }

    NotesData _notesData = new NotesData();
    DanceNotes _instance
    {
        get { return NotesData.container; }
        set { NotesData.container = value; }
    }

    GameObject _notesGroupPanel
    {
        get { return _itemInterator[ItemFlag.NoteGroup]; }
    }

    GameObject _notesPanel
    {
        get { return _itemInterator[ItemFlag.Panel]; }
    }

    UIGrid _noteGroup
    {
        get { return _notesData.noteGroup; }
    }

    Vector3 _noteGroupCenter
    {
        get { return _notesData.noteGroupCenter; }
        set { _notesData.noteGroupCenter = value; }
    }

    UISprite _noteGroupBg
    {
        get
        {
            return _itemInterator[ItemFlag.NoteGroup_Backgroud].GetComponent<UISprite>();
        }
    }

    UISprite _noteGroupMask
    {
        get
        {
            return _itemInterator[ItemFlag.NoteGroup_Mask].GetComponent<UISprite>();
        }
    }


    UITweener _noteProgress
    {
        get
        {
            return _itemInterator[ItemFlag.Note_Progress].GetComponent<UITweener>();
        }
    }

    /// <summary>
    /// Reads a UISprite from the same Note_Progress object whose tweener _noteProgress returns.
    /// </summary>
    UISprite _noteBall
    {
        get
        {
            return _itemInterator[ItemFlag.Note_Progress].GetComponent<UISprite>();
        }
    }

    UISprite _ballBackgroud
    {
        get
        {
            return _itemInterator[ItemFlag.Ball_Backgroud].GetComponent<UISprite>();
        }

    }

    UISprite _heartBeatImage
    {
        get
        {
            return _itemInterator[ItemFlag.Heart_Beat].GetComponent<UISprite>();
        }

    }

    UISprite _noteLevelImage
    {
        get
        {
            return _itemInterator[ItemFlag.NoteLevelImage].GetComponent<UISprite>();
        }

    }

    UISprite _notelevelTip
    {
        get
        {
            return _itemInterator[ItemFlag.NoteLevelTip].GetComponent<UISprite>();
        }

    }

    UISprite _noteFinishMove
    {
        get
        {
            return _itemInterator[ItemFlag.NoteFinishMove].GetComponent<UISprite>();
        }

    }
    Animation _hearBeat
    {
        get
        {
            return _itemInterator[ItemFlag.Heart_Beat].animation;
        }
    }

    GameObject _greenhandGuide
    {
        get
        {
            return _itemInterator[ItemFlag.GreenhandGuide];
        }
    }

    List<GameObject> _notes
    {
        get { return _notesData.notes; }
    }

    float _startNotesTime
    {
        get { return _notesData.startNotesTime; }
        set { _notesData.startNotesTime = value; }
    }

    byte _danceMode
    {
        get { return EventControl<DanceControl, int>.instance.GetDanceData("danceMode").ToByte(); }
    }

    void Awake()
    {
        // Must come first: _noteGroup below resolves through ItemInterator, which reads this
        // static container and would meet null otherwise.
        _instance = this;
        // The grid's starting local position is kept as the fixed anchor that OnNoteLoadFinish
        // re-centres the grid and background on after every rebuild.
        _noteGroupCenter = _noteGroup.transform.localPosition;
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitData, InitData);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SwitchNotes, SwitchNotes);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartNotes, StartNotes);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndNotes, EndNotes);
    }

    void OnDestroy()
    {
        foreach (GameObject note in _notes)
        {
            DestroyImmediate(note.gameObject);
        }
		
		// Releases the note asset loaded in BuildNotes, passing the same callback it was requested
		// with.
		Singleton<AssetManager<GameObject>>.instance.Unload("Tradition (Dark_Ball)",OnNoteLoadFinish);
		
       
    }

    void InitData(params object[] args)
    {
        byte danceMode = EventControl<DanceControl, int>.instance.GetDanceData("danceMode").ToByte();

        // The reversed strategy is used only when the mode is not heartbeat, the game is online,
        // the player's level reaches opposite_notes_open and the room is not a wedding; if any
        // condition fails, normal notes are used.
        if (danceMode != (byte)DANCE_MODE.DANCEMODE_HEARTBEAT && EventControl<DanceControl, int>.instance.onlineGame && DataShortcut.GetMyDatail().M_Level >= Singleton<GlobalManager>.instance.opposite_notes_open && DataShortcut.M_RoomData.M_RoomType != ROOM_TYPE.WEDDING)
        {
            danceNotesAbstract = new DanceNotesRevert();
        }
        else
        {
            danceNotesAbstract = new DanceNotesNormal();
        }

        int songNotes = EventControl<DanceControl, int>.instance.GetDanceData("songNotes").ToInt() + 1;
        float songBPM = EventControl<DanceControl, int>.instance.GetDanceData("songBPM").ToFloat();
        int songDifficulty = EventControl<DanceControl, int>.instance.GetDanceData("songDifficulty").ToInt();

        string danceData = args[0] as string;
        JsonData data = JsonMapper.ToObject(danceData);

        // Seeding Unity's global random generator from the round data makes the reversed key picks
        // in DanceNotesRevert repeat for the same seed; without the key, the generator keeps its
        // current state.
        if (data.ContainsKey("sequenceSeed"))
        {
            UnityEngine.Random.seed = data["sequenceSeed"].ToInt();
        }

        // Builds the whole sequence list; this has to happen before any note is built, since every
        // handler indexes m_notes.
        danceNotesAbstract.InitData(songDifficulty, danceMode);
    }

    void SwitchNotes(params object[] args)
    {
        string eventData = args[0] as string;
        JsonData data = JsonMapper.ToObject(eventData);

        bool isShow = data["show"].ToBoolean();

        // The objects stay active either way; only the layer they render on changes.
        ChangeLayerTo(isShow ? "2D" : "TransparentFX");
    }

    void ChangeLayerTo(string layerName)
    {
        // Only the root's layer is compared, so if the root already has the target layer the
        // children are left as they are.
        if (gameObject.layer != LayerMask.NameToLayer(layerName))
        {
            Transform[] transforms = GetComponentsInChildren<Transform>();
            foreach (Transform tsf in transforms)
            {
                tsf.gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }

    }

    void StartNotes(params object[] args)
    {
        string eventData = args[0] as string;
        JsonData data = JsonMapper.ToObject(eventData);

        float oneBeatTime = data["oneBeatTime"].ToFloat();
        // The progress tween lasts one beat; Update sets its factor by hand from elapsed time.
        _noteProgress.duration = oneBeatTime;
        // Speed is 10 divided by the beat length, e.g. a 0.5 s beat gives 20; Update also
        // overwrites normalizedTime every frame.
        _hearBeat[_hearBeat.clip.name].speed = 10 / oneBeatTime;

        _startNotesTime = EventControl<DanceControl, int>.instance.GetDanceData("songStartTime").ToFloat();
        // These handlers are added here rather than in Awake, so builds and clicks do not reach
        // this component until a round has started; EndNotes removes four of them again.
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.BuildNotes, BuildNotes);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.GetNotesReq, OnGetNotesReq);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.NoteClick, NoteClick);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SpaceClick, SpaceClick);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, JudgeResult);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.NextNote, OnNextNote);
    }
    void OnGetNotesReq(params object[] args)
    {
        string eventData = args[0] as string;
        JsonData data = JsonMapper.ToObject(eventData);
        // The reply carries the level and name of the requested sequence, and its index field is
        // replaced by the following index.
        int index = data["index"].ToInt() ;
        data["pasLvl"] = m_notes[index].pasLvl;
        data["pasName"] = m_notes[index].pasName;
        // The following index wraps to the loop point at the end of the list, e.g. with 10
        // sequences and loop point 4, index 9 replies with 4.
        int step = danceNotesAbstract.GetNotesReq(index);
        data["index"] = step;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.GetNotesAck, data.ToJson());
    }
    void BuildNotes(params object[] args)
    {
        // The asset manager's folder is shared state, so it is set right before each load.
        Singleton<AssetManager<GameObject>>.instance.folder = "Data";
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, "Tradition (Dark_Ball)", OnNoteLoadFinish);
    }

    void OnNoteLoadFinish(GameObject asset, params object[] args)
    {
        // Restores the full visibility that JudgeResult dimmed to half alpha or hid.
        _notesPanel.SetActive(true);
        _noteGroupBg.gameObject.SetActive(true);
        _noteGroupMask.gameObject.SetActive(true);
        _notesGroupPanel.SetActive(true);
        _noteBall.alpha = 1;
        _ballBackgroud.alpha = 1;
        _heartBeatImage.alpha = 1;
        _noteLevelImage.alpha = 1;
        _notelevelTip.alpha = 1;
        _notelevelTip.gameObject.SetActive(true);
        _noteLevelImage.gameObject.SetActive(true);
        _noteFinishMove.gameObject.SetActive(false);
        // Old note objects are copied out and destroyed only after the new ones are spawned, so
        // _notes ends up holding just the new set.
        List<GameObject> oldNotes = new List<GameObject>(_notes);
        _notes.Clear();

        DanceListManager.Pas note = m_notes[m_curNoteIndex];
        DanceListManager.Pas nextNote = m_notes[m_nextNoteIndex];
        // The level image shows the key count, the absolute level; a negative level marks a finish
        // move, which swaps the level image for the finish-move sprite and puts the next
        // sequence's count into the hidden image.
        _noteLevelImage.spriteName = Math.Abs(note.pasLvl).ToString();

        if (note.pasLvl < 0)
        {
            _noteFinishMove.gameObject.SetActive(true);
            _noteLevelImage.gameObject.SetActive(false);
            _notelevelTip.gameObject.SetActive(false);

            if(nextNote != null)
            {
                _noteLevelImage.spriteName = Math.Abs(nextNote.pasLvl).ToString();
            }
           
        }

        // Display keys come from the strategy: the stored keys in normal play, or a copy with some
        // keys swapped in reversed play; NoteClick still compares presses with note.notes.
        tempViewNotes = danceNotesAbstract.getNotesView(m_curNoteIndex);

        // One object per key, |pasLvl| of them, e.g. level -3 spawns three; tempViewNotes must
        // hold at least that many entries.
        for (int i = 0; i < Math.Abs(note.pasLvl); i++)
        {
            GameObject spriteObj = Resource.LoadGameObject(asset, _noteGroup.gameObject, false);
            spriteObj.name = "Note:" + i;
            UISprite sprite = spriteObj.transform.GetChild(0).GetComponent<UISprite>();
            // The view key indexes noteSpriteNames, so every key value in use needs a sprite name
            // at that index.
            sprite.spriteName = noteSpriteNames[tempViewNotes[i]];
            UISpriteAnimation anim = spriteObj.transform.GetChild(1).GetComponent<UISpriteAnimation>();
            anim.namePrefix = "0000";
            //当Item添加进Grid的时候，Item会根据Grid设置的Pivot位置相应的改变Item自身的Pivot(这一句在删除音符的时候会引起问题，目前已经解决)
            _notes.Add(spriteObj);
        }

        // DestroyImmediate removes the old children at once, unlike Destroy, which waits for the
        // end of the frame, so the Reposition below lays out only the new notes.
        foreach (GameObject obj in oldNotes)
        {
            DestroyImmediate(obj.gameObject);
        }

        //将Grid里的phis全部放置在Grid的中心 
        _noteGroup.Reposition();

        //计算Grid中心点相对于NotesGroup的位置 
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_notesPanel.transform, _noteGroup.transform, true, false);
        //将Grid平移回指定的位置
        _noteGroup.transform.localPosition += _noteGroupCenter - bounds.center;

        //根据Grid的尺寸给背景设置大小 
        _noteGroupBg.transform.localScale = new Vector3(bounds.size.x + 30, _noteGroupBg.transform.localScale.y, 1);
        // The background is 30 units wider than the grid, e.g. a 200-wide grid gives 230, before
        // pixel-perfect sizing.
        _noteGroupBg.MakePixelPerfect();

        //注意此处一定要重新计算 localCenter,不能用之前的值
        Bounds bg_bds = NGUIMath.CalculateRelativeWidgetBounds(_notesPanel.transform, _noteGroupBg.transform, true, false);
        //依据Grid运动的位置移动背景
        _noteGroupBg.transform.localPosition += _noteGroupCenter - bg_bds.center;

        //Mask和Background  应该是同样的 
        _noteGroupMask.transform.localPosition = _noteGroupBg.transform.localPosition;
        // The mask takes the background's place and size and starts invisible; ResetNotes replays
        // it from this state.
        _noteGroupMask.transform.localScale = _noteGroupBg.transform.localScale;
        _noteGroupMask.alpha = 0;

        m_curHitNotesIndex = 0;

        // Payload for BuildNotesDone: level, name, the keys joined with ';' (e.g. keys 0, 2, 1
        // become "0;2;1"), plus perfectTime and punishmentCount.
        JsonData data = new JsonData();
        data["level"] = note.pasLvl;
        data["pasName"] = note.pasName;
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < note.notes.Length; i++)
        {
            if (i != 0)
            {
                builder.Append(";");
            }
            builder.Append(note.notes[i]);
        }
        data["notes"] = builder.ToString();

        // perfectTime is 4 for a finish move, 1 below level 6 and 2 from level 6 up.
        if (note.pasLvl < 0)
        {
            data["perfectTime"] = 4;
        }
        else if (note.pasLvl < 6)
        {
            data["perfectTime"] = 1;
        }
        else if (note.pasLvl >= 6)
        {
            data["perfectTime"] = 2;
        }

        // The base is 3 for a finish move; otherwise it is 1 below level 6 or 2 from 6 up, and the
        // next sequence adds 0 if under 6, 1 if 6 or above, or 3 if it is a finish move. E.g.
        // level 7 followed by -3 gives 5.
        if (note.pasLvl < 0)
        {
            data["punishmentCount"] = 3;
        }
        else if (note.pasLvl < 6)
        {
            if (nextNote.pasLvl < 0)
            {
                data["punishmentCount"] = 4;
            }
            else if (nextNote.pasLvl < 6)
            {
                data["punishmentCount"] = 1;
            }
            else
            {
                data["punishmentCount"] = 2;
            }
        }
        else
        {
            if (nextNote.pasLvl < 0)
            {
                data["punishmentCount"] = 5;
            }
            else if (nextNote.pasLvl < 6)
            {
                data["punishmentCount"] = 2;
            }
            else
            {
                data["punishmentCount"] = 3;
            }
        }

        m_curHitNotesIndex = 0;

        JsonData role = EventControl<DanceControl, int>.instance.GetDanceData("greenhand");

        // Sent only after the notes exist and have been laid out and centred.
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.BuildNotesDone, data.ToJson());
    }

    void ResetNotes()
    {
        DanceListManager.Pas note = m_notes[m_curNoteIndex];
        // Reverts every key to its base sprite and stops its hit animation, so a wrong key loses
        // all progress in the sequence.
        for (int i = 0; i < Math.Abs(note.pasLvl); i++)
        {
            UISpriteAnimation anim = _notes[i].transform.GetChild(1).GetComponent<UISpriteAnimation>();
            anim.isEnabled = false;
            UISprite sprite = _notes[i].transform.GetChild(0).GetComponent<UISprite>();
            sprite.spriteName = noteSpriteNames[tempViewNotes[i]];
        }

        // Reset and Play are invoked by name on the mask object's components, restarting its
        // effect from alpha 0.
        _noteGroupMask.SendMessage("Reset");
        _noteGroupMask.alpha = 0;
        _noteGroupMask.SendMessage("Play", true);

        m_curHitNotesIndex = 0;
    }

    void NoteClick(params object[] args)
    {
        string eventData = args[0] as string;
        JsonData data = JsonMapper.ToObject(eventData);
        int key = data["key_down"].ToInt();

        DanceListManager.Pas note = m_notes[m_curNoteIndex];
        // Presses after the last key has been matched are ignored until the next build.
        if (m_curHitNotesIndex < Math.Abs(note.pasLvl))
        {
            // Keys must be pressed in order; only the key at m_curHitNotesIndex counts.
            if (key == note.notes[m_curHitNotesIndex])
            {
                UISprite sprite = _notes[m_curHitNotesIndex].transform.GetChild(0).GetComponent<UISprite>();
                // Appending "1" switches to the sprite whose name has a trailing 1, e.g. X becomes
                // X1; ResetNotes restores the base name from noteSpriteNames.
                sprite.spriteName = sprite.spriteName + 1;
                UISpriteAnimation anim = _notes[m_curHitNotesIndex].transform.GetChild(1).GetComponent<UISpriteAnimation>();
                // Reset before enabling, so the hit animation starts from its first frame.
                anim.Reset();
                anim.isEnabled = true;

                m_curHitNotesIndex++;
            }
            else
            {
                ResetNotes();
            }
                
  
        }
    }

    void SpaceClick(params object[] args)
    {
        JsonData data = new JsonData();
        // Sends how many keys were matched, the signed level of the sequence and the strategy's
        // reversed key count, for judging elsewhere.
        data["notesHit"] = m_curHitNotesIndex;
        data["notesLevel"] = m_notes[m_curNoteIndex].pasLvl;
        // DanceNotesRevert returns the count set by its last getNotesView call, so this relies on
        // the current sequence having been built.
        data["revertKeysNum"] = danceNotesAbstract.GetRevertKeysNum(m_curNoteIndex);
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.NotesJudge, data.ToJson());
    }

    void JudgeResult(params object[] args)
    {
        _noteGroupBg.gameObject.SetActive(false);
        _noteGroupMask.gameObject.SetActive(false);
        _notesGroupPanel.SetActive(false);
        _noteBall.alpha = 0.5f;
        _ballBackgroud.alpha = 0.5f;
        _heartBeatImage.alpha = 0.5f;
        _notelevelTip.alpha = 0.5f;
        _noteLevelImage.alpha = 0.5f;
        _notelevelTip.gameObject.SetActive(true);
        _noteLevelImage.gameObject.SetActive(true);
        _noteFinishMove.gameObject.SetActive(false);

        // The next sequence's count is shown now, before NextNote advances the indices.
        DanceListManager.Pas nextNote = m_notes[m_nextNoteIndex];
        if(nextNote != null)
        {
            _noteLevelImage.spriteName = Math.Abs(nextNote.pasLvl).ToString();
        }
        

        string eventData = args[0] as string;
        JsonData data = JsonMapper.ToObject(eventData);
        int grade = data["grade"].ToInt();

        // NextNote reaches OnNextNote, which moves the strategy to the next sequence; the
        // following BuildNotes then displays it.
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.NextNote);
    }

    void EndNotes(params object[] args)
    {
        // Hiding the panel and removing these handlers ends note building and input for the round.
        _notesPanel.SetActive(false);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.BuildNotes,BuildNotes);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.NoteClick, NoteClick);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.SpaceClick, SpaceClick);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.JudgeResult, JudgeResult);
    }

    void OnNextNote(params object[] args)
    {
        danceNotesAbstract.OnNextNote();
    }

    void Update()
    {
        // Elapsed song time folded into one beat: with a 0.5 s beat and 1.2 s elapsed, the
        // remainder is 0.2 and the factor is 0.4; the heartbeat animation follows the same phase.
        float tempNoteProgress = (EventControl<DanceControl, int>.instance.passTime - _startNotesTime) % _noteProgress.duration;
        _noteProgress.tweenFactor = tempNoteProgress / _noteProgress.duration;
        _hearBeat[_hearBeat.clip.name].normalizedTime = _noteProgress.tweenFactor;
    }
}

/// <summary>
/// Holds the ordered list of note sequences and the index rules that DanceNotes reads through it.
/// </summary>
internal abstract class DanceNotesAbstract
{
    /// <summary>
    /// Order matters: InitializeData clears the list, setNodeDifficulty sets the difficulty and
    /// loop point, and makeNodes fills the list using that difficulty.
    /// </summary>
    public void InitData(int songDifficulty, byte danceMode)
    {
        InitializeData();
        setNodeDifficulty(songDifficulty, danceMode);
        makeNodes();
    }
    public List<DanceListManager.Pas> m_notes = new List<DanceListManager.Pas>();

    public abstract int m_curNoteIndex { get; }

    public abstract int m_nextNoteIndex { get; }

    /// <summary>
    /// 跳到下一个音符序列
    /// </summary>
    public abstract void OnNextNote();

    /// <summary>
    /// 获取下一个就要跳到的音符序列
    /// </summary>
    public abstract int GetNotesReq(int index);

    /// <summary>
    /// 获取炫技值;需要外部传进当前音符的下标
    /// </summary>
    public abstract int[] getNotesView(int m_curNoteIndex);

    /// <summary>
    /// 获取反向练习的总个数
    /// </summary>
    /// <returns></returns>
    public abstract int GetRevertKeysNum(int m_curNoteIndex);

    protected abstract void InitializeData();

    protected abstract void makeNodes();

    protected abstract void setNodeDifficulty(int songDifficulty, byte danceMode);
}

/// <summary>
/// Uses the template unchanged: keys are shown as stored and the reversed key count is 0.
/// </summary>
internal class DanceNotesNormal : DanceNotesTemplate
{

}

/// <summary>
/// Shows a copy of each sequence with some keys swapped; how many depends on the player's reverse
/// difficulty setting.
/// </summary>
internal class DanceNotesRevert : DanceNotesTemplate
{
    /// <summary>
    /// Count chosen by the latest getNotesView call and reported by GetRevertKeysNum.
    /// </summary>
    int tempCount;
    public override int[] getNotesView(int m_curNoteIndex)
    {
        DanceListManager.Pas pas = m_notes[m_curNoteIndex];

        // Setting 0 swaps none, 1 uses the sequence's counterkey and 2 its diffCountKey; any other
        // value keeps the count from the previous call.
        if (DataShortcut.M_DanceData.M_RevertModeDiff == 0)
        {
            // 低难度
            tempCount = 0;
        }
        else if (DataShortcut.M_DanceData.M_RevertModeDiff == 1)
        {
            // 默认难度，默认返回随机Counterkey
            tempCount = pas.counterkey;
        }
        else if (DataShortcut.M_DanceData.M_RevertModeDiff == 2)
        {
            // 高难度
            tempCount = pas.diffCountKey;
        }

        int[] notesView = getRevertNotesView(pas.notes, tempCount);

        return notesView;
    }

    private int[] getRevertNotesView(int[] notes, int tarCountKey)
    {
        // With nothing to swap, the stored array itself is returned, not a copy.
        if (tarCountKey <= 0)
        {
            return notes;
        }

        // Swaps are made on a copy, so the sequence stored in m_notes stays unchanged.
        int[] result = new int[notes.Length];
        notes.CopyTo(result, 0);

        List<int> tempList = new List<int>();
        int[] change = new int[tarCountKey];

        //计算实际可以替换的tarCountkey
        for (int i = 0; i < result.Length; i++)
        {
            // Only keys 0 and 1 can be swapped; their positions are the candidates.
            if (result[i] == 0 || result[i] == 1)
            {
                tempList.Add(i);
            }
        }

        // The count is capped at the number of candidates; GetRevertKeysNum still reports the
        // uncapped value.
        if (tarCountKey > tempList.Count)
        {
            tarCountKey = tempList.Count;
        }

        int num = 0;

        // Each pass picks a random remaining candidate and removes it, so no position is swapped
        // twice: 0 becomes 4 and 1 becomes 3. E.g. keys [0,2,1,0] with count 2 swap two of
        // positions 0, 2 and 3.
        for (int i = 0; i < tarCountKey; i++)
        {
            num = UnityEngine.Random.Range(0, tempList.Count);

            if (result[tempList[num]] == 0)
            {
                result[tempList[num]] = 4;
            }
            else if (result[tempList[num]] == 1)
            {
                result[tempList[num]] = 3;
            }

            tempList.RemoveAt(num);
        }

        return result;
    }

    /// <summary>
    /// Draws catchCount distinct entries from tempList at random, removing each one from the
    /// caller's list as it goes.
    /// </summary>
    private int[] GetRandomResult(List<int> tempList, int catchCount)
    {
        int[] changedKeys = new int[catchCount];

        //应该抽取多少数量的较近的键位进行替换
        int num = 0;

        for (int i = 0; i < catchCount; i++)
        {
            num = UnityEngine.Random.Range(0, tempList.Count);
            changedKeys[i] = tempList[num];
            tempList.RemoveAt(num);
        }

        return changedKeys;
    }

    public override int GetRevertKeysNum(int m_curNoteIndex)
    {
        return tempCount;
    }
}

/// <summary>
/// Builds the list from a difficulty-specific level sequence; after the last sequence, play loops
/// back to a fixed loop point rather than to the start.
/// </summary>
class DanceNotesTemplate : DanceNotesAbstract
{
    protected int _m_curNoteIndex;

    public override int m_curNoteIndex { get { return _m_curNoteIndex; } }

    protected int _m_nextNoteIndex;

    public override int m_nextNoteIndex { get { return _m_nextNoteIndex; } }

    /// <summary>
    /// Zero-based index to resume from after the last sequence: GetLoopPonit's value minus 1.
    /// </summary>
    protected int _m_noteLoopPoint;

    protected int _difficulty = 1;

    protected override void InitializeData()
    {
        m_notes.Clear();
        // Sequence 0 is current (the field's default in a fresh instance) and 1 is next.
        _m_nextNoteIndex = 1;
    }

    protected override void setNodeDifficulty(int songDifficulty, byte danceMode)
    {
        // E.g. battle mode with song difficulty 4 gives 5, and practice with song difficulty 2
        // gives 1.
        switch ((DANCE_MODE)danceMode)
        {
            case DANCE_MODE.DANCEMODE_HEARTBEAT:     // 心跳模式
                _difficulty = 3; 
                break;
            case DANCE_MODE.DANCEMODE_BATTLE:        // 超越模式
                _difficulty = songDifficulty > 3 ? 5 : 4; 
                break;
            default:                                     // 单人练习
                _difficulty = songDifficulty > 3 ? 2 : 1; 
                break;
        }
        _m_noteLoopPoint = Singleton<DancePathManager>.instance.GetLoopPonit(_difficulty) - 1;
    }

    protected override void makeNodes()
    {
        // prepareNotes is called once, then each level in the pool becomes one sequence through
        // GetNoteByLevel.
        List<int> notesLvlPool = Singleton<DancePathManager>.instance.GetNotesSeq(_difficulty);
        Singleton<DanceListManager>.instance.prepareNotes();
        for (int i = 0; i < notesLvlPool.Count; i++)
        {
            m_notes.Add(Singleton<DanceListManager>.instance.GetNoteByLevel(notesLvlPool[i]));
        }
    }

    public override void OnNextNote()
    {
        // E.g. with 10 sequences and loop point 4, current 9 moves to 4 with next 5, and current 8
        // moves to 9 with next wrapped to 4.
        _m_curNoteIndex++;
        if (_m_curNoteIndex >= m_notes.Count)
        {
            _m_curNoteIndex = _m_noteLoopPoint;
        }
        _m_nextNoteIndex = _m_curNoteIndex + 1;
        if (_m_nextNoteIndex >= m_notes.Count) 
        {
            _m_nextNoteIndex = _m_noteLoopPoint;
        }
    }

    public override int GetNotesReq(int index)
    {
        int ret = index + 1;

        if (ret >= m_notes.Count)
        {
            ret = _m_noteLoopPoint;
        }

        return ret;
    }

    /// <summary>
    /// Returns the stored array itself, so callers must not modify it.
    /// </summary>
    public override int[] getNotesView(int m_curNoteIndex)
    {
        return m_notes[m_curNoteIndex].notes;
    }

    public override int GetRevertKeysNum(int m_curNoteIndex)
    {
        return 0;
    }
}
