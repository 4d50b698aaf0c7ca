namespace IxdaLia.Manager
{
	/// <summary>
	/// Player options, read from and written to the save data on each access.
	/// </summary>
	public class GameOptions
	{
		const string MUSIC = "game.options.music";
		const string SOUND = "game.options.sound";
		const string CUSTOMIZED = "game.options.customized";

		internal GameOptions()
		{
		}

		/// <summary>
		/// On until the player turns it off.
		/// </summary>
		public bool IsMusicActive
		{
			get { return LoadSaveManager.GetOrDefault(MUSIC, true); }
			set { LoadSaveManager.Set(MUSIC, value); }
		}

		public bool IsSoundActive
		{
			get { return LoadSaveManager.GetOrDefault(SOUND, true); }
			set { LoadSaveManager.Set(SOUND, value); }
		}

		/// <summary>
		/// Set once the player has left the character screen through play.
		/// </summary>
		public bool HasCustomized
		{
			get { return LoadSaveManager.GetOrDefault(CUSTOMIZED, false); }
			set { LoadSaveManager.Set(CUSTOMIZED, value); }
		}
	}
}
