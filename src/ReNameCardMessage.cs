/// <summary>
/// Sends rename card requests under main id 5000 and turns the two replies into game events that
/// carry the popped fields.
/// </summary>
public class ReNameCardMessage
{
    public static void RequestCheckNameIsBook ()
    {
        Singleton<ClientSocket>.instance.SendMessage(5000, 86, new object[0]);
    }

    public static void RequestChangeName(string name, int isNotice, int newFlag)
    {
        // RenameCardControl sends newFlag 0 for its first request and 1 after the player confirms
        // in a notice.
        Singleton<ClientSocket>.instance.SendMessage(5000, 80, new object[]{name, isNotice, newFlag});
    }

    public static void RespondCheckNameIsBook (Message msg)
    {
        msg.Clear();
        int _tip = 0;
        string _name = string.Empty;
		// The reply is read as an int code and then a name, and both are forwarded in that order.
		msg.Pop(ref _tip).Pop(ref _name);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RENAMECARD_CHECK_NAME_IS_BOOK_ACK, _tip, _name);
    }

    public static void RespondChangeName(Message msg)
    {
        msg.Clear();
        int __ret = 0;
        string sOldName = string.Empty;
		// Only the int result code is read and forwarded.
		msg.Pop(ref __ret);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RENAMECARD_RENAME_ACK, __ret);
    }
}
