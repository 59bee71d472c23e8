/*
 * A single SimulateMovement call, also declared on I_c_cMovement.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_o_oMovement
	{
		void SimulateMovement();
	}
}
