// Replacement for the framework's RealTimeUntil (a moment ahead on the real-time clock, and whether it has come), written from its callers.
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Widgets
{
	public class RealTimeUntil
	{
		bool _set;

		public float When { get; private set; }

		public void Now(float secondsFromNow)
		{
			When = GameTimer.Instance.RealTimeSinceStartUpCache + secondsFromNow;
			_set = true;
		}

		public bool Happened => !_set || GameTimer.Instance.RealTimeSinceStartUpCache >= When;

		public float TimeUntil => Happened ? 0f : When - GameTimer.Instance.RealTimeSinceStartUpCache;
	}
}
