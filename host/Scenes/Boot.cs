using UnityEngine;
using IxdaLia;

namespace IxdaLiaHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// The first scene: NGUI's Localization with its languages (kept for the whole run), and the
		/// game's start-up, which plays the splash and loads the main menu.
		/// </summary>
		static void Boot()
		{
			var localization = Make.Obj("Localization").Add<Localization>();
			localization.startingLanguage = "English";
			localization.languages = Resources.LoadAll<TextAsset>("Localization");
			Object.DontDestroyOnLoad(localization.gameObject);

			var init = Make.Obj("ApplicationInitialization").Add<ApplicationInitialization>();
			init.firstScene = "MainMenu";
			init.splashMovie = "Splash.mp4";
		}
	}
}
