/// <summary>
/// Lucky-wheel requests (LUCKDIAL_BASE) and their replies. The replies fill CasinoData and fire
/// the RECEVIE_MSG_* events CasinoControl listens to; a failed spin shows the server's error text.
/// A spin result is: grid (byte), item code, count, days limit, times limit, extra item code,
/// extra item count (ints), the table after the spin (byte) and the spins counted on it (int).
/// </summary>
public class CasinoMessage
{
    private static void Send(LUCKDIAL_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.LUCKDIAL_BASE, (int)minor, args);
    }

    private static void Trigger(GameEvent gameEvent, params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, objs);
    }

    public static void LUCKDIAL_LOGIN_REQ()
    {
        Send(LUCKDIAL_BASE.LUCKDIAL_LOGIN_REQ);
    }

    public static void GET_MID_REQ()
    {
        Send(LUCKDIAL_BASE.GET_MID_REQ);
    }

    public static void LUCKDIAL_TURN_ONE_REQ()
    {
        Send(LUCKDIAL_BASE.LUCKDIAL_TURN_ONE_REQ);
    }

    public static void LUCKDIAL_TURN_TEN_REQ()
    {
        Send(LUCKDIAL_BASE.LUCKDIAL_TURN_TEN_REQ);
    }

    public static void LUCKDIAL_RANK_REQ(int page, int num)
    {
        Send(LUCKDIAL_BASE.LUCKDIAL_RANK_REQ, page, num);
    }

    public static void LUCKDIAL_GIFT_LOG_REQ(int page, int num)
    {
        Send(LUCKDIAL_BASE.LUCKDIAL_GIFT_LOG_REQ, page, num);
    }

    public static void LUCKDIAL_MYSELF_RANK_REQ()
    {
        Send(LUCKDIAL_BASE.LUCKDIAL_MYSELF_RANK_REQ);
    }

    /// <summary>result; on 0: table (byte), spins counted, seconds to the free spin, tickets held.</summary>
    public static void MSG_LUCKDIAL_LOGIN_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            ErrorDialog(result);
            return;
        }
        byte tableType = 0;
        int spendsTimes = 0;
        CasinoData casinoData = DataShortcut.M_CasinoData;
        msg.Pop(ref tableType).Pop(ref spendsTimes).Pop(ref casinoData.updateTime).Pop(ref casinoData.exchangeItemCount);
        casinoData.SetTableState((CasinoData.TurnTableType)tableType, spendsTimes);
        Trigger(GameEvent.RECEVIE_MSG_LOGIN_ACK);
    }

    /// <summary>status (0 = the wheel is open, as the hall reads it); on 0: seconds to the end of the event.</summary>
    public static void GET_MID_ACK(Message msg)
    {
        msg.Clear();
        int status = 0;
        msg.Pop(ref status);
        if (status == 0)
        {
            msg.Pop(ref DataShortcut.M_CasinoData.activeRemindTime);
            Trigger(GameEvent.RECEVIE_MSG_MID_ACK);
        }
    }

    /// <summary>Own place, nickname and diamonds spent.</summary>
    public static void LUCKDIAL_MYSELF_RANK_ACK(Message msg)
    {
        msg.Clear();
        CasinoData casinoData = DataShortcut.M_CasinoData;
        msg.Pop(ref casinoData.rank_self_ranking).Pop(ref casinoData.rank_self_nickName).Pop(ref casinoData.rank_self_cost);
        Trigger(GameEvent.RECEVIE_MSG_MYSELF_RANK_ACK);
    }

    public static void LUCKDIAL_TURN_ONE_ACK(Message msg)
    {
        if (ReadTurn(msg, false))
        {
            Trigger(GameEvent.RECEVIE_MSG_TURN_ONE_ACK);
        }
    }

    public static void LUCKDIAL_TURN_TEN_ACK(Message msg)
    {
        if (ReadTurn(msg, true))
        {
            Trigger(GameEvent.RECEVIE_MSG_TURN_TEN_ACK);
        }
    }

    /// <summary>The board page; the wheel screen shows only its own place, so the message is passed on as it is.</summary>
    public static void LUCKDIAL_RANK_ACK(Message msg)
    {
        Trigger(GameEvent.RECEVIE_MSG_LUCKDIAL_RANK_ACK, msg);
    }

    public static void LUCKDIAL_GIFT_LOG_ACK(Message msg)
    {
        Trigger(GameEvent.RECEVIE_MSG_LUCKDIAL_GIFT_LOG_ACK, msg);
    }

    /// <summary>
    /// result; on 0: diamonds left, seconds to the free spin, tickets held, (for ten spins the
    /// count,) then the results. The wheel as it stands becomes entry 0.
    /// </summary>
    private static bool ReadTurn(Message msg, bool isTen)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            ErrorDialog(result);
            return false;
        }
        CasinoData casinoData = DataShortcut.M_CasinoData;
        msg.Pop(ref casinoData.cur_Diamond_num).Pop(ref casinoData.updateTime).Pop(ref casinoData.exchangeItemCount);
        DataShortcut.GetMyDatail().SetDiamondCash(casinoData.cur_Diamond_num);
        int count = 1;
        if (isTen)
        {
            msg.Pop(ref count);
        }
        casinoData.RemoveTenTableInfo();
        casinoData.extraItemNodeDictionary.Clear();
        casinoData.isTurnOneAck = !isTen;
        for (int i = 0; i < count; i++)
        {
            CasinoData.TrunTableInfo info = new CasinoData.TrunTableInfo();
            byte grid = 0;
            byte nextTable = 0;
            msg.Pop(ref grid).Pop(ref info.itemCode).Pop(ref info.itemCount).Pop(ref info.daysLimit).Pop(ref info.timesLimit)
                .Pop(ref info.extraNode.itemCode).Pop(ref info.extraNode.itemCount).Pop(ref nextTable).Pop(ref info.spendsTimes);
            info.winnerGrid = grid;
            info.next_tableType = (CasinoData.TurnTableType)nextTable;
            casinoData.AddTurnResult(info);
        }
        return true;
    }

    private static void ErrorDialog(int result)
    {
        PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
    }
}
