/// <summary>
/// A daily task as the server lists it (DailyTaskListDataContainer, keyed by ID): its progress and
/// state flag (0 overdue, 1 in progress, 2 done, 3 claimed) are kept in DailyTaskManager's row of
/// the same ID, which the list's row shows: its condition text, reward item and count.
/// </summary>
public class ListDailyTask
{
    public int ID;

    private DailyTaskManager.DailyTask task { get { return Singleton<DailyTaskManager>.instance[ID]; } }

    public int progress { get { return task.progress; } set { task.progress = value; } }

    public byte stateFlag { get { return task.stateFlag; } set { task.stateFlag = value; } }

    public DailyTaskManager.TaskState state
    {
        get { return (DailyTaskManager.TaskState)stateFlag; }
        set { stateFlag = (byte)value; }
    }

    public string condition { get { return task.condition; } }

    public string rewardItemCode { get { return task.rewardItemCode; } }

    public string rewardCount { get { return task.rewardCount; } }

    public float isShowBadgeReward { get { return task.isShowBadgeReward; } }
}
