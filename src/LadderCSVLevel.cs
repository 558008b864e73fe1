/// <summary>
/// Level rows of the ladder, each starting at a score threshold; LadderCSVLevel maps a score to its
/// row, assuming keys 1 to Count in ascending score.
/// </summary>
public class LadderCSVLevelNode 
{
	public int level;
	public string name;
	public int score;
	public int rankLevel;
	public int reduse_score_level;
	public int win_combo_level;
    public string iconName;

    public int MaxStar { get; set; }
}

public class LadderCSVLevel : CollectionSingleton<LadderCSVLevel, LadderCSVLevelNode, int>
{

	#region implemented abstract members of CollectionSingleton

    protected override int indexerFieldID {get {return 1;}}
	#endregion

	/// <summary>
	/// 根据得分得到等级
	/// </summary>
	/// <returns>The info by score.</returns>
	public LadderCSVLevelNode GetInfoByScore(int score)
	{
		LadderCSVLevelNode result = new LadderCSVLevelNode();

		// Row i matches when the score is at or above its threshold and below row i+1's; a score
		// past the last threshold, or below the first, matches nothing and returns the last row.
		for (int i = 1; i < _informations.Count; i++)
		{
			if (_informations[i].score <= score && _informations[i+1].score > score)
			{
				result = _informations[i];
				return result;
			}
		}

		return _informations[_informations.Count];
	}


    public void GetLevelStarByScore(int score, out int level, out int star)
    {
        level = 0;
        star = 0;
        for (int i = 1; i < _informations.Count; i++)
        {
            if (_informations[i].score <= score && _informations[i + 1].score > score)
            {
                level = _informations[i].level;
                int count = (score - _informations[i].score);
                // Stars are points above the threshold divided by Ladder_trans: thresholds 100 and
                // 250, score 140 and divisor 20 give 2.
                star = count / GlobalManager.instance.Ladder_trans;
            }
        }

        if (score >= _informations[_informations.Count].score )
        {
            level = _informations[_informations.Count].level;
            star = 0;
        }
    }

    protected override void AllInformationHanlder()
    {
        for (int i = 1; i < _informations.Count; i++)
        {
            // The last row is skipped and keeps MaxStar 0.
            _informations[i].MaxStar = (_informations[i + 1].score - _informations[i].score) / GlobalManager.instance.Ladder_trans;
        }
    }
}
