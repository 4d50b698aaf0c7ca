using IxdaLia.Game.Caroneiros;

namespace IxdaLia.Manager
{
	/// <summary>
	/// The player's hiker upgrade levels, 0 until bought.
	/// </summary>
	public static class ProfileManager
	{
		const string UPGRADE = "game.upgrades.{0}";

		public static int GetUpgradeFor(CaroneiroType type)
		{
			return LoadSaveManager.GetOrDefault(Key(type), 0);
		}

		/// <summary>
		/// Saved at once.
		/// </summary>
		public static void SetUpgradeFor(CaroneiroType type, int level)
		{
			LoadSaveManager.Set(Key(type), level);
		}

		static string Key(CaroneiroType type)
		{
			// E.g. "game.upgrades.GRANNY".
			return string.Format(UPGRADE, type);
		}
	}
}
