/*
 * Maps a grade name to a numeric threshold, subscribes to the dance judge-result event, and
 * records whether the first judgement it receives is that grade or better. StartListen reports
 * readiness at once by calling the init callback with 0. FinishResult returns the recorded
 * outcome, which stays false until a judgement arrives.
 */
using LitJson;

public class BeatConditionListener : IConditionListenr
{
    private string beatName = string.Empty;
    private ListenerInitCallBack initCallBack;

    private int gradeRequired;
    private bool result = false;
    public void StartListen(string param, ListenerInitCallBack initCallBack = null)
    {
        this.initCallBack = initCallBack;
        beatName = param;
        // Lower numbers are better grades, Perfect 0 to Miss 4. An unknown name keeps the previous
        // value, which is 0 on a fresh instance.
        switch (param)
        {
            case "Perfect":
                gradeRequired = 0;
                break;
            case "Great":
                gradeRequired = 1;
                break;
            case "Cool":
                gradeRequired = 2;
                break;
            case "Bad":
                gradeRequired = 3;
                break;
            case "Miss":
                gradeRequired = 4;
                break;
        }
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, OnBeat);
        if (initCallBack != null)
            initCallBack(0);
    }

    public bool FinishResult()
    {
        return result;
    }

    void OnBeat(params object[] objs)
    {
        // Unsubscribing first makes this a one-shot check of a single judgement. A later judgement
        // does not change the result.
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.JudgeResult, OnBeat);
        string noteResult = (string)objs[0];
        JsonData resultData = JsonMapper.ToObject(noteResult);
        int grade = resultData["grade"].ToInt();
        if (grade <= gradeRequired)
            result = true;
        else
            result = false;
    }
}
