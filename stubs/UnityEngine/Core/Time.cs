// Stand-in for the Unity engine: Time, simulated (1/60 s of real time a frame, game time scaled by timeScale).
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameSeconds = 1f / 60f;
		const float FixedSeconds = 0.02f;

		static double s_Time;
		static double s_Realtime;
		static float s_DeltaTime;
		static float s_TimeScale = 1f;
		static int s_FrameCount;
		static double s_FixedAccumulator;
		static bool s_InFixedStep;

		/// <summary>
		/// Game time at the start of this frame.
		/// </summary>
		public static float time { get { return (float)s_Time; } }

		/// <summary>
		/// Game time of this frame (fixedDeltaTime inside FixedUpdate); 0 while timeScale is 0.
		/// </summary>
		public static float deltaTime { get { return s_InFixedStep ? FixedSeconds : s_DeltaTime; } }

		public static float fixedDeltaTime
		{
			get { return FixedSeconds; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set
			{
				if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative");
				s_TimeScale = value;
			}
		}

		/// <summary>
		/// Real time: advances by the unscaled frame whatever timeScale is.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }

		public static int frameCount { get { return s_FrameCount; } }

		internal static void BeginFrame()
		{
			s_FrameCount++;
			s_Realtime += FrameSeconds;
			s_DeltaTime = FrameSeconds * s_TimeScale;
			s_Time += s_DeltaTime;
			s_FixedAccumulator += s_DeltaTime;
		}

		/// <summary>
		/// True when a fixed step is due (0.02 s of game time each); it runs until EndFixedStep.
		/// </summary>
		internal static bool NextFixedStep()
		{
			if (s_FixedAccumulator + 1e-6 < FixedSeconds) return false;
			s_FixedAccumulator -= FixedSeconds;
			s_InFixedStep = true;
			return true;
		}

		internal static void EndFixedStep() { s_InFixedStep = false; }

		internal static void Reset()
		{
			s_Time = 0;
			s_Realtime = 0;
			s_DeltaTime = 0f;
			s_TimeScale = 1f;
			s_FrameCount = 0;
			s_FixedAccumulator = 0;
			s_InFixedStep = false;
		}
	}
}
