/*
 * Sends planet and channel requests to the server under main code 600 and turns the replies into
 * ChannelData updates, user detail changes and game events. A channel selection is kept in static
 * fields when it is sent, because the reply carries only a result code; the reply then applies
 * those IDs. The planet list reply resets ChannelData, and each channel list reply that follows
 * appends its records.
 */
using UnityEngine;

public class ChannelMessage
{
    private static ushort m_PlanetID;
    private static ushort m_ChannelID;

    public static void OnGWPlanetListReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(600, 6);
    }

    public static void OnGWChannelListReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(600, 8);
    }

    /// <summary>
    /// 请求离开频道
    /// </summary>
    public static void XG_CHANNELOUT_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(600, 17);
    }

    /// <summary>
    /// 房间改变 
    /// </summary>
    public static void GW_CHANNELSEL_REQ(ushort planetID, ushort channelID)
    {
        // Kept for GW_CHANNELSEL_ACK; a second request sent before the first reply replaces them.
        m_PlanetID = planetID;
        m_ChannelID = channelID;
        Singleton<ClientSocket>.instance.SendMessage(600, 11, planetID, channelID);
    }

    public static void GW_CHANNELSEL_ACK(Message msg)
    {
        msg.Clear();
        int tmpResult = 0;
        msg.Pop(ref tmpResult);
        // Only a zero result moves the local user to the requested planet and channel.
        if (tmpResult == 0) {
            UserDetail tmpUserDetail = DataShortcut.GetMyDatail();
            tmpUserDetail.SetChannelInfo(m_PlanetID, m_ChannelID);
        }
        // Both events fire whatever the result. ChaseRoomControl unboxes the result passed with
        // the second event as an int.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOGIN_FINISH);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GW_CHANNELSEL_ACK, tmpResult);
    }

    /// <summary>
    /// 星系列表ACK
    /// </summary>
    public static void OnGWPlanetListAck(Message msg)
    {
        msg.Clear();
        //解析
		// 各星球名称 每个以空字符结尾

        for (int i = 0; i < ChannelData.MAX_PLANET; ++i)
        {
           // Names are read only to move past them; all MAX_PLANET entries are consumed and
           // discarded.
           string name = string.Empty;
           msg.Pop(ref name);
        }
        ChannelData tmpChannelData = DataShortcut.M_ChannelData;
        // Clearing here means the channel list replies that follow start from an empty
        // ChannelData.
        tmpChannelData.Reset();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MSG_PLANETLIST_ACK);
    }

    /// <summary>
    /// 房间列表ACK
    /// </summary>
    public static void OnGWChannelListAck(Message msg)
    {
        msg.Clear();
        int count = 0;
        byte isEnd = 0;
        msg.Pop(ref count).Pop(ref isEnd);
        ushort tmpPlanetID = 0;
        ushort tmpChannelID = 0;
        string tmpChannelName = string.Empty;
        int tmpMaxUser = 0;
        int tmpCurUser = 0;
        int tmpExpMulti = 0;
        int tmpGBMulti = 0;

        ChannelData tmpChannelData = DataShortcut.M_ChannelData;
        for (int i = 0; i < count; ++i)
        {// 每个消息里面的信息 
            // The field order must match the server layout; a single mismatch shifts every later
            // record.
            msg.Pop(ref tmpPlanetID).Pop(ref tmpChannelID).Pop(ref tmpChannelName).Pop(ref tmpMaxUser)
                .Pop(ref tmpCurUser).Pop(ref tmpExpMulti).Pop(ref tmpGBMulti);
            tmpChannelData.AddChannelInfo(tmpPlanetID, tmpChannelID, tmpChannelName,
                tmpMaxUser, tmpCurUser, tmpExpMulti, tmpGBMulti);
        }

        // The list event fires only when the flag is 0; with any other flag the records are stored
        // without an event.
        if (isEnd == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GW_CHANNELLIST_ACK);
        }
    }
}
