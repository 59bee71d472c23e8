/*
 * Three containment types; None is value 0 and so the default.
 */
namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
	public enum EnumContainmentType
	{
		None,
		LastIteration,
		AllIterations
	}
}
