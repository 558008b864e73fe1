/// <summary>
/// Starts a condition listener chosen by name (Task, Level, Beat or SevenDayGift) with the given
/// parameter, and steps over with 0 when that listener reports state 0. The constructor stores the
/// newest instance statically, and NewGuideConditionResult reads it later through Result to ask the
/// same listener for its outcome. Stop only drops the callback, so a later report is ignored.
/// </summary>
public class NewGuideConditionJudge : InstructionHandller
{
    private static NewGuideConditionJudge _instance;
    public static NewGuideConditionJudge instance
    {
        get
        {
            return _instance;
        }
    }

    private StepOverDelegate stepOverCallBack;
    private IConditionListenr conditionListener;
    private string judgeType = string.Empty;
    private string judgeParam = string.Empty;

    public NewGuideConditionJudge()
    {
        _instance = this;
    }

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        stepOverCallBack = stepOverDel;
        judgeType = param[0];
        judgeParam = param[1];

        switch (judgeType)
        {
            case "Task":
                conditionListener = new TaskConditionListener();
                break;
            case "Level":
                conditionListener = new LevelConditionListener();
                break;
            case "Beat":
                conditionListener = new BeatConditionListener();
                break;
            case "SevenDayGift":
                conditionListener = new SevenGiftConditionListener ();
                break;
        }
        conditionListener.StartListen(judgeParam, StepOver);
    }

    void StepOver(int state = 0)
    {
        if (state == 0 && stepOverCallBack != null)
            stepOverCallBack(0);
    }

    public void Stop()
    {
        stepOverCallBack = null;
    }

    public bool Result()
    {
        return conditionListener.FinishResult();
    }
}
