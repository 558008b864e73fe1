using UnityEngine;

namespace Ladder
{
	/// <summary>
	/// Explicit value 1200 is sent as-is; later members would count from 1201.
	/// </summary>
	enum LadderStatisEvent
	{
		/// <summary>
		/// 统计舞蹈
		/// </summary>
		StatisDance = 1200,

	}

}
