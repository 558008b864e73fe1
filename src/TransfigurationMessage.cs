/// <summary>
/// Sends the change-model request and decodes its reply, the room broadcast and the end notice. The
/// handlers update bag and room data and raise game events for the panels. Each handler reads
/// fields in a fixed order, so every Pop sequence must match the packet layout exactly. A
/// successful reply deducts one use of the item, and a broadcast replaces a slot's change-model
/// items. The end notice clears the slot and asks the room to refresh that user.
/// </summary>
public class TransfigurationMessage
{
    /// <summary>
    /// 更换模型 请求
    /// </summary>
    public static void ChangeModelReq(byte slot, int itemCode)
    {
        // The payload is the slot followed by the item code, after the room packet type and the
        // change-model subtype.
        Singleton<ClientSocket>.instance.SendMessage((ushort)PacketType.PACKET_CS_ROOM, (byte)CS_RoomMessage.SUBTYPE_CHG_MODEL, slot, itemCode);
    }

    /// <summary>
    /// 更换模型 回复
    /// </summary>
    public static void ChangeModelAck(Message message)
    {
        message.Clear();
        int result = (int)ChangeModelResult.Result_Success;
        message.Pop(ref result);
        if (result == (int)ChangeModelResult.Result_Success)
        {
            int itemCode = 0;
            message.Pop(ref itemCode);
            // One use of the item is deducted only on success, before listeners are notified.
            DataShortcut.M_BagData.AddItemTimes(itemCode, -1);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_CHANGEMODEL_ACK, result, itemCode);
        }
        else
        {
            // The failure event carries only the result, so listeners must check the result before
            // reading an item code.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_CHANGEMODEL_ACK, result);
        }
    }

    /// <summary>
    /// 更换模型 广播
    /// </summary>
    public static void ChangeModelBroadcastAck(Message message)
    {
        message.Clear();
        byte result = 0;
        byte slot = 0;
        int USER = 0;
        int ASSIST_USER = 0;
        byte changemodeltype = 0;
        message.Pop(ref result);
        message.Pop(ref slot);
        var roomData = DataShortcut.M_RoomData;
        message.Pop(ref USER).Pop(ref ASSIST_USER);
        message.Pop(ref changemodeltype);

        // The slot's previous change-model data is cleared before the new type and items are
        // stored, so each broadcast replaces rather than adds.
        roomData.ClearChangeModelData(slot);

        roomData.SetChangeModelType(slot, changemodeltype);
        // The claw model sends a count followed by that many item/type pairs; every other type
        // sends exactly one pair.
        if (changemodeltype == (byte)CS_RoomMessage.MODEL_SPRITE_CLAW)
        {
            //骷髅，一次性发全部数据过来
            int count = 0;
            message.Pop(ref count);
            for (int i = 0; i < count; ++i)
            {
                int item_code = 0;
                int type = 0;
                message.Pop(ref item_code).Pop(ref type);
                roomData.AddChangeModelItem(slot, item_code, type);
            }
        }
        else
        {
            //其他，一次性发一种物品
            int item_code = 0;
            int type = 0;
            message.Pop(ref item_code).Pop(ref type);
            roomData.AddChangeModelItem(slot, item_code, type);
        }

        // The result and slot bytes are widened to int for the event arguments.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_CHANGEMODEL_NTF, (int)result, (int)slot, USER, ASSIST_USER);
    }

    public static void ChangeModelEndNff(Message msg)
    {
        byte slot = 0;
        msg.Pop(ref slot);

        var roomData = DataShortcut.M_RoomData;
        // Clears the slot's change-model data, then raises ROOM_UPDATEROOMUSERINFO with that
        // slot's current user detail.
        roomData.ClearChangeModelData(slot);
        var userDetail = roomData.GetUserDetailBySlot(slot);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, slot, userDetail);
    }
}
