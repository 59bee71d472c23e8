// Replacement for the framework's Ticker_RealTime (a ticker on the real-time clock), written from its callers.
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Widgets
{
	public class Ticker_RealTime : ITicker
	{
		readonly float _period;
		float _last = float.NegativeInfinity;
		bool _oneShot;

		public Ticker_RealTime(float period = 1f)
		{
			_period = period;
		}

		public bool CheckAndReset()
		{
			float now = GameTimer.Instance.RealTimeSinceStartUpCache;
			if (_oneShot || now - _last >= _period)
			{
				_oneShot = false;
				_last = now;
				return true;
			}
			return false;
		}

		public void QueueOneShot()
		{
			_oneShot = true;
		}

		public void Now()
		{
			_last = GameTimer.Instance.RealTimeSinceStartUpCache;
		}
	}
}
