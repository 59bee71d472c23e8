/*
 * Three air bleed modes; Constant is value 0 and the default.
 */
namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
	public enum AirBleed
	{
		Constant,
		Percent,
		Formula
	}
}
