/*
 * Three orbit target kinds, point, transform and rigidbody; point is value 0 and the default.
 */
namespace SeltaVel.Ftd.Avatar.Movement
{
	public enum enumOrbitTarget
	{
		point,
		transform,
		rigidbody
	}
}
