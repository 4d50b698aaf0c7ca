/*
 * Checks the game rules the journeys depend on by altering a level and pushing scene state
 * directly. Most tests build a level from CopyOf, change its goal, star times, distances or spawn
 * points, and start it with StartLevel. They then set ElapsedTime, add score, coins or met hikers,
 * and call OnFinishLevel to read the outcome. Others call GameManager.FinishLevel and
 * LoadNextLevel directly, buy upgrades through the Upgrades scene, or build terrain curves with no
 * scene at all.
 */
using System;
using System.Globalization;
using System.Linq;
using IxdaLia.Data;
using IxdaLia.Game;
using IxdaLia.Game.Camera;
using IxdaLia.Game.Car;
using IxdaLia.Game.Caroneiros;
using IxdaLia.GUI.Upgrade;
using IxdaLia.Manager;
using Mimeria.Terrain;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace IxdaLia.Tests.Game
{
	/// <summary>
	/// The rules the jobs rest on, each run through the game's own code in a host scene.
	/// </summary>
	public class RuleTests : GameTestBase
	{
		/// <summary>
		/// A level of the first world with the given goal and star times 10, 20 and 30 s (written
		/// out of order: the game sorts them when the level starts).
		/// </summary>
		static LevelInfo LevelWith(VictoryConditionType type, string parameter, bool useTimes = false)
		{
			LevelInfo level = CopyOf(0, 0);
			level.victoryCondition = new VictoryCondition { type = type, parameter = parameter };
			// Sorted, the times are 10, 20 and 30 s for three, two and one star: 9.9 s earns 3,
			// 29.9 s earns 1, 30 s none.
			level.starTimes = new StarTimes { useTimes = useTimes, time1 = 20, time2 = 30, time3 = 10 };
			return level;
		}

		[Theory]
		[InlineData(VictoryConditionType.NONE, "", false, true)]
		[InlineData(VictoryConditionType.TIME_LIMIT, "30", true, true)]
		[InlineData(VictoryConditionType.TIME_LIMIT, "30", false, false)]
		[InlineData(VictoryConditionType.HIKER_COUNT, "2", true, true)]
		[InlineData(VictoryConditionType.HIKER_COUNT, "2", false, false)]
		[InlineData(VictoryConditionType.SCORE_COUNT, "100", true, true)]
		[InlineData(VictoryConditionType.SCORE_COUNT, "100", false, false)]
		[InlineData(VictoryConditionType.COIN_COUNT, "10", true, true)]
		[InlineData(VictoryConditionType.COIN_COUNT, "10", false, false)]
		[InlineData(VictoryConditionType.GET_HIKER, "MERMAID", true, true)]
		[InlineData(VictoryConditionType.GET_HIKER, "MERMAID", false, false)]
		public void TheGoalDecidesWinOrLoseAtTheEndGate(VictoryConditionType type, string parameter, bool reached, bool wins)
		{
			GameSceneManager scene = StartLevel(LevelWith(type, parameter));
			VictoryCondition goal = GameManager.CurrentLevel.victoryCondition;
			// The amount reached is the goal's number or one less: a goal of 2 hikers gives 2
			// cowboys or 1.
			int n = reached ? goal.AsInt : goal.AsInt - 1;
			switch(type)
			{
			case VictoryConditionType.TIME_LIMIT:
				// Finishing exactly at the limit still wins; half a second over loses.
				scene.ElapsedTime = goal.AsFloat + (reached ? 0 : 0.5f);
				break;
			case VictoryConditionType.HIKER_COUNT:
				scene.EncounteredCaroneiros.AddRange(Enumerable.Repeat(CaroneiroType.COWBOY, n));
				break;
			case VictoryConditionType.SCORE_COUNT:
				scene.AddScore(n);
				break;
			case VictoryConditionType.COIN_COUNT:
				scene.OnGetCoin(n);
				break;
			case VictoryConditionType.GET_HIKER:
				// A cowboy alone never meets a GET_HIKER goal; the goal's own hiker is added only
				// when reached.
				scene.EncounteredCaroneiros.Add(CaroneiroType.COWBOY);
				if(reached)
					scene.EncounteredCaroneiros.Add(goal.AsCaroneiroType);
				break;
			}
			scene.OnFinishLevel();
			// One frame lets the popup show its title.
			Host.Frame();
			Assert.IsType(wins ? typeof(WinGameState) : typeof(LoseGameState), scene.FSM.CurrentState);
			Assert.Equal(Localization.instance.Get(wins ? "win.title" : "lose.title"), Text("WinPopup/Title"));
			// Upgrades open only after a win.
			Assert.Equal(wins, GameManager.Upgrades.Available);
		}

		[Fact]
		public void RunningOutOfTimeLosesDuringPlay()
		{
			GameSceneManager scene = StartLevel(LevelWith(VictoryConditionType.TIME_LIMIT, "3"));
			Assert.True(FramesUntil(() => scene.FSM.CurrentState is LoseGameState, 400), "time limit never lost");
			// The loss comes during play, within a frame or so of the 3 s limit and before the car
			// reaches the end.
			Assert.InRange(scene.ElapsedTime, 3f, 3.1f);
			Assert.True(CarBehaviour.Current.transform.position.x < GameManager.CurrentLevel.endDistance);
			Host.Frame();
			Assert.Equal(Localization.instance.Get("lose.title"), Text("WinPopup/Title"));
			Assert.True(Exists("Objective/LoseEffect"));
			Assert.False(GameManager.Upgrades.Available);
			// A lost level saves no stars.
			Assert.Equal(0, Save.GetStarsLevel(0, 0));
		}

		[Fact]
		public void TheCarIndicatorShowsWhileTheCarFliesAboveTheScreen()
		{
			// The beach's last level launches the car off a steep ramp at its top, higher than the
			// camera follows it.
			GameSceneManager scene = StartLevel(1, 2);
			CarBehaviour car = CarBehaviour.Current;
			// Above means higher than the top of the camera's current bounds, not merely near the
			// screen edge.
			Func<bool> above = () => car.transform.position.y > CameraBehaviour.Current.CurrentBounds.yMax;
			Assert.False(Shown("CarIndicator/Car"));
			Assert.True(FramesUntil(above, 900), "the car never leaves the screen");
			Assert.True(Shown("CarIndicator/Background") && Shown("CarIndicator/Car"));
			// The indicator remembers the car left the screen, and the finish event reports it
			// with hasLeftScreen=yes.
			Assert.True(scene.carIndicator.HasLeftScreen);
			Assert.True(FramesUntil(() => !above(), 600), "the car never comes back");
			Assert.False(Shown("CarIndicator/Car"));
			Assert.True(FramesUntil(() => scene.FSM.CurrentState is WinGameState, 1200), "level not won");
			Assert.Contains(Output, l => l.StartsWith("Flurry: logEvent(InGame.OnFinishLevel") && l.Contains("hasLeftScreen=yes"));
		}

		[Theory]
		[InlineData(true, 9.9f, 0, 3, 3)]
		[InlineData(true, 19.9f, 0, 2, 2)]
		[InlineData(true, 29.9f, 0, 1, 1)]
		[InlineData(true, 30f, 0, 0, 0)]
		[InlineData(false, 10.7f, 0, 3, 3)]
		[InlineData(false, 16.1f, 0, 2, 2)]
		[InlineData(false, 21.5f, 0, 1, 1)]
		[InlineData(false, 21.7f, 0, 0, 0)]
		[InlineData(true, 29.9f, 3, 1, 3)]
		[InlineData(false, 0f, 1, 3, 3)]
		public void StarsCountTheTimeAndTheBestIsKept(bool useTimes, float time, int best, int stars, int saved)
		{
			// Without star times, three stars take 0.045 s a unit of the level's length.
			LevelInfo level = LevelWith(VictoryConditionType.NONE, "", useTimes);
			// A length of 240 makes three stars take 10.8 s: 10.7 s earns 3; the cases put the two
			// and one star limits just above 16.1 and 21.5 s.
			level.endDistance = level.startDistance + 240;
			Save.SetElement<int>("level.0.0.stars", best);
			GameSceneManager scene = StartLevel(level);
			// The time is set after the start and just before finishing, so the drive itself adds
			// nothing to it.
			scene.ElapsedTime = time;
			scene.OnFinishLevel();
			Assert.IsType<WinGameState>(scene.FSM.CurrentState);
			// The run's stars come from its time, but a better saved score is kept: 1 star earned
			// over a best of 3 keeps 3.
			Assert.Equal(stars, scene.GetStars());
			Assert.Equal(saved, Save.GetStarsLevel(0, 0));
			Assert.Equal(saved, GameManager.GetLevelStars());
		}

		[Theory]
		[InlineData(0, 0, 3, 0, "level.0.1.unlocked")]
		[InlineData(0, 1, 2, 2, "level.0.2.unlocked", "world.1.unlocked")]
		[InlineData(0, 3, 2, 2, "world.1.unlocked", "level.1.0.unlocked")]
		[InlineData(0, 3, 2, 1)]
		[InlineData(1, 2, 3, 20, "world.1.unlocked")]
		public void AWinOpensTheNextLevelAndEveryWorldItsStarsReach(int worldId, int levelId, int stars, int starsElsewhere, params string[] opened)
		{
			// World 1 takes 4 stars; world 2 (12 stars) is coming soon.
			Assert.Equal(4, World(1).starsToUnlock);
			// Stars on level 1:1 are added to the played level's: 2 there and 2 here reach the 4
			// world 1 needs, while 3 and 0 do not.
			Save.SetElement<int>("level.1.1.stars", starsElsewhere);
			GameManager.CurrentWorld = World(worldId);
			GameManager.CurrentLevel = Level(worldId, levelId);
			// Rows: the first level opens only the second; the last level of world 0 opens world 1
			// with its first level, but only once the stars are reached; 23 stars still leave
			// world 2 shut.
			GameManager.FinishLevel(stars);
			// The played level's own entry is skipped, since the check does not cover it either
			// way.
			string played = "level." + worldId + "." + levelId + ".unlocked";
			foreach(string key in new[] { "level.0.1.unlocked", "level.0.2.unlocked", "level.1.0.unlocked", "world.1.unlocked", "world.2.unlocked" })
			{
				if(key != played)
					Assert.True(opened.Contains(key) == Save.GetElement<bool>(key), key);
			}
			Assert.Equal(stars, Save.GetStarsLevel(worldId, levelId));
			Assert.True(GameManager.Upgrades.Available);
		}

		[Theory]
		[InlineData(0, 0, true, "GameScene", "0-1")]
		[InlineData(0, 0, false, "SelectLevel", "0-0")]
		[InlineData(0, 3, true, "SelectWorld", "0-3")]
		[InlineData(-1, 0, false, "SelectLevel", null)]
		public void TheNextLevelIsPlayedWhenOpenElseTheChoiceReturns(int worldId, int levelId, bool nextOpen, string scene, string current)
		{
			if(worldId >= 0)
			{
				GameManager.CurrentWorld = World(worldId);
				GameManager.CurrentLevel = Level(worldId, levelId);
			}
			if(nextOpen)
				Save.SetElement<bool>("level." + worldId + "." + (levelId + 1) + ".unlocked", true);
			Open("MainMenu");
			// With no current level set, the level choice is shown and the current level stays
			// empty.
			GameManager.LoadNextLevel();
			Host.Frame();
			Assert.Equal(scene, Host.SceneName);
			LevelInfo level = GameManager.CurrentLevel;
			// level is tested as a Unity object, so a missing level gives null rather than
			// throwing.
			Assert.Equal(current, level ? level.worldId + "-" + level.levelId : null);
		}

		/// <summary>
		/// What the hikers' effects may change: the car's drive, the world's gravity, the score
		/// modifier, the car's state and its passenger.
		/// </summary>
		static string Drive(CarBehaviour car)
		{
			// Invariant culture and two decimals make the text compare alike on any machine and
			// hide tiny float drift.
			return string.Format(CultureInfo.InvariantCulture, "acceleration {0:0.00}, max speed {1:0.00}, gravity {2:0.00}, mass {3:0.00}, score x{4:0.00}, {5}, passenger {6}",
				car.acceleration, car.maxSpeed, Physics.gravity.y, car.rigidbody.mass, GameManager.Modifiers.ScoreModifier,
				car.FSM.CurrentState.GetType().Name, (bool)car.CaroneiroHead);
		}

		[Theory]
		[InlineData(CaroneiroType.COWBOY)]
		[InlineData(CaroneiroType.SUPPORTER)]
		[InlineData(CaroneiroType.GINO)]
		[InlineData(CaroneiroType.BALLOON)]
		[InlineData(CaroneiroType.MERMAID)]
		[InlineData(CaroneiroType.GHOST)]
		[InlineData(CaroneiroType.STINGRAY)]
		[InlineData(CaroneiroType.BISCUIT)]
		[InlineData(CaroneiroType.GRANNY)]
		public void AHikersEffectChangesTheDriveUntilItEndsThenUndoesIt(CaroneiroType type)
		{
			// Uses the first world whose hikers include the type, so its own hiker data and scene
			// are used.
			WorldInfo world = GameManager.GameInfo.worlds.First(w => w.caroneiros.Any(c => c.type == type));
			LevelInfo level = CopyOf(world.worldId, 0);
			// A far end keeps the level from finishing while the effect runs.
			level.endDistance = 5000;
			GameSceneManager scene = StartLevel(level);
			// The spawner is stopped so the only hiker met is the one placed 8 units ahead of the
			// car.
			SpawnerBehaviour.Current.Running = false;
			CarBehaviour car = CarBehaviour.Current;
			var state = car.FSM.CurrentState;
			string before = Drive(car);

			SpawnerBehaviour.Current.SpawnAt(car.transform.position.x + 8, world.caroneiros.First(c => c.type == type));
			Assert.True(FramesUntil(() => scene.CurrentEffect, 600), "hiker not met");
			// Two frames let the effect apply before the drive is read again.
			Frames(2);
			string during = Drive(car);
			Assert.NotEqual(before, during);

			Assert.True(FramesUntil(() => !scene.CurrentEffect, 1200), "effect never ends");
			// One frame after the effect ends lets the undo take place.
			Host.Frame();
			Assert.Equal(before, Drive(car));
			// A state the effect took over is left by going back to the same state.
			Assert.Same(state, car.FSM.CurrentState);
		}

		[Theory]
		[InlineData(0, 0, 1)]
		[InlineData(0, -1, 0)]
		[InlineData(4, 0, 5)]
		[InlineData(5, 1000, 5)]
		public void AnUpgradeIsBoughtOnlyWithEnoughCoinsUpToMax(int level, int coinsOverPrice, int levelAfter)
		{
			var asset = Resources.Load<HikerUpgradeAsset>("Data/Upgrades/BALLOON");
			// Past the last price the cost counts as 0, which only the already-maxed row uses.
			int price = level < asset.prices.Length ? asset.prices[level] : 0;
			ProfileManager.SetUpgradeFor(CaroneiroType.BALLOON, level);
			GameManager.Coins = price + coinsOverPrice;
			Open("Upgrades");
			Click("Hikers/00");
			Assert.Equal(levelAfter, ProfileManager.GetUpgradeFor(CaroneiroType.BALLOON));
			// Coins drop by the price only when the level went up: one coin short buys nothing and
			// keeps all coins.
			int coins = price + coinsOverPrice - (levelAfter > level ? price : 0);
			Assert.Equal(coins, GameManager.Coins);
			Assert.Equal(coins.ToString(), Text("Coins/Amount"));
			// Once no price is left for the new level, the cost label reads MAX.
			Assert.Equal(levelAfter < asset.prices.Length ? asset.prices[levelAfter].ToString() : "MAX", Text("Hikers/00/Cost"));
		}

		[Theory]
		[InlineData(1, 0, 0, 0)]
		[InlineData(0, 1, 0, 0)]
		[InlineData(0, 0, 0, 1)]
		[InlineData(0, 0, 1, 3)]
		[InlineData(2, 1, 1, 0)]
		public void SpawnPointsPickNothingCoinsOrAHikerByTheirChances(int nothing, int coin, int cowboy, int ghost)
		{
			const int count = 100;
			LevelInfo level = CopyOf(0, 0);
			// No tutorial markers, so nothing but the spawn points places objects.
			level.tutorialMarkers = new TutorialMarker[0];
			level.spawnpoints = Enumerable.Range(0, count).Select(i => new Spawnpoint(15) {
				nothingChance = nothing, coinChance = coin, caroneiroChances = new[] {
					new CaroneiroChance { type = CaroneiroType.COWBOY, realChance = cowboy },
					new CaroneiroChance { type = CaroneiroType.GHOST, realChance = ghost } } }).ToArray();
			StartLevel(level);
			// One frame lets every spawn point make its pick.
			Host.Frame();
			// Chances are weights out of their total: 0, 0, 1 and 3 give the ghost 3 of 4.
			int total = nothing + coin + cowboy + ghost;
			AssertShare(coin, total, Live<CoinBlockBehaviour>().Count());
			AssertShare(cowboy, total, Live<CaroneiroBehaviour>().Count(c => c.type == CaroneiroType.COWBOY));
			AssertShare(ghost, total, Live<CaroneiroBehaviour>().Count(c => c.type == CaroneiroType.GHOST));
		}

		/// <summary>
		/// Of 100 spawn points, none for no chance, all for the only chance, about the share else.
		/// </summary>
		static void AssertShare(int chance, int total, int spawned)
		{
			// Exact for none or all; otherwise 12 either side: a share of 3 of 4 expects 75 and
			// accepts 63 to 87.
			if(chance == 0 || chance == total)
				Assert.Equal(100 * chance / total, spawned);
			else
				Assert.InRange(spawned, 100 * chance / total - 12, 100 * chance / total + 12);
		}

		static Curve CurveOf(params CurveBlock[] blocks)
		{
			// Generate must run after the blocks are set, since the block indexer, counts and
			// bounds checked below come from it.
			var curve = (Curve)ScriptableObject.CreateInstance(typeof(Curve));
			curve.blocks = blocks;
			curve.Generate();
			return curve;
		}

		static CurveBlock Block(float width, float height, FunctionType type, float amplitude, float period)
		{
			// A block shaped by a single function over its width and height.
			return new CurveBlock { width = width, height = height, functions = new[] {
				new FunctionPart { type = type, amplitude = amplitude, period = period } } };
		}

		[Theory]
		[InlineData(FunctionType.LINEAR, 1f, 1f, 10f, 2f, 11.31f)]
		[InlineData(FunctionType.LINEAR, -1f, 1f, 15.5f, -3.1f, -11.31f)]
		[InlineData(FunctionType.SINE, 1f, 1f, 5f, 2f, 0f)]
		[InlineData(FunctionType.SINE, -1f, 1f, 5f, -2f, 0f)]
		[InlineData(FunctionType.COSINE, 1f, 1f, 10f, 4f, 0f)]
		[InlineData(FunctionType.COSINE, 0.5f, 0.5f, 10f, 0f, 0f)]
		public void CurveQueryFollowsTheGeneratedBlocks(FunctionType type, float amplitude, float period, float at, float height, float angle)
		{
			// A 20 by 4 block shaped by one function, then a flat block joined on at its end.
			Curve curve = CurveOf(Block(20, 4, type, amplitude, period), new CurveBlock { width = 30, height = 0 });
			var query = new CurveQuery(curve);
			float h, a;
			query.GetPointInfo(at, out h, out a);
			// Linear blocks rise evenly: at x 10 of a 20 by 4 block the height is 2 and the slope
			// 11.31 degrees, the angle of 4 over 20.
			Assert.Equal(height, h, 2);
			// 0: the slope there is not checked.
			if(angle != 0f)
				Assert.Equal(angle, a, 1);

			Assert.Equal(2, curve.blockCount);
			// A negative index gives the last block.
			Assert.Same(curve[1], curve[-1]);
			Assert.Equal(20f, curve[0].endPosition.x, 3);
			Assert.Equal(curve[0].endPosition, curve[1].startPosition);
			// The flat block starts where the first ends, at x 20, and spans at least its width of
			// 30.
			Assert.True(curve[1].endPosition.x >= 50f);
			Assert.Equal(0f, curve.bounds.xMin);
			Assert.Equal(curve[1].endPosition.x, curve.bounds.xMax, 3);
			// The bounds start at x 0 and hold both the queried height and the start height of 0.
			Assert.True(curve.bounds.yMax >= Math.Max(h, 0f) - 0.01f && curve.bounds.yMin <= Math.Min(h, 0f) + 0.01f);

			// The flat block holds the height its joint ends at.
			query.GetPointInfo(curve[1].endPosition.x - 1, out h, out a);
			Assert.Equal(curve[1].endPosition.y, h, 2);
			Assert.Equal(0f, a, 2);
		}
	}
}
