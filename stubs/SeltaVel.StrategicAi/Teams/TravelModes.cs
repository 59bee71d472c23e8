// Replacement for the framework's TravelModes, written from its callers.

namespace SeltaVel.StrategicAi.Teams
{
	public enum TravelModes
	{
		Air,
		None,
		Land,
		Water
	}
}
