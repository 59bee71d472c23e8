/*
 * Input toggles the repair part with a single call.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_cInput_cRepair
	{
		void Toggle();
	}
}
