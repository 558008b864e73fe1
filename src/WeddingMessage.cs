/// <summary>
/// 婚礼房间消息 (MARRY_SYS_BASE, 57000)
/// </summary>
public class WeddingMessage
{
    private const int MAJOR = 57000;

    /// <summary>
    /// 开始婚礼(57000 8)
    /// </summary>
    public static void MR_START_MARRY_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(MAJOR, (int)MARRY_SYS_BASE.MR_START_MARRY_REQ);
    }

    /// <summary>
    /// 购买礼堂上限(57000 10)
    /// </summary>
    public static void MR_BUY_HALLLIMIT_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(MAJOR, (int)MARRY_SYS_BASE.MR_BUY_HALLLIMIT_REQ);
    }

    /// <summary>
    /// 拉人进位置(57000 12); slot 99 moves the player to the watch list.
    /// </summary>
    public static void MR_PULLIN_REQ(int slot, string nickname)
    {
        Singleton<ClientSocket>.instance.SendMessage(MAJOR, (int)MARRY_SYS_BASE.MR_PULLIN_REQ, (byte)slot, nickname);
    }

    /// <summary>
    /// 结束婚礼(57000 14)
    /// </summary>
    public static void MR_END_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(MAJOR, (int)MARRY_SYS_BASE.MR_END_REQ);
    }

    /// <summary>
    /// 使用祝福道具(57000 6)
    /// </summary>
    public static void MR_USEITEM_REQ(int productID)
    {
        Singleton<ClientSocket>.instance.SendMessage(MAJOR, (int)MARRY_SYS_BASE.MR_USEITEM_REQ, productID);
    }

    /// <summary>
    /// 倒计时结束(57000 18)
    /// </summary>
    public static void MR_TIME_OVER_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(MAJOR, (int)MARRY_SYS_BASE.MR_TIME_OVER_REQ);
    }

    /// <summary>
    /// int result; on 0: byte slot, byte inOut (0 joined the slot, 1 left it).
    /// </summary>
    public static void MR_PULLIN_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte slot = 0;
        byte inOut = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            msg.Pop(ref slot).Pop(ref inOut);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_PLAYER_IN_OUT_TIPS, slot, inOut);
        }
        else
        {
            ShowError(result);
        }
    }

    /// <summary>
    /// int result; 0 ends the ceremony for the whole room.
    /// </summary>
    public static void MR_END_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_END_REFASHUI);
        }
        else
        {
            ShowError(result);
        }
    }

    /// <summary>
    /// int result; on 0: int new room limit, int diamond cash of the buyer.
    /// </summary>
    public static void MR_BUY_HALLLIMIT_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        int limit = 0;
        int diamondcash = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            msg.Pop(ref limit).Pop(ref diamondcash);
            DataShortcut.M_RoomData.SetCurrentRoomLimit(limit);
            DataShortcut.GetMyDatail().SetDiamondCash(diamondcash);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_REFASH_ROOM_LIMIT);
        }
        else
        {
            ShowError(result);
        }
    }

    /// <summary>
    /// int result; on 0: int countdown seconds before the ceremony.
    /// </summary>
    public static void MR_START_MARRY_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        int countdown = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            msg.Pop(ref countdown);
            DataShortcut.M_WeddingData.M_CountDownTime = countdown;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_BEGIN_COUNTDOWN, countdown);
        }
        else
        {
            ShowError(result);
        }
    }

    /// <summary>
    /// int result; on 0: int gold cash, int diamond cash after the purchase. The effect itself comes
    /// with MR_USEITEM_NTF to everyone in the room.
    /// </summary>
    public static void MR_USEITEM_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        int goldcash = 0;
        int diamondcash = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            msg.Pop(ref goldcash).Pop(ref diamondcash);
            DataShortcut.GetMyDatail().SetGoldCash(goldcash);
            DataShortcut.GetMyDatail().SetDiamondCash(diamondcash);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_BUYITEMFINISH);
        }
        else
        {
            ShowError(result);
        }
    }

    /// <summary>
    /// string nickname, int itemCode: someone in the room used a wish item.
    /// </summary>
    public static void MR_USEITEM_NTF(Message msg)
    {
        msg.Clear();
        string nickname = string.Empty;
        int itemCode = 0;
        msg.Pop(ref nickname).Pop(ref itemCode);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_PLAYEFFECT, itemCode, nickname);
    }

    /// <summary>
    /// int itemCode: the wedding scene item now in use.
    /// </summary>
    public static void MR_ITEM_STATUS_CHANGE_ACK(Message msg)
    {
        msg.Clear();
        int itemCode = 0;
        msg.Pop(ref itemCode);
        DataShortcut.M_WeddingData.M_WeddingSceneItemCode = itemCode;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_USE_SCENE, itemCode);
    }

    /// <summary>
    /// int result; 0 starts the ceremony.
    /// </summary>
    public static void MR_TIME_OVER_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        DataShortcut.M_WeddingData.InitCountDownTime();
        if (result == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_BEGIN);
        }
        else
        {
            ShowError(result);
        }
    }

    private static void ShowError(int result)
    {
        string text = MessageErrorHandler.GetErrorString(result);
        if (!string.IsNullOrEmpty(text))
        {
            PromptDlg.getInstance.initSimple(text, -250f);
        }
    }
}
