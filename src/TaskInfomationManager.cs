/// <summary>
/// Task table (Task), keyed by task ID.
/// </summary>
public class TaskInfomationManager : CollectionSingleton<TaskInfomationManager, TaskInfomationManager.TaskInfomation, int>
{
    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Row of the task table. Public fields are the table's columns, in order.
    /// </summary>
    public class TaskInfomation
    {
        public int taskId;
        public string desc = string.Empty;  // format text, {0} is the progress
        public byte equip;                  // 1: finished by putting an item on
    }
}
