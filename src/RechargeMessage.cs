/*
 * Requests the player's VIP reward status. On reply, it sets the VIP level, rebuilds
 * VIPNewManager's reward list, counts the rewards in state 2, and then raises two refresh events.
 */
using UnityEngine;

public class RechargeMessage
{
    #region 接口

    public static void OnGetRechargeVipInfoReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(4800, 14, new object[0]);
    }

    #endregion

    #region 收到

    public static void OnGetRechargeVipInfoAck(Message msg)
    {
        msg.Clear();

        int nVipLevel = 0;
        int rewardCount = 0;
        int nRewardId = 0;
        byte state = 0;
        int itemCount = 0;
        int itemcode = 0;
        int times = 0;
        int days = 0;

        // Layout: VIP level and reward count, then for each reward an id, a state byte and an item
        // count, followed by that many code, times and days triples.
        msg.Pop(ref nVipLevel).Pop(ref rewardCount);

        // Reset before the loop, because the loop only adds to the count.
        Singleton<VIPNewManager>.instance.nReceive = 0;

        // Done before the loop, which compares reward positions with M_VIPLevel.
        DataShortcut.GetMyDetail().SetVIPLevel(Singleton<VIPNewManager>.instance.GetVIPLevle(nVipLevel));

        for (int i = 0; i < rewardCount; i++)
        {
            VIPNewManager.RewardInfo _rewardInfo = new VIPNewManager.RewardInfo();
            msg.Pop(ref nRewardId).Pop(ref state).Pop(ref itemCount);

            for (int j = 0; j < itemCount; j++)
            {
                msg.Pop(ref itemcode).Pop(ref times).Pop(ref days);

                VIPNewManager.ItemInfo _itemInfo = new VIPNewManager.ItemInfo();
                _itemInfo.nItemcode = itemcode;
                _itemInfo.nTimes = times;
                _itemInfo.nDays = days;
                _rewardInfo.itemInfos.Add(_itemInfo);
            }
            _rewardInfo.byState = state;
            // Each reward is stored by its position i in the reply.
            Singleton<VIPNewManager>.instance.AddRewardInfo(i, _rewardInfo);

            // Counts rewards in state 2 at positions up to and including the VIP level. With level
            // 3 and states 2,0,2,2,2, positions 0, 2 and 3 count, giving 3.
            if (state == 2 && i <= DataShortcut.GetMyDetail().M_VIPLevel)
            {
                Singleton<VIPNewManager>.instance.nReceive++;
            }
        }

        // Both refresh events fire only after the list is fully rebuilt.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MENU_VIP_DATA_REFRESH, nVipLevel);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MENU_STATU_VIP_REFRESH);
    }

    #endregion
}
