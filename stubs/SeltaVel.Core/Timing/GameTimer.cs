// Replacement for the framework's GameTimer (the game clock and the frame driver that raises GameEvents' per-frame events), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Timing
{
	/// <summary>
	/// A behaviour on its own game object, made when Instance is first asked for. The engine's frame loop runs its
	/// Update, FixedUpdate, LateUpdate and OnGUI, and those raise GameEvents' events, run the update task pools and the
	/// work queued for the main thread. The engine's clock values are cached each step so other threads can read them.
	/// </summary>
	public class GameTimer : MonoBehaviour, IGameTimer
	{
		const float TwelveMinutes = 720f;

		static GameTimer _instance;
		static readonly object Sync = new object();

		float _levelLoadTime;
		float _lastHalfSecond;
		float _lastTwiceSecond;
		float _lastOnceSecond;
		float _lastFourSecondPlayerTime;
		float _lastTwelveMinute;

		public static GameTimer Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (Sync)
					{
						if (_instance == null)
						{
							GameObject host = new GameObject("GameTimer");
							Object.DontDestroyOnLoad(host);
							_instance = host.AddComponent<GameTimer>();
						}
					}
				}
				return _instance;
			}
		}

		/// <summary>Seconds of game played, kept with the saved game.</summary>
		public float GameTime { get; set; }

		public float TimeCache { get; private set; }
		public float DeltaTimeCache { get; private set; }
		public float FixedDeltaTimeCache { get; private set; }
		public float TimeScaleCache { get; private set; }
		public float RealTimeSinceStartUpCache { get; private set; }
		public ulong FrameCounter { get; private set; }
		public int FrameCounterUpdate { get; private set; }
		public float TimeSinceLevelLoad => TimeCache - _levelLoadTime;
		public double NetworkTime => RealTimeSinceStartUpCache;

		public GameTimer()
		{
			CacheClock();
		}

		public float GetGameTimeHours()
		{
			return GameTime / 3600f;
		}

		/// <summary>Starts the game clock again from zero, as at a level load.</summary>
		public void Reset()
		{
			CacheClock();
			GameTime = 0f;
			_levelLoadTime = TimeCache;
			_lastTwelveMinute = 0f;
		}

		/// <summary>Adds a frame's game time; called once an update.</summary>
		public void Advance(float deltaTime)
		{
			GameTime += deltaTime;
		}

		void CacheClock()
		{
			TimeCache = Time.time;
			DeltaTimeCache = Time.deltaTime;
			FixedDeltaTimeCache = Time.fixedDeltaTime;
			TimeScaleCache = Time.timeScale;
			RealTimeSinceStartUpCache = Time.realtimeSinceStartup;
			FrameCounter = (ulong)Time.frameCount;
		}

		void Update()
		{
			CacheClock();
			FrameCounterUpdate = Time.frameCount;
			Advance(DeltaTimeCache);
			GameEvents.Callbacks.RunMainThreadCallbacks();
			TimeStep step = new TimeStep(DeltaTimeCache);
			GameEvents.PrePreUpdateEvent.Trigger(step);
			GameEvents.PreUpdateEvent.Trigger(step);
			GameEvents.UpdateEvent.Trigger(step);
			GameEvents.PoolUpdate.Run(step);
			RaisePeriodic(GameEvents.Half_Second, ref _lastHalfSecond, 0.5f, TimeCache);
			RaisePeriodic(GameEvents.Twice_Second, ref _lastTwiceSecond, 0.5f, TimeCache);
			RaisePeriodic(GameEvents.Once_Second, ref _lastOnceSecond, 1f, TimeCache);
			RaisePeriodic(GameEvents.Four_Second_PlayerTime, ref _lastFourSecondPlayerTime, 0.25f, RealTimeSinceStartUpCache);
			RaisePeriodic(GameEvents.Twelve_Minute, ref _lastTwelveMinute, TwelveMinutes, GameTime);
		}

		/// <summary>Raises the event with the time passed since it was last raised, once its period has gone by on the given clock.</summary>
		static void RaisePeriodic(GameEventWithArgument<ITimeStep> gameEvent, ref float last, float period, float now)
		{
			if (now < last)
			{
				last = now;
			}
			if (now - last >= period)
			{
				TimeStep step = new TimeStep(now - last);
				last = now;
				gameEvent.Trigger(step);
			}
		}

		void FixedUpdate()
		{
			CacheClock();
			TimeStep step = new TimeStep(FixedDeltaTimeCache);
			GameEvents.PrePreFixedUpdateEvent.Trigger(step);
			GameEvents.PreFixedUpdateEvent.Trigger(step);
			GameEvents.FixedUpdateEvent.Trigger(step);
			GameEvents.Pool.Run(step);
			GameEvents.FixedUpdateEventThree.Trigger(step);
		}

		void LateUpdate()
		{
			TimeStep step = new TimeStep(DeltaTimeCache);
			GameEvents.PrePrePreLateUpdate.Trigger();
			GameEvents.PrePreLateUpdate.Trigger(step);
			GameEvents.PreLateUpdate.Trigger();
			GameEvents.LateUpdate.Trigger();
			GameEvents.AfterLateUpdate.Trigger();
		}

		void OnGUI()
		{
			GameEvents.OnGui.Trigger();
		}
	}
}
