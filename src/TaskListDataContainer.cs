using System;
using System.Collections.Generic;

/// <summary>
/// Holds the player's main tasks keyed by task ID, filled from the replies under major protocol
/// 4000 (TASK_BASE); the daily tasks live in DailyTaskListDataContainer. The task panel and the
/// guide conditions listen to the three events.
///
/// TASK_GET_LIST_ACK: int result, and when 0: int count, then count times (int taskId,
/// byte taskState, int finishId, byte rewardCount, rewardCount times (int itemCode, int days,
/// int times)).
/// TASK_ACCEPT_ACK and TASK_GET_REWARD_ACK: int result, int taskId.
/// </summary>
public class TaskListDataContainer : CollectionSingleton<TaskListDataContainer, TaskData, int>
{
    public delegate void OnTaskProtol(string[] objs);

    /// <summary>
    /// Raised with { taskId, result }.
    /// </summary>
    public OnTaskProtol onAcceptTask;

    /// <summary>
    /// Raised with { taskId, result }; result 0 means the reward was given.
    /// </summary>
    public OnTaskProtol onGetReward;

    /// <summary>
    /// Raised with no values after every list reply.
    /// </summary>
    public OnTaskProtol onGetTaskList;

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    /// <summary>
    /// A successful reply replaces the whole list. Every task that is new or whose state changed
    /// raises GlobleEvent.TaskStatusChange(taskId, taskState) for the guide conditions. Listeners
    /// are notified whatever the result.
    /// </summary>
    public int GetTaskList(Message message)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            Dictionary<int, TaskData> old = new Dictionary<int, TaskData>(_informations);
            _informations.Clear();
            int count = 0;
            message.Pop(ref count);
            for (int i = 0; i < count; i++)
            {
                TaskData task = new TaskData();
                task.listRewards = new List<TaskData.Reward>();
                byte rewardCount = 0;
                message.Pop(ref task.taskId).Pop(ref task.taskState).Pop(ref task.finishId).Pop(ref rewardCount);
                for (int j = 0; j < rewardCount; j++)
                {
                    TaskData.Reward reward = new TaskData.Reward();
                    message.Pop(ref reward.nItemcode).Pop(ref reward.nDays).Pop(ref reward.nTimes);
                    task.listRewards.Add(reward);
                }
                AddInformation(task.taskId, task);
                if (!old.ContainsKey(task.taskId) || old[task.taskId].taskState != task.taskState)
                {
                    Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.TaskStatusChange, task.taskId, task.taskState);
                }
            }
            AcceptChanges();
        }
        if (onGetTaskList != null)
        {
            onGetTaskList(new string[] { });
        }
        return result;
    }

    public int AcceptTask(Message message)
    {
        return Answer(message, onAcceptTask);
    }

    public int GetReward(Message message)
    {
        return Answer(message, onGetReward);
    }

    private int Answer(Message message, OnTaskProtol listener)
    {
        message.Clear();
        int result = 0;
        int taskId = 0;
        message.Pop(ref result).Pop(ref taskId);
        if (listener != null)
        {
            listener(new string[] { taskId.ToString(), result.ToString() });
        }
        return result;
    }
}
