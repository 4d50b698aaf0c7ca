using System;
using System.Collections.Generic;
using System.Linq;
using DaldeVel.Manager;
using IxdaLia.Data;
using IxdaLia.Game;
using IxdaLia.Manager;
using IxdaLiaHost;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace IxdaLia.Tests.Game
{
	/// <summary>
	/// Shared set-up of the game tests. The game boots once a process (its start-up keeps a static
	/// flag), so the first test boots and keeps what the boot printed; every test then starts from a
	/// clean engine, empty save data and a fresh game state, and loads the scene it needs.
	/// </summary>
	public abstract class GameTestBase : IDisposable
	{
		static bool booted;
		protected static readonly List<string> BootOutput = new List<string>();
		protected static readonly List<string> BootRoots = new List<string>();
		protected static bool BootOpenedMenu;

		/// <summary>
		/// Every line printed during this test.
		/// </summary>
		protected readonly List<string> Output = new List<string>();
		readonly Action<string> previousOutput;

		protected GameTestBase()
		{
			previousOutput = Host.Output;
			Host.Output = line => { };
			HostGame.Setup();
			if(!booted)
			{
				booted = true;
				Clean();
				Host.Output = BootOutput.Add;
				Host.LoadScene("Boot");
				BootOpenedMenu = FramesUntil(() => Host.SceneName == "MainMenu", 60);
				// Each root with its components ("BHAPI:Transform,BHAPIBehaviour").
				BootRoots.AddRange(Live<Transform>().Where(t => t.parent == null).Select(t =>
					t.name + ":" + string.Join(",", t.GetComponents<Component>().Select(c => c.GetType().Name))));
				Host.Output = line => { };
			}
			Clean();
			Host.Output = Output.Add;
		}

		public void Dispose()
		{
			Host.Output = previousOutput;
		}

		static void Clean()
		{
			Host.Reset();
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			GameManager.CurrentWorld = null;
			GameManager.CurrentLevel = null;
			GameManager.Character.Type = CharacterType.BOY;
			GameManager.Character.CurrentChest = 0;
			GameManager.Character.CurrentLegs = 0;
			GameManager.Upgrades.LastSceneWasMenu = false;
			// Analytics on, as the boot turns them on (other tests may have turned them off).
			RALTEDEX.Singleton.InitializeFlurry();
		}

		// ---- scenes and input

		/// <summary>
		/// The main menu, as the boot opens it.
		/// </summary>
		protected void Boot()
		{
			HostGame.Boot();
			Assert.Equal("MainMenu", Host.SceneName);
		}

		protected void Open(string scene)
		{
			Host.LoadScene(scene);
			Host.Frame();
		}

		protected void WaitScene(string scene, int max = 600)
		{
			Assert.True(Commands.WaitScene(scene, max), "scene " + scene + " not loaded, still " + Host.SceneName);
		}

		/// <summary>
		/// A click on the object at that path (the end of its path in the hierarchy), then a frame.
		/// </summary>
		protected void Click(string path)
		{
			Assert.True(UICamera.Click(Find(path)), path + " takes no click");
			Host.Frame();
		}

		protected static void Frames(int n)
		{
			Host.Frames(n);
		}

		/// <summary>
		/// Frames until the condition holds (at most max); true if it does.
		/// </summary>
		protected static bool FramesUntil(Func<bool> condition, int max)
		{
			for(int i = 0; i < max && !condition(); i++)
				Host.Frame();
			return condition();
		}

		// ---- what the player sees

		protected static IEnumerable<T> Live<T>() where T : Component
		{
			return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>();
		}

		/// <summary>
		/// The first active object whose path ends with the given one ("PausePopup/Score").
		/// </summary>
		protected static GameObject Find(string path)
		{
			string[] names = path.Split('/');
			GameObject found = Live<Transform>().Where(t => t.gameObject.activeInHierarchy && Matches(t, names))
				.Select(t => t.gameObject).FirstOrDefault();
			Assert.True(found, "no active object " + path);
			return found;
		}

		protected static bool Exists(string path)
		{
			string[] names = path.Split('/');
			return Live<Transform>().Any(t => t.gameObject.activeInHierarchy && Matches(t, names));
		}

		static bool Matches(Transform t, string[] names)
		{
			for(int i = names.Length - 1; i >= 0; i--, t = t.parent)
			{
				if(!t || t.name != names[i])
					return false;
			}
			return true;
		}

		protected static string Text(string path)
		{
			return Find(path).GetComponent<UILabel>().text;
		}

		protected static string SpriteName(string path)
		{
			return Find(path).GetComponent<UISprite>().spriteName;
		}

		/// <summary>
		/// Active, enabled and not faded out.
		/// </summary>
		protected static bool Shown(string path)
		{
			string[] names = path.Split('/');
			return Live<UIWidget>().Any(w => w.gameObject.activeInHierarchy && Matches(w.transform, names) &&
				w.enabled && w.color.a > 0.01f);
		}

		protected static bool ButtonEnabled(string path)
		{
			return Find(path).GetComponent<Collider>().enabled;
		}

		/// <summary>
		/// Whether an analytics event was logged during this test ("MainMenu.OnPlay", with the
		/// parameters as printed when given).
		/// </summary>
		protected bool Logged(string name, string parameters = null)
		{
			return Output.Any(l => l.StartsWith("Flurry: logEvent(" + name + (parameters == null ? "" : ", {" + parameters)));
		}

		// ---- data and levels

		protected static WorldInfo World(int worldId)
		{
			return GameManager.GameInfo.worlds.First(w => w.worldId == worldId);
		}

		protected static LevelInfo Level(int worldId, int levelId)
		{
			return World(worldId).levels.First(l => l.levelId == levelId);
		}

		protected static DaldeVelLoadSaveManager Save
		{
			get { return DaldeVelLoadSaveManager.Singleton; }
		}

		protected static GameSceneManager Scene
		{
			get { return GameSceneManager.Current; }
		}

		/// <summary>
		/// A copy of a level of the game data, to change without touching the data.
		/// </summary>
		protected static LevelInfo CopyOf(int worldId, int levelId)
		{
			return (LevelInfo)UnityEngine.Object.Instantiate(Level(worldId, levelId));
		}

		protected static GameSceneManager StartLevel(int worldId, int levelId)
		{
			return StartLevel(Level(worldId, levelId));
		}

		/// <summary>
		/// Picks the level as the level screen does, loads the game scene and runs its loaders until
		/// play begins.
		/// </summary>
		protected static GameSceneManager StartLevel(LevelInfo level)
		{
			GameManager.CurrentWorld = World(level.worldId);
			GameManager.CurrentLevel = level;
			Host.LoadScene("GameScene");
			Assert.True(FramesUntil(() => Scene && Scene.FSM != null && Scene.FSM.CurrentState is PlayGameState, 120),
				"level " + level.worldId + "-" + level.levelId + " never started");
			return Scene;
		}
	}
}
