/*
 * Two modes, Idle and Give; Idle is value 0 and the default.
 */
namespace SeltaVel.Ftd.Avatar.ResourceStorage
{
	public enum PlayerResourceProcurementMode
	{
		Idle,
		Give
	}
}
