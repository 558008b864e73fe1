/*
 * One activity's table row plus derived display state: the status icon prefix and the task ID list
 * filtered by the player's VIP level and membership.
 */
using System.Collections.Generic;

public class ActivityInformation
{
    public int ID;
    public string title;
    public string icon;
    public string description;
    public byte minLevel;
    public byte limitedtype;
    public byte limitedprep;
    public byte weight;                 // 优先级
    public byte hot;                    // 默认为0，1表示热门
    public string timeWord;             // 活动时间字符串
    public byte timeType;               // 参见ActivityTimeType
    public string period;               // 循环周期
    public string activityIds;          // 活动任务ID，用分号分隔
    public byte vipLevel;
    public byte vipReceiveLevel;        // 可领取VIP等级
    public bool pleaseReceive;          // 待领取

    /// <summary>
    /// The levels the cached taskIDs were built for; -1 forces a build on first access.
    /// </summary>
    private int memberShip = -1;
    private int vipLv = -1;
    private List<int> taskIDs = new List<int>();// 此任务ID已经按限制类型过滤过

    public ActivityInformation()
	{

	}

    public string M_StateNamePrefix
    {
        get
        {
            // Claimable beats new, which beats hot. When none applies, the prefix still reads
            // "G_Icon_New" but M_StateEnable is false, so callers can tell that nothing applies.
            string s = "G_Icon_New";
            if (pleaseReceive)
            {
                s = "G_Icon_Kelingqu";
            }
            else if (newFlag)
            {
                s = "G_Icon_New";
            }
            else if (hotFlag)
            {
                s = "G_Icon_Hot";
            }
            return s;
        }
    }

    public bool M_StateEnable
    {
        get
        {
            return pleaseReceive || newFlag || hotFlag;
        }
    }

    bool newFlag
    {
        get
        {
            // New means the ID is not yet in the viewed list kept by ActivityData.
            return !DataShortcut.M_ActivityData.HasNewFlags(ID);   
        }
    }

    bool hotFlag
    {
        get
        {
            return hot == 1 && !newFlag;
        }
    }

    /// <summary>
    /// 获取任务ID，去掉无效的任务（限制类型）
    /// </summary>
    public List<int> M_TaskIDs
    {
        get
        {
            // The list is rebuilt only when the player's membership or VIP level differs from the
            // cached pair. The same list instance is returned each time, so references held by
            // callers see the rebuild.
            if (memberShip != DataShortcut.GetMyDetail().M_Membership || vipLv != DataShortcut.GetMyDetail().M_VIPLevel)
            {
                taskIDs.Clear();
                string[] actIdArr = activityIds.Split(';');
                for (int i = 0; i < actIdArr.Length; i++)
                {
                    string s = actIdArr[i];
                    int taskID = int.Parse(s);
                    // A zero ID in the string is skipped, e.g. "101;0;102" yields 101 and 102
                    // before filtering.
                    if (taskID == 0)
                    {
                        continue;
                    }
                    ActivityTaskInformation info = Singleton<ActivityTaskTable>.instance[taskID];
                    // Limit type 1 keeps a task when limitedprep is at most the VIP level, and
                    // type 2 when it is at most the membership. Any other type keeps it
                    // unconditionally.
                    if (info.limitedtype == 1)
                    {
                        //VIP
                        if (info.limitedprep <= DataShortcut.GetMyDetail().M_VIPLevel)
                        {
                            taskIDs.Add(taskID);
                        }
                    }
                    else if (info.limitedtype == 2)
                    {
                        // 会员
                        if (info.limitedprep <= DataShortcut.GetMyDetail().M_Membership)
                        {
                            taskIDs.Add(taskID);
                        }
                    }
                    else
                    {
                        taskIDs.Add(taskID);
                    }
                }
                memberShip = DataShortcut.GetMyDetail().M_Membership;
                vipLv = DataShortcut.GetMyDetail().M_VIPLevel;
            }
            return taskIDs; 
        }
    }
}
