using System.Collections.Generic;

/// <summary>
/// A main task of the task list (TaskListDataContainer, keyed by taskId). taskState: 0 can be
/// accepted, 1 accepted, 2 done and its reward can be claimed. finishId is the progress shown in
/// the task text ({0}).
/// </summary>
public class TaskData
{
    /// <summary>A reward item: days or times at or below 0 mean none of that limit.</summary>
    public class Reward
    {
        public int nItemcode;
        public int nDays;
        public int nTimes;
    }

    public int taskId;
    public byte taskState;
    public int finishId;
    public List<Reward> listRewards = new List<Reward>();
}
