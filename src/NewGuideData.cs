/*
 * Tracks the player's new-player guide progress and hands out the instruction for the current
 * guide step. Guide ids arrive from the server reply in OnGuideGetStepIdAck and from the condition
 * listener through GuideChange. GuideChange keeps a sorted queue of pending ids and a list of
 * finished ids, and reports each change back through NewGuideNetEvent. StepOn walks the step rows
 * of the current guide and, when they run out, loads the lowest queued guide via LoadGuideById.
 * GetCurrentInstruction reads the current step and calls StepOn when that step is missing.
 */
using System.Collections.Generic;

public class NewGuideData : Singleton<NewGuideData>
{
    public delegate void GuideDataCallBack();

    /// <summary>
    /// Guide id of the first guide table row with a nonzero inviteOn. Finishing that guide turns
    /// inviting on, and 0 means no such row exists.
    /// </summary>
    private int inviteOnId = 0;

    /// <summary>
    /// Pending guide ids. GuideChange re-sorts this list after every add or remove, so index 0 is
    /// the lowest queued id.
    /// </summary>
    private List<int> guideIds = new List<int>();
    private List<int> finishedGuideIds = new List<int>();

    /// <summary>
    /// Step rows of the guide currently running, loaded from the step table by LoadGuideById.
    /// </summary>
    private List<StepCsv> guideSteps = new List<StepCsv>();

    /// <summary>
    /// Both ids are -1 until a guide is loaded and again after SkipGuide. StepOn sets both to 0
    /// when no further guide has steps.
    /// </summary>
    private int currentGuideId = -1;
    private int currentStepId = -1;

    private NewGuideConditionListener conditionListener = null;
    public GuideDataCallBack startCallBack = null;


	/// <summary>
	/// The guide table is read 1-based, rows 1 through count, and the scan stops at the first row
	/// with a nonzero inviteOn.
	/// </summary>
	public NewGuideData()
	{
        conditionListener = new NewGuideConditionListener();
        for (int i = 1; i <= GuideCsvManager.instance.count; i++)
		{
			if (0 != GuideCsvManager.instance[i].inviteOn)
			{
                inviteOnId = GuideCsvManager.instance[i].guideId;
                break;
            }
        }
	}

    /// <summary>
    /// Restores the constructor's state, drops the start callback and requests the guide id again.
    /// The reply in OnGuideGetStepIdAck refills the lists, so steps can only be served after it
    /// arrives.
    /// </summary>
    public void ReSetData()
    {
        LogManager.instance.DebugLog("NewPlayerGuide: reset data");
        currentGuideId = -1;
        currentStepId = -1;
        inviteOnId = 0;
        for (int i = 1; i <= GuideCsvManager.instance.count; i++)
        {
            if (0 != GuideCsvManager.instance[i].inviteOn)
            {
                inviteOnId = GuideCsvManager.instance[i].guideId;
                break;
            }
        }
        guideIds.Clear();
        finishedGuideIds.Clear();
        guideSteps.Clear();
        startCallBack = null;
        NewGuideNetEvent.instance.GuideGetStepIdReq();
    }

    /// <summary>
    /// Returns true when a step is available afterwards. A nonzero nextStepId jumps to that step of
    /// the current guide if it exists; otherwise the step number advances by one. Example: guide 5
    /// has steps 1 to 3 and is at step 2. One call moves it to step 3; the next finds no step 4 and
    /// loads guideIds[0] at step 1.
    /// </summary>
    public bool StepOn(int nextStepId = 0)
    {
        if (0 != nextStepId)
        {
            foreach (StepCsv t_steps in guideSteps)
            {
                if (t_steps.guideId == currentGuideId && t_steps.stepId == nextStepId)
                {
                    currentStepId = nextStepId;
                    return true;
                }
            }
        }

        foreach (StepCsv t_steps in guideSteps)
        {
            if (t_steps.guideId == currentGuideId && t_steps.stepId == currentStepId + 1)
            {
                currentStepId += 1;
                return true;
            }
        }

        // Guides leave guideIds only when reported finished through GuideChange. So if the current
        // guide is still the lowest queued id, it is loaded again from step 1.
        guideSteps.Clear();
        if (guideIds.Count > 0)
        {
            guideSteps = LoadGuideById(guideIds[0]);
            if (guideSteps.Count > 0)
            {
                return true;
            }
        }
        // Nothing is left to run, so both ids become 0 and GetCurrentInstruction ends up returning
        // null.
        currentGuideId = 0;
        currentStepId = 0;
        guideSteps.Clear();
        return false;
    }


    /// <summary>
    /// Acts only once a guide is loaded. Reporting it finished removes it from the queue, and the
    /// -1 ids make the next GetCurrentInstruction load the next queued guide.
    /// </summary>
    public void SkipGuide()
    {
        if (currentGuideId > 0)
        {
            GuideChange(new int[0], new int[1]{currentGuideId});

            currentGuideId = -1;
            currentStepId = -1;
            guideSteps.Clear();
        }
    }

    /// <summary>
    /// Returns instruction, param1, param2, param3 as text and sceneName, in that order. When the
    /// current step row is absent it advances with StepOn and retries, and the recursion ends with
    /// null once StepOn returns false.
    /// </summary>
    public string[] GetCurrentInstruction()
    {
        foreach (StepCsv stepCsv in guideSteps)
        {
            if (stepCsv.guideId == currentGuideId && stepCsv.stepId == currentStepId)
            {
                return new string[5] { stepCsv.instruction, stepCsv.param1, stepCsv.param2, "" + stepCsv.param3, stepCsv.sceneName };
            }
        }
        if (StepOn(0))
        {
            return GetCurrentInstruction();
        }
        LogManager.instance.DebugLog("NewPlayerGuide: can not get current instruction!!!");
        return null;
    }

