public class MenuMessage
{
    /// <summary>
    /// 请求邮件未读数量
    /// </summary>
    public static void RequestMailState()
    {
        // The request carries no payload beyond the two ids; the reply is read by
        // RespondMailState.
        ClientSocket.instance.SendMessage(
          (short)1800,
          (byte)12
          );
    }

    /// <summary>
    /// 响应邮件未读数量
    /// </summary>
    /// <param name="msg">包</param>
    public static void RespondMailState(Message msg)
    {
        // Clear is called before reading the body; the Pop order below must match the server
        // layout field for field.
        msg.Clear();

        int mailCount = 0;
        int mailReadCount = 0;
        int giftCount = 0;
        byte endlessMaxAnni = 0;
        int achieveCount = 0;
        byte mainTaskNewCount = 0, activeTaskNewCount = 0;
        int giftNewCount = 0;
        int codeNewCount = 0;
        msg.Pop<int>(ref mailCount).
            Pop<int>(ref mailReadCount).
            Pop<int>(ref giftCount).
            Pop(ref endlessMaxAnni).
            Pop(ref achieveCount).
            Pop(ref mainTaskNewCount).
            Pop(ref activeTaskNewCount).
            Pop(ref giftNewCount).
            Pop(ref codeNewCount);

        // The first argument is the total minus the read count, e.g. 10 total and 3 read gives 7.
        DataShortcut.M_MailData.SetMailReadState(mailCount - mailReadCount, mailReadCount);
        GameEventControl.instance.TriggerEvent(GameEvent.MAIL_UPDATE_STATE_ACK);

        // The receiver reads these five values by position (mail, new mail, gift, new gift,
        // achievement); the second field is the unread mail count.
        GameEventControl.instance.TriggerEvent(GameEvent.MENU_STATU_REFRESH, mailReadCount, mailReadCount, giftCount, giftNewCount, achieveCount);

    }

    /// <summary>
    /// 请求任务红点
    /// </summary>
    public static void RequestTaskRedPoint()
    {
        ClientSocket.instance.SendMessage((short)4000, (byte)14);
    }

    /// <summary>
    /// 响应任务红点
    /// </summary>
    public static void RespondTaskRedPoint(Message message)
    {
        message.Clear();

        byte mainCount = 0, activeCount = 0;
        // Both values stay bytes; the menu handler unboxes them as byte and treats 1 as having a
        // new task.
        message.Pop(ref mainCount);
        message.Pop(ref activeCount);
        GameEventControl.instance.TriggerEvent(GameEvent.MENU_TASK_REFRESH, mainCount, activeCount);
    }
}
