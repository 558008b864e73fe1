/// <summary>
/// Capsule-draw requests (LOTTERY_BASE) and their replies; the replies fill NiuDanData and fire
/// the NIUDAN_MSG_* events NiuDanControl listens to.
/// </summary>
public class NiuDanMessage
{
    private static void Send(LOTTERY_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.LOTTERY_BASE, (int)minor, args);
    }

    private static void Trigger(GameEvent gameEvent, params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, objs);
    }

    public static void LOTTERY_GET_NiuDan_INFO_REQ()
    {
        Send(LOTTERY_BASE.LOTTERY_GET_NiuDan_INFO_REQ);
    }

    public static void LOTTERY_GET_EGG_QUAN_REQ()
    {
        Send(LOTTERY_BASE.LOTTERY_GET_EGG_QUAN_REQ);
    }

    /// <summary>The draw is remembered, so the reply and the "again" buttons know what was drawn.</summary>
    public static void LOTTERY_GET_NiuDan_EGG_PRIZE_REQ(byte type, byte kind)
    {
        NiuDanData niuDanData = DataShortcut.M_NiuDanData;
        niuDanData.niuDanType = (NiuDanData.NiuDanType)type;
        niuDanData.niuDanKind = (NiuDanData.NiuDanKind)kind;
        Send(LOTTERY_BASE.LOTTERY_GET_NiuDan_EGG_PRIZE_REQ, type, kind);
    }

    /// <summary>
    /// result; on 0: count, then (item code, days, times) per item. A success charges the draw
    /// (NIUDAN_UPDATEMONEY) and asks for the tickets again before the animations start.
    /// </summary>
    public static void MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            NiuDanData niuDanData = DataShortcut.M_NiuDanData;
            niuDanData.RewardItemInfoList.Clear();
            int count = 0;
            msg.Pop(ref count);
            for (int i = 0; i < count; i++)
            {
                NiuDanData.ItemInfo info = new NiuDanData.ItemInfo();
                msg.Pop(ref info.itemcode).Pop(ref info.nDays).Pop(ref info.nTimes);
                niuDanData.RewardItemInfoList.Add(info);
            }
            Trigger(GameEvent.NIUDAN_UPDATEMONEY);
            LOTTERY_GET_EGG_QUAN_REQ();
        }
        Trigger(GameEvent.NIUDAN_MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK, result);
    }

    /// <summary>Gold tickets, diamond tickets.</summary>
    public static void MSG_LOTTERY_GET_EGG_QUAN_ACK(Message msg)
    {
        msg.Clear();
        NiuDanData niuDanData = DataShortcut.M_NiuDanData;
        msg.Pop(ref niuDanData.CoinQuanNum).Pop(ref niuDanData.DiamondQuanNum);
        Trigger(GameEvent.NIUDAN_MSG_LOTTERY_GET_EGG_QUAN_ACK);
    }

    /// <summary>
    /// Gold, diamond and VIP prices, VIP shown (byte), free gold draws left and per day, seconds to
    /// the free gold draw and to the free diamond draw.
    /// </summary>
    public static void MSG_LOTTERY_GET_NiuDan_INFO_ACK(Message msg)
    {
        msg.Clear();
        NiuDanData niuDanData = DataShortcut.M_NiuDanData;
        byte vipShow = 0;
        int goldSeconds = 0;
        int diamondSeconds = 0;
        msg.Pop(ref niuDanData.GCash).Pop(ref niuDanData.MCash).Pop(ref niuDanData.VipCash).Pop(ref vipShow)
            .Pop(ref niuDanData.M_FreeGTimes).Pop(ref niuDanData.M_AllFreeGTimes).Pop(ref goldSeconds).Pop(ref diamondSeconds);
        niuDanData.VipShow = vipShow;
        niuDanData.SetEndTimes(goldSeconds, diamondSeconds);
        Trigger(GameEvent.NIUDAN_MSG_LOTTERY_GET_NiuDan_INFO_ACK);
    }
}
