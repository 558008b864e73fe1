using UnityEngine;
/// <summary>
/// 信息面板顶部面板
/// </summary>
public class PlayerInfoMainData
{
	/// <summary>
	/// Holds no state; the top bar reads player data through DataShortcut instead.
	/// </summary>
	public PlayerInfoMainData ()
	{
	}
		
}
