using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// An interval in seconds, with a clock that says when the interval has come round again.
	/// </summary>
	public class VarFloatTicker : Var<float>
	{
		private float _lastTick = float.NegativeInfinity;

		public VarFloatTicker(float initial) : base(initial)
		{
		}

		/// <summary>
		/// True, and the clock restarts, when at least the interval has passed since the last time
		/// this was true.
		/// </summary>
		public bool TryNow()
		{
			if (Time.time - _lastTick < Us)
			{
				return false;
			}
			_lastTick = Time.time;
			return true;
		}
	}
}
