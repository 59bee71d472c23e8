// Replacement for the framework's IObjWithSkin, written from its callers.

namespace SeltaVel.Common.Drag
{
	public interface IObjWithSkin
	{
	}
}
