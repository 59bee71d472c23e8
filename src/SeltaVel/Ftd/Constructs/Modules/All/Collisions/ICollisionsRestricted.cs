/*
 * Damage entry points keyed by a Block, by a position and Collider, or by a position and
 * BigCollider, each taking a damage description, plus a RecentlyHit flag.
 */
using SeltaVel.Common.Colliders;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Collisions
{
	public interface ICollisionsRestricted : IRestrictedModuleInterface
	{
		void ApplyDamageBlock(IDamageDescription damageDescription, Block B);

		void ApplyDamage(IDamageDescription damageDescription, Vector3 position, Collider collider);

		void ApplyDamageBigCollider(IDamageDescription DD, Vector3 position, BigCollider BC);

		bool RecentlyHit { get; }
	}
}
