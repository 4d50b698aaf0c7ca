using System;
using UnityEngine.Hosting;

namespace IxdaLiaHost
{
	/// <summary>
	/// Plays Unity's part for the game: registers the scenes, prefabs and blank art, boots, then
	/// runs the commands typed on standard input, one a line.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			HostGame.Setup();
			HostGame.Boot();
			string line;
			while((line = Console.ReadLine()) != null)
			{
				if(!HostGame.Run(line))
					return 0;
			}
			HostGame.Run("quit");
			return 0;
		}
	}

	/// <summary>
	/// Set-up, boot and commands, public so tests can drive the same scenes.
	/// </summary>
	public static class HostGame
	{
		static bool registered;

		/// <summary>
		/// Registers every scene builder, prefab and piece of blank art (once).
		/// </summary>
		public static void Setup()
		{
			if(registered)
				return;
			registered = true;
			Art.Register();
			Prefabs.Register();
			Scenes.Register();
		}

		/// <summary>
		/// Loads the boot scene and runs frames until the first scene is up.
		/// </summary>
		public static void Boot()
		{
			Setup();
			Host.LoadScene("Boot");
			// The start-up loads the first scene at the end of the first frame. It runs once a
			// process, so a later boot (after Host.Reset) opens the first scene itself.
			Host.Frame();
			if(Host.SceneName != "MainMenu")
				Host.LoadScene("MainMenu");
			Commands.WaitScene("MainMenu", 1);
		}

		/// <summary>
		/// Runs one command line; false after "quit".
		/// </summary>
		public static bool Run(string line)
		{
			return Commands.Run(line);
		}
	}
}
