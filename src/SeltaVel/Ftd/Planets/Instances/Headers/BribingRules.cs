/*
 * Two bribing rules; NoBribing is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum BribingRules
	{
		NoBribing,
		FullUiBribing
	}
}
