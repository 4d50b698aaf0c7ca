namespace AnimationOrTween
{
	/// <summary>
	/// Direction to play the animation in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Values follow the sign of playback direction, with 0 for toggle.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
