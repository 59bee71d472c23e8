// Replacement for the framework's Acceleration (an acceleration, kept in metres per second squared), written from its callers.
namespace SeltaVel.Core.Units
{
	public struct Acceleration
	{
		public Acceleration(double metresPerSecondSquared)
		{
			MetersPerSecondSquared = metresPerSecondSquared;
		}

		public double MetersPerSecondSquared { get; }

		public static Acceleration operator *(float factor, Acceleration a) => new Acceleration(factor * a.MetersPerSecondSquared);
		public static Acceleration operator *(Acceleration a, float factor) => new Acceleration(factor * a.MetersPerSecondSquared);

		public override string ToString() => MetersPerSecondSquared + " m/s²";
	}
}
