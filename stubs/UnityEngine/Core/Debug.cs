// Stand-in for the Unity engine: Debug, printing through the host's output.
using UnityEngine.Hosting;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Host.Output(Text(message)); }

		public static void LogError(object message) { Host.Output("Error: " + Text(message)); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
