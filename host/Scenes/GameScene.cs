/*
 * Builds the object tree for a level, standing in for the game's scene file. GameScene makes a
 * root holding GameSceneManager, hangs six loader children under it and sets their loadPriority
 * values (terrain 50, background 40, camera 30, car 20, spawner 10, end gate 0). It then builds
 * the UI under a fresh UI root and stores each HUD part and popup in a manager field. The helper
 * methods build one piece each and return the component the caller needs to store. The icon and
 * text tables are built anew for each holder, so no two components share an array.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using IxdaLia.Data;
using IxdaLia.Game.Camera;
using IxdaLia.Game.Car;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Game.Terrain;
using IxdaLia.GUI;
using IxdaLia.GUI.Game;
using IxdaLia.GUI.Game.Objectives;
using IxdaLia.GUI.Game.WinPopup;
using Mimeria.Terrain;

namespace IxdaLiaHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// A level: the scene manager with its loaders beneath it (terrain, background, camera, car,
		/// spawner, end gate; loaded in that order), and the HUD and popups under the UI root.
		/// </summary>
		static void GameScene()
		{
			// Music makes its own BackgroundMusic object at the top level, so the music is not a
			// child of the GameScene root.
			Music("Art/music-game");
			var root = Make.Obj("GameScene");
			var manager = root.Add<GameSceneManager>();
			manager.coinEffect = Art.Sound("Art/coin");
			manager.biscuitBonusSprite = "bonus_biscuit";
			manager.grannyBonusSprite = "bonus_granny";

			// The camera is built before the terrain because Terrain hands its Camera to the curve
			// mesh. GameCamera sets its priority itself (30), which places it between the
			// background (40) and the car (20).
			var camera = GameCamera(root.transform);
			Terrain(root.transform, camera.camera);
			Loader<BackgroundBehaviour>(root.transform, "Background", 40);
			Car(root.transform);
			Loader<SpawnerBehaviour>(root.transform, "Spawner", 10);
			// The end prefab is looked up by path and reduced to its EndGateBehaviour, so the
			// registered "Prefabs/EndGate" must carry that component.
			Loader<EndGateSpawner>(root.transform, "EndGateSpawner", 0).endPrefab =
				Host.Prefab("Prefabs/EndGate").GetComponent<EndGateBehaviour>();

			// Everything below the panel is UI. The manager reaches it only through the fields set
			// in the following lines.
			var panel = Make.UiRoot();
			Hud(panel, manager);
			// The indicator sits 330 panel units above the centre. Its maxHeight and minScale
			// values are passed to CarIndicatorBehaviour as they stand.
			var indicator = Make.Obj("CarIndicator", panel, new Vector3(0, 330)).Add<CarIndicatorBehaviour>();
			indicator.background = Make.Sprite(indicator.transform, "Background", "indicator_bg");
			indicator.indicator = Make.Sprite(indicator.transform, "Car", "indicator_car");
			indicator.maxHeight = 20;
			indicator.minScale = 0.5f;
			manager.carIndicator = indicator;

			// The overhead spawns copies of the ScoreOverhead prefab, offset 80 units up from the
			// point it is given.
			var overhead = Make.Obj("CarOverhead", panel).Add<CarOverhead>();
			overhead.scorePrefab = Host.Prefab("Prefabs/ScoreOverhead").GetComponent<ScoreOverhead>();
			overhead.offset = new Vector2(0, 80);
			manager.carOverhead = overhead;

			// Each popup helper returns the component that the manager stores and later shows or
			// hides.
			manager.touchTutorial = TouchTutorial(panel);
			manager.objectivePopup = ObjectivePopup(panel);
			manager.caroneiroPopup = Make.Obj("CaroneiroPopup", panel).Add<CaroneiroPopup>();
			manager.caroneiroPopup.transitionDuration = 0.3f;
			// The loading popup is built inline as a panel sprite with a localized "game.loading"
			// text, and its behaviour is stored on the manager.
			var loading = Make.Obj("LoadingPopup", panel);
			Make.Sprite(loading.transform, "Background", "panel");
			Make.Text(loading.transform, "Text", "game.loading");
			manager.loadingPopup = loading.Add<LoadingPopupBehaviour>();
			manager.pausePopup = PausePopup(panel);
			manager.winPopup = WinPopup(panel);
		}

		/// <summary>
		/// Creates a named child, adds the loader of type T and sets its priority. It returns the
		/// component so callers can configure it further, as the end gate spawner and terrain calls
		/// do.
		/// </summary>
		static T Loader<T>(Transform parent, string name, int priority) where T : LoadingBehaviour
		{
			var loader = Make.Obj(name, parent).Add<T>();
			loader.loadPriority = priority;
			return loader;
		}

		static CameraBehaviour GameCamera(Transform parent)
		{
			// The camera sits at z -100, in front of the scene objects near z 0, and is tagged
			// MainCamera.
			var go = Make.Obj("Main Camera", parent, new Vector3(0, 0, -100));
			go.tag = "MainCamera";
			var cam = go.Add<Camera>();
			cam.orthographic = true;
			// The starting size of 6 equals minSize, so the camera begins at the low end of its 6
			// to 9 range.
			cam.orthographicSize = 6;
			var behaviour = go.Add<CameraBehaviour>();
			behaviour.loadPriority = 30;
			behaviour.cameraDistance = 6;
			behaviour.minSize = 6;
			behaviour.maxSize = 9;
			return behaviour;
		}

		/// <summary>
		/// The terrain with both road kinds beneath it (on the road layer): the hill-point segment
		/// and the Mimeria curve mesh.
		/// </summary>
		static void Terrain(Transform parent, Camera camera)
		{
			// The terrain has the highest priority of the loaders (50). Its element spacing ranges
			// from 40 to 90.
			var terrain = Loader<TerrainBehaviour>(parent, "Terrain", 50);
			terrain.minElementDistance = 40;
			terrain.maxElementDistance = 90;
			// Both road kinds come from RoadObject, so both sit on the "Road" layer that the car's
			// roadLayer names. Both also get a MeshCollider.
			var segment = RoadObject(terrain.transform, "RoadSegment").Add<RoadSegment>();
			segment.shader = Shader.Find("Unlit/Texture");
			terrain.roadSegment = segment;
			var curve = RoadObject(terrain.transform, "CurveMesh").Add<CurveMesh>();
			curve.gameCamera = camera;
			curve.shader = Shader.Find("Unlit/Texture");
			terrain.curveMesh = curve;
		}

		static GameObject RoadObject(Transform parent, string name)
		{
			var go = Make.Obj(name, parent);
			// This layer name must match car.roadLayer ("Road") for the car to recognise these
			// objects as road.
			go.layer = LayerMask.NameToLayer("Road");
			go.Add<MeshFilter>();
			go.Add<MeshRenderer>();
			go.Add<MeshCollider>();
			return go;
		}

		/// <summary>
		/// The car: a body whose sphere keeps its pivot on the road, and containers for the car
		/// body, the passenger's head and particles.
		/// </summary>
		static void Car(Transform parent)
		{
			var car = Loader<CarBehaviour>(parent, "Car", 20);
			// The Rigidbody sits on the same object as CarBehaviour, with a mass of 1.
			var body = car.gameObject.Add<Rigidbody>();
			body.mass = 1;
			var sphere = car.gameObject.Add<SphereCollider>();
			sphere.radius = 0.5f;
			// With radius 0.5 and centre y 0.5, the sphere's lowest point is 0.5 - 0.5 = 0. That
			// puts the pivot exactly where the sphere touches the road.
			sphere.center = new Vector3(0, 0.5f, 0);
			car.acceleration = 10;
			car.minSpeed = 8;
			car.maxSpeed = 26;
			car.roadLayer = "Road";
			car.groundTurnSpeed = 360;
			car.airTurnSpeed = 240;
			car.angleCutoff = 60;
			car.spinAngleStep = 30;
			car.spinScoreDelta = 360;
			car.spinScoreAmount = 100;
			car.carContainer = Make.Obj("CarContainer", car.transform).transform;
			// This container is nudged 0.1 toward the camera, which sits at negative z.
			car.caroneiroContainer = Make.Obj("CaroneiroContainer", car.transform, new Vector3(0, 0, -0.1f)).transform;
			car.particlesContainer = Make.Obj("Particles", car.transform).transform;
		}

		/// <summary>
		/// Pause, score, coins, level and world labels and the objective indicator; the two HUD bars
		/// slide away (hudTweens) while a popup shows.
		/// </summary>
		static void Hud(Transform panel, GameSceneManager manager)
		{
			var top = Make.Obj("HUDTop", panel);
			// Both bars start at zero. Over 0.3 seconds the top bar moves 2000 units up and the
			// bottom bar 2000 units down. The manager receives both tweens in that order through
			// hudTweens.
			var slideTop = Make.Tween<TweenPosition>(top, 0.3f);
			slideTop.from = Vector3.zero;
			slideTop.to = new Vector3(0, 2000);
			var bottom = Make.Obj("HUDBottom", panel);
			var slideBottom = Make.Tween<TweenPosition>(bottom, 0.3f);
			slideBottom.from = Vector3.zero;
			slideBottom.to = new Vector3(0, -2000);
			manager.hudTweens = new UITweener[] { slideTop, slideBottom };

			// The pause button has no text key and shows only the "pause" sprite.
			Make.Button(top.transform, "Pause", null, "pause").Add<PauseButton>();
			Make.Label(top.transform, "Score").gameObject.Add<ScoreLabel>();
			Make.Sprite(top.transform, "CoinIcon", "coin");
			Make.Label(top.transform, "Coins").gameObject.Add<CoinsLabel>();
			Make.Label(bottom.transform, "Level", "game.level").gameObject.Add<LevelLabel>();
			Make.Label(bottom.transform, "World", "game.world").gameObject.Add<WorldLabel>();

			var go = Make.Obj("Objective", top.transform);
			var objective = go.Add<ObjectiveIndicator>();
			// The icon and hiker sprites start blank. The icon tables set a few lines below supply
			// the sprite names to choose from.
			objective.icon = Make.Sprite(go.transform, "Icon", "");
			objective.caroneiro = Make.Sprite(go.transform, "Hiker", "");
			objective.smallText = Make.Label(go.transform, "SmallText");
			objective.bigText = Make.Label(go.transform, "BigText");
			objective.winEffect = Effect(go.transform, "WinEffect", "effect_win_");
			objective.loseEffect = Effect(go.transform, "LoseEffect", "effect_lose_");
			objective.conditionIcons = ConditionIcons();
			objective.caroneiroIcons = CaroneiroIcons();
			manager.objectiveIndicator = objective;
		}

		static UISpriteAnimation Effect(Transform parent, string name, string prefix)
		{
			// The sprite starts on the first frame, prefix + "1" (for example "effect_win_1"). The
			// animation plays frames named by the prefix at 12 per second and stops after one
			// pass.
			var sprite = Make.Sprite(parent, name, prefix + "1");
			var anim = sprite.gameObject.Add<UISpriteAnimation>();
			anim.namePrefix = prefix;
			anim.framesPerSecond = 12;
			anim.loop = false;
			return anim;
		}

		static ConditionIcon[] ConditionIcons()
		{
			// Gives one sprite name per VictoryConditionType. The GET_HIKER name contains a "{0}"
			// placeholder that is left for the consumer to fill.
			return new[] {
				new ConditionIcon { type = VictoryConditionType.TIME_LIMIT, spriteName = "objective_time" },
				new ConditionIcon { type = VictoryConditionType.HIKER_COUNT, spriteName = "objective_hikers" },
				new ConditionIcon { type = VictoryConditionType.SCORE_COUNT, spriteName = "objective_score" },
				new ConditionIcon { type = VictoryConditionType.COIN_COUNT, spriteName = "objective_coins" },
				new ConditionIcon { type = VictoryConditionType.GET_HIKER, spriteName = "objective_hiker_{0}" },
			};
		}

		static CaroneiroIcon[] CaroneiroIcons()
		{
			// Builds one entry for every CaroneiroType value, so adding a value to the enum gives
			// it an icon here with no other change. The isGood flag and the sprite name both come
			// from the Prefabs helpers.
			return Enum.GetValues(typeof(CaroneiroType)).Cast<CaroneiroType>().Select(type => new CaroneiroIcon {
				type = type, isGood = Prefabs.IsGood(type), spriteName = Prefabs.HikerSprite(type) }).ToArray();
		}

		/// <summary>
		/// Finger hints on both sides of the screen.
		/// </summary>
		static TouchTutorialPopup TouchTutorial(Transform panel)
		{
			var popup = Make.Obj("TouchTutorial", panel).Add<TouchTutorialPopup>();
			popup.fingerLeft = Make.Sprite(popup.transform, "FingerLeft", "");
			popup.textLeft = Make.Label(popup.transform, "TextLeft");
			popup.fingerRight = Make.Sprite(popup.transform, "FingerRight", "");
			popup.textRight = Make.Label(popup.transform, "TextRight");
			// The active pair (finger_down, tutorial.touch) and the inactive pair (finger_up,
			// tutorial.wait) are sprite names and localization keys that the popup switches
			// between.
			popup.activeSprite = "finger_down";
			popup.activeText = "tutorial.touch";
			popup.inactiveSprite = "finger_up";
			popup.inactiveText = "tutorial.wait";
			return popup;
		}

		/// <summary>
		/// Slides in from the top with the goal and its icon, waits, slides back.
		/// </summary>
		static ObjectivePopup ObjectivePopup(Transform panel)
		{
			// The popup is placed at y 2000, the tween's start, so it is already off screen before
			// the first slide. The slide brings it to zero in 0.4 seconds.
			var go = Make.Obj("ObjectivePopup", panel, new Vector3(0, 2000));
			var slide = Make.Tween<TweenPosition>(go, 0.4f);
			slide.from = new Vector3(0, 2000);
			slide.to = Vector3.zero;
			Make.Sprite(go.transform, "Background", "panel");
			var popup = go.Add<ObjectivePopup>();
			popup.description = Make.Label(go.transform, "Description");
			popup.waitTime = 2;
			// Gives one localization key per condition type, in the same order as ConditionIcons.
			popup.texts = new[] {
				new ObjectiveText { type = VictoryConditionType.TIME_LIMIT, objectiveText = "objective.time" },
				new ObjectiveText { type = VictoryConditionType.HIKER_COUNT, objectiveText = "objective.hikers" },
				new ObjectiveText { type = VictoryConditionType.SCORE_COUNT, objectiveText = "objective.score" },
				new ObjectiveText { type = VictoryConditionType.COIN_COUNT, objectiveText = "objective.coins" },
				new ObjectiveText { type = VictoryConditionType.GET_HIKER, objectiveText = "objective.hiker" },
			};
			var iconGo = Make.Obj("Icon", go.transform);
			var icon = iconGo.Add<ObjectiveIcon>();
			icon.icon = Make.Sprite(iconGo.transform, "Icon", "");
			icon.caroneiro = Make.Sprite(iconGo.transform, "Hiker", "");
			icon.conditionIcons = ConditionIcons();
			icon.caroneiroIcons = CaroneiroIcons();
			popup.icon = icon;
			return popup;
		}

		/// <summary>
		/// Both the pause and the win popup use this helper. Unlike the HUD indicator it carries
		/// win and lose mark sprites and has no animated effects.
		/// </summary>
		static StaticObjectiveIcon StaticObjective(Transform parent)
		{
			var go = Make.Obj("Objective", parent);
			var icon = go.Add<StaticObjectiveIcon>();
			icon.icon = Make.Sprite(go.transform, "Icon", "");
			icon.caroneiro = Make.Sprite(go.transform, "Hiker", "");
			icon.bigText = Make.Label(go.transform, "BigText");
			icon.smallText = Make.Label(go.transform, "SmallText");
			icon.winMark = Make.Sprite(go.transform, "WinMark", "mark_win");
			icon.loseMark = Make.Sprite(go.transform, "LoseMark", "mark_lose");
			icon.conditionIcons = ConditionIcons();
			icon.caroneiroIcons = CaroneiroIcons();
			return icon;
		}

		/// <summary>
		/// Score, coins and goal; resume (UIButtonMessage to Hide, which unpauses once the popup
		/// has left), restart, menu, music and sound, each logged.
		/// </summary>
		static PausePopupBehaviour PausePopup(Transform panel)
		{
			var go = Make.Obj("PausePopup", panel);
			// The clip names must stay equal to the enterAnim and leaveAnim strings set below,
			// which select the clips by name.
			Make.Anim(go, Make.Clip("PauseEnter", 0.3f), Make.Clip("PauseLeave", 0.3f));
			Make.Sprite(go.transform, "Background", "panel");
			Make.Text(go.transform, "Title", "pause.title");
			var popup = go.Add<PausePopupBehaviour>();
			popup.enterAnim = "PauseEnter";
			popup.leaveAnim = "PauseLeave";
			popup.scoreLabel = Make.Label(go.transform, "Score");
			popup.coinsLabel = Make.Label(go.transform, "Coins");
			popup.objective = StaticObjective(go.transform);

			// Resume sends "Hide" to the popup's own object, and logs the action value "resume".
			Make.MessageButton(go.transform, "Resume", "pause.resume", go, "Hide").Add<PausePopupAnalytic>().actionValue = "resume";
			var restart = Make.Button(go.transform, "Restart", "pause.restart");
			// Restart loads GameScene again, while Menu goes to SelectLevel. Both log their action
			// through PausePopupAnalytic.
			restart.Add<ChangeSceneBehaviour>().sceneName = "GameScene";
			restart.Add<PausePopupAnalytic>().actionValue = "restart";
			var menu = Make.Button(go.transform, "Menu", "pause.menu");
			menu.Add<ChangeSceneBehaviour>().sceneName = "SelectLevel";
			menu.Add<PausePopupAnalytic>().actionValue = "menu";
			// These are the same toggles as on the main menu, but with pause-specific analytics
			// components.
			Toggle<MuteMusicButton>(go.transform, "Music", "music_on", "music_off").gameObject.Add<PauseMusicAnalytic>();
			Toggle<MuteSoundButton>(go.transform, "Sound", "sound_on", "sound_off").gameObject.Add<PauseSoundAnalytic>();
			return popup;
		}

		/// <summary>
		/// The end of a level: title, goal, the hikers met, the stars and the counted score on a
		/// win (the lose section otherwise), kids, flags; next (upgrades), retry and menu.
		/// </summary>
		static WinPopupBehaviour WinPopup(Transform panel)
		{
			var go = Make.Obj("WinPopup", panel);
			Make.Anim(go, Make.Clip("WinEnter", 0.5f));
			Make.Sprite(go.transform, "Background", "panel");
			var popup = go.Add<WinPopupBehaviour>();
			popup.title = Make.Label(go.transform, "Title");
			popup.titleWin = "win.title";
			popup.titleLose = "lose.title";
			popup.objective = StaticObjective(go.transform);
			popup.particleEffect = Make.Obj("Confetti", go.transform).Add<ParticleEmitter>();
			// Sections enter one second apart.
			popup.sectionInterval = 1;

			// Hiker items are laid out 150 units apart and appear 0.3 seconds apart.
			var hikers = Section<WinCaroneirosSection>(go.transform, "HikersSection", "win.hikers");
			hikers.grid = Make.Obj("Grid", hikers.transform).Add<UIGrid>();
			hikers.grid.cellWidth = 150;
			hikers.itemPrefab = Host.Prefab("Prefabs/WinPopupCaroneiro").GetComponent<WinPopupCaroneiro>();
			hikers.caroneiroInterval = 0.3f;
			popup.caroneirosSection = hikers;

			var stars = Section<WinStarsSection>(go.transform, "StarsSection", "win.stars");
			stars.delay = 0.3f;
			// Range(1, 3) gives the names Star1 to Star3. Each star is a "star" sprite with its
			// own StarPop animation, and the section stores the three animations.
			stars.stars = Enumerable.Range(1, 3).Select(i => {
				var star = Make.Sprite(stars.transform, "Star" + i, "star");
				return Make.Anim(star.gameObject, Make.Clip("StarPop", 0.3f));
			}).ToArray();
			popup.starsSection = stars;

			var score = Section<WinScoreSection>(go.transform, "ScoreSection", "win.score");
			score.labelCoins = Make.Label(score.transform, "Coins");
			score.labelTotalCoins = Make.Label(score.transform, "TotalCoins");
			score.labelScore = Make.Label(score.transform, "Score");
			popup.scoreSection = score;

			popup.loseSection = Section<PopupSection>(go.transform, "LoseSection", "lose.text");
			// Sections show only when they enter.
			popup.loseSection.gameObject.SetActive(false);

			popup.flags = Make.Obj("Flags", go.transform);
			Make.Sprite(popup.flags.transform, "Left", "flag");
			Make.Sprite(popup.flags.transform, "Right", "flag");
			// The kid type is read when the scene is built, so each load of this scene reflects
			// the character chosen at that moment.
			CharacterType kid = IxdaLia.Manager.GameManager.Character.Type;
			// The win kid and the lose kid are separate objects of the same type.
			popup.winKids = new[] { Kid(go.transform, "WinKid", kid) };
			popup.loseKids = new[] { Kid(go.transform, "LoseKid", kid) };

			var next = Make.Button(go.transform, "Next", "win.next");
			// Next has no ChangeSceneBehaviour, unlike Retry and Menu; its scene change comes from
			// NextLevelButtonBehaviour.
			next.Add<NextLevelButtonBehaviour>();
			next.Add<WinPopupAnalytic>().actionValue = "next";
			var retry = Make.Button(go.transform, "Retry", "win.retry");
			retry.Add<ChangeSceneBehaviour>().sceneName = "GameScene";
			retry.Add<WinPopupAnalytic>().actionValue = "retry";
			var menu = Make.Button(go.transform, "Menu", "win.menu");
			menu.Add<ChangeSceneBehaviour>().sceneName = "SelectLevel";
			menu.Add<WinPopupAnalytic>().actionValue = "menu";
			return popup;
		}

		/// <summary>
		/// Clip names are derived from the section name. For example, "StarsSection" gives
		/// "StarsSectionEnter" and "StarsSectionLeave", both 0.3 seconds long. The title is a
		/// localized text built from titleKey.
		/// </summary>
		static T Section<T>(Transform parent, string name, string titleKey) where T : PopupSection
		{
			var go = Make.Obj(name, parent);
			Make.Text(go.transform, "Title", titleKey);
			var section = go.Add<T>();
			section.enterClip = Make.Clip(name + "Enter", 0.3f);
			section.leaveClip = Make.Clip(name + "Leave", 0.3f);
			return section;
		}
	}
}
