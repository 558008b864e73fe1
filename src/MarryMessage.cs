/// <summary>
/// 结婚消息处理
/// </summary>
public class MarryMessage
{
    /// <summary>
    /// 同意求婚[nickname代表“求婚者的nickname”]
    /// </summary>
    public static void MARRY_ALLOWMARRY_REQ(string nickname)
    {
        // All four proposal actions share main code 57000 and the same subcode; the first byte
        // picks the action (0 send, 1 cancel, 2 accept, 3 refuse), and the second byte is non-zero
        // only for a refusal.
        Singleton<ClientSocket>.instance.SendMessage(57000, SUBCODE._0_MARRY_ALLOWMARRY_REQ,
                                                            (byte)2,(byte)0,nickname);
    }

    /// <summary>
    /// 拒绝求婚
    /// </summary>
    public static void MARRY_CANELREQ_REQ(string nickname, int shield)
    {
        // shield is cast to a byte, so only its low 8 bits reach the server.
        Singleton<ClientSocket>.instance.SendMessage(57000, SUBCODE._0_MARRY_ALLOWMARRY_REQ, 
                                                            (byte)3, (byte)shield, nickname);
    }

    /// <summary>
    /// 发送求婚请求
    /// </summary>
    /// <param name="nickname"></param>
    public static void MARRY_SENDREQUEST_REQ(string nickname)
    {
        Singleton<ClientSocket>.instance.SendMessage(57000, SUBCODE._0_MARRY_ALLOWMARRY_REQ,
                                                            (byte)0,(byte)0,nickname);
    }

    /// <summary>
    /// 取消发送请求
    /// </summary>
    public static void MARRY_CANCELREQUEST_REQ(string nickname)
    {
        Singleton<ClientSocket>.instance.SendMessage(57000, SUBCODE._0_MARRY_ALLOWMARRY_REQ,
                                                            (byte)1, (byte)0, nickname);
    }

    /// <summary>
    /// 求婚请求返回
    /// </summary>
    /// <param name="msg"></param>
    public static void MARRY_GETINVITE_ACK(Message msg)
    {
        // The reply is read in order: an int result code, a byte, then a string name.
        msg.Clear();
        int retcode = 0;
        byte senderType = 0;
        string temp = string.Empty;
        msg.Pop<int>(ref retcode);
        msg.Pop<byte>(ref senderType);
        msg.Pop<string>(ref temp);
        // The name is stored as the proposal target only when it is not the player's own, so the
        // waiting view keeps showing the other player's name.
        if (DataShortcut.GetMyDatail().M_NickName != temp)
        {
            DataShortcut.M_MarryData.SetReceiverNickName(temp);
        }
        // The result is stored before MARRIAGE_ON_REQUEST_FINISHED fires, so listeners can read
        // currentReqReturn and needshowTipsInfo.
        DataShortcut.M_MarryData.SetCurrentReqReturn(retcode);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_ON_REQUEST_FINISHED);
    }

    /// <summary>
    /// 购买爱情信物
    /// </summary>
    public static void MARRY_BUYLOVELETTER()
    {
        Singleton<ClientSocket>.instance.SendMessage(57000, SUBCODE._2_MARRY_BUYLOVELETTER);
    }

    /// <summary>
    /// 购买爱情信物返回
    /// </summary>
    /// <param name="msg"></param>
    public static void MARRY_BUYLOVELETTER_ACK(Message msg)
    {
        int retcode = 0;
        msg.Pop<int>(ref retcode);
        // After a successful purchase, the proposal is sent again to the stored receiver with the
        // same bytes as MARRY_SENDREQUEST_REQ (action 0); any other result sends nothing.
        if (retcode == 0)
        {
            MarryData MarryData = DataShortcut.M_MarryData;
            Singleton<ClientSocket>.instance.SendMessage(57000,SUBCODE._0_MARRY_ALLOWMARRY_REQ,
                                (byte)0,(byte)0,MarryData.GetReceiverNickName());
        }
    }

    /// <summary>
    /// 收到求婚
    /// </summary>
    /// <param name="msg"></param>
    public static void MARRY_REQUESTER_GET_ACK(Message msg)
    {
        msg.Clear();
        byte type = 0;
        byte userStat = 0;
        string senderName = string.Empty;
        msg.Pop<byte>(ref type);
        msg.Pop<byte>(ref userStat);
        msg.Pop<string>(ref senderName);

        // Type 0 is a new proposal; the sender's name is stored before the request panel opens,
        // because MarryReqView reads it in OnEnable.
        if (type == 0)
        {
            DataShortcut.M_MarryData.SetSenderNickName(senderName);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                                            GameEvent.MARRIAGE_OPENREQPANEL);
            
        }
        else if (type == 1)
        {
            // Type 1 is a withdrawal and is ignored when it names the player, so a proposer gets
            // no cancel event from their own withdrawal; any other type does nothing.
            if (DataShortcut.GetMyDatail().M_NickName == senderName)
            {
                return;
            }
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                                            GameEvent.MARRIAGE_CANCEL);
        }
      
    }

    /// <summary>
    /// 取消禁止邀请
    /// </summary>
    public static void MR_CANCEL_FORBIDDEN_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(57000,SUBCODE._4_MR_CANCEL_FORBIDDEN_REQ);
    }

    /// <summary>
    /// 取消禁止邀请
    /// </summary>
    /// <param name="msg"></param>
    public static void MR_CANCEL_FORBIDDEN_ACK(Message msg)
    {
        msg.Clear();
        byte retcode = 0;
        if (retcode == 0)
        {
            // Clears the forbidden-invite flag that GetForbidden reports.
            DataShortcut.M_MarryData.SetForbidden(false);
        }
    }

}
