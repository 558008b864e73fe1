/*
 * Drives the club dance mode as a beat-driven state machine that goes from None to Show, Match,
 * Result and then Club. OnBeatStart runs once per beat, advances the state, and raises club events
 * through the shared DanceControl event hub. CalculateShowSlot reads the "slots" map from the
 * shared dance JSON and hands out slot numbers in ascending order, first for the solo shows and
 * then again for the PK rounds. The _clubState setter is where each transition switches notes,
 * keyboard and camera, and where it records the beat a timed phase starts on. Scoring gives fixed
 * points per grade, multiplied while the local player is on show, and grade effects are
 * suppressed.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class DanceClubMode : DanceMode
{
    /// <summary>
    /// The mode passes through these states in declaration order. Club is the last state, and
    /// nothing in OnBeatStart leaves it.
    /// </summary>
    enum ClubState
    {
        None,
        Show,
        Match,
        Result,
        Club
    }

    /// <summary>
    /// Holds all mutable club state in one object, so the private properties below are thin views
    /// over these fields.
    /// </summary>
    class ClubData
    {
        public ClubState clubState;
        public int showIndex;
        public int showSlot;
        public int stateStartBeats;
        public string showName;
    }

    ClubData _clubData = new ClubData();

    /// <summary>
    /// Side effects run only on a real change, and the event fires before the new state is stored.
    /// _showIndex is reset on every change, so CalculateShowSlot restarts from the lowest slot when
    /// Match begins. Match and Result stamp _stateStartBeats with the current beat, and _stateBeats
    /// counts from that stamp.
    /// </summary>
    private ClubState _clubState
    {
        get { return _clubData.clubState; }
        set
        {
            if (_clubData.clubState != value)
            {
                switch (value)
                {
                    case ClubState.Show:
                        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ShowStart);
                        break;

                    case ClubState.Match:
                        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.MatchStart);
                        SwitchNotes(false);
                        KeyboardSwitch(false, true);
                        LockCamera(true, 12); //自由切割都关闭，镜头视角拉到12号机位
                        _stateStartBeats = _beats;
                        break;

                    case ClubState.Result:
                        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.MatchResult);
                        _stateStartBeats = _beats;
                        break;

                    case ClubState.Club:
                        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ClubStart);
                        SwitchNotes(true);
                        KeyboardSwitch(true, true);
                        LockCamera(false, 12); //自由切割都开启，镜头视角恢复自由
                        break;
                }

                _showIndex = 0;
                _clubData.clubState = value;
            }
        }
    }

    private int _showIndex
    {
        get { return _clubData.showIndex; }
        set { _clubData.showIndex = value; }
    }
    //展示位
    private int _showSlot
    {
        get { return _clubData.showSlot; }
        set { _clubData.showSlot = value; }
    }
    //我的Slot位
    private int _mySlot
    {
        // Parses the whole dance JSON on every read.
        get { return EventControl<DanceControl, int>.instance.GetDanceData("my_slot").ToInt(); }
    }
    //是否是我在展示
    private bool _showMine
    {
        // Stays false in Result and Club even when the slot matches, so the score multiplier and
        // the show-only branches apply only while showing or matching.
        get { return _showSlot == _mySlot && (_clubState == ClubState.Show || _clubState == ClubState.Match); }
    }
    //展示角色名
    private string _showName
    {
        get { return _clubData.showName; }
        set { _clubData.showName = value; }
    }
    //表演开始时间
    private int _stateStartBeats
    {
        get { return _clubData.stateStartBeats; }
        set { _clubData.stateStartBeats = value; }
    }
    //当前表演状态经历的节拍数
    private int _stateBeats { get { return _beats - _stateStartBeats; } }

    protected override bool isAsync { get { return false; } }

    protected override void InitEventHandler()
    {
        base.InitEventHandler();
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.MatchChoose, MatchChoose);
    }

    /// <summary>
    /// The first beat moves None to Show, and the Show block then runs on the same beat. A
    /// transition made in one block is seen by the blocks after it in this same call.
    /// </summary>
    protected override void OnBeatStart()
    {
        if (_clubState == ClubState.None)
        {
            _clubState = ClubState.Show;
        }

        // Every clubShowBeats beats the next slot gets a solo. For example, with clubShowBeats =
        // 8, this happens on beats 0, 8, 16 and so on. Once every slot has been shown, the mode
        // enters Match. The setter stamps this beat, so the Match block below sees matchBeats 0
        // right away and picks the first PK slot.
        if (_clubState == ClubState.Show && _beats % GlobalManager.instance.clubShowBeats == 0)
        {
            CalculateShowSlot();
            if (_showSlot == -1)
            {
                _clubState = ClubState.Match;
            }
            else
            {
                if (_showMine)
                {
                    JsonData jdata = new JsonData();
                    jdata["duration"] = GlobalManager.instance.clubShowBeats * _oneBeatTime;
                    EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ShowMine, jdata.ToJson());
                }
                //触发全体展示事件
                JsonData jdata1 = new JsonData();
                jdata1["slot"] = _showSlot;
                EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ShowRole, jdata1.ToJson());
            }
        }

        if (_clubState == ClubState.Show && !_showMine && !_onlooker)
        {
            // Keeps the motion name up to and including its last underscore and appends the cheer
            // motion, adding "1" on odd beats so two clips alternate. For example, "a_walk"
            // becomes "a_" plus the cheer motion. A name with no underscore yields an empty
            // prefix.
            string pasName = curPasName.Remove(curPasName.LastIndexOf("_") + 1);
            //全民拍手
            curPasName = pasName + GlobalManager.instance.clubCheerMotion + (_beats % 2 == 0 ? string.Empty : "1");
        }

        if (_clubState == ClubState.Match)
        {
            // Each PK round lasts clubOneMatchBeats beats. At offset 0 the previous round's
            // chooser and approval are closed and the next slot is picked. When no slot is left,
            // the mode moves to Result.
            int matchBeats = _stateBeats % GlobalManager.instance.clubOneMatchBeats;
            if (matchBeats == 0)
            {
                //挑战打断
                SwitchChoose(false);
                //结束审批
                FinishApprove();
                //计算PK位
                CalculateShowSlot();
                if (_showSlot == -1)
                {
                    //无PK位打断
                    _clubState = ClubState.Result;
                }
                else
                {
                    //触发PK事件
                    JsonData jdata = new JsonData();
                    jdata["slot"] = _showSlot;
                    EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.MatchRole, jdata.ToJson());
                }
            }

            // Checked again because the block above may have just moved the mode to Result.
            if (_clubState == ClubState.Match)
            {
                // At clubChooseBeats, the chooser closes for everyone except the player on show.
                // At clubChooseBeats + clubChoosePasBeats + clubApproveBeats, ChooseFinish fires,
                // and the player on show also closes approval.
                if (matchBeats == GlobalManager.instance.clubChooseBeats)
                {
                    if (!_showMine)
                    {
                        SwitchChoose(false);
                    }
                }
                //选择阶段结束
                else if (matchBeats == GlobalManager.instance.clubChooseBeats + GlobalManager.instance.clubChoosePasBeats + GlobalManager.instance.clubApproveBeats)
                {
                    //触发选择结束事件
                    EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ChooseFinish);
                    if (_showMine)
                    {
                        FinishApprove(); //结束审批
                    }
                }
            }
        }

        // Result lasts clubMatchResultBeats beats, counted from the beat it was entered, and then
        // free club play starts.
        if (_clubState == ClubState.Result && _stateBeats == GlobalManager.instance.clubMatchResultBeats)
        {
            _clubState = ClubState.Club;
        }
    }

    /// <summary>
    /// The slot values are sorted, and each call returns the next slot value at or above
    /// _showIndex. For slots {0,2,5}, successive calls give 0, 2, 5 and then -1, with _showIndex
    /// ending at 1, 3 and 6. After -1, _showSlot and _showName stay cleared until a state change
    /// resets _showIndex. The roles map must have an entry keyed by each slot number. The code
    /// reads the last element of the list, so it needs at least one slot.
    /// </summary>
    private void CalculateShowSlot()
    {
        JsonData djdata = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        JsonData sjdata = djdata["slots"];
        List<int> slots = new List<int>();
        foreach (string key in sjdata.Keys)
        {
            slots.Add(sjdata[key].ToInt());
        }

        //按升序排序
        slots.Sort();

        //未展示有效位
        if (_showIndex == 0 || _showSlot < slots[slots.Count - 1])
        {
            while (!slots.Contains(_showIndex)) _showIndex++;
            _showSlot = _showIndex++;
            _showName = djdata["roles"][_showSlot.ToString()]["name"].ToString();
        }
        //已展示完毕
        else
        {
            _showSlot = -1;
            _showName = null;
        }
    }

    /// <summary>
    /// In Match and Result, a beat that is waiting for hits is skipped at once. The method moves to
    /// the next beat and ends it, returning true without calling the base handler, so the beat
    /// count keeps running with no input.
    /// </summary>
    protected override bool OnBeatEndHandler(LEVEL_STEP levelStep)
    {
        //俱乐部模式补偿节拍
        if (levelStep == LEVEL_STEP.LS_WAIT_FOR_HITTING)
        {
            if (_clubState == ClubState.Match || _clubState == ClubState.Result)
            {
                GotoNextBeat();
                OnBeatEnd();
                return true;
            }
        }
        return base.OnBeatEndHandler(levelStep);
    }


    protected override float CalculateBaseScore(int grade, int notesLevel, int combo, int revertKeysNum)
    {
        int[] points = new int[]
        {
            GlobalManager.instance.clubPrefectPoint, GlobalManager.instance.clubGreatPoint, GlobalManager.instance.clubCoolPoint,
            GlobalManager.instance.clubBadPoint, GlobalManager.instance.clubMissPoint
        };
        // The grade indexes the points in the order Perfect, Great, Cool, Bad, Miss, so only 0 to
        // 4 are valid. For example, if clubGreatPoint were 5 and clubMineMultiples were 3, a Great
        // scored while on show would give 15.
        return points[grade] * (_showMine ? GlobalManager.instance.clubMineMultiples : 1);
    }

    protected override float CalculateExtraScore(int grade, int notesLevel, int combo)
    {
        return 0;
    }

    protected override void PlayGradeEffect(string roleName, int grade, int combo)
    {
        //无特效
    }

    /// <summary>
    /// Answers a MatchChoose event by asking to choose the role currently being shown or matched.
    /// </summary>
    private void MatchChoose(object[] args)
    {
        JsonData jdata = new JsonData();
        jdata["roleName"] = _showName;
        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ChooseRequest, jdata.ToJson());
    }

    private void LockCamera(bool lockCamera)
    {
        JsonData jdata = new JsonData();
        jdata["lock"] = lockCamera;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwitchCamera, jdata.ToJson());
    }

    /// <summary>
    /// Used with camera 12 when Match starts and when Club starts, as the state setter shows.
    /// </summary>
    private void LockCamera(bool lockCamera, int toCamera)
    {
        JsonData jdata = new JsonData();
        jdata["lock"] = lockCamera;
        jdata["toCamera"] = toCamera;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwitchCamera, jdata.ToJson());
    }

    private void SwitchChoose(bool show)
    {
        JsonData jdata = new JsonData();
        jdata["show"] = show;
        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ChooseSwitch, jdata.ToJson());
    }

    /// <summary>
    /// FinishApprove calls this with show false and index 0 to close approval.
    /// </summary>
    private void SwitchApprove(bool show, int indexFromOne)
    {
        JsonData jdata = new JsonData();
        jdata["show"] = show;
        jdata["approve_trigger"] = indexFromOne;
        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ApproveSwitch, jdata.ToJson());
    }

    private void FinishApprove()
    {
        SwitchApprove(false, 0);
    }
}
