// Replacement for the framework's IACB_Fire, written from its callers.

namespace SeltaVel.Common.StatusChecking
{
	public interface IACB_Fire
	{
	}
}
