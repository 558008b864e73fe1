namespace AnimationOrTween
{
	/// <summary>
	/// Animation/tween event condition used to determine if the target should be disabled at the end.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The value matches Direction, so -1 disables after a Reverse play and 1 after a Forward
		/// play.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