    /// <summary>
    /// Scans the step table, 1-based, for rows of this guide. Only a non-empty result moves the
    /// current guide to it at step 1; an empty result leaves the ids unchanged.
    /// </summary>
    List<StepCsv> LoadGuideById(int guideId)
    {
        List<StepCsv> list = new List<StepCsv>();
        for (int i = 1; i <= StepCsvManager.instance.count; i++)
        {
            if (StepCsvManager.instance[i].guideId == guideId)
            {
                list.Add(StepCsvManager.instance[i]);
            }
        }
        if (list.Count > 0)
        {
            currentGuideId = guideId;
            currentStepId = 1;
        }
        return list;
    }
    
    /// <summary>
    /// Finished ids are processed before started ones, so an id present in both arrays ends up
    /// finished and is never queued. Each newly finished id is sent to the server with state 1, and
    /// each newly queued id with state 0. Ids already known are ignored.
    /// </summary>
    void GuideChange(int[] startGuideIds, int[] finishGuideIds)
    {
        for (int i = 0; i < finishGuideIds.Length; i++)
        {
            if (!finishedGuideIds.Contains(finishGuideIds[i]))
            {
                if (guideIds.Contains(finishGuideIds[i]))
                {
                    guideIds.Remove(finishGuideIds[i]);
                    guideIds.Sort();
                }
                finishedGuideIds.Add(finishGuideIds[i]);
                NewGuideNetEvent.instance.GuideGetSetIdReq(finishGuideIds[i], 1);

                if (finishGuideIds[i] == inviteOnId)
                {
                    SingletonBehaviour<NewPlayerGuideManager>.instance.isInviteOn = true;
                    // Argument 0 matches what the reply handler sends for a finished invite guide;
                    // 1 is sent while it is unfinished.
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_FORBIT_INVITE_STATE_CHANGE, new object[1] { 0 });
                }
            }
        }
        for (int i = 0; i < startGuideIds.Length; i++)
        {
            if (!guideIds.Contains(startGuideIds[i]) && !finishedGuideIds.Contains(startGuideIds[i]))
            {
                guideIds.Add(startGuideIds[i]);
                guideIds.Sort();
                NewGuideNetEvent.instance.GuideGetSetIdReq(startGuideIds[i], 0);
            }
        }

        // With no steps loaded, the start callback is told that guides may be waiting.
        if (0 == guideSteps.Count)
        {
            startCallBack();
        }
    }

    /// <summary>
    /// Nothing is read when ShieldState is 1. Error code 0 carries an int guide id and a byte
    /// state; code 2 stops the listener and raises the finish event; code 1 does nothing.
    /// </summary>
    public void OnGuideGetStepIdAck(Message message)
    {
        message.Clear();

        if (UserMgr.getInstance.ShieldState == 1)
            return;

        byte errCode = 0;
        message.Pop(ref errCode);

        switch (errCode)
        {
            case 0:
                {
                    int guideState = 0;
                    byte state = 0;
                    message.Pop(ref guideState);
                    message.Pop(ref state);
                    LogManager.instance.DebugLog("NewPlayerGuide: server get guideid = " + guideState + " state = " + state);
                    // Every id below the reported one counts as finished. Example: guide id 3 with
                    // state 0 marks 0, 1 and 2 finished and queues 3; with state 1, 3 is marked
                    // finished too.
                    for (int i = 0; i < guideState; i++)
                    {
                        if (!finishedGuideIds.Contains(i))
                        {
                            finishedGuideIds.Add(i);
                        }
                    }
                    if (guideState > 0)
                    {
                        if (1 == state && !finishedGuideIds.Contains(guideState))
                        {
                            finishedGuideIds.Add(guideState);
                        }
                        else if (0 == state && !guideIds.Contains(guideState))
                        {
                            guideIds.Add(guideState);
                        }
                    }
                    if (0 == guideSteps.Count)
                    {
                        startCallBack();
                    }
                    // Inviting is enabled when no invite guide is configured or it is already
                    // finished. Otherwise it stays off until GuideChange finishes that guide.
                    if (finishedGuideIds.Contains(inviteOnId) || 0 == inviteOnId )
                    {
                        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_FORBIT_INVITE_STATE_CHANGE, new object[1] { 0 });
                        SingletonBehaviour<NewPlayerGuideManager>.instance.isInviteOn = true;
                    }
                    else
                    {
                        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_FORBIT_INVITE_STATE_CHANGE, new object[1] { 1 });
                        SingletonBehaviour<NewPlayerGuideManager>.instance.isInviteOn = false;
                    }

                    // The listener is started once and from then on reports guide changes to
                    // GuideChange.
                    if (!conditionListener.isStartListen)
                    {
                        conditionListener.StartListen(new DataCallBack(GuideChange));
                    }
                }
                break;

            case 1:

                break;

            case 2:
                {
                    if (conditionListener.isStartListen)
                    {
                        conditionListener.StopListen();
                    }
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYHALL_NEW_GUILD_FINISH, new object[0]);
                }
                break;
        }
    }

    /// <summary>
    /// The reply code is only logged.
    /// </summary>
    public void OnGuideGetSetIdAck(Message message)
    {
        message.Clear();

        int errMsg = 0;
        message.Pop(ref errMsg);

        switch (errMsg)
        {
            case 0:
                LogManager.instance.DebugLog("guideid set state: " + errMsg);
                break;

            case 1:

                LogManager.instance.DebugLog("guideid set state: " + errMsg);

                break;

            case 2:

                LogManager.instance.DebugLog("guideid set state: " + errMsg);
                break;
        }
    }
}
