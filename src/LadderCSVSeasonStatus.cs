/// <summary>
/// One ladder season row with name, play mode, date and notice strings, and image names;
/// LadderCSVSeasonStatus is the keyed collection of them.
/// </summary>
public class LadderCSVSeasonStatusNode 
{
	public int id;
	public string name;
	public string start_date;
	public string end_date;
	/// <summary>
	/// LadderIntroControl treats 1 as couple play and any other value as single play.
	/// </summary>
	public int mode;
	public string pre_notice_date;         // 预告时间开始日期
	public string end_notice_date;         // 预告时间结束日期
	public string start_time;              // 预告时间开始时间
	public string end_time;                // 预告时间结束时间
	public string bg_main;
	public string rewardShowIconName1;
	public string rewardShowIconName2;
	public string bonusTitle ;

	/// <summary>
	/// 开始日期格式为2014-02-21T23:59:59+08:00 但我们需要的格式为2014-02-21
	/// </summary>
	/// <value>The start_data_format.</value>
	public string start_data_format
	{
		get
		{
			// Keeps the first 10 characters, the year-month-day part of a full timestamp; a null
			// or shorter string throws, as in the three sibling properties.
			return start_date.Substring(0, 10);
		}
	}

	/// <summary>
	/// 结束日期的格式为2014-02-21T23:59:59+08:00 但我们需要的格式为2014-02-21
	/// </summary>
	/// <value>The end_data_format.</value>
	public string end_data_format
	{
		get
		{
			return end_date.Substring(0, 10);
		}
	}

	public string pre_notice_date_format
	{
		get
		{
			return pre_notice_date.Substring(0, 10);
		}
	}
	public string end_notice_date_format
	{
		get
		{
			return end_notice_date.Substring(0, 10);
		}
	}
	
}

public class LadderCSVSeasonStatus : CollectionSingleton<LadderCSVSeasonStatus, LadderCSVSeasonStatusNode, int>
{
    #region implemented abstract members of CollectionSingleton
    protected override int indexerFieldID{get{return 1;}}
    #endregion
}
