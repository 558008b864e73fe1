/*
 * Sends the leaderboard page requests and decodes the server's replies into StateRankData. Each
 * reply handler first runs SavePreDataAndCheckRefreshData, which selects the list type, reads the
 * page header, and abandons the reply when the data must be reloaded or the page is stale. On page
 * 0 most handlers then read the player's own rank and row. Each handler then reads the row count
 * and the rows and appends them. It chains a request for the next page while TargetPage is ahead,
 * and finally raises STATERANK_REFRESH_ACK with the page number. Field orders are fixed per reply
 * and must match the server's encoding.
 */
using UnityEngine;
using System;

public class StateRankMessage {

    public StateRankMessage() {
    }

    #region 总榜
    /// <summary>
    /// Each total-ranking request sends message 2000 with a sub-type and the page wanted.
    /// </summary>
    public static void OnRKLvReq(int page) {
        Singleton<ClientSocket>.instance.SendMessage(2000, 0, page);
    }

    public static void OnRKFlowerCharmReq(int page) {
        Singleton<ClientSocket>.instance.SendMessage(2000, 4, page);
    }

    public static void OnRKSongStarReq(int page) {
        Singleton<ClientSocket>.instance.SendMessage(2000, 6, page);
    }

    public static void OnRKCoupleValueReq(int page) {
        Singleton<ClientSocket>.instance.SendMessage(2000, 10, page);
    }

    public static void OnRKConsumptionReq(int page) {
        Singleton<ClientSocket>.instance.SendMessage(2000, 12, page);
    }

    public static void OnRkWeddingReq(int page) {
        Singleton<ClientSocket>.instance.SendMessage(2000, 28, page);
    }

    public static void OnRkHornReq(int page) {
        Singleton<ClientSocket>.instance.SendMessage(2000, 34, page);
    }

    /// <summary>
    /// Sends no page, unlike the paged requests.
    /// </summary>
    public static void OnRKGetTotalRankFirstReq() {
        Singleton<ClientSocket>.instance.SendMessage(2000, 32);
    }
    #endregion

