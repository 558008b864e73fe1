/// <summary>
/// Parses two step ids and immediately reports the first if the latest NewGuideConditionJudge
/// listener's result is true, otherwise the second. It has nothing to undo on Stop.
/// </summary>
public class NewGuideConditionResult : InstructionHandller
{
    int stepTrue;
    int stepFalse;
    StepOverDelegate stepCallBack;

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        stepCallBack = stepOverDel;
        stepTrue = int.Parse(param[0]);
        stepFalse = int.Parse(param[1]);
        if (NewGuideConditionJudge.instance.Result())
            StepOver(stepTrue);
        else
            StepOver(stepFalse);
    }

    void StepOver(int nextStepId = 0)
    {
        stepCallBack(nextStepId);
    }

    public void Stop()
    {
    }
}
