/*
 * Describes one explosion's damage as it is spread over blocks. DamagePotential is a budget that
 * each CalculateDamage call spends, scaled by distance, armour class, flak, containment and
 * difficulty. Besides returning the damage, a call leaves HealthLeft and m_FullDamageRatio for the
 * caller. Two per-block thresholds from CustomExplosion decide whether a hit does nothing, partial
 * damage or full damage. The constructors either take explicit values or derive them from a block
 * explosion size, and queue the visual effect on the main thread.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Explosions;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
  public class ExplosionDamageDescription : AbstractDamageDescription
  {
    /// <summary>
    /// Share of the block's health taken past the full-damage threshold. It is reset to zero on
    /// each CalculateDamage call and set only in the full-damage branch.
    /// </summary>
    public float m_FullDamageRatio;

    public override DamageType DamageType => DamageType.Explosive;

    public bool IsFlak { get; set; }

    public Vector3i ArrayPositionCache { get; set; }

    public ExplosionDamageDescription DeepCopy()
    {
      // The copy passes visualise false, so no second effect is queued. Properties not listed,
      // such as BlockSize, HealthLeft and the armour override, start at their defaults.
      return new ExplosionDamageDescription(DamageLogger, DamagePotential, Radius, Position, DamageMissiles, false)
      {
        MainConstructCell = MainConstructCell,
        MainConstruct = MainConstruct,
        IsFlak = IsFlak
      };
    }

    public float ArmourClassOverrideDueToStackedArmour { get; set; }

    public float HealthLeft { get; set; }

    public float Radius { get; set; }

    public Vector3 Position { get; set; }

    public bool DamageMissiles { get; }

    public int BlockSize { get; set; }

    public Vector3i MainConstructCell { get; set; }

    public IAllConstructBlock MainConstruct { get; set; }

    public float ExtraDamageDueToContainment = 1f;

    /// <summary>
    /// This is static, so changing it affects every explosion. It sets how much of each hit's
    /// damage is taken back out of the remaining potential.
    /// </summary>
    public static float explosionReductionCoefficient = 0.1f;

    public ExplosionDamageDescription(IDamageLogger gunner, float damage, float radius, Vector3 position,
      bool damageMissiles = true, bool visualise = true) : base(gunner, damage, 1f)
    {
      this.Radius = radius;
      this.Position = position;
      this.DamageMissiles = damageMissiles;
      if (visualise)
      {
        GameEvents.Callbacks.DispatchToMainThread(new ExploderCallback(radius, position));
      }
    }

    public ExplosionDamageDescription(IDamageLogger gunner, Vector3 globalPosition, enumBlockExplosion type) : base(
      gunner, 1f, 1f)
    {
      this.DamageLogger = gunner;
      this.DamageMissiles = true;
      // The effect and sound run later on the main thread. The tier passed is one more than the
      // enum's integer value.
      GameEvents.Callbacks.DispatchToMainThread(delegate
      {
        int explosionTier = 1 + (int)type;
        Vector3 position = globalPosition;
        IAudioClip randomClipByCollectionName = Configured.i.AudioCollections.GetRandomClipByCollectionName("Explosions");
        ExplosionVisualiser.Instance.MakeExplosion(explosionTier, position, randomClipByCollectionName);
      });
      float radius = 0f;
      float damagePotential = 0f;
      // Each size sets radius and potential; medium, for example, gives radius 2.5 and potential
      // 200. A value outside these cases leaves both at zero.
      switch (type)
      {
        case enumBlockExplosion.tiny:
          radius = 1f;
          damagePotential = 50f;
          break;
        case enumBlockExplosion.small:
          radius = 1.5f;
          damagePotential = 100f;
          break;
        case enumBlockExplosion.medium:
          radius = 2.5f;
          damagePotential = 200f;
          break;
        case enumBlockExplosion.large:
          radius = 3f;
          damagePotential = 1000f;
          break;
        case enumBlockExplosion.huge:
          radius = 3.5f;
          damagePotential = 2000f;
          if (ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().SlowMoExplode)
          {
            GameSpeedManager.Instance.TimeSpeedChange(new SlowDownTime(1f, 4f, 0.1f, 0.4f));
          }

          break;
      }

      this.DamagePotential = damagePotential;
      this.Radius = radius;
      this.Position = globalPosition;
    }

    public override float CalculateDamage(float armourClass, float currentHealth, Vector3 position)
    {
      float Distance = Vector3.Distance(position, this.Position);
      Distance = Mathf.Max(Distance, 1f);
      float potential = this.DamagePotential;
      // Falloff applies only when AirExplosionPowerReduction is zero. Radius 5 at distance 10
      // keeps a quarter, clamp01(5 / 20), while anything within half the radius keeps all of it.
      if (0f == global::SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion.CustomExplosion.AirExplosionPowerReduction)
        potential *= Mathf.Clamp01(this.Radius / (2f * Distance));
      // A positive stacked-armour override replaces the block's own armour class. The factor is 1
      // / max(1, AC), so AC 4 gives 0.25.
      float armourFactor = ExplosionDamageDescription.ArmourClassExplosiveDamageReductionFactor(
        this.ArmourClassOverrideDueToStackedArmour <= 0f ? armourClass : this.ArmourClassOverrideDueToStackedArmour);
      // Flak raises the factor to a configured power; a power of 0.5 turns 0.25 into 0.5.
      if (this.IsFlak)
        armourFactor = Mathf.Pow(armourFactor,
          global::SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion.CustomExplosion.PowerToApplyToAC);
      float damage = potential * armourFactor * this.ExtraDamageDueToContainment;
      damage *= DamageHelp.DifficultyDamageModifier(this.DamageLogger.FactionId);
      damage = Mathf.Min(currentHealth, damage);
      // Harder armour costs more potential per point dealt. For example, 62.5 damage at factor
      // 0.25 costs 62.5 × 0.1 / 0.5 = 12.5. Potential is then floored at zero.
      this.DamagePotential -= damage * ExplosionDamageDescription.explosionReductionCoefficient / Mathf.Sqrt(armourFactor);
      this.DamagePotential = Mathf.Max(this.DamagePotential, 0.0f);
      this.m_FullDamageRatio = 0.0f;
      // Both thresholds are shares of health divided by BlockSize (at least 1). With percentages
      // 10 and 50, block size 1 and health 100, they are 10 and 50. A non-positive percentage
      // gives 0.
      float damagedThreshold = global::SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion.CustomExplosion
        .DamagedThresholdPercent > 0f
        ? currentHealth / Mathf.Max(this.BlockSize, 1) *
          (global::SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion.CustomExplosion.DamagedThresholdPercent /
           100f)
        : 0.0f;
      float fullDamageThreshold = global::SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion.CustomExplosion
        .DamagedThresholdMaxDamage > 0f
        ? currentHealth / Mathf.Max(this.BlockSize, 1) *
          (global::SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion.CustomExplosion
             .DamagedThresholdMaxDamage / 100f)
        : 0.0f;
      // Below the lower threshold, health is untouched and 0 is returned, though the potential was
      // already spent above.
      if (damage < damagedThreshold)
      {
        this.HealthLeft = currentHealth;
        return 0.0f;
      }

      // Between the thresholds, HealthLeft falls by damage scaled by how far it passes the lower
      // one: 30 damage gives 100 − 30 × 20 / 40 = 85. The value returned below is still the
      // unscaled damage.
      if (damage < fullDamageThreshold)
        this.HealthLeft = currentHealth - damage * (damage - damagedThreshold) / (fullDamageThreshold - damagedThreshold);
      else
      {
        // maxDamage × currentHealth equals the upper threshold. So 62.5 damage on 100 health with
        // threshold 50 gives ratio (62.5 − 50) / 50 = 0.25 and HealthLeft 37.5.
        float maxDamage = global::SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion.CustomExplosion
          .DamagedThresholdMaxDamage / 100f / Mathf.Max(this.BlockSize, 1);
        this.m_FullDamageRatio = Mathf.Clamp01((damage - maxDamage * currentHealth) /
                                               (currentHealth - maxDamage * currentHealth));
        this.HealthLeft = currentHealth - damage;
      }

      DamageHelp.DisplayDamageMarker(damage.FloatToInt(), DamageType.Explosive, this.DamageLogger.FactionId);
      // On a client, zero is returned, but potential and HealthLeft have already been updated.
      return !DamageHelp.DealDamage ? 0.0f : damage;
    }

    public static float ArmourClassExplosiveDamageReductionFactor(float AC)
    {
      return 1f / Mathf.Max(1f, AC);
    }
  }
}
