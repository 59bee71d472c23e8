// Replacement for the framework's ITotalMass, written from its callers.

namespace SeltaVel.Common.Masses
{
	public interface ITotalMass
	{
	}
}
