/*
 * Static loaders, each bound to a resource path under R_Pools, for pooled projectile, damage,
 * debris and laser pulse objects, a fragment mesh and a trail material.
 */
using SeltaVel.Core.ResourceAccess;

namespace SeltaVel.Ftd.Game.Pools
{
	public static class R_Pools
	{
		public static GameObjectLoader GenericProjectile = new GameObjectLoader("R_Pools/generic projectile");

		public static GameObjectLoader AdvProjectile = new GameObjectLoader("R_Pools/adv projectile");

		public static GameObjectLoader CramProjectile = new GameObjectLoader("R_Pools/cram projectile");

		/// <summary>
		/// Loads a mesh rather than a GameObject; FragmentHelp.Init takes its mesh from here.
		/// </summary>
		public static MeshLoader Fragment = new MeshLoader("R_Pools/generic fragment");

		public static GameObjectLoader Damage = new GameObjectLoader("R_Pools/damage");

		public static GameObjectLoader Debris = new GameObjectLoader("R_Pools/debris");

		public static GameObjectLoader SingleBlockDamage = new GameObjectLoader("R_Pools/single block damage");

		public static GameObjectLoader LaserPulse = new GameObjectLoader("R_Pools/LaserBlast");

		public static MaterialLoader RealisticTrail = new MaterialLoader("R_Pools/DistortionForTrailRenderer", false);
	}
}
