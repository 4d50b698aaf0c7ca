namespace IxdaLia.Manager
{
	/// <summary>
	/// Multipliers that hiker effects change while they run. Both are 1 when no effect runs.
	/// </summary>
	public class GameModifiers
	{
		internal GameModifiers()
		{
			Reset();
		}

		public float ScoreModifier { get; set; }
		public float CoinModifier { get; set; }

		internal void Reset()
		{
			ScoreModifier = 1f;
			CoinModifier = 1f;
		}
	}
}
