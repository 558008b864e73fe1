using System;

namespace HTMLEngine.Core
{
	/// <summary>
	/// describes the style of a text
	/// </summary>
	[Flags]
	internal enum FontStyle
	{
		/// <summary>
		/// These are bit flags. Bold | Italic = 3, and Normal is the absence of every bit.
		/// </summary>
		Normal		= 0,
		Bold		= 1 << 0,
		Italic		= 1 << 1,
		Underline	= 1 << 2,
		Strike		= 1 << 3,
	}
}
