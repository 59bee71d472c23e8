/*
 * Asks whether the avatar is in a Force and which one it is.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_cBuild_cMovement
	{
		bool IsInForce();

		Force GetForce();
	}
}
