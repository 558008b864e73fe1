/*
 * Keeps the client's list of daily task entries, keyed by task ID, and updates it from server
 * replies. Each reply handler calls message.Clear(), pops a result code and then its fields, edits
 * _informations, and calls AcceptChanges to publish the change. Some handlers then pass their
 * results as strings to a callback. IDs 0 and 1 are reserved for the VIP energy extra and the VIP
 * sweep extra, which are also registered with DailyTaskManager as extern tasks. keys returns the
 * IDs in display order, and SendMessage sends requests under one fixed major protocol.
 */
using System;
using System.Collections.Generic;

public class DailyTaskListDataContainer : CollectionSingleton<DailyTaskListDataContainer, ListDailyTask, int>
{
    /// <summary>
    /// Major protocol code that SendMessage attaches to every request, paired with a TASK_BASE
    /// minor code.
    /// </summary>
    private const int major_protocol = 4000;

    /// <summary>
    /// Callback signature that carries handler results as strings; the number and order of elements
    /// differ per event, as listed at each Invoke.
    /// </summary>
    public delegate void OnTaskProtol(string[] objs);

    public OnTaskProtol onGetDailyTaskList;

    public OnTaskProtol onGetReward;

    public OnTaskProtol onVIPGetClean;

    public OnTaskProtol onVIPGetEnergy;

