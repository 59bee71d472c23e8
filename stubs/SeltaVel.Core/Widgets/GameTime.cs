// Replacement for the framework's GameTime (a moment on the game clock, and the seconds since it), written from its callers.
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Widgets
{
	public class GameTime
	{
		bool _set;
		ulong _frameSet = ulong.MaxValue;

		/// <summary>The game clock time when this was last set.</summary>
		public float Last { get; private set; }

		/// <summary>Seconds of game time since this was set; infinity when it never was.</summary>
		public float Since => _set ? GameTimer.Instance.TimeCache - Last : float.PositiveInfinity;

		public bool NotSetThisFrame()
		{
			return _frameSet != GameTimer.Instance.FrameCounter;
		}

		public void Now()
		{
			Last = GameTimer.Instance.TimeCache;
			_set = true;
			_frameSet = GameTimer.Instance.FrameCounter;
		}

		/// <summary>Takes the same moment as the other one.</summary>
		public void Now(GameTime other)
		{
			Last = other.Last;
			_set = other._set;
			_frameSet = other._frameSet;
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
			_frameSet = ulong.MaxValue;
		}
	}
}
