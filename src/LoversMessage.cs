/*
 * Static request and reply handlers for couple actions: divorce, ring upgrade, wedding room check,
 * escape and commemoration records. Each request sends a pair of numeric codes through
 * ClientSocket. Each reply handler pops fields from the message in a fixed order, and that order
 * must match the reply's layout. The handlers update DataShortcut data and trigger GameEvents,
 * most of which LoversControl handles.
 */
using Client.Loll.Business.Data.Server.Controller.Hero;

/// <summary>
/// 约会控制器
/// </summary>
public class LoversMessage
{
    public LoversMessage() { }

    /// <summary>
    /// 离婚请求(3000 2) 
    /// </summary>
    public static void MG_MRGDIV_REQ(byte divorceType)
    {
        Singleton<ClientSocket>.instance.SendMessage(3000, 2, divorceType);
    }

    // 离婚请求
    public static void MSG_MG_MRGDIV_ACK(Message msg)
    {
        msg.Clear();

        int result = 0;
        byte flag = 0;
        byte m_goldenPawAlert = 0; //黄金之蹄开启与否提示

        // The result, flag and alert value are read in this order. Flag 1 clears the couple state,
        // shows a tip and fires LOVERS_ON_DIVORCE_SUCCEED. Flag 0 shows the payment tip only when
        // the alert value is 0, and any other combination shows nothing.
        msg.Pop(ref result).Pop(ref flag).Pop(ref m_goldenPawAlert);

        if (result == 0)
        {
            if (flag == 1)
            {
                // 协议表中的值 恋爱状态为0
                DataShortcut.GetMyDatail().SetCoupleState(0);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                    GameEvent.LOVERS_SHOW_INFO,
                    new object[] { UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_447] });

                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                    GameEvent.LOVERS_ON_DIVORCE_SUCCEED);
            }
            else if (flag == 0 && m_goldenPawAlert == 0)
            {
                // 显示离婚款
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                    GameEvent.LOVERS_SHOW_INFO,
                    new object[] { UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_MG_MRGDIV_ACK_TIP] });
            }

        }
        else if (result == 1)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.LOVERS_SHOW_INFO,
                new object[] { UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_448] });
        }
        else if (result == 2)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                    GameEvent.LOVERS_SHOW_INFO,
                    new object[] { UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_449] });
        }
    }

    /// <summary>
    /// 升级戒指请求(3000 6) 
    /// </summary>
    public static void MG_CHANGERING_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(3000, 6);
    }

    // 升级戒指请求
    public static void MG_CHANGERING_ACK(Message msg)
    {
        msg.Clear();

        int result = 0;
        byte lvl = 0;
        int diamondcash = 0;
        int goldcash = 0;

        // The diamond and gold balances follow only in a result-0 reply, so they are popped inside
        // that branch and nowhere else.
        msg.Pop(ref result).Pop(ref lvl);

        if (result == 0)
        {
            msg.Pop(ref diamondcash).Pop(ref goldcash);
            // 新的戒指等级
            DataShortcut.GetMyDatail().SetDiamondCash(diamondcash);
            DataShortcut.GetMyDatail().SetGoldCash(goldcash);
            // Both the plain ringLevel field and the couple ring level take the new level.
            // LoversControl reads ringLevel for the upgrade limit and the married panel.
            DataShortcut.GetMyDatail().ringLevel = lvl;
            DataShortcut.GetMyDatail().SetCoupleRingLevel(lvl);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.WERRINGRING_UPDATE_SUCCEED, lvl);
        }
        else if (result == 1)
        {
            // The tip argument is (lvl + 1) * 5. For example, a reply with lvl 2 fills the tip
            // with 15.
            string tip = string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_MG_CHANGERING_ACK_TIP2], ((lvl + 1) * 5));
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.LOVERS_SHOW_INFO,
                new object[] { tip});
        }
        else if (result == 2)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.LOVERS_SHOW_INFO,
                new object[] { UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_MG_CHANGERING_ACK_TIP3] });
        }
    }

    /// <summary>
    /// 情侣房间检查请求(3000 10) 
    /// </summary>
    public static void MG_CHECK_ROOM_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(3000, 10);
    }

    // 情侣房间检查请求
    public static void MSG_MG_CHECK_ROOM_ACK(Message msg)
    {
        msg.Clear();

        int result = 0;
        byte flag = 0;
        byte is_create = 0;
        bool is_free = false;
        byte is_buyed = 0;

        // Result 0 reads flag, created and bought; flag is read to keep the positions right but is
        // not stored. Result 1 reads nothing more and marks creation as free. Any other result
        // keeps every default. In all cases the status is stored and LOVERS_ON_CHECKROOM_FINISHED
        // fires.
        msg.Pop(ref result);

        if (result == 0)
        {
            msg.Pop(ref flag).Pop(ref is_create).Pop(ref is_buyed);
            is_free = false;
        }
        else if (result == 1)
        {
            is_free = true;
            // 免费创建
        }

        DataShortcut.M_WeddingData.SetWeddingRoomStatus(is_create, is_free, is_buyed);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_ON_CHECKROOM_FINISHED);
    }

    /// <summary>
    /// 逃婚请求(3000 8) 
    /// </summary>
    public static void MG_ESCAPE_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(3000, 8);
    }

    // 逃婚请求
    public static void MG_ESCAPE_ACK(Message msg)
    {
        msg.Clear();

        int result = 0;

        msg.Pop(ref result);

        // The result is boxed as an int, which is the type LoversControl.OnEscape unboxes.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.LOVERS_ESCAPE, new object[] { result });
    }

    /// <summary>
    /// 查看纪念记录请求(57000 20) 
    /// </summary>
    /// <param name="currentpage"></param>
    public static void MR_CHECK_RECORD_REQ(int currentpage)
    {
        Singleton<ClientSocket>.instance.SendMessage(57000, 20, currentpage);
    }

    public static void MR_CHECK_RECORD_ACK(Message msg)
    {
        msg.Clear();

        int result = 0;
        int totalpage = 0;
        int currentpage = 0;
        string weddingdate = string.Empty;
        string weddingscene = string.Empty;
        int num = 0;

        string nickname = string.Empty;
        int sex = 0;

        msg.Pop(ref result);
        if (result == 0)
        {
            // The wedding date and scene are read once per page and shared by every record that
            // follows. Each of the num records then pops only a nickname and a sex.
            msg.Pop(ref totalpage).Pop(ref currentpage).Pop(ref weddingdate).Pop(ref weddingscene).Pop(ref num);

            DataShortcut.M_WeddingCommemorativeData.SetPageInfo(currentpage, totalpage, num);

            for (int i = 0; i < num; i++)
            {
                // 存储记录
                msg.Pop(ref nickname).Pop(ref sex);
                Commemorative commemorativeData = new Commemorative();
                commemorativeData.SetCommemorativeInfo(nickname, weddingscene, weddingdate, sex);

                DataShortcut.M_WeddingCommemorativeData.AddWeddingCommemorativeList(commemorativeData);
            }
        }

        // This fires for every result, carrying the result code, including when no records were
        // read.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.WEDDINGCOMMEMORATIVE_ON_GETDATA_FINISHED, new object[] { result});
    }
}
