// Replacement for the framework's GameTimer (the game clock and its per-frame caches), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Timing
{
	public class GameTimer
	{
		public static GameTimer Instance { get; } = new GameTimer();

		float _levelLoadTime;

		/// <summary>Seconds of game played, kept with the saved game.</summary>
		public float GameTime { get; set; }

		public float TimeCache => Time.time;
		public float DeltaTimeCache => Time.deltaTime;
		public float FixedDeltaTimeCache => Time.fixedDeltaTime;
		public float TimeScaleCache => Time.timeScale;
		public float RealTimeSinceStartUpCache => Time.realtimeSinceStartup;
		public float TimeSinceLevelLoad => Time.time - _levelLoadTime;
		public int FrameCounter => Time.frameCount;
		public int FrameCounterUpdate => Time.frameCount;
		public double NetworkTime => Time.realtimeSinceStartup;

		public float GetGameTimeHours()
		{
			return GameTime / 3600f;
		}

		/// <summary>Starts the game clock again from zero, as at a level load.</summary>
		public void Reset()
		{
			GameTime = 0f;
			_levelLoadTime = Time.time;
		}

		/// <summary>Adds a frame's game time; called once an update.</summary>
		public void Advance(float deltaTime)
		{
			GameTime += deltaTime;
		}
	}
}
