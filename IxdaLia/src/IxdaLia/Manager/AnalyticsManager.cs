/*
 * Defines the analytics events as static FlurryEvent instances grouped by screen, along with a
 * timed event subclass. The name strings are dot-separated screen and action.
 */
using DaldeVel;

namespace IxdaLia.Manager
{
	/// <summary>
	/// Reports itself as timed; EndEvent closes the event on the BHFlurry singleton under the same
	/// name. Only this assembly can construct it.
	/// </summary>
	public class TimedFlurryEvent : FlurryEvent
	{
		internal TimedFlurryEvent(string name) : base(name)
		{
		}

		internal override bool isTimed
		{
			get
			{
				return true;
			}
		}
	
		public void EndEvent()
		{
			BHFlurry.Singleton.EndEvent(name);
		}
	}

	public static class AnalyticsManager
	{
		public static class MainMenu
		{
			/// <summary>
			/// Each field is created once, when its nested class is first used. Callers share these
			/// instances rather than creating their own.
			/// </summary>
			public static readonly FlurryEvent Opened = new FlurryEvent("MainMenu.Opened");
			public static readonly FlurryEvent OnPlay = new FlurryEvent("MainMenu.OnPlay");
			public static readonly FlurryEvent OnCustomize = new FlurryEvent("MainMenu.OnCustomize");
			public static readonly FlurryEvent OnUpgrade = new FlurryEvent("MainMenu.OnUpgrade");
			public static readonly FlurryEvent OnChangeSound = new FlurryEvent("MainMenu.OnChangeSound");
			public static readonly FlurryEvent OnChangeMusic = new FlurryEvent("MainMenu.OnChangeMusic");
		}
		
		public static class SelectCharacter
		{
			public static readonly FlurryEvent OnBack = new FlurryEvent("SelectCharacter.OnBack");
			public static readonly FlurryEvent OnPlay = new FlurryEvent("SelectCharacter.OnPlay");
		}
		
		public static class Upgrades
		{
			/// <summary>
			/// The name string is used exactly as written.
			/// </summary>
			public static readonly FlurryEvent OnUpgradeHiker = new FlurryEvent("Upgrades.OnUpgadeHiker");
			public static readonly FlurryEvent OnGoMenu = new FlurryEvent("Upgrades.OnGoMenu");
			public static readonly FlurryEvent OnGoPlay = new FlurryEvent("Upgrades.OnGoPlay");
		}
		
		public static class SelectWorld
		{
			public static readonly FlurryEvent OnTouch = new FlurryEvent("SelectWorld.OnTouch");
		}
		
		public static class SelectLevel
		{
			public static readonly FlurryEvent OnTouch = new FlurryEvent("SelectLevel.OnTouch");
		}
		
		public static class InGame
		{
			/// <summary>
			/// This group holds events for in-game pausing, finishing a level and actions on the
			/// end screen.
			/// </summary>
			public static readonly FlurryEvent OnPauseAction = new FlurryEvent("InGame.OnPauseAction");
			public static readonly FlurryEvent OnFinishLevel = new FlurryEvent("InGame.OnFinishLevel");
			public static readonly FlurryEvent OnEndScreenAction = new FlurryEvent("InGame.OnEndScreenAction");
		}
	}
}
