/*
 * Holds the activity list, the task records of those activities and the set of activity IDs the
 * player has already viewed. InitNewFlags must run before activities or flags are added, since
 * m_NewFlags is only created there. Activities are added from table IDs, and task progress and
 * state are then applied per task. SetPleaseReceive and InfoSort recompute the claimable marker
 * and the order.
 */
using System.Collections.Generic;
public class ActivityData : BaseData
{
    /// <summary>
    /// Counts added activities whose ID was not yet in m_NewFlags. AddNewFlags lowers it when such
    /// an ID gets viewed, and InitNewFlag reports whether it is above zero.
    /// </summary>
    private int m_NewFlagsCount;
    /// <summary>
    /// IDs of activities already viewed; an activity counts as new while its ID is absent.
    /// </summary>
    private List<int> m_NewFlags;

    private Dictionary<int, ActivityTaskInformation> m_ActivityTaskInfo = new Dictionary<int, ActivityTaskInformation>();
    private ActivityInfoData m_ActivityInfoData = new ActivityInfoData();

    /// <summary>
    /// 清空所有数据
    /// </summary>
    public void Reset()
    {
        // The list is emptied in place, so it stays non-null for later AddActivityData calls.
        if (m_NewFlags != null)
        {
            m_NewFlags.Clear();
        }
        m_NewFlagsCount = 0;
        m_ActivityTaskInfo.Clear();
        m_ActivityInfoData.Clear();
    }

    /// <summary>
    /// 是否有未查看的新活动
    /// </summary>
    public bool InitNewFlag()
    {
        bool b = false;
        if (m_NewFlagsCount > 0)
        {
            b = true;
        }
        return b;
    }

    /// <summary>
    /// 增加活动
    /// </summary>
    public void AddActivityData(int actID)
    {
        // Unknown IDs are logged and duplicates ignored, so each activity, and its share of the
        // new count, is added once.
        if (ActivityInfoTableIsNull(actID))
        {
            LogManager.instance.DebugLogError("Activity Error(4501): ID " + actID + ", DONT EXIST");
        }
        else if (!m_ActivityInfoData.ContainsKey(actID))
        {
            ActivityInformation info = Singleton<ActivityInfoTable>.instance[actID];
            if (info != null)
            {
                m_ActivityInfoData.AddInfo(actID, info);
                List<int> ids = info.M_TaskIDs;
                for (int i = 0; i < ids.Count; i++)
                {
                    int taskID = ids[i];
                    ActivityTaskInformation taskInfo = Singleton<ActivityTaskTable>.instance[taskID];

                    // Task records are shared by ID across activities; InsertRewardID runs only
                    // when a task is first stored.
                    if (!m_ActivityTaskInfo.ContainsKey(taskID))
                    {

                        m_ActivityTaskInfo.Add(taskID, taskInfo);
                        // 预先存储奖励道具ID
                        m_ActivityTaskInfo[taskID].InsertRewardID();
                    }
                }
                // Only an activity not yet viewed raises the new count.
                if (!m_NewFlags.Contains(actID))
                {
                    m_NewFlagsCount++;
                }
            }
        }
    }

    /// <summary>
    /// 增加任务信息
    /// </summary>
    public void AddTaskData(int actID, int taskID, int progress, byte overdue, byte state)
    {
        // Task data for an activity not yet added is dropped, so AddActivityData must come first.
        if (!m_ActivityInfoData.ContainsKey(actID))
        {
            return;
        }

        ActivityTaskInformation taskInformation = Singleton<ActivityTaskTable>.instance[taskID];
        if (taskInformation != null)
        {
            if (!m_ActivityTaskInfo.ContainsKey(taskID))
            {
                m_ActivityTaskInfo.Add(taskID, taskInformation);
            }
            ActivityTaskInformation currTaskInfo = m_ActivityTaskInfo[taskID];

            currTaskInfo.SetProgress(progress);

            // An overdue task in state 1 is stored as state 0, e.g. overdue 1 with state 1 gives
            // (ActivityTaskState)0, while overdue 1 with state 2 keeps 2.
            if (overdue == 1 && state == 1)
            {
                state = 0;
            }
            ActivityTaskState currTaskState = (ActivityTaskState)state;
            currTaskInfo.SetActTaskState(currTaskState);
        }
    }

