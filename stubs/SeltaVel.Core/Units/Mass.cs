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

		public double Kg => Kilograms;

		/// <summary>The mass as the engine's rigid bodies take it (kilograms in the engine stand-in).</summary>
		public double UnitySimulationMass => Kilograms;

		public override string ToString() => Kilograms + " kg";
	}
}
