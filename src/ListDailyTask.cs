/// <summary>
/// A daily task as the server lists it (DailyTaskListDataContainer, keyed by ID): progress and
/// state flag (0 overdue, 1 in progress, 2 done, 3 claimed), the text and rewards being in
/// DailyTaskManager's row of the same ID.
/// </summary>
public class ListDailyTask
{
    public int ID;
    public int progress;
    public byte stateFlag;

    public DailyTaskManager.TaskState state
    {
        get { return (DailyTaskManager.TaskState)stateFlag; }
        set { stateFlag = (byte)value; }
    }
}
