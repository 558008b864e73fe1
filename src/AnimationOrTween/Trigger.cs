namespace AnimationOrTween
{
	/// <summary>
	/// Conditions that will cause the animation to activate.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Values are implicit from zero, so reordering changes any serialized trigger setting.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
