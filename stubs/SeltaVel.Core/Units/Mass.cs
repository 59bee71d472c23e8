// Replacement for the framework's Mass (a mass, kept in kilograms), written from its callers.
namespace SeltaVel.Core.Units
{
	public struct Mass
	{
		public Mass(double value, MassUnit unit)
		{
			Kilograms = value;
		}

		public double Kilograms { get; }

		public override string ToString() => Kilograms + " kg";
	}
}
