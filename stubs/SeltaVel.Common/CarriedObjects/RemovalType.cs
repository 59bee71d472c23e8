// Replacement for the framework's RemovalType, written from its callers.

namespace SeltaVel.Common.CarriedObjects
{
	public enum RemovalType
	{
		Destroy
	}
}
