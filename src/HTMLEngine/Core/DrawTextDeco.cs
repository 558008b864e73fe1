using System;

namespace HTMLEngine.Core
{

	/// <summary>
	/// text decorations such as strikethrough, overline, underline
	/// https://developer.mozilla.org/en/CSS/text-decoration
	/// </summary>
	[Flags]
	internal enum DrawTextDeco
	{
		/// <summary>
		/// These are bit flags. Combine them with |, so Underline | Strike = 3.
		/// </summary>
		None		= 0,
		Underline	= 1 << 0,
		Strike		= 1 << 1,
	}
}
