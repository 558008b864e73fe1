/// <summary>
/// Systems opened by tasks (Fun_config), keyed by row number.
/// </summary>
public class SystemOpenManager : CollectionSingleton<SystemOpenManager, SystemOpenManager.SystemOpenInfo, int>
{
    /// <summary>
    /// Which new-system popup to show next: 0 none, 1 opened by a task.
    /// </summary>
    public int SystemOpenPopType;

    protected override int indexerFieldID { get { return 0; } }

    /// <summary>
    /// Row of the table. Public fields are the table's columns, in order.
    /// </summary>
    public class SystemOpenInfo
    {
        public int taskId;
        public byte openType;   // 1: opens when the task is done, 2: when its reward is taken
        public string name = string.Empty;
    }

    public bool IsOpenNewSystemByTask(int taskId, int openType)
    {
        foreach (SystemOpenInfo info in _informations.Values)
        {
            if (info.taskId == taskId && info.openType == openType) return true;
        }
        return false;
    }
}
