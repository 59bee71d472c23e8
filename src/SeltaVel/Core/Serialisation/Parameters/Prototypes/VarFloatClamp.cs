using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A float held within Min and Max, at the ends that its NoLimitMode holds it to.
	/// </summary>
	public class VarFloatClamp : Var<float>
	{
		public float Min { get; set; }

		public float Max { get; set; }

		public NoLimitMode NoLimit { get; set; }

		public VarFloatClamp(float initial, float min, float max, NoLimitMode noLimit = NoLimitMode.None, PrototypeSystem owner = null) : base(initial, owner)
		{
			Min = min;
			Max = max;
			NoLimit = noLimit;
			_us = Limit(initial);
		}

		public override float Us
		{
			get { return base.Us; }
			set { base.Us = Limit(value); }
		}

		/// <summary>
		/// The value brought within the range as far as the mode asks.
		/// </summary>
		public bool MoreThanMin => Us > Min;

		public bool LessThanMax => Us < Max;

		public bool IsMax => Us >= Max;

		public float Limit(float value)
		{
			if (NoLimit.ClampsBelow())
			{
				value = Mathf.Max(value, Min);
			}
			if (NoLimit.ClampsAbove())
			{
				value = Mathf.Min(value, Max);
			}
			return value;
		}
	}
}
