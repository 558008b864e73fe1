using UnityEngine;
/// <summary>
/// 信息面板顶部面板
/// </summary>
public class PlayerInfoMainMessage
{
	/// <summary>
	/// Has no members; the top bar sends no messages of its own.
	/// </summary>
	public PlayerInfoMainMessage ()
	{		
	}
}
