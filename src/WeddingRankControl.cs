/// <summary>
/// 婚礼祝福排行: asks for the board when its view opens and the next page when the view asks for
/// more; the rows are kept in RankData.M_WeddingRankDataCollection.
/// </summary>
public class WeddingRankControl : BaseViewControl<BaseView>
{
    private int m_CurrentPage;
    private int m_TotalPage;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.WEDDINGRANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.WEDDINGRANK_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.RK_MERRY_BLESS_ACK, OnRankAck);
    }

    protected override void OnInitView(params object[] objs)
    {
        m_CurrentPage = 0;
        m_TotalPage = 0;
        RankMessage.RKMerryBlessReq(0);
    }

    /// <summary>
    /// objs: start page, total pages.
    /// </summary>
    private void OnRankAck(params object[] objs)
    {
        m_CurrentPage = (int)objs[0];
        m_TotalPage = (int)objs[1];
    }

    /// <summary>
    /// Asks for the page after the last one received while there is one.
    /// </summary>
    public void RequestNextPage()
    {
        if (m_CurrentPage + 1 < m_TotalPage)
        {
            RankMessage.RKMerryBlessReq(m_CurrentPage + 1);
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        DataShortcut.M_WeddingRankData.Reset();
    }
}
