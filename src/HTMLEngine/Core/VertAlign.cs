namespace HTMLEngine.Core
{
	/// <summary>
	/// describes cell alignments
	/// </summary>
	internal enum VertAlign
	{
		/// <summary>
		/// Top = 0 is the default for an unset cell alignment.
		/// </summary>
		Top,
		Middle,
		Bottom,
	}
}
