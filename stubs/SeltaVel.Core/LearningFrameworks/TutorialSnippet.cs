// Replacement for the framework's TutorialSnippet (one step of a tutorial: its text, its condition and what happens when it starts and ends), written from its callers.
using System;
using System.Linq;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.LearningFrameworks
{
	public class TutorialSnippet : ITutorialSnippet
	{
		/// <summary>Seconds an information step stays before it counts as read.</summary>
		public const float InfoReadingSeconds = 4f;

		bool _started;
		float _startTime;

		public string Text { get; set; } = "";

		public string CompletedText { get; set; } = "";

		/// <summary>The step is completed once this says true. A step without it only informs.</summary>
		public Func<bool> FnTrueWhenCompleted { get; set; }

		/// <summary>Does the step for the player when they ask for it to be done for them.</summary>
		public Action FnDoItForMe { get; set; }

		public Action OnStart { get; set; }

		public Action OnFinish { get; set; }

		public Vector3i? MarkerPosition { get; set; }

		public string GifIdentifier { get; set; } = "";

		/// <summary>The voice-overs read out with the step, in order.</summary>
		public VoiceOver[] VoiceOvers { get; set; } = new VoiceOver[0];

		/// <summary>The step's (first) voice-over.</summary>
		public VoiceOver VoiceOver
		{
			get { return VoiceOvers.Length > 0 ? VoiceOvers[0] : null; }
			set { VoiceOvers = value == null ? new VoiceOver[0] : new[] { value }; }
		}

		public bool IsJustInfo => FnTrueWhenCompleted == null;

		public bool IsCompleted { get; private set; }

		public bool AssessCompletion()
		{
			if (IsCompleted)
			{
				return false;
			}
			if (!_started)
			{
				_started = true;
				_startTime = GameTimer.Instance.RealTimeSinceStartUpCache;
				OnStart?.Invoke();
			}
			bool done = IsJustInfo
				? GameTimer.Instance.RealTimeSinceStartUpCache - _startTime >= InfoReadingSeconds && VoiceOvers.All(voiceOver => voiceOver == null || voiceOver.HasPlayed())
				: FnTrueWhenCompleted();
			if (!done)
			{
				return false;
			}
			Complete();
			return true;
		}

		/// <summary>Does the step for the player (when it can be done for them) and completes it.</summary>
		public void DoItForMe()
		{
			FnDoItForMe?.Invoke();
			if (!IsCompleted)
			{
				Complete();
			}
		}

		void Complete()
		{
			IsCompleted = true;
			OnFinish?.Invoke();
		}
	}
}
