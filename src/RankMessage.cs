using UnityEngine;

public class RankMessage
{
    /// <summary>
    /// Rows per page of the wedding blessing board: page 0's row count, as page 0 is full whenever
    /// a later page follows it.
    /// </summary>
    private static int m_PageSize;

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

        // Only the first page resets the list and sets the page size; later pages are merged on
        // top of earlier ones.
        if (nStart == 0)
        {
            DataShortcut.M_RankData.ClearWeddingRank();
            m_PageSize = nCount;
        }

        for (int i = 0; i < nCount; ++i)
        {
            message.Pop(ref sNickName).Pop(ref sNickCoupleName).Pop(ref blessing).Pop(ref weddingTime);

            // The global rank counts the full pages before this one; for example page 2 of a board
            // with 10 rows a page starts at row 20, however few rows it holds.
            DataShortcut.M_RankData.AddWeddingRankInfo(sNickName, sNickCoupleName, blessing, weddingTime, i + nStart * m_PageSize);
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RK_MERRY_BLESS_ACK,nStart,nTatal);
    }

    #endregion
}
