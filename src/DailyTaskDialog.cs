/*
 * Dialog component that sends daily-task, VIP energy, lotto clean, room-create and mail-count
 * requests to the server. It passes each matching reply message on to the
 * DailyTaskListDataContainer singleton. Daily-task requests go through a private SendMessage
 * helper with a fixed major code, while the other requests name their major and minor protocol at
 * each call. The reply handlers do nothing beyond that hand-off.
 */
using UnityEngine;
using System;

#region 每日奖励
[AddComponentMenu("Dailog/Daily Task")]
public class DailyTaskDialog : EventBehaviour  // 每日奖励
{
    #region method

    /// <summary>
    /// Major code shared by every TASK_BASE request sent through the helper below.
    /// </summary>
    private const Int32 major_protocol = 4000;

    /// <summary>
    /// Resolves the singleton on every access instead of storing it.
    /// </summary>
    private DailyTaskListDataContainer _dailyTaskManager
    {
        get
        {
            return Singleton<DailyTaskListDataContainer>.instance;
        }
    }

    void Start()
    {

    }

    void OnDestroy()
    {

    }
    #endregion

    #region custom function
    public void DailyTaskGetListReq()
    {
        SendMessage(TASK_BASE.DAILY_TASK_GET_LIST_REQ);
    }

    public void CreatRoomReq()
    {
        // Sends the player's nickname, an empty string and 0 as the create-room arguments.
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.ROOM, (int)RoomProtocol.ROOMCREATE_REQ, DataShortcut.GetMyDatail().M_NickName, string.Empty, 0);
    }

    public void OutOfReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.USERINFO, (int)UserInfoProtocol.OUT_OF_REQ);
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void DailyTaskGetRewardReq(int taskId)
    {
        // taskId is the only argument after the major and minor codes.
        SendMessage(TASK_BASE.DAILY_TASK_GET_REWARD_REQ, taskId);
    }
    /// <summary>
    /// vip领取能量
    /// </summary>
    public void GetEnergyReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.VIP, (int)VipProtocol.GET_VIP_GIFT_ENERGY_REQ);
    }

    public void GetCleanReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.LOTTO, (int)LottoProtocol.LOTTO_VIP_GET_CLEAN_REQ);
    }

    public void DailyTaskBuyReq(int taskId)
    {
        SendMessage(TASK_BASE.DAILY_TASK_BUY_REQ, taskId);
    }

    /// <summary>
    /// vip能量可领取信息
    /// </summary>
    public void VipGetEnergyInfoReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.VIP, (int)VipProtocol.GET_VIP_GIFT_ENERGY_INFO);
    }
    //vip疲劳可领取信息
    public void VipGetCleanInfoReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.LOTTO, (int)LottoProtocol.LOTTO_VIP_GET_CLEAN_INFO);
    }


    public void MailStateReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.MAIL, (int)MailProtocol.MAIL_READ_NUM_REQ);
    }

    /// <summary>
    /// Each Ack handler passes the whole message to the container method of the same name.
    /// </summary>
    void OnDailyTaskGetListAck(Message message)
    {
        _dailyTaskManager.OnDailyTaskGetListAck(message);
    }

    void OnVipGetEnergyInfoAck(Message message)
    {
        _dailyTaskManager.OnVipGetEnergyInfoAck(message);
    }
    void OnVipGetEnergyAck(Message message)
    {
        _dailyTaskManager.OnVipGetEnergyAck(message);
    }

    void OnDailyTaskGetRewardAck(Message message)
    {
        _dailyTaskManager.OnDailyTaskGetRewardAck(message);
    }

    void OnDailyTaskBuyAck(Message message)
    {
        _dailyTaskManager.OnDailyTaskBuyAck(message);
    }

    void OnVipGetCleanAck(Message message)
    {
        _dailyTaskManager.OnVipGetCleanAck(message);
    }

    void OnVipGetCleanInfoAck(Message message)
    {
        _dailyTaskManager.OnVipGetCleanInfoAck(message);
    }

    /// <summary>
    /// Overloads Unity's Component.SendMessage by parameter type: any call whose first argument is
    /// a TASK_BASE binds here, and args are forwarded in order after the two codes.
    /// </summary>
    void SendMessage(TASK_BASE minor_protocol, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(major_protocol, (Int32)minor_protocol, args);
    }
    #endregion

    public string[] extraFields;
    public GameObject[] extraItems;
}
#endregion
