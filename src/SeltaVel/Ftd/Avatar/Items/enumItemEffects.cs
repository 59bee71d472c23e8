/*
 * Two item effect modes; maintainContinuedUse is value 0 and the default.
 */
namespace SeltaVel.Ftd.Avatar.Items
{
	public enum enumItemEffects
	{
		maintainContinuedUse,
		singleUse
	}
}
