// Stand-in for the engine's Time, written from its callers: advanced by FrameLoop one frame at a time.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// The clock starts when Time is first used, not at player start as realtimeSinceStartup
		/// does in Unity.
		/// </summary>
		private static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		private static float s_FixedDeltaTime = 0.02f;
		private static float s_TimeScale = 1f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float fixedUnscaledTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static bool inFixedTimeStep { get; internal set; }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float captureDeltaTime { get; set; }

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
		}

		public static float fixedUnscaledDeltaTime
		{
			get { return s_TimeScale > 0f ? s_FixedDeltaTime / s_TimeScale : s_FixedDeltaTime; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)s_Clock.Elapsed.TotalSeconds; }
		}
	}
}
