/// <summary>
/// Sends activity requests to the server under major code 4500 and decodes the matching replies
/// into DataShortcut.M_ActivityData, then raises GameEvent notifications so views can refresh. A
/// list request is answered by OnActivityGetListAck, which rebuilds activity and task state. A
/// reward claim is answered by OnActivityGetRewardAck, which on success marks the task and chains a
/// new have-reward query. Each Pop chain must keep the field order and widths the server writes, or
/// every later field is misread.
/// </summary>
public class ActivityMessage
{
    private const int m_Major = 4500;

    /// <summary>
    /// 获取活动信息列表
    /// </summary>
    public static void OnActivityGetListReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(m_Major, (int)ACT_BASE.ACT_GET_LIST_REQ, new object[] { });
    }

    public static void OnActivityGetListAck(Message msg)
    {
        var activityData = DataShortcut.M_ActivityData;
        msg.Clear();
        // Wire layout: a byte count of activities; per activity an int ID and a byte task count;
        // per task an int ID, a byte state, an int progress and a byte cList1.
        byte cActivityNumber = 0;
        msg.Pop<byte>(ref cActivityNumber);
        // A count of 0 skips both loops but still sorts and fires both events.
        for (int i = 0; i != cActivityNumber; ++i)
        {
            int dwActivityID = 0;
            byte byTaskNum = 0;
            msg.Pop<int>(ref dwActivityID).Pop<byte>(ref byTaskNum);
            activityData.AddActivityData(dwActivityID);
            for (int j = 0; j != byTaskNum; ++j)
            {
                int dwTaskID = 0, dwTaskProcessCount = 0;
                byte byTaskProcessState = 0, cList1 = 0;
                msg.Pop<int>(ref dwTaskID).Pop<byte>(ref byTaskProcessState).Pop<int>(ref dwTaskProcessCount).Pop<byte>(ref cList1);
                activityData.AddTaskData(dwActivityID, dwTaskID, dwTaskProcessCount, cList1, byTaskProcessState);
            }
            activityData.SetPleaseReceive(dwActivityID);
        }
        // Sorting runs once, after every activity has been added and before listeners hear
        // ACTIVITY_REFRESH_NEW_FLAG and then ACTIVITY_GET_LIST_ACK.
        activityData.InfoSort();
        Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_REFRESH_NEW_FLAG);
        Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_GET_LIST_ACK);
    }

    /// <summary>
    /// 领取活动奖励
    /// </summary>
    public static void OnActivityGetRewardReq(int activityID, int activityTaskID)
    {
        Singleton<ClientSocket>.instance.SendMessage(m_Major, (int)ACT_BASE.ACT_GET_REWARD_REQ, new object[] { activityID, activityTaskID });
    }

    public static void OnActivityGetRewardAck(Message msg)
    {
        msg.Clear();
        int dwActivityID = 0, dwTaskID = 0;
        byte cResult = 0;
        msg.Pop<int>(ref dwActivityID).Pop<int>(ref dwTaskID).Pop<byte>(ref cResult);
        // Only a result of 0 counts as success; any other result leaves the data untouched and
        // shows nothing.
        if (cResult == 0)
        {
            ActivityData activityData = DataShortcut.M_ActivityData;
            activityData.UpdateRewardData(dwActivityID, dwTaskID);
            OnActivityHavaRewardReq();
            GameCommonMessage.XG_GET_NOW_MB_REQ();
            // With cResult 0 the language key is "ACTIVITY_DIALOG_REWARD_1".
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["ACTIVITY_DIALOG_REWARD_" + (cResult + 1)], -250);
            Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_GET_REWARD_ACK);
        }
    }

    /// <summary>
    /// 查询提示活动有无可领取奖励
    /// </summary>
    public static void OnActivityHavaRewardReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(m_Major, (int)ACT_BASE.ACIVITY_HAVA_REWARD_REQ, new object[] { });
    }

    public static void OnActivityHavaRewardAck(Message msg)
    {
        msg.Clear();
        byte byFlag = 0;
        msg.Pop<byte>(ref byFlag);
        // The raw flag byte is passed to listeners as the event argument.
        Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_HAVE_REWARD_ACK, byFlag);
    }
}
