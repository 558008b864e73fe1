/*
 * Sends a follow request by nickname under main code 700. It parses the reply into ChaseRoomData,
 * then raises an event with the result byte.
 */
using UnityEngine;

public class ChaseRoomMessage
{
    public static void XG_USER_CHASE_CHAR_ROOM_REQ(string nickName)
    {
        Singleton<ClientSocket>.instance.SendMessage(700, 152, nickName);
    }

    public static void XG_USER_CHASE_CHAR_ROOM_ACK(Message msg)
    {
        msg.Clear();
        byte result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            int channel = 0;
            int panID = 0;
            int roomID = 0;
            byte isPwd = 0;
            // The location fields follow the result only on success; isPwd is true only for the
            // value 1.
            msg.Pop(ref channel).Pop(ref panID).Pop(ref roomID).Pop(ref isPwd);

            ChaseRoomData data = DataShortcut.M_ChaseRoomData;
            data.UpdateChaseRoomAck(channel, panID, roomID, (isPwd == 1));
        }

        // Raised for every result, so after a failure ChaseRoomData still holds the previous
        // location.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHASEROOM_MSG_XG_USER_CHASE_CHAR_ROOM_ACK, result);
    }
}
