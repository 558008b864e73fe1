/*
 * Static send and receive handlers for baby visibility and avatar changes. BABY_INFO_HIDE_REQ
 * sends minor 36 under major 16000. Its ack stores the returned show flag on the player's baby
 * detail and raises BABY_INFO_HIDE_ACK, which makes the entry view refresh its widget. The avatar
 * ack applies the new type and equipment to both the baby package and the baby detail, then raises
 * BABY_AVATARCHANGE_ACK.
 */
using UnityEngine;

public class BabyMessage
{
    /**隐藏显示宝宝信息**/
    public static void BABY_INFO_HIDE_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(16000, 36);
    }
    /**隐藏显示宝宝信息返回**/
    public static void BABY_INFO_HIDE_ACK(Message msg)
    {
        msg.Clear();
        byte ret = 0 ;
        byte byShow= 0;
        msg.Pop(ref ret);
        // Only a zero result carries the show byte. Other results leave the detail unchanged and
        // raise no event.
        if (ret == 0)
        {
            msg.Pop(ref byShow);
            Singleton<LogManager>.instance.DebugLog("------------------- byShow " + byShow);
            BabyDetail babyDetail = DataShortcut.M_UserData.GetMyBabyDetail();
            babyDetail.SetShowState(byShow);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_INFO_HIDE_ACK);
        }
    }
    public static bool MSG_BB_AVATAR_CHANGE_ACK(Message msg)
    {
        msg.Clear();
        string strNickName = string.Empty;
        byte ret = 0;
        byte byType = 0;
        int dwOldItemCode = 0;
        int dwNewItemCode = 0;
        // In this reply the nickname comes before the result byte, unlike the other acks, which
        // start with the result.
        msg.Pop(ref strNickName).Pop(ref ret);
        if (ret == 0)
        {
            msg.Pop(ref byType).Pop(ref dwOldItemCode).Pop(ref dwNewItemCode);
            BabyDetail babyDetail = DataShortcut.M_UserData.GetMyBabyDetail();
            // The change is applied only when the reply names the player's own baby. Otherwise the
            // method falls through and returns false.
            if (babyDetail.M_UserName == strNickName)
            {
                /**改变类型**/
                DataShortcut.M_UserData.GetMyBabyDetail().SetBabyType(byType);
                if (dwOldItemCode != 0)
                {
                    // The worn flag is cleared only when the old item is still in the bag, but the
                    // item is removed from the baby's outfit either way.
                    if (Singleton<BabyPackageMangager>.instance.ContainsKey(dwOldItemCode))
                    {
                        Singleton<BabyPackageMangager>.instance[dwOldItemCode].equiped = 0;
                    }
                          // 当前宠物穿戴的此装备
                    babyDetail.RemoveItem(dwOldItemCode);
                }
                if (dwNewItemCode != 0)
                {
                    // Flag 1 marks the item as worn, the same 0/1 flag that the package ack fills
                    // in.
                    Singleton<BabyPackageMangager>.instance[dwNewItemCode].equiped = 1; // 当前装备已装备
                    babyDetail.AddItem(dwNewItemCode);
                }

                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_AVATARCHANGE_ACK, 0);
                return true;
            }
        }
        else if (ret == 1)
        {
            Singleton<LogManager>.instance.DebugLogError("背包无此装备");
        }
        else if (ret == 2)
        {
            Singleton<LogManager>.instance.DebugLogError("背包无此装备");
        }
        else if (ret == 3)
        {
            Singleton<LogManager>.instance.DebugLogError("装备信息有误");
        }
        else if (ret == 4)
        {
            Singleton<LogManager>.instance.DebugLogError("已穿戴此装备");
        }
        // Returns false for every error code and for a reply about another player's baby.
        return false;
    }
}
