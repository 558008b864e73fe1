/*
 * Watches role level changes and task status changes. For each event it scans every guide record
 * and reports two arrays of guide ids to the callback given to StartListen: guides that may start
 * and guides that are finished. Records with start or finish type 1 treat their first parameter as
 * a level threshold; type 2 compares task id and status exactly. StartListen must precede any
 * event, since the callback is called directly. StopListen clears the callback and unsubscribes.
 */
using System.Collections.Generic;

public class NewGuideConditionListener
{
    public bool isStartListen;

    private int guideId;
    private int level;
    private int taskId;
    private int taskStatus;
    private DataCallBack conditionCallBack;

    public void StartListen(DataCallBack conditionCallBack)
    {
        this.conditionCallBack = conditionCallBack;
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(CharactorEvent.RoleLevelChange, LevelListener);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.TaskStatusChange, TaskListener);
        isStartListen = true;
    }

    public void StopListen()
    {
        conditionCallBack = null;
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(CharactorEvent.RoleLevelChange, LevelListener);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.TaskStatusChange, TaskListener);
        isStartListen = false;
    }

    private void LevelListener(params object[] objs)
    {
        int stateId = (int)objs[0];
        // Only state 0 is handled; objs[1] then holds the new level.
        if (stateId == 0)
        {
            int newLevel = (int)objs[1];
            // A repeat of the same level is ignored. level starts at 0, so a first report of 0 is
            // skipped too.
            if (level != newLevel)
            {
                List<int> listenList = new List<int>();
                List<int> finishList = new List<int>();
                // Records are read by index from 1 up to and including count.
                for (int i = 1; i <= Singleton<GuideCsvManager>.instance.count; i++)
                {
                    // Thresholds use <=, so every guide at or below the new level is listed again.
                    // For example, at level 5, thresholds 3 and 5 both match.
                    if (Singleton<GuideCsvManager>.instance[i].start == 1 && Singleton<GuideCsvManager>.instance[i].startParam1 <= newLevel)
                    {
                        listenList.Add(Singleton<GuideCsvManager>.instance[i].guideId);
                    }
                    if (Singleton<GuideCsvManager>.instance[i].finish == 1 && Singleton<GuideCsvManager>.instance[i].finishParam1 <= newLevel)
                    {
                        finishList.Add(Singleton<GuideCsvManager>.instance[i].guideId);
                    }
                }
                level = newLevel;
                conditionCallBack(listenList.ToArray(), finishList.ToArray());
            }
        }
    }

    private void TaskListener(params object[] objs)
    {
        // Events with fewer than two arguments are ignored. Every matching record is reported,
        // even if its status is unchanged.
        if (objs.Length >= 2)
        {
            taskId = (int)objs[0];
            // The status is parsed from its text, so any argument whose string is an integer
            // works.
            taskStatus = int.Parse(objs[1].ToString());
            List<int> listenList = new List<int>();
            List<int> finishList = new List<int>();
            for (int i = 1; i <= Singleton<GuideCsvManager>.instance.count; i++)
            {
                //条件是任务
                if (Singleton<GuideCsvManager>.instance[i].start == 2 && Singleton<GuideCsvManager>.instance[i].startParam1 == taskId && Singleton<GuideCsvManager>.instance[i].startParam2 == taskStatus)
                {
                    listenList.Add(Singleton<GuideCsvManager>.instance[i].guideId);
                }
                if (Singleton<GuideCsvManager>.instance[i].finish == 2 && Singleton<GuideCsvManager>.instance[i].finishParam1 == taskId && Singleton<GuideCsvManager>.instance[i].finishParam2 == taskStatus)
                {
                    finishList.Add(Singleton<GuideCsvManager>.instance[i].guideId);
                }
            }
            conditionCallBack(listenList.ToArray(), finishList.ToArray());
        }
    }
}
