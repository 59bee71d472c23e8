using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A lower and upper pair both held within Min and Max, at the ends that its NoLimitMode holds
	/// them to.
	/// </summary>
	public class VarVector2PairClamp : VarVector2Pair
	{
		public float Min { get; set; }

		public float Max { get; set; }

		public NoLimitMode NoLimit { get; set; }

		public VarVector2PairClamp(Vector2 initial, float step, float min, float max, NoLimitMode noLimit = NoLimitMode.None) : base(initial, step)
		{
			Min = min;
			Max = max;
			NoLimit = noLimit;
			_us = Limit(initial);
		}

		public override Vector2 Us
		{
			get { return base.Us; }
			set { base.Us = Limit(value); }
		}

		/// <summary>The pair is a bracket: x its lower bound, y its upper.</summary>
		public bool InBounds(float value)
		{
			return value >= Us.x && value <= Us.y;
		}

		/// <summary>Whether the bracket's lower bound is raised above the minimum.</summary>
		public bool MoreThanMin => Us.x > Min;

		/// <summary>Whether the bracket's upper bound is lowered below the maximum.</summary>
		public bool LessThanMax => Us.y < Max;

		private Vector2 Limit(Vector2 value)
		{
			if (NoLimit.ClampsBelow())
			{
				value.x = Mathf.Max(value.x, Min);
				value.y = Mathf.Max(value.y, Min);
			}
			if (NoLimit.ClampsAbove())
			{
				value.x = Mathf.Min(value.x, Max);
				value.y = Mathf.Min(value.y, Max);
			}
			return value;
		}
	}
}
