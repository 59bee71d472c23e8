// Replacement for the framework's Speed (a speed, kept in metres per second), written from its callers.
namespace SeltaVel.Core.Units
{
	public struct Speed
	{
		public Speed(double metresPerSecond)
		{
			Us = metresPerSecond;
		}

		/// <summary>Metres per second.</summary>
		public double Us { get; }

		public override string ToString() => Us + " m/s";
	}
}
