namespace IxdaLia.Manager
{
	/// <summary>
	/// State of the upgrades screen.
	/// </summary>
	public class GameUpgrades
	{
		const string AVAILABLE = "game.upgrades.available";

		internal GameUpgrades()
		{
		}

		/// <summary>
		/// Upgrades open once any level has been won; saved.
		/// </summary>
		public bool Available
		{
			get { return LoadSaveManager.GetOrDefault(AVAILABLE, false); }
			internal set { LoadSaveManager.Set(AVAILABLE, value); }
		}

		/// <summary>
		/// Whether the upgrades screen was opened from the main menu (back to it) or after a level
		/// (on to the next level).
		/// </summary>
		public bool LastSceneWasMenu { get; set; }
	}
}
