// Replacement for the framework's Length (a length, kept in metres), written from its callers.
using System;

namespace SeltaVel.Core.Units
{
	public struct Length : IComparable<Length>
	{
		public Length(double metres)
		{
			Meters = metres;
		}

		public Length(double value, LengthUnit unit)
		{
			switch (unit)
			{
				case LengthUnit.Millimetre: Meters = value / 1000.0; break;
				case LengthUnit.Centimetre: Meters = value / 100.0; break;
				case LengthUnit.Kilometre: Meters = value * 1000.0; break;
				default: Meters = value; break;
			}
		}

		public double Meters { get; }

		public float FMeters => (float)Meters;

		public int CompareTo(Length other) => Meters.CompareTo(other.Meters);

		public override string ToString() => Meters + " m";
	}
}
