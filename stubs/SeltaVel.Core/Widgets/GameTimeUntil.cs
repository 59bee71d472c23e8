// Replacement for the framework's GameTimeUntil (a moment ahead on the game clock, and whether it has come), written from its callers.
using System;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Widgets
{
	public class GameTimeUntil : IComparable<GameTimeUntil>
	{
		bool _set;

		public float When { get; private set; }

		/// <summary>Sets the moment to the given number of seconds from now.</summary>
		public void Now(float secondsFromNow)
		{
			When = GameTimer.Instance.TimeCache + secondsFromNow;
			_set = true;
		}

		/// <summary>Moves the moment later by the given seconds.</summary>
		public void Postpone(float seconds)
		{
			When += seconds;
		}

		/// <summary>True once the moment has come, or when it was never set.</summary>
		public bool Happened => !_set || GameTimer.Instance.TimeCache >= When;

		/// <summary>Seconds left until the moment (0 once it has come).</summary>
		public float TimeUntil => Happened ? 0f : When - GameTimer.Instance.TimeCache;

		/// <summary>True when this has not been set since it was made or unset.</summary>
		public bool NeverSet()
		{
			return !_set;
		}

		public void Unset()
		{
			_set = false;
		}

		public int CompareTo(GameTimeUntil other)
		{
			if (other == null)
			{
				return 1;
			}
			return TimeUntil.CompareTo(other.TimeUntil);
		}
	}
}
