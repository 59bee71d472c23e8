using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// An int held within Min and Max, at the ends that its NoLimitMode holds it to.
	/// </summary>
	public class VarIntClamp : Var<int>
	{
		public int Min { get; set; }

		public int Max { get; set; }

		public NoLimitMode NoLimit { get; set; }

		public VarIntClamp(int initial, int min, int max, NoLimitMode noLimit = NoLimitMode.None, PrototypeSystem owner = null) : base(initial, owner)
		{
			Min = min;
			Max = max;
			NoLimit = noLimit;
			_us = Limit(initial);
		}

		public override int Us
		{
			get { return base.Us; }
			set { base.Us = Limit(value); }
		}

		public int Limit(int value)
		{
			if (NoLimit.ClampsBelow())
			{
				value = Math.Max(value, Min);
			}
			if (NoLimit.ClampsAbove())
			{
				value = Math.Min(value, Max);
			}
			return value;
		}
	}
}
