/*
 * Drives the activity view. It loads the saved list of viewed activity IDs from a local file,
 * requests the activity list when the view opens, and handles list, reward, click, task-select and
 * tip events. Clicking an activity records it as viewed and writes the file at once, so the
 * markers survive restarts. m_ActivityID, set by that click, is the activity used by later reward
 * requests.
 */
using System.IO;

public class ActivityControl : BaseViewControl<ActivityView>
{
    /// <summary>
    /// Set by OnInfoItemClick; OnTaskItemSelect claims rewards from this activity.
    /// </summary>
    private int m_ActivityID;
    private int m_ActivityIndex;

    protected override void OnInit()
    {
        ReadActivityFile();
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.ACTIVITY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ACTIVITY_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.ACTIVITY_GET_LIST_ACK, OnGetListAck);      //获取列表回应
        AddSingleViewEvent(GameEvent.ACTIVITY_GET_REWARD_ACK, OnGetRewardAck);  //获取奖励回应
        AddSingleViewEvent(GameEvent.ACTIVITY_INFO_ITEM_CLICK, OnInfoItemClick);
        AddSingleViewEvent(GameEvent.ACTIVITY_TASK_ITEM_SELECT, OnTaskItemSelect);
        AddSingleViewEvent(GameEvent.ACTIVITY_SHOW_TIPS, OnShowTips);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (kg != null)
        {
            kg.SetDataColletion(DataShortcut.M_ActivityData.GetActivityInfoData());
            ActivityMessage.OnActivityGetListReq();
            // Reloads the viewed IDs, which Reset clears in memory after saving them.
            ReadActivityFile();
        }
        else
        {
            LogManager.instance.DebugLogError("Activity View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
        // The flags are written to the file before the data reset clears them in memory.
        File.WriteAllText(VersionConfig.GetActivityFileName(), DataShortcut.M_ActivityData.FileNewFlags());
        DataShortcut.M_ActivityData.Reset();
    }

    /// <summary>
    /// 活动信息返回处理
    /// </summary>
    private void OnGetListAck(params object[] objs)
    {
        DataShortcut.M_ActivityData.InfoChangeAccept();
        // Selects the first activity once the list arrives, as if index 0 had been clicked.
        OnInfoItemClick(new object[] { 0 });
    }

    /// <summary>
    /// 领取奖励返回处理
    /// </summary>
    private void OnGetRewardAck(params object[] objs)
    {
        DataShortcut.M_ActivityData.InfoChangeAccept();
        kg.RefreshTaskView();
    }

    /// <summary>
    /// 信息点击
    /// </summary>
    private void OnInfoItemClick(params object[] objs)
    {
        m_ActivityIndex = (int)objs[0];
        ActivityData ad = DataShortcut.M_ActivityData;
        ActivityInformation actInfo = ad.GetActInfoByIndex(m_ActivityIndex);
        if (actInfo != null)
        {
            m_ActivityID = actInfo.ID;
            // Marks the activity as viewed and saves the file right away, then accepts the change
            // so the list reflects the updated marker.
            ad.AddNewFlags(actInfo.ID);
            File.WriteAllText(VersionConfig.GetActivityFileName(), ad.FileNewFlags());
            ad.InfoChangeAccept();
            kg.ShowTask(actInfo.title, actInfo.timeWord, ad.GetTaskIDs(m_ActivityID), actInfo.description);
        }
        // Fired even when the index finds no activity, so listeners refresh their markers either
        // way.
        Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_REFRESH_NEW_FLAG);
    }

    /// <summary>
    /// 读取活动本地文件
    /// </summary>
    private void ReadActivityFile()
    {
        string path = VersionConfig.GetActivityFileName();
        if (File.Exists(path))
        {
            DataShortcut.M_ActivityData.InitNewFlags(File.ReadAllText(path));
        }
        else
        {
            DataShortcut.M_ActivityData.InitNewFlags(string.Empty);
        }
    }

    private void OnTaskItemSelect(params object[] objs)
    {
        int index = (int)objs[0];
        // Uses the activity from the last info click.
        ActivityMessage.OnActivityGetRewardReq(m_ActivityID, index);
    }

    private void OnShowTips(params object[] objs)
    {
        // 参数
        int taskID = (int)objs[0];
        int index = (int)objs[1];
        
        ActivityTaskInformation task = DataShortcut.M_ActivityData.GetActTaskData(taskID);
        if (task.HasRewardItem(index))
        {
            int itemCode = task.GetRewardItemCode(index);
            ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemCode];

            // Items whose bigType is 0 open the role preview with that item code. Any other item,
            // or a code missing from the item table, shows the plain item tip.
            if (itemInformation != null && itemInformation.bigType == 0)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITYROLESHOW_VIEW_CREATE, itemCode);
                kg.ShowRole();
            }
            else
            {
                SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Notice", 0f);
            }
        }
    }
}
