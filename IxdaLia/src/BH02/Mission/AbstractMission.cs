namespace BH02.Mission
{
	/// <summary>
	/// A mission of Constants/missions as the store shows it. Completion is kept in save data by
	/// MissionSystem.SaveStatus.
	/// </summary>
	public abstract class AbstractMission
	{
		public int Id { get; set; }

		public bool IsComplete { get; set; }

		/// <summary>
		/// Localized text telling the player what to do.
		/// </summary>
		public abstract string Description { get; }

		public string TexturePath { get; set; }

		/// <summary>
		/// How hard the mission is; the store multiplies the mission price by it.
		/// </summary>
		public int Stars { get; set; }
	}
}
