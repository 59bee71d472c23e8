// Replacement for the framework's ProcessorLoading, written from its callers.
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Effects.Regulation
{
	/// <summary>
	/// Watches the frame rate so that effects can be cut back when the machine is struggling. The
	/// average is taken over the last second or so of frames; while the game is not paused the same
	/// rate is also kept as FrameRateNotPaused. FullMode is true while the average is at least
	/// FullModeFrameRate frames a second.
	/// </summary>
	public class ProcessorLoading
	{
		public const float FullModeFrameRate = 25f;

		private static readonly object _lock = new object();
		private static ProcessorLoading _instance;

		private ProcessorLoading()
		{
			GameEvents.UpdateEvent.RegWithEvent(OnUpdate);
		}

		public static ProcessorLoading Instance
		{
			get
			{
				lock (_lock)
				{
					if (_instance == null)
					{
						_instance = new ProcessorLoading();
					}
					return _instance;
				}
			}
		}

		public float AverageFrameRate { get; private set; } = 60f;

		public float FrameRateNotPaused { get; private set; } = 60f;

		public bool FullMode
		{
			get { return AverageFrameRate >= FullModeFrameRate; }
		}

		private void OnUpdate(ITimeStep timeStep)
		{
			float frameTime = Time.unscaledDeltaTime;
			if (frameTime <= 0f)
			{
				return;
			}
			float rate = 1f / frameTime;
			float weight = Mathf.Clamp01(frameTime);
			AverageFrameRate = Mathf.Lerp(AverageFrameRate, rate, weight);
			if (Time.timeScale > 0f)
			{
				FrameRateNotPaused = Mathf.Lerp(FrameRateNotPaused, rate, weight);
			}
		}
	}
}
