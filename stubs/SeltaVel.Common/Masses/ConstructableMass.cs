// Replacement for the framework's ConstructableMass, written from its callers.

namespace SeltaVel.Common.Masses
{
	public class ConstructableMass
	{
	}
}
