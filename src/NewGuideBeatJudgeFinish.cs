/// <summary>
/// Parses two step ids and at once reports the first if NewGuideBeatJudgeStart's latest recorded
/// judgement matched, otherwise the second. It holds no listeners.
/// </summary>
public class NewGuideBeatJudgeFinish : InstructionHandller
{
    private StepOverDelegate stepOver;
    private int stepTrue;
    private int stepFalse;

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        stepOver = stepOverDel;
        stepTrue = int.Parse(param[0]);
        stepFalse = int.Parse(param[1]);
        StepOver();
    }

    void StepOver()
    {
        if (NewGuideBeatJudgeStart.instance.IsConditionTrue())
            stepOver(stepTrue);
        else
            stepOver(stepFalse);
    }

    public void Stop()
    {

    }
}
