/// <summary>
/// Static request and reply handlers for badge traffic. BadgeInUsingAck reads, in this order, a
/// result byte and a name. On result 0 it then reads an operation byte (type 2 carries one more
/// string, read and dropped), an entry count, and for each entry an int id, a state byte and a used
/// byte, keeping ids whose used byte is 1. The detail becomes the player's own when the name
/// matches the local nickname, is always stored under the name (empty on failure), and an event
/// fires. The login reply first restores BadgeCSVData's lists.
/// </summary>
public class BadgeMessage
{
    #region Dialog
    public static void BadgeInUsingReq(params object[] objs)
    {
        SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().RequestBagdeDetail((string)objs[0]);
    }
    public static void BadgeInUsingAck(Message message)
    {
        BadgeDetail badgeDetail = new BadgeDetail();
        message.Clear();
        byte result = 0;
        string name = string.Empty;
        message.Pop(ref result);
        message.Pop(ref name);

        if (result == 0)
        {
            byte operateType = 0;
            message.Pop(ref operateType);
            if (operateType == 2)
            {
                string tempName = string.Empty;
                message.Pop(ref tempName);
            }

            int entryCount = 0;
            message.Pop(ref entryCount);

            int indexID = 0;
            byte state = 0;
            byte usedFlag = 0;
            for (int i = 0; i < entryCount; i++)
            {
                message.Pop(ref indexID);
                message.Pop(ref state);
                message.Pop(ref usedFlag);
                // 只保留已使用的
                if (usedFlag == 1)
                {
                    badgeDetail.Add(indexID);                    
                }
            }

            if (name == DataShortcut.M_UserData.M_MyNickName)
            {
                DataShortcut.M_UserData.SeteBadgeDetail(badgeDetail);
            }
        }
        DataShortcut.M_UserData.AddBadgeDetail(name, badgeDetail);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BADGE_MSG_INUSING_ACK);
    }

    #endregion

    #region Dispatcher
    public static void BadgeGetLoginReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(15000, 0);
    }
    public static void BadgeGetLoginAck(Message msg)
    {
        Singleton<BadgeCSVData>.instance.changeSDKAcccountRefreash();
        Singleton<BadgeSystemManager>.instance.badgeLoginAck(msg);
    }

    public static void BadgeCheckReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(15000, 10);
    }
    public static void BadgeCheckACK(Message message)
    {
        int checkResult = Singleton<BadgeSystemManager>.instance.badgeCheckAck(message);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BADGE_CHECK_ACK);
    }
    #endregion

}