    public int selectedTaskID = 0;

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    public override List<int> keys
    {
        get
        {
            // Copies the keys into a new list so that sorting never reorders the dictionary
            // itself.
            var result = new List<int>(_informations.Keys);
            // Sorts by state, highest first, and breaks ties by ascending ID. Example: {5: state
            // 1, 3: state 2, 7: state 1} gives [3, 5, 7].
            result.Sort(
                delegate(int x, int y)
                    {
                        if (_informations[y].state > _informations[x].state)
                        {
                            return 1;
                        }
                        else if (_informations[y].state < _informations[x].state)
                        {
                            return -1;
                        }
                        else
                        { 
                            if (x > y)
                            {
                                return 1;
                            }
                            else if (x < y)
                            {
                                return -1;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
            );
            return result;
        }
    }

    private void SendMessage(TASK_BASE minor_protocol, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(major_protocol, (int)minor_protocol, args);
    }

    /// <summary>
    /// A nonzero byte result means an energy extra exists, and it also picks the language key. For
    /// example, result 2 reads "ENERGY_T_2". The method returns 0 and calls AcceptChanges in every
    /// case.
    /// </summary>
    public int OnVipGetEnergyInfoAck(Message message)
    {
        message.Clear();
        byte result = 0;
        message.Pop(ref result);
        if (result != 0)
        {// 有
            int energy = 0;
            byte isReceived = 0;
            message.Pop(ref energy).Pop(ref isReceived);
            
            // json中ID = 0添加量
            var content = new DailyTaskManager.DailyTask();
            content.ID = 0;
            content.content = UserMgr.getInstance.languageReader["ENERGY_T_" + result];
            content.energy = energy;
            content.stateFlag = isReceived;
            Singleton<DailyTaskManager>.instance.AddExternDailyTask(0, content);
            // content.state is read after stateFlag has been set. Entry 0 is created only when the
            // extern task is not Received, and an existing entry 0 is left in place otherwise.
            if (content.state != DailyTaskManager.TaskState.Received)
            {
                _informations[0] = new ListDailyTask();
                _informations[0].ID = 0;
                _informations[0].stateFlag = isReceived;
                _informations[0].progress = 0;
            }
        }
        AcceptChanges();
        return 0;
    }
    
    /// <summary>
    /// Result 0 removes entry 0, 1 leaves the list unchanged, and 2 or more is logged as unhandled.
    /// The callback receives the result code in every case.
    /// </summary>
    public int OnVipGetEnergyAck(Message message)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result >= 2)
        {
            Singleton<LogManager>.instance.DebugLogWarning("Unhandled Protocol " + message.protocol + " result code: " + result);
        }
        else if(result == 0)
        {
            _informations.Remove(0);
            AcceptChanges();
        }

        if (onVIPGetEnergy != null)
        {
            onVIPGetEnergy(new string[] { result.ToString() });
        }
        return result;
    }
    
    /// <summary>
    /// On result 0 the payload is a count followed by that many records of (int taskID, int
    /// progress, byte stateFlag). The callback fires with an empty array even on failure.
    /// </summary>
    public int OnDailyTaskGetListAck(Message message)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            int count = 0;
            message.Pop(ref count);
            for (int i = 0; i != count; i++)
            {
                int taskID = 0;
                int progress = 0;
                byte stateFlag = 0;
                // Every record is popped before any check, so skipped records still keep the
                // message read position aligned.
                message.Pop(ref taskID).Pop(ref progress).Pop(ref stateFlag);
                if (!Singleton<DailyTaskManager>.instance.ContainsKey(taskID))
                {
                    Singleton<LogManager>.instance.DebugLogError("Daily Task Error(4009): Task ID " + taskID + ", DONT EXIST");
                }
                else if (_informations.ContainsKey(taskID))
                {
                    Singleton<LogManager>.instance.DebugLogError("Daily Task Error(4009): Task ID " + taskID + ", MULTIPLE DEFINE");
                }
                else if (stateFlag == 3)
                {
                    Singleton<LogManager>.instance.DebugLog("Daily Task " + taskID + " Finish");
                }
                else
                {
                    ListDailyTask exist = new ListDailyTask();
                    exist.ID = taskID;
                    exist.progress = progress;
                    exist.stateFlag = stateFlag;
                    AddInformation(taskID, exist);
                }
            }
            AcceptChanges();
        }
        if (onGetDailyTaskList != null)
        {
            onGetDailyTaskList.Invoke(new string[] { });
        }
        return result;
    }

    public int OnDailyTaskGetRewardAck(Message message)
    {
        return GetReward(message, cost: false);
    }

    public int OnDailyTaskBuyAck(Message message)
    {
        return GetReward(message, cost: true);
    }

    /// <summary>
    /// Shared by the reward and buy replies; cost only tells them apart in the callback. The
    /// callback gets [result, taskID, count, cost]; on failure taskID and count stay "0", and cost
    /// is "True" or "False".
    /// </summary>
    int GetReward(Message message, bool cost = false)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        int taskID = 0;
        int count = 0;
        if (result == 0)
        {
            message.Pop(ref taskID);
            message.Pop(ref count);
            _informations.Remove(taskID);
            AcceptChanges();
        }
        else
        {
            // Protocol Unhanlded
        }
        if (onGetReward != null)
        {
            onGetReward.Invoke(new string[] {result.ToString(), taskID.ToString(), count.ToString(), cost.ToString()});
        }
        return result;
    }
    /// <summary>
    /// This assigns entry 1, so a second nonzero reply while entry 1 exists replaces it. The
    /// sweep amount comes from the player's current VIP level.
    /// </summary>
    public int OnVipGetCleanInfoAck(Message message)
    {
        message.Clear();
        byte result = 0;
        message.Pop(ref result);
        if (result != 0)
        {// 有
            // json中ID = 1添加量
            var content = new DailyTaskManager.DailyTask();
            content.ID = 1;
            // Both the formatted title and content.clean use the sweep amount from the
            // VIPNewManager entry indexed by the player's VIP level.
            content.content = string.Format(UserMgr.getInstance.languageReader[LanguageKey.GET_CLEAN_TITLE_0], Singleton<VIPNewManager>.instance[DataShortcut.GetMyDetail().M_VIPLevel].sweep);
            content.stateFlag = 2;
            content.clean = Singleton<VIPNewManager>.instance[DataShortcut.GetMyDetail().M_VIPLevel].sweep;
            Singleton<DailyTaskManager>.instance.AddExternDailyTask(1, content);
            // 也添加server记录
            var info = new ListDailyTask();
            info.ID = 1;
            info.stateFlag = 2;
            _informations[1] = info;
            AcceptChanges();
        }
        // Returns 0 whatever the result byte was.
        return 0;
    }
    /// <summary>
    /// Unlike the other handlers, success here is res == 1; only then is count popped and entry 1
    /// removed. The callback gets [res, count], with count "0" on failure.
    /// </summary>
    public int OnVipGetCleanAck(Message message)
    {
        message.Clear();
        byte res = 0;
        int count = 0;
        message.Pop(ref res);
        if (res == 1)
        {
            message.Pop(ref count);
            _informations.Remove(1);
            AcceptChanges();
        }
        if (onVIPGetClean != null)
        {
            onVIPGetClean.Invoke(new string[] { res.ToString(), count.ToString() });
        }
        return res;
    }
}
