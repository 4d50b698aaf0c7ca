/*
 * Drives the game through its real scenes with the GameTestBase helpers: Boot or Open loads a
 * scene, Click and key presses act on it, Frames and FramesUntil advance the host, and Text,
 * SpriteName, Shown, Logged and Output read back what appeared. Save entries and GameManager
 * fields are set before a scene is opened, because each scene reads them when it loads. The tests
 * follow the menus from boot through character, world and level choice into a run. They then cover
 * pausing, the win popup, buying upgrades and language and layout scripts, checking screen, saved
 * data, logs and GameManager state at each step.
 */
using System.Linq;
using IxdaLia.Data;
using IxdaLia.Game;
using IxdaLia.Game.Car;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Manager;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace IxdaLia.Tests.Game
{
	/// <summary>
	/// One test per job of the game, each played through the host's scenes as a player would.
	/// </summary>
	public class JobTests : GameTestBase
	{
		/// <summary>
		/// Looks the key up in whatever language is active, so the expected texts follow a language
		/// switch such as the one to Portuguese further down.
		/// </summary>
		static string Localized(string key)
		{
			return Localization.instance.Get(key);
		}

		[Fact]
		public void BootStartsTheServicesPlaysTheSplashAndOpensTheMainMenu()
		{
			// FirstOrDefault yields null when boot printed no session start line, which the next
			// assertion reports instead of throwing on Substring.
			string start = BootOutput.FirstOrDefault(l => l.StartsWith("Flurry: startSession("));
			Assert.NotNull(start);
			// The key is the text between the prefix and the first comma; it must appear in quotes
			// inside the BHFlurry constants asset, tying the started session to the shipped
			// constants.
			string key = start.Substring("Flurry: startSession(".Length).Split(',')[0];
			Assert.Contains("\"" + key + "\"", Resources.Load<TextAsset>("Constants/BHFlurry").text);
			Assert.Contains("Facebook: init", BootOutput);
			Assert.Contains(BootOutput, l => l.StartsWith("Handheld.PlayFullScreenMovie Splash.mp4"));
			Assert.Contains(BootRoots, r => r.StartsWith("BHAPI:") && r.Contains("BHAPIBehaviour"));
			Assert.True(BootOpenedMenu);
			// Boot fixes the frame rate at 60 and keeps the screen from sleeping.
			Assert.Equal(60, Application.targetFrameRate);
			Assert.Equal(SleepTimeout.NeverSleep, UnityEngine.Screen.sleepTimeout);
		}

		[Fact]
		public void MainMenuRoutesPlayAndAppliesMusicAndSoundToggles()
		{
			Boot();
			// On a fresh save Upgrade stays disabled until the upgrades-available entry is set
			// further down.
			Assert.False(ButtonEnabled("Upgrade"));
			Click("Music");
			Assert.Equal("music_off", SpriteName("Music/Background"));
			Assert.False(GameManager.Options.IsMusicActive);
			Assert.True(Find("BackgroundMusic").GetComponent<AudioSource>().mute);
			Assert.True(Logged("MainMenu.OnChangeMusic", "state=off"));
			// The click sound still plays here because only music has been switched off so far.
			Assert.Contains(Output, l => l.StartsWith("AudioSource PlayOneShot \"click\""));

			Click("Sound");
			Assert.Equal("sound_off", SpriteName("Sound/Background"));
			Assert.False(GameManager.Options.IsSoundActive);
			Assert.True(Logged("MainMenu.OnChangeSound", "state=off"));
			// Output is emptied so the next check sees only what the Play click produced: with
			// sound off, no one-shot may be played.
			Output.Clear();
			Click("Play");
			Assert.DoesNotContain(Output, l => l.StartsWith("AudioSource PlayOneShot"));
			Assert.True(Logged("MainMenu.OnPlay"));
			// A player who has not customized yet is sent to character choice before the worlds.
			WaitScene("SelectCharacter");

			// Once customized, Play goes to the worlds; the options stay as saved.
			GameManager.Options.HasCustomized = true;
			// The menu enables Upgrade from this save entry when it loads, which is why the scene
			// is opened again.
			Save.SetElement<bool>("game.upgrades.available", true);
			Open("MainMenu");
			// The reopened menu reads the saved option, so music stays off and the background
			// track stays muted.
			Assert.Equal("music_off", SpriteName("Music/Background"));
			Assert.True(Find("BackgroundMusic").GetComponent<AudioSource>().mute);
			Assert.True(ButtonEnabled("Upgrade"));
			Click("Play");
			WaitScene("SelectWorld");
		}

		[Fact]
		public void SelectCharacterSavesTheKidAndClothesAndOffersTheLikeOnce()
		{
			Open("SelectCharacter");
			// The current choice is shown by a disabled button: the boy is chosen by default.
			Assert.False(ButtonEnabled("Boy"));
			Assert.Equal(Color.cyan, Find("CarTint").GetComponent<UISprite>().color);
			Assert.True(Exists("BoyModel"));
			// A player who has not customized sees the already-liked badge rather than the like
			// button.
			Assert.True(Exists("Facebook/Liked") && !Exists("Facebook/Like"));

			Click("Girl");
			Click("Chest2");
			Assert.Equal(Color.magenta, Find("CarTint").GetComponent<UISprite>().color);
			Assert.True(Exists("GirlModel") && !Exists("BoyModel"));
			Assert.False(ButtonEnabled("Girl"));
			Assert.False(ButtonEnabled("Chest2"));
			// Chest2 maps to the second top cloth, whose sprite name carries a 2.
			Assert.Equal("kid_girl_chest_2", SpriteName("GirlModel/Chest"));
			// A new CharacterData reads the saved type, proving the click saved the girl rather
			// than only showing her.
			Assert.Equal(CharacterType.GIRL, new CharacterData().Type);
			Click("Back");
			// topCloth is zero-based: Chest2 is index 1, and two touches were made before Back.
			Assert.True(Logged("SelectCharacter.OnBack", "touchCount=2, avatar=GIRL, topCloth=1, bottomCloth=0"));
			WaitScene("MainMenu");

			// A customized player is offered the like page until it has been opened once.
			GameManager.Options.HasCustomized = true;
			Open("SelectCharacter");
			Assert.True(Exists("Facebook/Like") && !Exists("Facebook/Liked"));
			Click("Facebook/Like");
			Assert.Contains(Output, l => l.StartsWith("Application.OpenURL http"));
			// Pausing and resuming the app stands for coming back from the opened page; the extra
			// frame lets the scene swap Like for Liked.
			Host.ApplicationPause(true);
			Host.ApplicationPause(false);
			Host.Frame();
			Assert.True(Exists("Facebook/Liked") && !Exists("Facebook/Like"));

			// Cleared again so the check after Play shows that choosing Play marks the player as
			// customized.
			GameManager.Options.HasCustomized = false;
			Click("Play");
			Assert.True(Logged("SelectCharacter.OnPlay"));
			WaitScene("SelectWorld");
			Assert.True(GameManager.Options.HasCustomized);
		}

		[Fact]
		public void SelectWorldShowsLocksAndPlaysAnUnlockOnce()
		{
			Open("SelectWorld");
			Assert.True(ButtonEnabled("World 01/Button"));
			Assert.False(ButtonEnabled("World 02/Button"));
			// World 02 is World(1): world ids start at zero, and the locked label formats the
			// stars it needs into the localized text.
			Assert.Equal(string.Format(Localized("world.stars"), World(1).starsToUnlock), Text("World 02/Button/Label"));
			Assert.False(ButtonEnabled("World 03/Button"));
			Assert.True(Exists("World 03/ComingSoon"));
			Assert.False(Exists("Overlay"));

			Save.SetElement<bool>("world.1.unlocked", true);
			Open("SelectWorld");
			Assert.True(ButtonEnabled("World 02/Button"));
			// Once world 1 is saved unlocked, the car popup for its unlock shows within 120
			// frames.
			Assert.True(FramesUntil(() => Exists("Overlay"), 120), "no car popup");
			// The 30 frames let the popup settle before its car name and sprite are read.
			Frames(30);
			Assert.Equal(Localized(World(1).carName), Text("CarPopup/CarName"));
			Assert.Equal(World(1).carSprite, SpriteName("CarPopup/Car"));
			Click("CarPopup/Close");
			Assert.True(FramesUntil(() => !Exists("Overlay"), 60), "car popup stays");

			// A third opening shows no popup: each unlock is played only once.
			Open("SelectWorld");
			Frames(120);
			Assert.False(Exists("Overlay"));
			Click("World 02/Button");
			Assert.True(Logged("SelectWorld.OnTouch", "selected=1:" + World(1).worldName));
			WaitScene("SelectLevel");
			// Touching the world sets it as current before the level scene loads.
			Assert.Equal(1, GameManager.CurrentWorld.worldId);
			Open("SelectWorld");
			Click("Back");
			WaitScene("MainMenu");
		}

		[Fact]
		public void SelectLevelShowsLocksStarsWorldAndKidThenStartsALevel()
		{
			// Two stars on the first level and the second level unlocked give one level of each
			// kind: starred, open without stars, and locked.
			Save.SetElement<int>("level.0.0.stars", 2);
			Save.SetElement<bool>("level.0.1.unlocked", true);
			// CurrentChest is zero-based while sprite names count from 1: chest 2 shows
			// kid_boy_chest_3.
			GameManager.Character.CurrentChest = 2;
			GameManager.CurrentWorld = World(0);
			Open("SelectLevel");
			Assert.Equal(World(0).GetWorldName(), Text("TopArch/WorldTitle"));
			Assert.Equal(World(0).levelArchSprite, SpriteName("TopArch/LeftArch"));
			Assert.Equal("kid_boy_chest_3", SpriteName("Kid/Chest"));
			Assert.True(Shown("Level 01/LevelContainer/StarContainer/Star2"));
			Assert.False(Shown("Level 01/LevelContainer/StarContainer/Star3"));
			Assert.False(Shown("Level 02/LevelContainer/StarContainer/Star1"));
			Assert.True(ButtonEnabled("Level 02/Button"));
			Assert.False(ButtonEnabled("Level 03/Button"));
			Assert.True(Shown("Level 03/Locked"));

			Click("Back");
			WaitScene("SelectWorld");
			Open("SelectLevel");
			Click("Level 02/Button");
			// The touched level is 0:1 and the log also names 0:2 as the next locked one.
			Assert.True(Logged("SelectLevel.OnTouch", "selected=0:1, nextLockedLevel=0:2"));
			WaitScene("GameScene");
			// Same, not Equal: the current level must be the game's own LevelInfo object.
			Assert.Same(Level(0, 1), GameManager.CurrentLevel);
		}

		[Fact]
		public void PlayingALevelShowsHintsMeetsAHikerSpinsForScoreAndPicksUpCoins()
		{
			// The first level's tutorial hints where to touch: dive where the road goes down.
			StartLevel(0, 0);
			// The hint is hidden at the start and shows within 600 frames once the car reaches the
			// tutorial spot.
			Assert.False(Shown("TouchTutorial/FingerRight"));
			Assert.True(FramesUntil(() => Shown("TouchTutorial/FingerRight") &&
				Text("TouchTutorial/TextRight") == Localized("tutorial.touch"), 600), "no dive hint");
			Assert.Equal("finger_down", SpriteName("TouchTutorial/FingerRight"));

			GameSceneManager scene = StartLevel(0, 3);
			CarBehaviour car = CarBehaviour.Current;
			Assert.Equal(Level(0, 3).startDistance, car.transform.position.x, 0.5f);
			// The HUD counts levels from 1, so levelId 3 shows as level 4.
			Assert.Equal(string.Format(Localized("game.level"), 4), Text("HUDBottom/Level"));
			Assert.Equal(World(0).GetWorldName(), Text("HUDBottom/World"));
			Assert.Equal(Level(0, 3).victoryCondition.parameter, Text("Objective/BigText"));
			// After 30 frames the car must be more than 1 unit a second faster than at the start,
			// showing it accelerates on its own.
			float startSpeed = car.rigidbody.velocity.magnitude;
			Frames(30);
			Assert.True(car.rigidbody.velocity.magnitude > startSpeed + 1);

			// The first hiker: a popup in slow motion, then its effect on the drive.
			Assert.True(FramesUntil(() => scene.EncounteredCaroneiros.Count > 0, 600), "no hiker met");
			// Two frames after the meeting the hiker popup has slowed time below a tenth.
			Frames(2);
			Assert.True(Time.timeScale < 0.1f);
			// CurrentEffect is tested for truth, so the wait ends as soon as an effect object
			// exists.
			Assert.True(FramesUntil(() => scene.CurrentEffect, 600), "no effect");
			Frames(1);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(2f, GameManager.Modifiers.ScoreModifier);

			// Two fingers in the air spin the car for score; coins further on are picked up.
			Assert.True(FramesUntil(() => !car.IsGrounded && car.rigidbody.velocity.y > 0 && car.transform.position.x > 80, 1200), "no jump");
			Host.SetTouchCount(2);
			Assert.True(FramesUntil(() => car.IsGrounded, 600));
			// Fingers are lifted only after landing, and the spin must have added score by then.
			Host.SetTouchCount(0);
			Assert.True(scene.Score > 0);
			Assert.True(FramesUntil(() => scene.Coins > 0, 600), "no coin");
			// One frame lets the HUD refresh before its score and coin labels are compared.
			Frames(1);
			Assert.Equal(scene.Score.ToString(), Text("HUDTop/Score"));
			Assert.Equal(scene.Coins.ToString(), Text("HUDTop/Coins"));
		}

		[Fact]
		public void PauseStopsTheGameShowsTheRunAndResumes()
		{
			GameSceneManager scene = StartLevel(0, 1);
			Frames(60);
			Click("Pause");
			Assert.IsType<PauseGameState>(scene.FSM.CurrentState);
			// The 30 frames let time stop fully before the popup's run figures are read.
			Frames(30);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(scene.Coins.ToString(), Text("PausePopup/Coins"));
			Assert.Equal(scene.Score.ToString(), Text("PausePopup/Score"));
			Assert.True(Shown("PausePopup/Objective/Icon"));
			// Position and elapsed time are taken while paused; 60 more frames must not move the
			// car.
			float x = CarBehaviour.Current.transform.position.x;
			float time = scene.ElapsedTime;
			Frames(60);
			Assert.Equal(x, CarBehaviour.Current.transform.position.x);

			Click("PausePopup/Resume");
			Assert.True(Logged("InGame.OnPauseAction", "action=resume"));
			// Resuming may take some frames before the play state returns.
			Assert.True(FramesUntil(() => scene.FSM.CurrentState is PlayGameState, 60), "still paused");
			Assert.Equal(1f, Time.timeScale);
			Frames(30);
			Assert.True(CarBehaviour.Current.transform.position.x > x);
			// Half a second more of play; the time paused is not counted.
			Assert.InRange(scene.ElapsedTime, time + 0.4f, time + 0.7f);

			// Leaving the app pauses the game as well.
			Host.ApplicationPause(true);
			// One frame lets the game react to the app pause.
			Host.Frame();
			Assert.IsType<PauseGameState>(scene.FSM.CurrentState);
		}

		[Fact]
		public void FinishingALevelWinsSavesStarsCoinsAndUnlocksAndShowsTheRun()
		{
			// Starting from 50 coins shows the win adds the run's coins to the total: a run of 12
			// coins leaves 62.
			GameManager.Coins = 50;
			GameSceneManager scene = StartLevel(0, 0);
			// The first level is driven without input until it is won, within 3000 frames.
			Assert.True(FramesUntil(() => scene.FSM.CurrentState is WinGameState, 3000), "level not won");
			Assert.True(CarBehaviour.Current.transform.position.x >= Level(0, 0).endDistance);
			Assert.Equal(Localized("win.title"), Text("WinPopup/Title"));
			Assert.True(Logged("InGame.OnFinishLevel"));
			Assert.Contains(Output, l => l.StartsWith("Flurry: logEvent(InGame.OnFinishLevel") && l.Contains("success=yes"));
			int stars = scene.GetStars();
			Assert.InRange(stars, 1, 3);
			// The stars earned are saved for level 0:0, and the win unlocks the next level and the
			// upgrades.
			Assert.Equal(stars, Save.GetStarsLevel(0, 0));
			Assert.True(scene.Coins > 0);
			Assert.Equal(50 + scene.Coins, GameManager.Coins);
			Assert.True(Level(0, 1).IsUnlocked);
			Assert.True(GameManager.Upgrades.Available);

			// The popup shows the hikers met, then the counted coins and score.
			Assert.True(FramesUntil(() => Exists("HikersSection/Grid/WinPopupCaroneiro(Clone)"), 300), "no hikers shown");
			// One entry per distinct hiker type met, so meeting the same type twice adds one child
			// to the grid.
			Assert.Equal(scene.EncounteredCaroneiros.Distinct().Count(), Find("HikersSection/Grid").transform.GetChildCount());
			Assert.True(FramesUntil(() => Exists("StarsSection/Star1"), 600), "no stars section");
			Assert.True(FramesUntil(() => Exists("ScoreSection/Coins"), 600), "no score section");
			// The 200 frames let the counting animation finish before the counted texts are
			// compared.
			Frames(200);
			Assert.Equal(scene.Coins.ToString(), Text("ScoreSection/Coins"));
			Assert.Equal(GameManager.Coins.ToString(), Text("ScoreSection/TotalCoins"));
			Assert.Equal(scene.Score.ToString(), Text("ScoreSection/Score"));
		}

		[Fact]
		public void UpgradesBuyWithCoinsThenGoOnToTheNextLevelOrBackToTheMenu()
		{
			GameManager.Coins = 1000;
			GameSceneManager scene = StartLevel(0, 0);
			// Ends the level at once instead of driving it, to reach the win popup quickly.
			scene.OnFinishLevel();
			Click("WinPopup/Next");
			WaitScene("Upgrades");
			// Reached from the win popup, the action button reads as play and leads on to the next
			// level.
			Assert.Equal(Localized("upgrades.play"), Text("Action/Label"));
			int coins = GameManager.Coins;
			Assert.Equal(coins.ToString(), Text("Coins/Amount"));
			var asset = Resources.Load<IxdaLia.GUI.Upgrade.HikerUpgradeAsset>("Data/Upgrades/BALLOON");
			Assert.Equal(asset.prices[0].ToString(), Text("Hikers/00/Cost"));
			// Buying the first hiker's first level takes prices[0] and the cost label then shows
			// prices[1].
			Click("Hikers/00");
			Assert.Equal(1, ProfileManager.GetUpgradeFor(CaroneiroType.BALLOON));
			Assert.Equal(coins - asset.prices[0], GameManager.Coins);
			Assert.Equal(GameManager.Coins.ToString(), Text("Coins/Amount"));
			Assert.Equal(asset.prices[1].ToString(), Text("Hikers/00/Cost"));
			Assert.True(Logged("Upgrades.OnUpgadeHiker", "type=BALLOON, newLevel=1"));
			Click("Action");
			WaitScene("GameScene");
			// Play from the upgrades scene starts the level after the one just won.
			Assert.Same(Level(0, 1), GameManager.CurrentLevel);

			Open("MainMenu");
			Click("Upgrade");
			WaitScene("Upgrades");
			// Opened from the main menu, the same button reads as menu and leads back there.
			Assert.Equal(Localized("upgrades.menu"), Text("Action/Label"));
			Click("Action");
			WaitScene("MainMenu");
		}

		[Fact]
		public void NguiScriptsOfTheScenesBindKeysActivatePanelsTintLayOutAndChangeLanguage()
		{
			Boot();
			// The ten frames let the button scripts apply their colours before they are read.
			Frames(10);
			// A disabled button takes its disabled colour.
			Assert.Equal(Color.grey, Find("Upgrade/Background").GetComponent<UISprite>().color);
			Click("Credits");
			Assert.True(Exists("CreditsPanel"));
			Click("CreditsPanel/Close");
			Assert.False(Exists("CreditsPanel"));

			var list = Find("Language").GetComponent<UIPopupList>();
			Assert.Equal(new[] { "English", "Portuguese" }, list.items.ToArray());
			string english = Text("Play/Label");
			// Runs a host command line that picks the Portuguese item of the language popup.
			Run("select Language Portuguese");
			Assert.Equal("Portuguese", Localization.instance.currentLanguage);
			Assert.NotEqual(english, Text("Play/Label"));
			// Labels already on screen are localized again on the switch, not only newly loaded
			// ones.
			Assert.Equal(Localized("menu.play"), Text("Play/Label"));

			// Return is bound to Play; two frames let the key press reach the button before the
			// scene change is awaited.
			Host.PressKey(KeyCode.Return);
			Frames(2);
			WaitScene("SelectCharacter");
			Assert.Equal(Localized("character.title"), Text("Title"));
			Assert.NotEqual("character.title", Text("Title"));

			// The world list is centred on its grid and framed by its viewport camera.
			Open("SelectWorld");
			var grid = Find("Worlds/Grid").GetComponent<UIGrid>();
			// For n worlds the grid is moved left by half its span: with 3 worlds and a cell width
			// of 200 it sits at x -200.
			Assert.Equal(-(grid.transform.GetChildCount() - 1) / 2f * grid.cellWidth, grid.transform.localPosition.x, 3);
			var port = Find("ListCamera").GetComponent<UIViewport>();
			Rect rect = port.camera.rect;
			// The viewport's corner markers are mapped to screen points by its source camera, and
			// the list camera's rect must match them.
			Vector3 topLeft = port.sourceCamera.WorldToScreenPoint(port.topLeft.position);
			Vector3 bottomRight = port.sourceCamera.WorldToScreenPoint(port.bottomRight.position);
			Assert.NotEqual(new Rect(0, 0, 1, 1), rect);
			Assert.Equal(topLeft.x, rect.xMin * UnityEngine.Screen.width, 2);
			// Screen y grows upward, so the top-left marker gives the rect's yMax and the
			// bottom-right one its yMin.
			Assert.Equal(topLeft.y, rect.yMax * UnityEngine.Screen.height, 2);
			Assert.Equal(bottomRight.x, rect.xMax * UnityEngine.Screen.width, 2);
			Assert.Equal(bottomRight.y, rect.yMin * UnityEngine.Screen.height, 2);
			// The orthographic size equals the rect's height, so the list keeps its scale in the
			// smaller view.
			Assert.Equal(rect.height, port.camera.orthographicSize, 3);
		}

		/// <summary>
		/// Hands a command line to the running host game.
		/// </summary>
		static void Run(string line)
		{
			IxdaLiaHost.HostGame.Run(line);
		}
	}
}
