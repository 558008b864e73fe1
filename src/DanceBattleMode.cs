/*
 * Runs a dance-battle round that walks a looping note path and, at configured path positions,
 * plays provoke moves automatically. OnStart picks the configuration by difficulty and turns the
 * path into beat gaps. OnBeatStart advances the note index when the previous note's gap has passed
 * and calls ProvokeDance, which arms or disarms auto-provoke. While it is armed, OnBeatTime fires
 * the provoke event three quarters of the way through a waiting beat, and OnBeatEndHandler skips
 * straight to the next beat.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DanceBattleMode : DanceMode
{
    protected override bool isAsync
    {
        get
        {
            return false;
        }
    }

    private int m_NotePathLength;
    private int m_NoteLoopPoint;

    private int m_NoteIndex;

    private List<int> m_ProvokeNoteIndexList = new List<int>();

    /// <summary>
    /// 0 is off, 1 is armed and waiting for the trigger point, and 2 means the provoke event has
    /// fired for this note.
    /// </summary>
    private int m_ProvokeFlag;

    private List<int> m_NoteBeatPath = new List<int>();
    private int m_LastNoteBeats;

    protected override void OnStart()
    {
        // 根据歌曲难度选择挑衅配置
        int songDifficulty = EventControl<DanceControl, int>.instance.GetDanceData("songDifficulty").ToInt();
        // Difficulties above 3 use configuration 5, all others use 4.
        int difficulty = songDifficulty > 3 ? 5 : 4;
        DanceBattleCSVModel battleModel = Singleton<DanceBattleCSVManager>.instance[difficulty];

        // 初始化挑衅音符
        m_ProvokeNoteIndexList.AddRange(battleModel.pasLvList);

        // 初始化音符路线相关
        DancePathManager.DancePathModel pathModel = Singleton<DancePathManager>.instance[difficulty];
        List<int> noteList = Singleton<DancePathManager>.instance.GetNotesSeq(difficulty);
        m_NotePathLength = noteList.Count;
        m_NoteLoopPoint = pathModel.loopPoint;
        // Beat gap per note: negative values give 4, values 0 to 5 give 1, and 6 and up give 2.
        foreach (int value in noteList)
        {
            if (value < 0)          // foot
            {
                m_NoteBeatPath.Add(4);
            }
            else if (value < 6)     // hand
            {
                m_NoteBeatPath.Add(1);
            }
            else
            {
                m_NoteBeatPath.Add(2);
            }
        }
    }

    protected override void OnBeatTime(int beats, float deltaTime, LEVEL_STEP levelStep)
    {
        // 自动配合音符到剩下25%时开启挑衅开关
        if (m_ProvokeFlag == 1 && levelStep == LEVEL_STEP.LS_WAIT_FOR_HITTING && deltaTime / _oneBeatTime >= 0.75)
        {
            EventControl<DanceControl, int>.instance.TriggerEvent(BattleEvent.ProvokeDance);
            _judgeBeats = beats;
            m_ProvokeFlag = 2;
        }
    }

    protected override void OnBeatStart()
    {
        // A new note starts at index 0, or when the beats since the last note are a multiple of
        // the previous note's gap. For example, a gap-4 note at beat 8 makes the next note start
        // at beat 12. The index-0 test short-circuits, so GetNotePathIndex(-1) is never used as a
        // list index.
        if (m_NoteIndex == 0 || (_beats - m_LastNoteBeats) % m_NoteBeatPath[GetNotePathIndex(m_NoteIndex - 1)] == 0)
        {
            ProvokeDance();
            ++m_NoteIndex;
            m_LastNoteBeats = _beats;
        }
    }

    protected override bool OnBeatEndHandler(LEVEL_STEP levelStep)
    {
        // 自动配合时强制更新下一小节音符
        if (levelStep == LEVEL_STEP.LS_WAIT_FOR_HITTING && m_ProvokeFlag != 0)
        {
            GotoNextBeat();
            OnBeatEnd();
            return true;
        }

        return base.OnBeatEndHandler(levelStep);
    }

    private void ProvokeDance()
    {
        // Adding one turns the zero-based path index into the position compared with pasLvList.
        int notePathIndex = GetNotePathIndex(m_NoteIndex) + 1;
        if (m_ProvokeNoteIndexList.Contains(notePathIndex))
        {
            JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
            JsonData redTeamList = danceData["red_team"];
            JsonData blueTeamList = danceData["blue_team"];

            // 双方队伍都有人时开启自动挑衅
            if (redTeamList.Count != 0 && blueTeamList.Count != 0)
            {
                // 关闭 轨迹提示 键盘踏板输入
                SwitchNotes(false);
                KeyboardSwitch(false, true);
                m_ProvokeFlag = 1;
            }
        }
        else if (m_ProvokeFlag != 0)
        {
            SwitchNotes(true);
            KeyboardSwitch(true, true);
            m_ProvokeFlag = 0;
        }
    }

    // 获取音符路径数组下标
    private int GetNotePathIndex(int noteIndex)
    {
        if (noteIndex < 0)
            return -1;
        // Plays the indices before the loop point once, then cycles over the rest. Example with
        // length 10 and loopPoint 4: indices 0 to 9 map to themselves, 10 maps to 3 and 16 maps to
        // 9. C# remainder keeps the dividend's sign, so an early index such as 0 gives (-3 % 7) +
        // 3 = 0.
        return (noteIndex - (m_NoteLoopPoint - 1)) % (m_NotePathLength - (m_NoteLoopPoint - 1)) + (m_NoteLoopPoint - 1);
    }
}
