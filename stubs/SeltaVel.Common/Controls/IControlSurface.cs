// Replacement for the framework's IControlSurface, written from its callers.

namespace SeltaVel.Common.Controls
{
	public interface IControlSurface
	{
	}
}
