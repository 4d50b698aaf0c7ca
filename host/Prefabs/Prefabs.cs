/*
 * Registers every prefab path that the game data, scenes and other prefabs ask for, mapping each
 * path to a builder function.
 */
using System;
using UnityEngine;
using UnityEngine.Hosting;
using IxdaLia.Game.Caroneiros;

namespace IxdaLiaHost
{
	/// <summary>
	/// The prefabs the scenes and the game data use, registered under their resource paths and
	/// built (as templates) on first use.
	/// </summary>
	public static partial class Prefabs
	{
		/// <summary>
		/// Each call only stores a builder; nothing is built here, so a builder that looks up
		/// another path finds it even when that path is registered later in this method.
		/// </summary>
		public static void Register()
		{
			// Named by the game data (worlds).
			Host.RegisterPrefab("Prefabs/Cars/Jeep", () => CarBody("Jeep", new Vector2(-0.4f, 1.2f)));
			Host.RegisterPrefab("Prefabs/Cars/Buggy", () => CarBody("Buggy", new Vector2(-0.3f, 1.0f)));
			Host.RegisterPrefab("Prefabs/Cars/Rover", () => CarBody("Rover", new Vector2(-0.5f, 1.4f)));
			Host.RegisterPrefab("Prefabs/Effects/CarSmoke", () => Emitter("CarSmoke"));
			Host.RegisterPrefab("Prefabs/Backgrounds/Farm", () => Background("Farm"));
			Host.RegisterPrefab("Prefabs/Backgrounds/Beach", () => Background("Beach"));
			Host.RegisterPrefab("Prefabs/Backgrounds/Space", () => Background("Space"));
			Host.RegisterPrefab("Prefabs/CoinBlocks/Line", () => CoinBlock("CoinLine", Line(5, 1.5f, 1)));
			Host.RegisterPrefab("Prefabs/CoinBlocks/Arch", () => CoinBlock("CoinArch", Arch(7, 1.5f, 3)));
			Host.RegisterPrefab("Prefabs/CoinBlocks/High", () => CoinBlock("CoinHigh", Line(4, 2, 6)));
			Host.RegisterPrefab("Prefabs/RoadElements/Rock", () => RoadElement("Rock"));
			Host.RegisterPrefab("Prefabs/RoadElements/Hole", () => RoadElement("Hole"));
			// One RegisterHiker per enum value, each adding six paths.
			foreach(CaroneiroType type in Enum.GetValues(typeof(CaroneiroType)))
				RegisterHiker(type);

			// Named by the scenes and prefabs.
			Host.RegisterPrefab("Prefabs/Coin", () => Coin());
			Host.RegisterPrefab("Prefabs/CoinSparkle", () => Particles("CoinSparkle", true));
			// These builders take no arguments, so they are passed as method groups.
			Host.RegisterPrefab("Prefabs/EndGate", EndGate);
			Host.RegisterPrefab("Prefabs/ScoreOverhead", ScoreOverhead);
			Host.RegisterPrefab("Prefabs/WorldItem", WorldItem);
			Host.RegisterPrefab("Prefabs/LevelItem", LevelItem);
			Host.RegisterPrefab("Prefabs/LevelPage", LevelPage);
			Host.RegisterPrefab("Prefabs/HikerUpgradeItem", HikerUpgradeItem);
			Host.RegisterPrefab("Prefabs/WinPopupCaroneiro", WinPopupCaroneiro);
		}
	}
}
