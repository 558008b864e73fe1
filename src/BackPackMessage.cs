/*
 * Static handlers for the backpack and wardrobe protocol. Request methods send major code 1900
 * with a minor code through the shared ClientSocket. The ACK methods read server replies field by
 * field from a Message. The wardrobe replies unpack repeated item records into
 * DataShortcut.M_BagData and raise their completion event only when the trailing flag byte is
 * zero, so one listing can arrive over several packets. The double-click reply branches on a
 * result code and an equip state to update the avatar, equip flags or chest rewards. Every handler
 * must pop fields in exactly the order the server writes them.
 */
using System;


public class BackPackMessage
{
    /// <summary>
    /// Sends minor code 4 with the item code and count as payload; BagBatchUseControl calls it with
    /// the selected batch-use item and the chosen count.
    /// </summary>
    public static void HODblClickReq(int itemCode, int count)
    {
        Singleton<ClientSocket>.instance.SendMessage(
            1900,
            4,
            new object[] { 
                    itemCode,
                    count
                 }
            );
    }

    /// <summary>
    /// Asks for the wardrobe listing with minor code 0 and no payload.
    /// </summary>
    public static void HOWardRobeReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(1900, 0);
    }

    /// <summary>
    /// Same as HOWardRobeReq but with minor code 2.
    /// </summary>
    public static void HoWardRobeItemReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(1900, 2);
    }

    public static void HO_WARDROBE_ACK(Message message)
    {
        message.Clear();
        byte finishedFlag = 0;
        int itemCount = 0;

        // The header is the record count and then the finished flag; a count of zero adds nothing,
        // but the flag is still checked.
        message.Pop<int>(ref itemCount).Pop<byte>(ref finishedFlag);
        // Each pass reads one nine-field item record.
        for (int index = 0; index != itemCount; ++index)
        {
            byte storeTag = 0;
            int itemCode = 0;
            short itemCount2 = 0;
            byte equipState = 0;
            string itemDueDate = string.Empty;
            string expDate = string.Empty;
            short itemTimes = 0;
            byte bindState = 0;
            int timeCount = 0;

            // The store tag is popped only to keep the read position aligned; it is never used
            // afterwards.
            message.Pop<byte>(ref storeTag).Pop<int>(ref itemCode).
                    Pop<short>(ref itemCount2).
                    Pop<byte>(ref equipState).
                    Pop<string>(ref itemDueDate).Pop<string>(ref expDate).
                    Pop<short>(ref itemTimes).Pop<byte>(ref bindState).
                    Pop<int>(ref timeCount);

            try
            {
                // AddItem takes bindState before the two dates and equipState near the end, which
                // is not the wire order. If the item lookup or AddItem throws, the code is logged
                // and the loop goes on. The record's fields were already popped, so the next
                // record still starts in the right place.
                DataShortcut.M_BagData.AddItem(itemCode, Singleton<ItemInformationManager>.instance[itemCode].smallType, itemCount2, bindState, itemDueDate, expDate, itemTimes, equipState, timeCount);

            }
            catch (Exception)
            {
                Singleton<LogManager>.instance.DebugLogError(itemCode);
            }
        }

        // Packets with a nonzero flag only add items to the bag; only the packet whose flag is
        // zero fires BACKPACK_MSG_HOWARDROBE_ACK.
        if (finishedFlag == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK);
        }
    }

    /// <summary>
    /// 查找每个在线体验道具的到期时间
    /// 在线体验道具的道具码为900005
    /// </summary>
    /// <param name="msg">返回包体</param>
    public static void HO_WARDROBEITEM_ACK(Message msg)
    {
        msg.Clear();

        int itemCount = 0;
        byte storeTag = 0;
        int itemCode = 0;
        short itemCount2 = 0;
        byte equipState = 0;
        string itemDueDate = string.Empty;
        string expDate = string.Empty;
        short itemTimes = 0;
        byte bindState = 0;
        int timeCount = 0;
        byte finishedFalg = 0;

        // Uses the same layout as HO_WARDROBE_ACK but has no try/catch, so an exception from a
        // lookup leaves the method with the remaining records unread. The locals are declared
        // outside the loop and overwritten on each pass.
        msg.Pop<int>(ref itemCount).Pop<byte>(ref finishedFalg);
        for (int iIndex = 0; iIndex < itemCount; ++iIndex)
        {
            msg.Pop<byte>(ref storeTag).Pop<int>(ref itemCode).Pop<short>(ref itemCount2).
                Pop<byte>(ref equipState).Pop<string>(ref itemDueDate).Pop<string>(ref expDate).
                Pop<short>(ref itemTimes).Pop<byte>(ref bindState).Pop<int>(ref timeCount);

            DataShortcut.M_BagData.AddItem(itemCode, Singleton<ItemInformationManager>.instance[itemCode].smallType, itemCount2, bindState, itemDueDate, expDate, itemTimes, equipState, timeCount);

            // When several records carry code 900005, the last one's due date ends up in
            // ShopManager. If no such record arrives, neither field is changed.
            if (itemCode == 900005)
            {
                Singleton<ShopManager>.instance.expiryDate = itemDueDate;
                Singleton<ShopManager>.instance.experience = true;
            }
        }

        // As in the wardrobe listing, the completion event fires only on the packet whose flag is
        // zero.
        if (finishedFalg == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_MSG_HOWARDROBEITEM_ACK);
        }
    }

    /// <summary>
    /// The reply begins with a result code. Code 0 carries a payload. Code 1 carries one extra int,
    /// which is passed along with the event. Codes 2 to 8 raise the event with the code alone.
    /// Negative codes still fall into the last branch, while values above 8 raise nothing.
    /// </summary>
    public static void MSG_HO_DBLCLICK_ACK(Message msg)
    {
        msg.Clear();
        int orderResult = 0;         //操作顺序结果
        byte orderType = 0;           //0是换装，1是物品操作
        int teamId = 0;              //老公仔队的ID，情侣服专用
        byte equipState = 0;          //装备状态
        int itmeOperation = 0; ;
        int hat = 0;
        int head = 0;
        int top = 0;
        int pants = 0;
        int shoe = 0;

        int equipitmeCount = 0;
        int equipItemCode = 0;
        int itmeTime = 0;
        int rewardCount = 0;
        int itemCount = 0;
        int itemType = 0;
        msg.Pop<int>(ref orderResult);
        if (orderResult == 0)
        {
            msg.Pop<byte>(ref orderType);
            // The commemorative coin check comes before anything else is read. For that item the
            // rest of the packet is skipped, and BACKPACK_DBLCLICK_ACK is not raised; only the
            // coin event fires.
            msg.Pop<int>(ref itmeOperation).Pop<byte>(ref equipState);
            if (itmeOperation == Singleton<GlobalManager>.instance.CommemorativeCoinItemCode)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_USE_COMMEMORATIVE_CION_SUCCEED, orderResult);
                return;
            }

            // Both lookups run up front, but bag and iteminfo are used only when equipState is
            // nonzero.
            BagInformation bag = DataShortcut.M_BagData.GetBagInfoByItemcode(itmeOperation);
            ItemInformationManager.ItemInformation iteminfo = Singleton<ItemInformationManager>.instance[itmeOperation];

            // An equip state of 0 means the reply carries five default avatar part ids, which are
            // applied before the equip change.
            if (equipState == 0)
            {
                msg.Pop<int>(ref hat).Pop<int>(ref head).Pop<int>(ref top).Pop<int>(ref pants).Pop<int>(ref shoe);
                UserDetail user = DataShortcut.GetMyDatail();
                user.GetAvatarInfo().SetDefaultParts(hat, head, top, pants, shoe);
                // Order type 1 marks the item equipped and then reads a count of item codes, each
                // set to unequipped in the bag. Any other order type unequips the operated item.
                if (orderType == 1)
                {
                    msg.Pop<int>(ref equipitmeCount);
                    DataShortcut.M_BagData.SetItemEquipState(itmeOperation, 1);
                    user.EquipItem(itmeOperation, DataShortcut.M_BagData.GetItemQuality(itmeOperation));
                    for (int eIndex = 0; eIndex < equipitmeCount; ++eIndex)
                    {
                        msg.Pop<int>(ref equipItemCode);
                        DataShortcut.M_BagData.SetItemEquipState(equipItemCode, 0);
                    }
                }
                else
                {
                    user.UnEquipItem(itmeOperation);
                    DataShortcut.M_BagData.SetItemEquipState(itmeOperation, 0);
                }
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_AVATAR_CHANGE);
            }
            else
            {
                // Use type 4 only stores orderType as the equip flag of the bag entry. Other use
                // types besides 1 read nothing more, but still reach the final ack event.
                if (iteminfo.useType == 4)//非纯消耗道具
                {
                    bag.SetEquiped(orderType);
                }
                else if (iteminfo.useType == 1)//宝箱
                {
                    // For these two item codes the method returns before reading rewards, so
                    // BACKPACK_DBLCLICK_ACK is not raised.
                    if (itmeOperation == 210001 ||
                        itmeOperation == 210002)
                    {
                        //new版宝箱直接从这里返回
                        return;
                    }
                    // The remaining use times are written to the bag entry, and the reward list is
                    // emptied before it is refilled.
                    msg.Pop<int>(ref itmeTime).Pop<int>(ref rewardCount);
                    bag.SetTimes(itmeTime);
                    DataShortcut.M_BagData.ClearRewards();
                    for (int rewardIndex = 0; rewardIndex < rewardCount; ++rewardIndex)
                    {
                        // Each reward is a full item record, which ReadItemInfo also adds to the
                        // bag, followed by a count and a type. If a reward throws, the list is
                        // cleared but the loop continues, so later rewards can still be added
                        // after the clear.
                        try
                        {
                            int id = ReadItemInfo(msg);
                            msg.Pop<int>(ref itemCount).Pop<int>(ref itemType);
                            DataShortcut.M_BagData.AddReward(id, itemCount, itemType);
                        }
                        catch (Exception)
                        {
                            DataShortcut.M_BagData.ClearRewards();
                        }
                    }
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_REWARDS_UPDATE);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
                }
            }
            // Only the successful paths that did not return early reach this line, and they raise
            // the event with result 0.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_DBLCLICK_ACK, orderResult);

        }
        else if (orderResult == 1)
        {
            int info = 0;
            msg.Pop<int>(ref info);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_DBLCLICK_ACK, orderResult, info);
            return;
        }
        else if (orderResult <= 8)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_DBLCLICK_ACK, orderResult);
            return;
        }
    }

    /// <summary>
    /// Reads one item record in the same layout as the wardrobe replies, adds it to the bag, and
    /// returns its code so the caller can use it as the reward id. The eighth and fourth wire
    /// fields go to AddItem in the same positions the wardrobe handlers use.
    /// </summary>
    private static int ReadItemInfo(Message message)
    {

        byte storeType = 0;      //仓库
        int itemCode = 0;          //道具码
        short itemCount = 0;       //道具数量
        byte equiped = 0;          //是否装备
        String non_surface_time = string.Empty;    //非表面计费开始
        String table_time = string.Empty;          //表面计费开始
        short conformity = 0;      //合格级别
        byte equipType = 0;        //装备类型
        int times = 0;             //使用次数
        message.Pop<byte>(ref storeType).Pop<int>(ref itemCode).Pop<short>(ref itemCount) //这这里之前的道具信息为换装所用
            .Pop<byte>(ref equiped).Pop<string>(ref non_surface_time).Pop<string>
            (ref table_time).Pop<short>(ref conformity).Pop<byte>(ref equipType).Pop<int>(ref times);
        DataShortcut.M_BagData.AddItem(itemCode, Singleton<ItemInformationManager>.instance[itemCode].smallType, itemCount, equipType, non_surface_time,
                    table_time, conformity, equiped, times);
        return itemCode;
    }

    /// <summary>
    /// A result of 0 is followed by an item code whose remaining times drop by one. The event fires
    /// with the result whether or not that happened.
    /// </summary>
    public static void OnOneYearUseAck(Message msg)
    {
        int result = 0;
        msg.Pop<int>(ref result);

        if (result == 0)
        {
            int itemCode = 0;
            msg.Pop<int>(ref itemCode);
            DataShortcut.M_BagData.AddItemTimes(itemCode, -1);
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_ONEYEAR_USE, result);
    }
}
