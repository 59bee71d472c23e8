/*
 * Applies an explosion's side effects to objects that are not handled block by block: missiles,
 * CRAM shells, hot-air balloons, avatars, debris and single-block damage objects.
 * ExplodeNearbyObjects hands the squared radius to each scan. Each scan enqueues main-thread
 * callbacks for objects strictly inside the radius: rigidbody or regulated force, damage through
 * ApplyDamageCallback, or both. Avatars must also have an unblocked grid cast from the blast.
 */
using System.Collections.Generic;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Types;
using SeltaVel.Effects.Explosions;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Missiles;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
  public static class ExplosionExtras
  {
    [MainThread("Always done on main thread via callback (if neccessary)")]
    public static void ExplodeNearbyObjects(
      Vector3 position,
      float damage,
      float radius,
      IDamageLogger gunner,
      bool damageMissiles)
    {
      float sqrRadius = radius * radius;
      ExplosionExtras.DoMissiles(position, sqrRadius, radius, damage, gunner, damageMissiles);
      ExplosionExtras.DoBalloons(position, sqrRadius, radius, damage, gunner);
      ExplosionExtras.DoAvatars(position, sqrRadius, radius, damage, gunner);
      ExplosionExtras.DoDebris(position, sqrRadius, radius, damage);
      ExplosionExtras.DoSingleBlockDamage(position, sqrRadius, radius, damage);
      // CRAM shells are damaged only when damageMissiles is true; the other scans run either way.
      if (!damageMissiles)
        return;
      ExplosionExtras.DoCrams(position, sqrRadius, radius, damage, gunner);
    }

    private static void DoMissiles(
      Vector3 position,
      float sqrRadius,
      float radius,
      float damage,
      IDamageLogger gunner,
      bool damageMissiles)
    {
      List<Missile> missiles = Objects.Instance.Missiles.Objects;
      // Missile force gets an extra 0.025 factor compared with balloons and avatars. It is applied
      // even when damageMissiles is false; only the damage is conditional.
      for (int index = 0; index < missiles.Count; ++index)
      {
        Missile missile = missiles[index];
        // Comparing squared distances avoids a square root. With radius 4, an object exactly 4
        // away (16 against 16) is outside.
        if ((missile.SafePosition - position).sqrMagnitude < sqrRadius)
        {
          new ApplyForceCallback(missile.Rigidbody, position, radius, damage * StaticPhysics.explosionDamageToForceFactor * 0.025f).Enqueue();
          if (damageMissiles)
            new ApplyDamageCallback(missile, position, radius, damage, gunner).Enqueue();
        }
      }
    }

    private static void DoCrams(
      Vector3 position,
      float sqrRadius,
      float radius,
      float damage,
      IDamageLogger gunner)
    {
      // Outside a game, the CRAM pool is not consulted.
      if (!Get.IsInGame)
        return;
      foreach (PooledCramProjectile activeShell in Pooler.GetPool<CramProjectilePool>().ActiveShells)
      {
        // Inactive pooled shells are skipped. The shell itself is passed as the damageable.
        if (activeShell.Active && (activeShell.SafePosition - position).sqrMagnitude < sqrRadius)
          new ApplyDamageCallback(activeShell, position, radius, damage, gunner).Enqueue();
      }
    }

    private static void DoBalloons(
      Vector3 position,
      float sqrRadius,
      float radius,
      float damage,
      IDamageLogger gunner)
    {
      List<HotAirBalloon> balloons = Objects.Instance.Balloons.Objects;
      for (int index = 0; index < balloons.Count; ++index)
      {
        HotAirBalloon balloon = balloons[index];
        if ((balloon.SafePosition - position).sqrMagnitude < sqrRadius)
        {
          new ApplyForceCallback(balloon.Rigidbody, position, radius, damage * StaticPhysics.explosionDamageToForceFactor).Enqueue();
          new ApplyDamageCallback(balloon, position, radius, damage, gunner).Enqueue();
        }
      }
    }

    private static void DoAvatars(
      Vector3 position,
      float sqrRadius,
      float radius,
      float damage,
      IDamageLogger gunner)
    {
      List<PlayerSetupBase> players = Objects.Instance.Players.Objects;
      for (int index = 0; index < players.Count; ++index)
      {
        PlayerSetupBase player = players[index];
        // The range check uses the avatar's position, but the line of sight is cast to a point
        // half a unit along its up vector.
        if ((player.SafePosition - position).sqrMagnitude < sqrRadius && ExplosionExtras.CheckExplosionWithRaycast(player.SafePosition + player.SafeUp * 0.5f, position))
        {
          new ApplyForceCallback(player.Rigidbody, position, radius, damage * StaticPhysics.explosionDamageToForceFactor).Enqueue();
          // Force goes to the avatar's rigidbody, while damage goes to its DamageToPlayer object.
          new ApplyDamageCallback(player.DamageToPlayer, position, radius, damage, gunner).Enqueue();
        }
      }
    }

    private static void DoDebris(Vector3 position, float sqrRadius, float radius, float damage)
    {
      DebrisPool poolOnlyIfExists;
      // When GetPoolOnlyIfExists reports no pool, the scan is skipped.
      if (!Pooler.GetPoolOnlyIfExists(out poolOnlyIfExists))
        return;
      for (int index = 0; index < poolOnlyIfExists.PoolArray.Length; ++index)
      {
        Debris debris = poolOnlyIfExists.PoolArray[index];
        // Debris only gets a regulated push here, with no damage callback.
        if (debris.IsActive && (debris.SafePosition - position).sqrMagnitude < sqrRadius)
          new ApplyRegulatedForceCallback(debris.ExplosionRegulator, position, radius, damage * StaticPhysics.explosionDamageToForceFactor).Enqueue();
      }
    }

    private static void DoSingleBlockDamage(
      Vector3 position,
      float sqrRadius,
      float radius,
      float damage)
    {
      SingleBlockDamagePool poolOnlyIfExists;
      if (!Pooler.GetPoolOnlyIfExists(out poolOnlyIfExists))
        return;
      for (int index = 0; index < poolOnlyIfExists.PoolArray.Length; ++index)
      {
        SingleBlockDamage singleBlockDamage = poolOnlyIfExists.PoolArray[index];
        if (singleBlockDamage.IsActive && (singleBlockDamage.SafePosition - position).sqrMagnitude < sqrRadius)
          new ApplyRegulatedForceCallback(singleBlockDamage.ExplosionRegulator, position, radius, damage * StaticPhysics.explosionDamageToForceFactor).Enqueue();
      }
    }

    private static bool CheckExplosionWithRaycast(
      Vector3 targetPosition,
      Vector3 explosionPosition)
    {
      Vector3 direction = targetPosition - explosionPosition;
      Vector3 normalized = direction.normalized;
      // The cast starts 0.2 out from the blast and runs 1.3 times the distance. A target 10 away
      // gives a cast of length 13, so a construct up to 3 past the target also counts as a hit.
      Vector3 position = explosionPosition + normalized * 0.2f;
      float magnitude = direction.magnitude * 1.3f;
      bool clearPath = false;
      GridCasting gridCasting = new GridCasting();
      gridCasting.Setup(position, normalized, magnitude, 1, false);
      // Any reported hit on any construct means no clear path.
      gridCasting.ReturnLightBlocks = true;
      GridCastReturn gridCastReturn = gridCasting.AllConstructs(StaticConstructablesManager.constructables);
      if (!gridCastReturn.HitSomething)
        clearPath = true;
      // The cast result is released with FinishedWithForNow only after HitSomething has been read.
      gridCastReturn.FinishedWithForNow();
      return clearPath;
    }
  }
}
