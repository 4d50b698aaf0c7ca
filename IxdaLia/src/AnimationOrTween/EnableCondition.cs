namespace AnimationOrTween
{
	/// <summary>
	/// Action to take when enabling the object.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Zero means no action on enable.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
