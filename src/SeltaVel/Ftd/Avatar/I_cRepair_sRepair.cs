/*
 * Internal, so only visible inside its assembly, and switches repairs on or off.
 */
namespace SeltaVel.Ftd.Avatar
{
	internal interface I_cRepair_sRepair
	{
		void Server_ActivateRepairs(bool onOff);
	}
}
