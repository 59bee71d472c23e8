// Replacement for the framework's ModuleMass, written from its callers.

namespace SeltaVel.Common.Masses
{
	public class ModuleMass
	{
	}
}
