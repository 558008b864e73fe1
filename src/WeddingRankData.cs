/// <summary>
/// 婚礼排行数据; the board itself is kept in RankData.M_WeddingRankDataCollection.
/// </summary>
public class WeddingRankData : BaseData
{
    public void Reset()
    {
    }
}
