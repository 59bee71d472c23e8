// Replacement for the framework's IHasMass, written from its callers.

namespace SeltaVel.Common.Masses
{
	public interface IHasMass
	{
	}
}
