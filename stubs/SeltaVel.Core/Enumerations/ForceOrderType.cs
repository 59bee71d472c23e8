// Replacement for the framework's ForceOrderType (what an order's point is: a plain waypoint, a fleet...), written from its callers.
namespace SeltaVel.Core.Enumerations
{
	public enum ForceOrderType
	{
		NoPreference,
		waypoint,
		Fleet
	}
}
