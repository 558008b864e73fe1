using UnityEngine;

public class RankMessage
{
    #region 接口

    /// <summary>
    /// index is the page to request; page 0 makes the answer clear the stored ranking.
    /// </summary>
    public static void RKMerryBlessReq(int index = 0)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 28, new object[] { index });
    }

    public static void RkWeekMerryBlessReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 30, new object[] { });
    }

    #endregion

    #region 收到

    /// <summary>
    /// Reads the wedding blessing page: start page, total, row count, then four fields per row in
    /// that fixed order.
    /// </summary>
    public static void OnRKMerryBlessAck(Message message)
    {
        int nStart = 0;
        int nTatal = 0;
        int nCount = 0;

        string sNickName = string.Empty;
        string sNickCoupleName = string.Empty;
        int blessing = 0;
        string weddingTime = string.Empty;

        message.Clear();
        message.Pop(ref nStart);
        message.Pop(ref nTatal);
        message.Pop(ref nCount);

        // Only the first page resets the list; later pages are merged on top of earlier ones.
        if (nStart == 0) DataShortcut.M_RankData.ClearWeddingRank();

        for (int i = 0; i < nCount; ++i)
        {
            message.Pop(ref sNickName).Pop(ref sNickCoupleName).Pop(ref blessing).Pop(ref weddingTime);

            // The global rank assumes every page holds nCount rows; for example page 2 with 10
            // rows gives rows 20 to 29. A short page would shift nothing, but a full page after a
            // short one would.
            DataShortcut.M_RankData.AddWeddingRankInfo(sNickName, sNickCoupleName, blessing, weddingTime, i + nStart * nCount);
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RK_MERRY_BLESS_ACK,nStart,nTatal);
    }

    #endregion
}
