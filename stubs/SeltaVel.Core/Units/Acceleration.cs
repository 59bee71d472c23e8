// Replacement for the framework's Acceleration (an acceleration, kept in metres per second squared), written from its callers.
namespace SeltaVel.Core.Units
{
	public struct Acceleration
	{
		public Acceleration(double metresPerSecondSquared)
		{
			MetresPerSecondSquared = metresPerSecondSquared;
		}

		public double MetresPerSecondSquared { get; }

		public static Acceleration operator *(float factor, Acceleration a) => new Acceleration(factor * a.MetresPerSecondSquared);
		public static Acceleration operator *(Acceleration a, float factor) => new Acceleration(factor * a.MetresPerSecondSquared);

		public override string ToString() => MetresPerSecondSquared + " m/s²";
	}
}
