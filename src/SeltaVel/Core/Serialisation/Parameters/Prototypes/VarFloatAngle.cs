using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// An angle in degrees, wrapped into a range chosen by its LimitType: one turn about zero
	/// (-180 to 180), or two turns about zero (-360 to 360).
	/// </summary>
	public class VarFloatAngle : Var<float>
	{
		public enum LimitType
		{
			UseFullCircle,
			UseFullCircleDouble
		}

		public LimitType Limit { get; }

		public VarFloatAngle(float initial, LimitType limit) : base(initial)
		{
			Limit = limit;
			_us = Wrap(initial);
		}

		public override float Us
		{
			get { return base.Us; }
			set { base.Us = Wrap(value); }
		}

		private float Wrap(float angle)
		{
			float half = Limit == LimitType.UseFullCircleDouble ? 360f : 180f;
			return Mathf.Repeat(angle + half, 2f * half) - half;
		}
	}
}
