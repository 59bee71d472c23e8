/*
 * Static loaders for the cannon shell, cannon ball and autocannon shell meshes, each tied to a
 * resource path.
 */
using SeltaVel.Core.ResourceAccess;

namespace SeltaVel.Ftd.Game.Pools
{
	public class R_Projectiles
	{
		public static MeshLoader meshCannonShell = new MeshLoader("R_Projectiles/cannon shell");

		public static MeshLoader meshCannonBall = new MeshLoader("R_Projectiles/cannon ball");

		public static MeshLoader meshAutocannonShell = new MeshLoader("R_Projectiles/auto cannon shell");
	}
}
