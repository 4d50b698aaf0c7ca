// Stand-in for the Unity engine: Input, fed by the host (fingers held, taps, key presses).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static bool s_PendingTap;
		static bool s_Tap;
		static readonly List<KeyCode> s_PendingDown = new List<KeyCode>();
		static readonly List<KeyCode> s_Down = new List<KeyCode>();
		static readonly List<KeyCode> s_Up = new List<KeyCode>();
		static readonly List<KeyCode> s_UpNext = new List<KeyCode>();

		/// <summary>
		/// Fingers held on the screen.
		/// </summary>
		public static int touchCount { get; internal set; }

		/// <summary>
		/// "Fire1": true during the frame after a tap.
		/// </summary>
		public static bool GetButtonDown(string buttonName)
		{
			return buttonName == "Fire1" && s_Tap;
		}

		/// <summary>
		/// True during the frame after the key was pressed.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

		/// <summary>
		/// True during the frame after the one where GetKeyDown was.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

		internal static void Tap() { s_PendingTap = true; }

		internal static void PressKey(KeyCode key) { s_PendingDown.Add(key); }

		internal static void BeginFrame()
		{
			s_Tap = s_PendingTap;
			s_PendingTap = false;
			s_Down.Clear();
			s_Down.AddRange(s_PendingDown);
			s_PendingDown.Clear();
			s_Up.Clear();
			s_Up.AddRange(s_UpNext);
			s_UpNext.Clear();
			s_UpNext.AddRange(s_Down);
		}

		internal static void EndFrame()
		{
			s_Tap = false;
			s_Down.Clear();
			s_Up.Clear();
		}

		internal static void Reset()
		{
			touchCount = 0;
			s_PendingTap = false;
			s_Tap = false;
			s_PendingDown.Clear();
			s_Down.Clear();
			s_Up.Clear();
			s_UpNext.Clear();
		}
	}
}
