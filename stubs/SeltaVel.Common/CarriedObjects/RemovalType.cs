// Replacement for the framework's RemovalType, written from its callers.

namespace SeltaVel.Common.CarriedObjects
{
	/// <summary>
	/// How a carried object leaves its carrier: destroyed with it, or released to go on by itself (a fired missile).
	/// </summary>
	public enum RemovalType
	{
		Destroy,
		Release
	}
}
