/// <summary>
/// Backed by byte, so each mode is sent as one byte; _LAST marks the end of the list and is not a
/// mode.
/// </summary>
public enum DANCE_MODE : byte
{

		DANCEMODE_FREE,
//自由模式

		DANCEMODE_SYNCH,
//同步模式

		DANCEMODE_HEARTBEAT,
//心动模式

		DANCEMODE_BATTLE,
//舞蹈模式

		_LAST,
//最后一个
}
/// <summary>
/// Also byte-backed, numbered 0 to 2.
/// </summary>
public enum DANCE_TYPE : byte
{

		DANCE_NORMAL,
//普通舞曲

		DANCE_MARRY,
//结婚舞曲

		DANCE_VIP,
//VIP舞曲
}
