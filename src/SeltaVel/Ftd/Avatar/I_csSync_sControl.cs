/*
 * Sync hands key presses to sControl as an int array.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_csSync_sControl
	{
		void SetKeyPresses(int[] keyPresses);
	}
}
