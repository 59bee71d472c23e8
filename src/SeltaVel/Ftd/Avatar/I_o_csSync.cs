/*
 * Gives the sync part its oMovement link.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_o_csSync
	{
		void Set_I_csSync_oMovement(I_csSync_oMovement i_csSync_oMovement);
	}
}
