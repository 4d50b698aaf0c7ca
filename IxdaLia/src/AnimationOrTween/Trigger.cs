namespace AnimationOrTween
{
	/// <summary>
	/// Type of action to trigger.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Input events that can start a tween.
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
