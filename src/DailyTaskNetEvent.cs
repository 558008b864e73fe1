/*
 * Singleton component that sends daily-task, VIP energy, lotto clean, room-create and mail-count
 * requests. It hands each matching reply message to the DailyTaskListDataContainer singleton.
 * Daily-task requests go through a private SendMessage helper that adds the fixed major code, and
 * the rest call ClientSocket with explicit protocol pairs. Room creation goes through RoomMessage
 * instead of the socket.
 */
using UnityEngine;
using System;

[AddComponentMenu("Dailog/Daily Task")]
public class DailyTaskNetEvent : SingletonBehaviour<DailyTaskNetEvent>  // 每日奖励
{
    #region method

    /// <summary>
    /// Major code the helper puts in front of each TASK_BASE minor code.
    /// </summary>
    private const Int32 major_protocol = 4000;

    private DailyTaskListDataContainer _dailyTaskManager
    {
        get
        {
            // Fetched from the singleton on each access rather than stored.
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
        // Passes the player's nickname, an empty string and ROOM_TYPE.GENERAL to the room-create
        // helper.
        RoomMessage.XG_ROOMCREATE_REQ(DataShortcut.M_UserData.M_MyNickName, string.Empty, ROOM_TYPE.GENERAL);
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void DailyTaskGetRewardReq(int taskId)
    {
        SendMessage(TASK_BASE.DAILY_TASK_GET_REWARD_REQ, taskId);
    }
    /// <summary>
    /// 领取vip礼物每日能量
    /// </summary>
    public void VipGetEnergyReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.VIP, (int)VipProtocol.GET_VIP_GIFT_ENERGY_REQ);
    }

    public void GetCleanReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.LOTTO, (int)LottoProtocol.LOTTO_VIP_GET_CLEAN_REQ);
    }

    public void DailyTaskBuyReq(int taskId)
    {
        // taskId is the only payload after the two protocol codes.
        SendMessage(TASK_BASE.DAILY_TASK_BUY_REQ, taskId);
    }

    /// <summary>
    /// vip能量可领取信息
    /// </summary>
    public void VipGetEnergyInfoReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.VIP, (int)VipProtocol.GET_VIP_GIFT_ENERGY_INFO);
    }

    public void ClenaCanGetReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.LOTTO, (int)LottoProtocol.LOTTO_VIP_GET_CLEAN_INFO);
    }
    /// <summary>
    /// 邮件提示
    /// </summary>
    public void MailStateReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.MAIL, (int)MailProtocol.MAIL_READ_NUM_REQ);
    }

    /// <summary>
    /// Each Ack handler hands the message unchanged to the container method of the same name.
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
    /// Overloads Unity's Component.SendMessage by type: a TASK_BASE first argument binds here, and
    /// the remaining arguments follow the two codes.
    /// </summary>
    void SendMessage(TASK_BASE minor_protocol, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(major_protocol, (Int32)minor_protocol, args);
    }
    #endregion

    public string[] extraFields;
    public GameObject[] extraItems;
}
