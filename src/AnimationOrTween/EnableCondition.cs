namespace AnimationOrTween
{
	/// <summary>
	/// Animation/tween event conditions used when the target object is disabled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// With zero, a disabled target is left alone and nothing plays.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
