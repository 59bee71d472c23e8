// Replacement for the framework's IModuleMass, written from its callers.

namespace SeltaVel.Common.Masses
{
	public interface IModuleMass
	{
	}
}
