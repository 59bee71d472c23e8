/*
 * Three placement answers; NoBlock is value 0, so an unset result reads as NoBlock.
 */
namespace SeltaVel.Ftd.Constructs.Modules.All.Damage
{
	public enum CanIPlaceResult
	{
		NoBlock,
		DeadBlock,
		Yes
	}
}
