/// <summary>
/// One ranking list entry with flags a list row binds to: top three or not, single or couple play,
/// and stars or score; LadderRankModel is the keyed collection of entries.
/// </summary>
public class LadderRankModelNode
{
    public string nick = string.Empty;
    public string coupleNick = string.Empty;
    public string country = string.Empty;
    public string coupleCountry = string.Empty;
    public int score;
    public int rank;
    public int level;
    public int star;
    public LadderData.LadderState ladderType;
    public bool M_isFirstThree
    {
        get
        {
            // Only ranks 1 to 3; rank 0 or a negative rank counts as behind three.
            return rank == 1 || rank == 2 || rank == 3;
            
        }
    }

    public bool M_isBehindThree
    {
        get
        {
            return !M_isFirstThree;
        }
    }

    public bool M_isSingleGame
    {
        get
        {
            return ladderType == LadderData.LadderState.singleGame;
        }
    }

    public bool M_isCoupleGame
    {
        get
        {
            return ladderType == LadderData.LadderState.coupleGame;
        }
    }

    public bool M_isShowStar
    {
        get
        {
            // M_isShowScore is the exact opposite, so level 7 and above show the score.
            return level <= 6; // 只有在第一级别 到第6 级别才显示星级
        }
    }

    public bool M_isShowScore
    {
        get
        {
            return !M_isShowStar;
        }
    }

    /// <summary>
    /// 星级 比如5颗星
    /// </summary>
    /// <value>The star.</value>
    public string M_star
    {
        get
        {
            // Formats the star count as plain digits, so 5 gives 5.
            return string.Format("{0}", star);
        }
    }



    public string M_huiZhangStr
    {
        get
        {
            // The badge follows the level derived from score through LadderCSVLevel, not the
            // stored level field, so the two can differ.
            var csvLevelNode = LadderCSVLevel.instance.GetInfoByScore(score);

            return LadderData.GetDanceBadgePngNameByLevel(csvLevelNode.level) + "_s";//添加后缀 _s
        }
    }
    /// <summary>
    /// 前三名显示的排名图片名称
    /// </summary>
    public string M_isFirstThreePicName
    {
        get
        {
            return LadderData.GetIconNameByRank(rank);
        }
    }
}

public class LadderRankModel : CollectionSingleton<LadderRankModel, LadderRankModelNode, int>
{

	#region implemented abstract members of CollectionSingleton

	protected override int indexerFieldID {get {return 1;}}
	#endregion
}
