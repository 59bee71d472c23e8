/*
 * Contract with a single parameterless Toggle method and no result.
 */
namespace SeltaVel.Ftd.Avatar.Repair
{
	public interface I_world_cRepair
	{
		void Toggle();
	}
}
