// Replacement for the framework's GameTimeOrRealTime, written from its callers.
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Widgets
{
	/// <summary>
	/// A moment marked on both the game clock and the real clock; Since is whichever of the two has run further,
	/// so it keeps counting while the game is paused.
	/// </summary>
	public class GameTimeOrRealTime
	{
		bool _set;
		float _gameTimeSet;
		float _realTimeSet;

		/// <summary>Seconds since Now was last called, on whichever clock has run further; infinity when it never was.</summary>
		public float Since
		{
			get
			{
				if (!_set)
				{
					return float.PositiveInfinity;
				}
				float game = GameTimer.Instance.TimeCache - _gameTimeSet;
				float real = Time.realtimeSinceStartup - _realTimeSet;
				return Mathf.Max(game, real);
			}
		}

		public void Now()
		{
			_gameTimeSet = GameTimer.Instance.TimeCache;
			_realTimeSet = Time.realtimeSinceStartup;
			_set = true;
		}
	}
}
