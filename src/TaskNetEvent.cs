using UnityEngine;
using System;

/// <summary>
/// Main-task requests under TASK_BASE (list, accept, claim); the replies go to
/// TaskListDataContainer, whose events the task panel listens to. Counterpart of
/// DailyTaskNetEvent.
/// </summary>
[AddComponentMenu("Dailog/Task")]
public class TaskNetEvent : SingletonBehaviour<TaskNetEvent>
{
    private const Int32 major_protocol = (int)Major.TASK_BASE;

    public void TaskGetListReq()
    {
        SendMessage(TASK_BASE.TASK_GET_LIST_REQ);
    }

    public void TaskAcceptReq(int taskId)
    {
        SendMessage(TASK_BASE.TASK_ACCEPT_REQ, taskId);
    }

    public void TaskGetRewardReq(int taskId)
    {
        SendMessage(TASK_BASE.TASK_GET_REWARD_ERQ, taskId);
    }

    void OnTaskGetListAck(Message message)
    {
        Singleton<TaskListDataContainer>.instance.GetTaskList(message);
    }

    void OnTaskAcceptAck(Message message)
    {
        Singleton<TaskListDataContainer>.instance.AcceptTask(message);
    }

    void OnTaskGetRewardAck(Message message)
    {
        Singleton<TaskListDataContainer>.instance.GetReward(message);
    }

    void SendMessage(TASK_BASE minor_protocol, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(major_protocol, (Int32)minor_protocol, args);
    }
}
