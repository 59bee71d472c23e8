// Replacement for the framework's Angle (an angle, kept in degrees), written from its callers.
using System;

namespace SeltaVel.Core.Units
{
	public struct Angle
	{
		public Angle(double value, AngleUnit unit)
		{
			Degrees = unit == AngleUnit.Radians ? value * 180.0 / Math.PI : value;
		}

		public double Degrees { get; }

		public double Radians => Degrees * Math.PI / 180.0;

		public double Deg => Degrees;

		public float FDeg => (float)Degrees;

		/// <summary>The same angle without its sign.</summary>
		public Angle absolute => new Angle(Math.Abs(Degrees), AngleUnit.Degrees);

		public override string ToString() => Degrees + "°";
	}
}