    #region 大喇叭
    /// <summary>
    /// When the own rank is at least 0, every own-row field is popped even though only the count is
    /// shown, so the reader reaches the list count at the right place. The own row's name comes
    /// from the local UserDetail, not from nPlayer.
    /// </summary>
    public static void OnRKHornACK(Message message) {
        int curPage = 0;
        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.Speak, OnRkHornReq, ref curPage)) return;

        int nRetCode = 0;
        string nPlayer = string.Empty;
        byte nVip = 0;
        byte nMember = 0;
        int nHornCount = 0;
        // The own rank is read only in the reply for page 0. A negative value means no own-row
        // fields follow, and the own row is left as it was.
        if (curPage == 0) {
            int myRankLv = -1;
            message.Pop(ref myRankLv);
            if (myRankLv > -1) {
                message.Pop(ref nPlayer).Pop(ref nMember).Pop(ref nVip).Pop(ref nHornCount);
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Total, myRankLv, nHornCount.ToString());
            }
        }

        message.Pop(ref nRetCode);
        // Rows are appended in arrival order, so their rank numbers continue from the rows already
        // stored.
        for (int i = 1; i <= nRetCode; i++) {
            message.Pop(ref nPlayer).Pop(ref nMember).Pop(ref nVip).Pop(ref nHornCount);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, nVip, nMember, nHornCount, nPlayer);
        }

        // Requests the next page if TargetPage is still ahead of this one, before listeners are
        // told of the update.
        CheckIsContinueReq(OnRkHornReq);

        // Listeners receive the page number just read from the header.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }

    #endregion


    #region 等级
    public static void OnRKLvACK(Message message) {
        int curPage = 0;
        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.LV, OnRKLvReq, ref curPage)) return;

        int nRetCode = 0;
        string nPlayer = string.Empty;
        byte nVip = 0;
        byte nMember = 0;
        ushort nLv = 0;
        int nLast = 0;
        if (curPage == 0) {
            int myRankLv = -1;
            message.Pop(ref myRankLv);
            if (myRankLv > -1) {
                message.Pop(ref nPlayer).Pop(ref nMember).Pop(ref nVip).Pop(ref nLv).Pop(ref nLast);
                // A level of 35 is shown as "Lv.35".
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Total, myRankLv, "Lv." + nLv);
            }
        }

        message.Pop(ref nRetCode);
        for (int i = 1; i <= nRetCode; i++) {
            message.Pop(ref nPlayer).Pop(ref nMember).Pop(ref nVip).Pop(ref nLv).Pop(ref nLast);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, nVip, nMember, "Lv." + nLv, nPlayer);
        }

        CheckIsContinueReq(OnRKLvReq);
		
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }
    #endregion

    #region 魅力
    public static void OnRKFlowerCharmAck(Message message) {
        int curPage = 0;
        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.Charm, OnRKFlowerCharmReq, ref curPage)) return;

        int nRetCode = 0;
        string nPlayer = string.Empty;
        byte nVip = 0;
        byte nMember = 0;
        ushort nLv = 0;
        byte nFlower = 0;
        int nLast = 0;
        if (curPage == 0) {
            int myRankLv = -1;
            message.Pop(ref myRankLv);
            if (myRankLv > -1) {
                // This reply carries VIP before membership, the reverse of the level reply. The
                // value shown is nFlower with the Lv. prefix; nLv and nLast are read only to keep
                // the reader aligned.
                message.Pop(ref nPlayer).Pop(ref nVip).Pop(ref nMember).Pop(ref nLv).Pop(ref nFlower).Pop(ref nLast);
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Total, myRankLv, "Lv." + nFlower);
            }
        }

        message.Pop(ref nRetCode);
        for (int i = 1; i <= nRetCode; i++) {
            message.Pop(ref nPlayer).Pop(ref nVip).Pop(ref nMember).Pop(ref nLv).Pop(ref nFlower).Pop(ref nLast);
            // The popped values go in as nMember then nVip, filling the VIP and membership
            // parameters in that order.
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, nMember, nVip, "Lv." + nFlower, nPlayer);
        }

        CheckIsContinueReq(OnRKFlowerCharmReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }
    #endregion

    #region 情侣
    public static void OnRKCoupleACK(Message message) {
        int curPage = 0;
        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.Couple, OnRKCoupleValueReq, ref curPage)) return;

        int nRetCode = 0;
        string nPlayer = string.Empty;
        byte nVip = 0;
        byte nMember = 0;
        string nPlayer2 = string.Empty;
        byte nVip2 = 0;
        byte nMember2 = 0;
        ushort nLv = 0;
        if (curPage == 0) {
            int myRankLv = -1;
            message.Pop(ref myRankLv);
            if (myRankLv > -1) {
                // Both partners' names, VIP and membership are read. For the own row only the
                // couple level is used, as the value, since the names come from UserDetail.
                message.Pop(ref nPlayer).Pop(ref nVip).Pop(ref nMember).Pop(ref nPlayer2).Pop(ref nVip2).Pop(ref nMember2).Pop(ref nLv);
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Total, myRankLv, "Lv." + nLv);
            }
        }

        message.Pop(ref nRetCode);
        for (int i = 1; i <= nRetCode; i++) {
            // Only the two names and the first partner's values are stored. nVip2 and nMember2 are
            // read to keep the reader aligned.
            message.Pop(ref nPlayer).Pop(ref nVip).Pop(ref nMember).Pop(ref nPlayer2).Pop(ref nVip2).Pop(ref nMember2).Pop(ref nLv);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, nMember, nVip, "Lv." + nLv, nPlayer, nPlayer2);
        }

        CheckIsContinueReq(OnRKCoupleValueReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }
    #endregion

    #region 消费
    public static void OnRKConsumeACK(Message message) {
        int curPage = 0;
        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.Consumption, OnRKConsumptionReq, ref curPage)) return;

        int nRetCode = 0;
        string nPlayer = string.Empty;
        byte nVip = 0;
        byte nMember = 0;
        ushort nLv = 0;
        int nConsume = 0;
        if (curPage == 0) {
            int myRankLv = -1;
            message.Pop(ref myRankLv);
            if (myRankLv > -1) {
                // nLv is read but not shown; the consumption amount becomes the value.
                message.Pop(ref nPlayer).Pop(ref nMember).Pop(ref nVip).Pop(ref nLv).Pop(ref nConsume);
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Total, myRankLv, nConsume.ToString());
            }
        }

        message.Pop(ref nRetCode);
        for (int i = 1; i <= nRetCode; i++) {
            message.Pop(ref nPlayer).Pop(ref nMember).Pop(ref nVip).Pop(ref nLv).Pop(ref nConsume);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, nVip, nMember, nConsume, nPlayer);
        }

        CheckIsContinueReq(OnRKConsumptionReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }
    #endregion

    #region 歌星
    public static void OnRKSongStarAck(Message message) {
        int curPage = 0;
        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.SongStar, OnRKSongStarReq, ref curPage)) return;

        int nRetCode = 0;
        string nPlayer = string.Empty;
        byte nVip = 0;
        byte nMember = 0;
        byte nMeri = 0;
        int nCommon = 0;
        if (curPage == 0) {
            int myRankLv = -1;
            message.Pop(ref myRankLv);
            if (myRankLv > -1) {
                // nMeri is read but not stored; nCommon is shown with the Lv. prefix.
                message.Pop(ref nPlayer).Pop(ref nMember).Pop(ref nVip).Pop(ref nMeri).Pop(ref nCommon);
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Total, myRankLv, "Lv." + nCommon);
            }
        }

        message.Pop(ref nRetCode);
        for (int i = 1; i <= nRetCode; i++) {
            message.Pop(ref nPlayer).Pop(ref nMember).Pop(ref nVip).Pop(ref nMeri).Pop(ref nCommon);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, nVip, nMember, "Lv." + nCommon, nPlayer);
        }

        CheckIsContinueReq(OnRKSongStarReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }
    #endregion

    #region 明星
    /// <summary>
    /// Requests the star list. Unlike the other paged replies, its reply has no own-rank block.
    /// </summary>
    public static void OnStarRankReq(int page) {
        Singleton<ClientSocket>.instance.SendMessage(2000, 26, page);
    }

    public static void OnStarRankACK(Message msg) {
        int curPage = 0;
        if (!SavePreDataAndCheckRefreshData(msg, StateRankData.RankListType.Star, OnStarRankReq, ref curPage)) return;
        int total = 0, star = 0;
        byte charm = 0, fortune = 0;
        string name = string.Empty;
        // Rows follow the header directly; the own row is built from UserDetail after the loop.
        msg.Pop(ref total);
        for (int i = 0; i < total; ++i) {
            msg.Pop(ref name)
                .Pop(ref fortune)
                .Pop(ref charm)
                .Pop(ref star);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, charm, fortune, star, name);
        }
        // Runs only on page 0 and only when the local star rank is not -1. One is subtracted
        // because ShowSelfData adds one back, so a rank of 5 is shown as 5.
        if (curPage == 0 && DataShortcut.GetMyDatail().GetAvatarStarRankDisplay() != -1) {
            DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Total, DataShortcut.GetMyDatail().GetAvatarStarRankDisplay() - 1, DataShortcut.GetMyDatail().GetAvatarStar().ToString());
        }
        CheckIsContinueReq(OnStarRankReq);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }
    #endregion

    #region 婚戒
    public static void OnRkWeddingAck(Message message) {
        int curPage = 0;
        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.Wedding, OnRkWeddingReq, ref curPage)) return;

        int nRetCode = 0;
        string nHusband = string.Empty;
        string nWife = string.Empty;
        string nMarryTime = string.Empty;
        int nLoveRing = 0;
        if (curPage == 0) {
            int myRankLv = -1;
            message.Pop(ref myRankLv);
            if (myRankLv > -1) {
                message.Pop(ref nHusband).Pop(ref nWife).Pop(ref nLoveRing).Pop(ref nMarryTime);
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Total, myRankLv, nLoveRing.ToString());
            }
        }

        message.Pop(ref nRetCode);
        for (int i = 1; i <= nRetCode; i++) {
            // Each row holds husband, wife, ring value and marriage time. VIP and membership are
            // passed as 0, and the marriage time becomes the second value.
            message.Pop(ref nHusband).Pop(ref nWife).Pop(ref nLoveRing).Pop(ref nMarryTime);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, 0, 0, nLoveRing, nHusband, nWife, nMarryTime);
        }

        CheckIsContinueReq(OnRkWeddingReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }
    #endregion

    #region 超级星期五
    /// <summary>
    /// Reads seven optional entries in a fixed order: level, song star, consumption, charm, couple,
    /// wedding and speak. Each entry starts with an int, and a value below 0 means no name follows,
    /// which keeps later entries aligned. Couple and wedding entries carry two names. Old names are
    /// cleared first, so lists absent from this reply no longer appear.
    /// </summary>
    public static void OnRKGetTotalRankFirstAck(Message message) {
        message.Clear();
		DataShortcut.M_StateRankData.ClearFirstName();
        
        int oneNum = -1;
        string strvalue = string.Empty;
        string strvalueTwo = string.Empty;
        message.Pop(ref oneNum);
        if (oneNum > -1) {
            message.Pop(ref strvalue);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.LV, strvalue);
        }
        message.Pop(ref oneNum);
        if (oneNum > -1) {
            message.Pop(ref strvalue);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.SongStar, strvalue);
        }
        message.Pop(ref oneNum);
        if (oneNum > -1) {
            message.Pop(ref strvalue);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Consumption, strvalue);
        }
        message.Pop(ref oneNum);
        if (oneNum > -1) {
            message.Pop(ref strvalue);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Charm, strvalue);
        }
        message.Pop(ref oneNum);
        if (oneNum > -1) {
            message.Pop(ref strvalue);
            message.Pop(ref strvalueTwo);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Couple, strvalue, strvalueTwo);
        }
        message.Pop(ref oneNum);
        if (oneNum > -1) {
            message.Pop(ref strvalue);
            message.Pop(ref strvalueTwo);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Wedding, strvalue, strvalueTwo);
        }
        message.Pop(ref oneNum);
        if (oneNum > -1) {
            message.Pop(ref strvalue);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Speak, strvalue);
        }
		
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_ALLFIRSTROLE_ACK);
    }
    #endregion

    #region 四种检查是否应该刷新数据

    /// <summary>
    /// Selects the list type before anything else, because CheckLstNeedRefresh and SetPage act on
    /// the current type, and only on the Total sort. Returns false when the stamp changed, in which
    /// case the data is cleared and page 0 requested, or when the page is lower than one already
    /// loaded. curPage is filled from the header in every case.
    /// </summary>
    static bool SavePreDataAndCheckRefreshData(Message message, StateRankData.RankListType _type, Action<int> _Del, ref int curPage) {
        DataShortcut.M_StateRankData.CurRankType = _type;
        message.Clear();

        int maxPage = 0;
        int serviceRefreshTime = 0;
        message.Pop(ref curPage).Pop(ref maxPage).Pop(ref serviceRefreshTime);
        if (DataShortcut.M_StateRankData.CheckLstNeedRefresh(StateRankData.RankSort.Total ,serviceRefreshTime, curPage, _Del)) {
            return false;
        }

		if(!DataShortcut.M_StateRankData.SetPage(curPage, maxPage, StateRankData.RankSort.Total)){
			return false;
		}

        return true;
    }

    /// <summary>
    /// Requests the page after the current one while TargetPage is ahead. With TargetPage 3 and
    /// page 1 loaded, page 2 is requested. When page 2 arrives, page 3 is requested and TargetPage
    /// returns to -1, ending the chain.
    /// </summary>
    public static void CheckIsContinueReq(Action<int> _del, StateRankData.RankSort _rankSort = StateRankData.RankSort.Total) {
        int curPage = DataShortcut.M_StateRankData.GetCurPage(_rankSort);
		if(DataShortcut.M_StateRankData.TargetPage > curPage){
			_del(curPage + 1);
			if(curPage + 1 == DataShortcut.M_StateRankData.TargetPage){
				DataShortcut.M_StateRankData.TargetPage = -1;
			}
		}
    }
    #endregion
}
