/*
 * Sends exchange-code and VIP-info requests over the shared ClientSocket, parses the replies and
 * hands the decoded values to the game event system. Each Ack handler pops fields strictly in the
 * reply's order, so a field can be reached only after every field before it has been read. Values
 * that are not forwarded are still popped to keep that alignment. OnGetVipInfoAck updates the
 * player's detail data before its event fires.
 */
using Common.Utility;
using Common.Log;

public class ExchangeMessage
{
    public static void OnUserGetPrizeReq(string prizeCode)
    {
        Singleton<ClientSocket>.instance.SendMessage(700, 156, prizeCode);
    }

    /// <summary>
    /// The reply is read in the server's field order; the VIP requirement, item ID and count are
    /// only present when the result is 0. Listeners get the result, the item ID and the VIP
    /// requirement.
    /// </summary>
    public static void OnUserGetPrizeAck(Message msg)
    {
        msg.Clear();
        int nResult = 0;
        msg.Pop(ref nResult);
        int nNeedVip = 0;
        int nItemID = 0;

        // On a non-zero result nothing more is read, so listeners receive item ID 0 and VIP
        // requirement 0.
        if (nResult == 0)
        {
            int nNum = 0;
            msg.Pop(ref nNeedVip).Pop(ref nItemID).Pop(ref nNum);
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EXCHANGE_USER_GET_PRAISE_ACK, nResult, nItemID, nNeedVip);
    }

    public static void OnGetVipInfoReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(4800, 0);
    }

    public static void OnGetVipInfoAck(Message msg)
    {
        msg.Clear();
        byte byMemebershipLv = 0;
        int nMemebershipExp = 0;
        string szVipName = string.Empty;
        byte byVipRewardState = 0;
        byte byItemCount = 0;
        int nItemID = 0;
        int nItemNum = 0;
        int nItemLastTime = 0;
        byte byUCVip = 0;
        byte byUCVipStatus = 0;
        byte byUCEveryDayStatus = 0;
        byte byUCItemCount = 0;
        byte byUCVipStateEvery = 0;

        msg.Pop(ref byMemebershipLv).Pop(ref nMemebershipExp).Pop(ref szVipName).Pop(ref byVipRewardState).Pop(ref byItemCount);
        DataShortcut.GetMyDetail().SetMemberLevel(byMemebershipLv);

        // Item entries are popped only to move past them, and each pass overwrites the same three
        // locals.
        for (int i = 0; i < byItemCount; ++i)
        {
            msg.Pop(ref nItemID).Pop(ref nItemNum).Pop(ref nItemLastTime);
        }

        // In this part of the reply the status byte comes before the level byte.
        msg.Pop(ref byUCVipStatus).Pop(ref byUCVip).Pop(ref byUCEveryDayStatus).Pop(ref byUCItemCount);
        DataShortcut.GetMyDetail().SetUCVip(byUCVip);

        for (int i = 0; i < byUCItemCount; ++i)
        {
            msg.Pop(ref nItemID).Pop(ref nItemNum).Pop(ref nItemLastTime);
        }

        msg.Pop(ref byUCVipStateEvery);

        for (int i = 0; i < byUCItemCount; ++i)
        {
            msg.Pop(ref nItemID).Pop(ref nItemNum).Pop(ref nItemLastTime);
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EXCHANGE_GET_VIP_INFO_ACK, byVipRewardState, byUCEveryDayStatus);
    }
}
