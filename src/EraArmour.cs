/*
 * Makes a reactive armour block burst once, when it is killed, when damage leaves it under half
 * health, or on a HESH, HEAT or fragment hit. A burst deactivates pooled projectiles and fragments
 * close to the block or in a cone in front of it. The _blownUp flag stops repeat bursts until the
 * block is repaired.
 */
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Effects.Pools.Distortions;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Game.Pools;
using UnityEngine;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;


public class EraArmour : Block
{
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.Killed)
		{
			this.DeadSoExplode();
		}
		else if (change.HasTakenSomeDamage && this.currentHealth < this.item.Health * 0.5f)
		{
			this.DamagedSoExplode();
		}
		if (change.IsRepaired)
		{
			// Repair rearms the block for another burst.
			this._blownUp = false;
		}
	}

	[ExtraThread("Can be called from any thread")]
	private void DeadSoExplode()
	{
		// Only the first caller bursts; the flag is set before any other work.
		if (this._blownUp)
		{
			return;
		}
		this._blownUp = true;
		// The visual effect is sent to the main thread, because this method may run on another
		// thread.
		GameEvents.Callbacks.DispatchToMainThread(delegate
		{
			Pooler.GetPool<DistortPool>().ActivateHere(this.GameWorldPosition, this.GameWorldRotation, 0.25f, 5f);
		});
		float sqrDistance = 0f;
		Vector3 offset = Vector3.zero;
		Vector3 gameWorldPosition = this.GameWorldPosition;
		Vector3 facing = this.GameWorldRotation * Vector3.forward;
		// Squared ranges: anything within 1.5 units is removed whatever its direction, and
		// anything within 4 units is removed only if it lies within angleToRemoveBelow degrees of
		// the block's forward axis. For example, a shell 3 units straight ahead (9 < 16, angle 0)
		// is removed, while one 3 units behind (angle 180) is kept.
		float alwaysRemoveSqrRange = 2.25f;
		float coneSqrRange = 16f;
		int projectilesRemoved = 0;
		int advProjectilesRemoved = 0;
		int fragmentsRemoved = 0;
		ProjectilePool projectilePool;
		// Each pool is scanned only if it already exists; the same range and cone test runs for
		// projectiles, advanced projectiles and fragments.
		if (Pooler.GetPoolOnlyIfExists<ProjectilePool>(out projectilePool))
		{
			foreach (PooledProjectile pooledProjectile in projectilePool.PoolArray)
			{
				if (pooledProjectile.IsActive)
				{
					offset = pooledProjectile.SafePosition - gameWorldPosition;
					sqrDistance = offset.sqrMagnitude;
					if (sqrDistance < coneSqrRange)
					{
						float angle = Vector3.Angle(facing, offset);
						if (sqrDistance < alwaysRemoveSqrRange)
						{
							pooledProjectile.Deactivate(false);
							projectilesRemoved++;
						}
						else if (angle < this.angleToRemoveBelow)
						{
							pooledProjectile.Deactivate(false);
							projectilesRemoved++;
						}
					}
				}
			}
		}
		AdvProjectilePool advProjectilePool;
		if (Pooler.GetPoolOnlyIfExists<AdvProjectilePool>(out advProjectilePool))
		{
			foreach (AdvPooledProjectile advPooledProjectile in advProjectilePool.PoolArray)
			{
				if (advPooledProjectile.IsActive)
				{
					offset = advPooledProjectile.SafePosition - gameWorldPosition;
					sqrDistance = offset.sqrMagnitude;
					if (sqrDistance < coneSqrRange)
					{
						float angle = Vector3.Angle(facing, offset);
						if (sqrDistance < alwaysRemoveSqrRange)
						{
							advPooledProjectile.Deactivate(false);
							advProjectilesRemoved++;
						}
						else if (angle < this.angleToRemoveBelow)
						{
							advPooledProjectile.Deactivate(false);
							advProjectilesRemoved++;
						}
					}
				}
			}
		}
		FragmentPool fragmentPool = default(FragmentPool);
		if (SimplePooler.GetPoolOnlyIfExists<FragmentPool>(ref fragmentPool))
		{
			foreach (PooledFragment pooledFragment in fragmentPool.PoolArray)
			{
				if (pooledFragment.IsActive)
				{
					offset = pooledFragment.SafePosition - gameWorldPosition;
					sqrDistance = offset.sqrMagnitude;
					if (sqrDistance < coneSqrRange)
					{
						float angle = Vector3.Angle(facing, offset);
						if (sqrDistance < alwaysRemoveSqrRange)
						{
							pooledFragment.Deactivate();
							fragmentsRemoved++;
						}
						else if (angle < this.angleToRemoveBelow)
						{
							pooledFragment.Deactivate();
							fragmentsRemoved++;
						}
					}
				}
			}
		}
	}

	private void DamagedSoExplode()
	{
		// Zeroes health before bursting, so partial damage past the half-health mark ends the
		// block.
		this.currentHealth = 0f;
		this.DeadSoExplode();
	}

	public void HeshHeatOrFragImpact()
	{
		// A block that has already burst ignores further hits, so no extra damage is applied.
		if (this._blownUp)
		{
			return;
		}
		// Damages the block, credited to the construct's gunner reward, then bursts.
		this.ApplyDamage(new MiscSimpleDamageDescription(this.MainConstruct.GunnerReward, 1000f, 10f));
		this.DeadSoExplode();
	}

	private bool _blownUp = false;

	/// <summary>
	/// Half-angle of the removal cone in degrees, as Vector3.Angle measures it.
	/// </summary>
	private float angleToRemoveBelow = 30f;
}
