// Replacement for the framework's ForceUnit (the unit a force's size is given in), written from its callers.
namespace SeltaVel.Core.Units
{
	public enum ForceUnit
	{
		Newton
	}
}
