/// <summary>
/// Handles the client side of the seven-day gift protocol. The Req methods send requests under main
/// code 0x1388 with sub codes 6, 8, 10 and 12, sending days 1-based, one more than the list index.
/// Each Ack handler reads a result code first, then updates SevenDayGiftData or shows a localized
/// prompt for known failure codes. It then fires the matching GameEvent carrying that code.
/// </summary>
public class SevenDayGiftMessage
{
    public SevenDayGiftMessage()
    {
        return;
    }

    public static void OnSevenDayAddSignAck(Message msg)
    {
        msg.Clear();
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        // On result 0 the reply continues with the 1-based day and the new gold cash value; for
        // other codes nothing more is read.
        msg.Pop<int>(ref num2);
        if (num2 == 0)
        {
            msg.Pop<int>(ref num3);
            int num4 = 0;
            msg.Pop<int>(ref num4);
            DataShortcut.GetMyDatail().SetGoldCash(num4);
            // The 1-based day is converted back to an index, so a reply day of 3 marks entry 2
            // with state 1, Signed, before XG_GET_NOW_MB_REQ is sent.
            DataShortcut.M_SevenGiftRewardData.SetGiftState(num3 - 1, 1);
            GameCommonMessage.XG_GET_NOW_MB_REQ();
        }
        else if (num2 == 1)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_ADD_SIGN_ACK_TIP1], "Notice");
        }
        else if (num2 == 2)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_ADD_SIGN_ACK_TIP2], "Notice");
        }
        else if (num2 == 3)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_ADD_SIGN_ACK_TIP3], "Notice");
        }
        else if (num2 == 4)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_ADD_SIGN_ACK_TIP4], "Notice");
        }
        // This event fires for every result, including codes that show no prompt.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAY_RESIGN_ACK, new object[] { num2 });
        return;
    }

    public static void OnSevenDayGetRewardAck(Message msg)
    {
        int num = 0;
        msg.Clear();
        msg.Pop<int>(ref num);
        if (num == 0)
        {
            // Entry 7 is the all-sign reward, and success marks it Signed.
            DataShortcut.M_SevenGiftRewardData.SetGiftState(7, 1);
        }
        else if (num == 1)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_GET_REWARD_ACK_TIP1], "Notice");
        }
        else if (num == 2)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_GET_REWARD_ACK_TIP2], "Notice");
        }
        else if (num == 3)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_GET_REWARD_ACK_TIP3], "Notice");
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAY_GETREWARD_ACK, new object[] { num });
        return;
    }

    public static void OnSevenDaySignAck(Message msg)
    {
        int num = 0;
        msg.Clear();
        msg.Pop<int>(ref num);
        if (num == 0)
        {
            // The reply carries no day, so the day stored by SetDaySent before the request is the
            // one marked Signed.
            DataShortcut.M_SevenGiftRewardData.SetGiftState(DataShortcut.M_SevenGiftRewardData.M_DaySent, 1);
        }
        else if (num == 1)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_SIGN_ACK_TIP1], "Notice");
        }
        else if (num == 2)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_SIGN_ACK_TIP2], "Notice");
        }
        else if (num == 3)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_SIGN_ACK_TIP3], "Notice");
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAY_SIGN_ACK, new object[] { num });
        return;
    }

    public static void SevenDayAddSignReq(int dayIndex)
    {
        // The day goes out 1-based, so index 2 is sent as 3.
        Singleton<ClientSocket>.instance.SendMessage(0x1388, 10, new object[] { dayIndex + 1 });
        return;
    }

    public static void SevenDayGetInfoAck(Message msg)
    {
        int num = 0;
        int num2 = 0;
        msg.Clear();
        // The list is emptied before the result is checked, so a failure code leaves it empty.
        DataShortcut.M_SevenGiftRewardData.ClearListData();
        msg.Pop<int>(ref num);
        // Only results 1 to 7 are followed by day data.
        if (num > 0 && num < 8)
        {
            msg.Pop<int>(ref num2);
            // For each day the reply holds, in order, a leading value that is read but not stored,
            // the state, the resign cost and a reward count, then an item code, times limit and
            // days limit for each reward.
            for (int day = 0; day < num2; day++)
            {
                SevenDayGiftInfo dayInfo = new SevenDayGiftInfo();
                int num3 = 0;
                int num4 = 0;
                int num5 = 0;
                int num6 = 0;
                int num8 = 0;
                int num9 = 0;
                int num10 = 0;
                msg.Pop<int>(ref num3);
                msg.Pop<int>(ref num4);
                msg.Pop<int>(ref num10);
                msg.Pop<int>(ref num5);
                dayInfo.SetResignCost(num10);
                dayInfo.SetGiftState(num4);
                // The reward count must not exceed four, the number of slots in SevenDayGiftInfo.
                for (int num11 = 0; num11 < num5; num11++)
                {
                    msg.Pop<int>(ref num6);
                    msg.Pop<int>(ref num9);
                    msg.Pop<int>(ref num8);
                    dayInfo.SetReward(num11, num6, num9, num8);
                }
                DataShortcut.M_SevenGiftRewardData.AddDayInfo(day, dayInfo);
            }
            int num12 = 0;
            int num13 = 0;
            int num14 = 0;
            int num15 = 0;
            int num16 = 0;
            msg.Pop<int>(ref num12);
            msg.Pop<int>(ref num13);
            SevenDayGiftInfo allSignInfo = new SevenDayGiftInfo();
            // The all-sign entry gets state 0, NotSigned, when its flag is 0 and state 3, NoSign,
            // otherwise; its rewards follow in the same three-value layout.
            allSignInfo.SetGiftState((num12 == 0 ? 0 : 3));
            for (int num17 = 0; num17 < num13; num17++)
            {
                msg.Pop<int>(ref num14);
                msg.Pop<int>(ref num16);
                msg.Pop<int>(ref num15);
                allSignInfo.SetReward(num17, num14, num16, num15);
            }
            // It is stored at index 7 after the daily entries, which is where IsAllSigned and the
            // all-sign label read it.
            DataShortcut.M_SevenGiftRewardData.AddDayInfo(7, allSignInfo);
        }
        // The event carries the raw result even when no data was read.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAY_GET_INFO_ACK, new object[] { num });
        return;
    }

    public static void SevenDayGetInfoReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(0x1388, 6, new object[0]);
        return;
    }

    public static void SevenDayGetRewardReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(0x1388, 12, new object[0]);
        return;
    }

    public static void SevenDaySignReq(int dayIndex)
    {
        Singleton<ClientSocket>.instance.SendMessage(0x1388, 8, new object[] { dayIndex + 1 });
        return;
    }
}
