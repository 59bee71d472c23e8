/*
 * Sync reads key presses from control as an int array.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_csSync_cControl
	{
		int[] GetKeyPresses();
	}
}
