/*
 * Receives an IProjectileFollow, a type from the Game.Pools namespace, through SetProjectileFired.
 */
using SeltaVel.Ftd.Game.Pools;

namespace SeltaVel.Ftd.Avatar.Movement
{
	public interface I_cControl_cCameraControl
	{
		void SetProjectileFired(IProjectileFollow P);
	}
}
