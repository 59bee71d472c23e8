/*
 * Contract with a single ChargeUp method taking no arguments.
 */
namespace SeltaVel.Ftd.Avatar.Energy
{
	public interface I_world_sEnergy
	{
		void ChargeUp();
	}
}
