namespace AnimationOrTween
{
	/// <summary>
	/// Animation/tween event direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign encodes direction: negative means backwards and positive means forwards.
		/// </summary>
		Reverse = -1,
		/// <summary>
		/// Zero means flip the current direction rather than pick a fixed one.
		/// </summary>
		Toggle = 0,
		Forward = 1,
	}
}
