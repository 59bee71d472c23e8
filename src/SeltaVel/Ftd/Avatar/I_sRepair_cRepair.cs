/*
 * Internal contract that targets or untargets a Block for one arm, chosen by integer armIndex.
 */
namespace SeltaVel.Ftd.Avatar
{
	internal interface I_sRepair_cRepair
	{
		void unnetworked_Client_TargetBlock(int armIndex, Block B);

		void unnetworked_Client_Untarget(int armIndex);
	}
}
