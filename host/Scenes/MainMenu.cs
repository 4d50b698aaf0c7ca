using UnityEngine;
using IxdaLia.GUI;
using IxdaLia.GUI.MainMenu;

namespace IxdaLiaHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// Main menu: play (Return key bound), customize, upgrade, music and sound toggles, the
		/// language list and a credits panel opened and closed by UIButtonActivate.
		/// </summary>
		static void MainMenu()
		{
			Make.Obj("MainMenu").Add<MenuController>();
			Music("Art/music-menu");

			var panel = Make.UiRoot();
			Make.Text(panel, "Title", "menu.title");

			var play = Make.Button(panel, "Play", "menu.play");
			play.Add<PlayButton>();
			play.Add<UIButtonKeyBinding>().keyCode = KeyCode.Return;

			Make.Button(panel, "Customize", "menu.customize").Add<CustomizeButton>();
			Make.Button(panel, "Upgrade", "menu.upgrade").Add<UpgradeButton>();

			Toggle<MuteMusicButton>(panel, "Music", "music_on", "music_off").gameObject.Add<MenuMusicAnalytic>();
			Toggle<MuteSoundButton>(panel, "Sound", "sound_on", "sound_off").gameObject.Add<MenuSoundAnalytic>();

			var language = Make.Obj("Language", panel);
			language.Add<BoxCollider>();
			Make.Text(language.transform, "Label", "menu.language");
			language.Add<UIPopupList>();
			language.Add<LanguageSelection>();

			var open = Make.Button(panel, "Credits", "menu.credits").Add<UIButtonActivate>();
			var credits = Make.Obj("CreditsPanel", panel);
			Make.Sprite(credits.transform, "Background", "panel");
			Make.Text(credits.transform, "Text", "menu.credits.text");
			var close = Make.Button(credits.transform, "Close", "menu.close").Add<UIButtonActivate>();
			close.target = credits;
			close.state = false;
			credits.SetActive(false);
			open.target = credits;
			open.state = true;
		}

		/// <summary>
		/// A music or sound toggle: the button's own sprite shows the state.
		/// </summary>
		static T Toggle<T>(Transform parent, string name, string onSprite, string offSprite) where T : ToggleButton
		{
			var go = Make.Button(parent, name, null, onSprite);
			var toggle = go.Add<T>();
			toggle.target = go.transform.Find("Background").GetComponent<UISprite>();
			toggle.activeSprite = onSprite;
			toggle.inactiveSprite = offSprite;
			toggle.activeSound = Art.Sound("Art/toggle-on");
			toggle.inactiveSound = Art.Sound("Art/toggle-off");
			return toggle;
		}

		/// <summary>
		/// The scene's music: a looping source the SoundManager mutes with the music option.
		/// </summary>
		static void Music(string clip)
		{
			var source = Make.Obj("BackgroundMusic").Add<AudioSource>();
			source.clip = Art.Sound(clip);
			source.loop = true;
			// Stands for the source's play-on-awake.
			source.Play();
		}
	}
}
