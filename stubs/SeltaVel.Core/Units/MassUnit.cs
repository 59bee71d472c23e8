// Replacement for the framework's MassUnit (the unit a mass is given in), written from its callers.
namespace SeltaVel.Core.Units
{
	public enum MassUnit
	{
		Kilogram,
		Kg = Kilogram
	}
}
