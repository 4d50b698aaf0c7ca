// Stand-in for the Unity engine: Application (scene loads through the host's scene builders, quit, URLs, data path).
using System;
using System.IO;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// Loads the scene at the end of the frame: every object not kept by DontDestroyOnLoad is
		/// destroyed and the scene's builder runs.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name, null);
		}

		/// <summary>
		/// As LoadLevel; the operation is done once the scene is loaded.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			var op = new AsyncOperation();
			Engine.RequestLoad(levelName, op);
			return op;
		}

		public static bool isPlaying { get { return true; } }

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// Prints a line; at the end of the frame OnApplicationQuit is sent and Host.QuitRequested is set.
		/// </summary>
		public static void Quit()
		{
			Host.Output("Application.Quit");
			Engine.s_QuitPending = true;
		}

		public static void OpenURL(string url)
		{
			Host.Output("Application.OpenURL " + url);
		}

		/// <summary>
		/// The IXDALIA_DATA setting, or a folder "IxdaLiaData" in the user's local application data.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("IXDALIA_DATA");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "IxdaLiaData");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;

		internal AsyncOperation() { }

		internal override bool KeepWaiting { get { return !m_Done; } }
	}
}
