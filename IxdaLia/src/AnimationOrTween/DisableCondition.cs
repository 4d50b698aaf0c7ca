namespace AnimationOrTween
{
	/// <summary>
	/// Action to take when disabling the object.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The sign matches the Direction in which playback must end before disabling.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
