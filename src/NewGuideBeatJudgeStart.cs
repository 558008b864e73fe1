/*
 * Starts watching dance judgements for one named grade and completes at once with step 0. Each
 * later judgement overwrites isConditionTrue with whether its grade equals the target exactly, so
 * the last judgement before IsConditionTrue is called decides. The constructor publishes the
 * newest instance through the static field that NewGuideBeatJudgeFinish reads.
 */
using LitJson;

public class NewGuideBeatJudgeStart : InstructionHandller
{
    public static NewGuideBeatJudgeStart instance;
    private StepOverDelegate stepCallBack;
    private int grade;
    private bool isConditionTrue;

    public NewGuideBeatJudgeStart()
    {
        // Each construction replaces the static instance, so readers see only the latest one.
        instance = this;
    }

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        stepCallBack = stepOverDel;
        // Perfect to Miss map to 0 to 4. An unknown name keeps the previous grade, which is 0 on a
        // fresh instance.
        switch (param[0])
        {
            case "Perfect":
                grade = 0;
                break;
            case "Great":
                grade = 1;
                break;
            case "Cool":
                grade = 2;
                break;
            case "Bad":
                grade = 3;
                break;
            case "Miss":
                grade = 4;
                break;
        }
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, OnBeat);
        StepCallBack();
    }

    void StepCallBack()
    {
        stepCallBack(0);
    }

    public void Stop()
    {
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.JudgeResult, OnBeat);
    }

    void OnBeat(params object[] objs)
    {
        string noteResult = (string)objs[0];
        JsonData resultData = JsonMapper.ToObject(noteResult);
        int grade = resultData["grade"].ToInt();
        if (grade == this.grade)
            isConditionTrue = true;
        else
            isConditionTrue = false;
    }

    public bool IsConditionTrue()
    {
        // Reading the result also stops listening, so it should be called once, after the
        // judgements of interest.
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.JudgeResult, OnBeat);
        return isConditionTrue;
    }
}
