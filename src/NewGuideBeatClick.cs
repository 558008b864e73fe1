/*
 * Walks the player through a sequence of beat-ball clicks. When notes are built in the target
 * scene, it splits the note list from the event's JSON on ';'. For each entry it drives one reused
 * NewGuideClick on the matching ball path, and moves on when that click step calls back. After the
 * last entry, or on a scene change that leaves the target scene, it stops and reports 0.
 */
using System;
using LitJson;

public class NewGuideBeatClick : InstructionHandller
{
    private StepOverDelegate stepCallBack;
    private bool isForceGuide;
    private string sceneName = string.Empty;
    private string downBeatBallPath = "StateGame/DanceKeyboard/Anchor - Right/PanelBall/BlueBall";
    private string leftBeatBallPath = "StateGame/DanceKeyboard/Anchor - Right/PanelBall/YellowBall";
    private string upBeatBallPath = "StateGame/DanceKeyboard/Anchor - Right/PanelBall/PinkBall";

    private string[] notes;
    private int index;

    private InstructionHandller instructionClick;

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        stepCallBack = stepOverDel;
        // '1' means forced guidance; any other value is passed to each click as '2'.
        isForceGuide = param[0].Equals("1") ? true : false;
        // param needs at least four entries, since index 3 is read without a length check.
        sceneName = param[3] == null ? string.Empty : param[3];
        // Subscribes now only if already in the named scene, or, with no scene named, in any state
        // whose name ends with 'Game'. Otherwise the subscription waits for ChangeScene.
        if (((String.IsNullOrEmpty(sceneName) && Singleton<SwitchSceneManager>.instance.GetCurState().ToString().EndsWith("Game")) || sceneName.Equals(Singleton<SwitchSceneManager>.instance.GetCurState().ToString())))
            EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.BuildNotesDone, BuildNoteDone);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.EnterScene, ChangeScene);
    }

    public void Stop()
    {
        if (instructionClick != null)
        {
            instructionClick.Stop();
        }
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.EnterScene, ChangeScene);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.BuildNotesDone, BuildNoteDone);
    }

    private void StepOver(int nextStep = 0)
    {
        // Stop unsubscribes and stops the inner click before the caller hears 0.
        Stop();
        stepCallBack(0);
    }

    private void ChangeScene(params object[] objs)
    {
        // When the event's first argument is the target scene and the second is not, it waits for
        // notes. In the reverse case the step ends.
        if (objs[0].ToString().Equals(sceneName) && !objs[1].ToString().Equals(sceneName))
            EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.BuildNotesDone, BuildNoteDone);
        else if (!objs[0].ToString().Equals(sceneName) && objs[1].ToString().Equals(sceneName))
            StepOver(0);
    }

    private void BuildNoteDone(object[] objs)
    {
        string noteResult = (string)objs[0];
        JsonData resultData = JsonMapper.ToObject(noteResult);
        // Entries are note codes. For example, '0;2;1' asks for a blue, then a yellow, then a pink
        // ball click.
        notes = resultData["notes"].ToString().Split(new char[] { ';' });
        index = 0;
        ClickNext(0);
    }

    private void ClickNext(int nextStep = 0)
    {
        // ClickNext is also the callback handed to each click step, so each finished click leads
        // here for the next entry.
        if (index >= notes.Length)
        {
            StepOver(0);
            return;
        }
        if (instructionClick == null)
            instructionClick = new NewGuideClick();
        // Only the codes '0', '1' and '2' start a click. The same NewGuideClick resets its own
        // state on each call.
        switch (notes[index])
        {
            case "0":
                instructionClick.HandleInstruction(ClickNext, new string[] { isForceGuide ? "1" : "2", downBeatBallPath , "OnClick", sceneName});
                break;
            case "2":
                instructionClick.HandleInstruction(ClickNext, new string[] { isForceGuide ? "1" : "2", leftBeatBallPath, "OnClick", sceneName });
                break;
            case "1":
                instructionClick.HandleInstruction(ClickNext, new string[] { isForceGuide ? "1" : "2", upBeatBallPath, "OnClick", sceneName });
                break;
        }
        // index moves past the entry just handed off.
        index++;
    }
}
