// Replacement for the framework's RealTime (a moment on the real-time clock, and the seconds since it), written from its callers.
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Widgets
{
	public struct RealTime
	{
		bool _set;

		public float Last { get; private set; }

		/// <summary>Real seconds since this was set; infinity when it never was.</summary>
		public float Since => _set ? GameTimer.Instance.RealTimeSinceStartUpCache - Last : float.PositiveInfinity;

		public void Now()
		{
			Last = GameTimer.Instance.RealTimeSinceStartUpCache;
			_set = true;
		}

		public bool HasBeenSet()
		{
			return _set;
		}

		/// <summary>True when this has not been set since it was made or unset.</summary>
		public bool NeverSet()
		{
			return !_set;
		}

		public void Unset()
		{
			_set = false;
		}
	}
}
