/*
 * Internal: a fixed update and an arm count, like I_c_cRepair but without its links.
 */
namespace SeltaVel.Ftd.Avatar
{
	internal interface I_o_oRepair
	{
		void RunFixedUpdate();

		void SetNumberOfArms(bool isVisual, int i);
	}
}
