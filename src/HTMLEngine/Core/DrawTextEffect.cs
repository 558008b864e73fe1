namespace HTMLEngine.Core
{
	/// <summary>
	/// text effect id - two different types of outlines are available in the
	/// default behavior.
	/// </summary>
	public enum DrawTextEffect 
	{
		/// <summary>
		/// Implicit values run from 0 to 3, and None = 0 is the default.
		/// </summary>
		None,
		Shadow,
		Outline,
		NGUIEncoding
	}
}
