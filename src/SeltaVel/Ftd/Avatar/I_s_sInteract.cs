/*
 * Internal contract, visible only inside its own assembly, exposing just RunFixedUpdate.
 */
namespace SeltaVel.Ftd.Avatar
{
	internal interface I_s_sInteract
	{
		void RunFixedUpdate();
	}
}
