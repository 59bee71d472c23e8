/*
 * Helpers for a projectile's EMP effect on a construct: they find a block to anchor it, then
 * register an EMP source at that block.
 */
using SeltaVel.Ftd.DamageLogging;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools.SpecialExplosionEffects
{
	public class ProjectileContactEffectHandler
	{
		private const float DefaultEmpJumpDistance = 6f;

		public static Block GetNearestBlock(float maxDistance, IAllConstructBlock construct, Vector3 globalExplosionPoint, Block block = null)
		{
			// A passed block is kept only if it still exists and is alive; otherwise the closest
			// block within maxDistance is used, which may be null.
			if (!block || !block.IsAlive)
			{
				block = construct.AllBasicsRestricted.GetClosestBlockToGlobalPoint(globalExplosionPoint, allowNull: true, maxDistance);
			}
			return block;
		}

		public static Block ApplyEmp(float empDamage, IAllConstructBlock construct, Vector3 globalExplosionPoint, IDamageLogger gunner, Block block = null, float maxJumpDistance = 6f)
		{
			block = GetNearestBlock(maxJumpDistance, construct, globalExplosionPoint, block);
			if ((bool)block)
			{
				construct.EmpRestricted.NewEmpSource(block.LocalPosition, empDamage, gunner);
			}
			return block;
		}
	}
}
