/*
 * A single target type, Block, valued 0.
 */
namespace SeltaVel.Ftd.Planets.World.Unlocks
{
	public enum UnlockTargetType
	{
		Block
	}
}
