/// <summary>
/// Explicit indices for the two save entries.
/// </summary>
public enum SAV_FILE
{
//广播点
	TRIGER_CLUB_DANCE				=0,//触发CD 广播点
	CHOOSE_REVERT_FIFFICULTE			=1,//视频逆转社区模式的难度
}
