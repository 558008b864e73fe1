namespace HTMLEngine.Core
{
	/// <summary>
	/// describes paragraph alignments
	/// </summary>
	internal enum TextAlign
	{
		/// <summary>
		/// Left = 0 is the default for an unset alignment.
		/// </summary>
		Left,
		Right,
		Center,
		Justify,
	}
}
