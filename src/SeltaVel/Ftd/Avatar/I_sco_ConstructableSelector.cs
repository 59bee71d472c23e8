/*
 * Contract with one setter that takes an I_All_Movement instance.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_sco_ConstructableSelector
	{
		void Set_I_All_Movement(I_All_Movement i_All_Movement);
	}
}