    /// <summary>
    /// 设置待领取状态
    /// </summary>
    public void SetPleaseReceive(int actID)
    {
        if (!m_ActivityInfoData.ContainsKey(actID))
        {
            return;
        }
        ActivityInformation activityInformation = m_ActivityInfoData[actID];
        List<int> taskIDs = GetTaskIDs(actID);
        int itemNum = 0;
        // The activity is marked claimable when at least one of its tasks has M_CanReceive set;
        // every listed task must already have a record.
        for (int i = 0; i < taskIDs.Count; i++)
        {
            ActivityTaskInformation taskInformation = m_ActivityTaskInfo[taskIDs[i]];
            if (taskInformation.M_CanReceive)
            {
                itemNum++;
            }
        }
        activityInformation.pleaseReceive = itemNum > 0;
    }

    /// <summary>
    /// 排序
    /// </summary>
    public void InfoSort()
    {
        m_ActivityInfoData.Sort();
    }

    /// <summary>
    /// 领取奖励成功
    /// </summary>
    public void UpdateRewardData(int actID, int taskID)
    {
        // Both IDs must already be present, since the dictionary lookups here throw for a missing
        // key.
        ActivityInformation activityInformation = m_ActivityInfoData[actID];
        ActivityTaskInformation taskInformation = m_ActivityTaskInfo[taskID];
        taskInformation.SetActTaskState(ActivityTaskState.Received);
        // Recomputes the claimable marker after the task has become Received.
        SetPleaseReceive(actID);
        taskInformation.AddLabaCount();
    }

    /// <summary>
    /// 根据活动获取任务IDs
    /// </summary>
    public List<int> GetTaskIDs(int actID)
    {
        if (m_ActivityInfoData.ContainsKey(actID))
        {
            return m_ActivityInfoData[actID].M_TaskIDs;
        }
        // An unknown activity yields a new empty list, not null.
        return new List<int>();
    }

    /// <summary>
    /// 获取活动信息数据
    /// </summary>
    public ActivityInfoData GetActivityInfoData()
    {
        return m_ActivityInfoData;
    }

    /// <summary>
    /// 判断是否没有活动数据
    /// </summary>
    private bool ActivityInfoTableIsNull(int actID)
    {
        return Singleton<ActivityInfoTable>.instance[actID] == null;
    }

    /// <summary>
    /// 确定数据改变
    /// </summary>
    public void InfoChangeAccept()
    {
        m_ActivityInfoData.AcceptChanges();
    }

    /// <summary>
    /// 根据索引获取活动信息
    /// </summary>
    public ActivityInformation GetActInfoByIndex(int index)
    {
        return m_ActivityInfoData.GetDataValueAt(index);
    }

    /// <summary>
    /// 根据ID获取任务数据
    /// </summary>
    public ActivityTaskInformation GetActTaskData(int taskID)
    {
        return m_ActivityTaskInfo[taskID];
    }

    /// <summary>
    /// 设置活动的新标记
    /// </summary>
    public void InitNewFlags(string value)
    {
        m_NewFlags = CommonUtil.GetListByString(value);
    }

    /// <summary>
    /// 增加活动的新标记
    /// </summary>
    public void AddNewFlags(int value)
    {
        // Only the first view of an ID lowers the new count, so repeated clicks leave it
        // unchanged.
        if (!m_NewFlags.Contains(value))
        {
            m_NewFlagsCount--;
            m_NewFlags.Add(value);
        }
    }

    public bool HasNewFlags(int id)
    {
        return m_NewFlags.Contains(id);
    }

    public string FileNewFlags()
    {
        // Every ID is followed by a semicolon, e.g. [3, 7] gives "3;7;".
        string str = string.Empty;
        for (int i = 0; i < m_NewFlags.Count; i++)
        {
            str += m_NewFlags[i] + ";";
        }
        return str;
    }
}
