using UnityEngine;
using IxdaLia.Data;
using DaldeVel.Manager;

namespace IxdaLia.Manager
{
	/// <summary>
	/// Game-wide state: the game data, the world and level being played, the player's character,
	/// options and progress. Progress (stars, unlocks, gold) lives in DaldeVelLoadSaveManager.
	/// </summary>
	public static class GameManager
	{
		const string GAME_INFO = "Data/GameInfo";
		const string LEVEL_STARS = "level.{0}.{1}.stars";
		const string LEVEL_UNLOCKED = "level.{0}.{1}.unlocked";
		const string WORLD_UNLOCKED = "world.{0}.unlocked";

		static GameInfo gameInfo;
		static LevelInfo currentLevel;
		static CharacterData character;
		static readonly GameOptions options = new GameOptions();
		static readonly GameModifiers modifiers = new GameModifiers();
		static readonly GameUpgrades upgrades = new GameUpgrades();

		/// <summary>
		/// Loaded once from Resources, and again only if the asset was destroyed.
		/// </summary>
		public static GameInfo GameInfo
		{
			get
			{
				if(!gameInfo)
					gameInfo = Resources.Load<GameInfo>(GAME_INFO);
				return gameInfo;
			}
		}

		public static WorldInfo CurrentWorld { get; set; }

		/// <summary>
		/// Picking a level starts it with no effect modifiers.
		/// </summary>
		public static LevelInfo CurrentLevel
		{
			get { return currentLevel; }
			set
			{
				currentLevel = value;
				modifiers.Reset();
			}
		}

		/// <summary>
		/// The save data's gold; setting it saves.
		/// </summary>
		public static int Coins
		{
			get { return DaldeVelLoadSaveManager.Singleton.GetGold(); }
			set { DaldeVelLoadSaveManager.Singleton.SetGold(value); }
		}

		/// <summary>
		/// Read from the save data on first use; changes are kept by Character.Save() or Save().
		/// </summary>
		public static CharacterData Character
		{
			get
			{
				if(character == null)
					character = new CharacterData();
				return character;
			}
		}

		public static GameOptions Options
		{
			get { return options; }
		}

		public static GameModifiers Modifiers
		{
			get { return modifiers; }
		}

		public static GameUpgrades Upgrades
		{
			get { return upgrades; }
		}

		/// <summary>
		/// Records a won level: keeps the best stars, opens the upgrades, opens every world the star
		/// total now reaches, then opens the next level (after a world's last level, the first level
		/// of the next world if that world is open). Saves.
		/// </summary>
		public static void FinishLevel(int stars)
		{
			LevelInfo level = CurrentLevel;
			if(!level)
				return;

			DaldeVelLoadSaveManager save = DaldeVelLoadSaveManager.Singleton;
			int best = Mathf.Max(stars, save.GetStarsLevel(level.worldId, level.levelId));
			save.SetElement<int>(string.Format(LEVEL_STARS, level.worldId, level.levelId), best);
			save.SetElement<bool>(string.Format(LEVEL_UNLOCKED, level.worldId, level.levelId), true);

			upgrades.Available = true;

			// Worlds first, so the last level of a world can open a world it has just unlocked.
			int total = GetTotalStars();
			foreach(WorldInfo world in Worlds)
			{
				if(world && !world.isComingSoon && !world.IsUnlocked && total >= world.starsToUnlock)
					save.SetElement<bool>(string.Format(WORLD_UNLOCKED, world.worldId), true);
			}

			LevelInfo next = GetLevel(level.worldId, level.levelId + 1);
			if(!next)
			{
				WorldInfo nextWorld = GetWorld(level.worldId + 1);
				if(nextWorld && !nextWorld.isComingSoon && nextWorld.IsUnlocked)
					next = GetLevel(nextWorld.worldId, 0);
			}
			if(next)
				save.SetElement<bool>(string.Format(LEVEL_UNLOCKED, next.worldId, next.levelId), true);

			PlayerPrefs.Save();
		}

		/// <summary>
		/// The best stars saved for the current level; 0 with no current level.
		/// </summary>
		public static int GetLevelStars()
		{
			LevelInfo level = CurrentLevel;
			if(!level)
				return 0;
			return DaldeVelLoadSaveManager.Singleton.GetStarsLevel(level.worldId, level.levelId);
		}

		public static void Save()
		{
			Character.Save();
			PlayerPrefs.Save();
		}

		/// <summary>
		/// fromMenu tells the upgrades screen where to go next: back to the menu, or on to the next
		/// level.
		/// </summary>
		public static void LoadUpgradesScene(bool fromMenu)
		{
			upgrades.LastSceneWasMenu = fromMenu;
			Application.LoadLevel("Upgrades");
		}

		/// <summary>
		/// Plays the level after the current one in its world. After a world's last level the
		/// player picks the next world; without a playable next level, a level.
		/// </summary>
		public static void LoadNextLevel()
		{
			LevelInfo level = CurrentLevel;
			LevelInfo next = level ? GetLevel(level.worldId, level.levelId + 1) : null;

			if(next && next.IsUnlocked)
			{
				CurrentLevel = next;
				Application.LoadLevel("GameScene");
			}
			else if(level && !next)
			{
				Application.LoadLevel("SelectWorld");
			}
			else
			{
				Application.LoadLevel("SelectLevel");
			}
		}

		static WorldInfo[] Worlds
		{
			get
			{
				GameInfo info = GameInfo;
				return info && info.worlds != null ? info.worlds : new WorldInfo[0];
			}
		}

		static WorldInfo GetWorld(int worldId)
		{
			foreach(WorldInfo world in Worlds)
			{
				if(world && world.worldId == worldId)
					return world;
			}
			return null;
		}

		static LevelInfo GetLevel(int worldId, int levelId)
		{
			WorldInfo world = GetWorld(worldId);
			if(!world || world.levels == null)
				return null;
			foreach(LevelInfo level in world.levels)
			{
				if(level && level.levelId == levelId)
					return level;
			}
			return null;
		}

		/// <summary>
		/// The best stars saved over every level of every world.
		/// </summary>
		static int GetTotalStars()
		{
			int total = 0;
			foreach(WorldInfo world in Worlds)
			{
				if(!world || world.levels == null)
					continue;
				foreach(LevelInfo level in world.levels)
				{
					if(level)
						total += DaldeVelLoadSaveManager.Singleton.GetStarsLevel(level.worldId, level.levelId);
				}
			}
			return total;
		}
	}
}
