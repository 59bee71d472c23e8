/*
 * Armour-based damage for any IDamageDescription. It spends just enough DamagePotential to destroy
 * the target at the armour reduction, deals that amount after difficulty adjustment and reduction,
 * and shows a marker unless the type is Nothing. The shorter overload uses the description's own
 * DamageType.
 */
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
  public static class SimpleDamageHelper
  {
    public static float SimpleCalculateDamage(
      IDamageDescription dd,
      float armourClass,
      float currentHealth)
    {
      return SimpleDamageHelper.SimpleCalculateDamage(dd, armourClass, currentHealth, dd.DamageType);
    }

    public static float SimpleCalculateDamage(
      IDamageDescription dd,
      float armourClass,
      float currentHealth,
      DamageType typeOverride)
    {
      float reduction = DamageHelp.ArmourDamageReduction(armourClass, dd.ArmourPierce);
      // With reduction 0.25 and health 40, up to 160 potential is spent. A reduction of zero
      // spends all remaining potential yet deals nothing.
      float potentialSpent = Mathf.Min(currentHealth / reduction, dd.DamagePotential);
      // What is dealt is the adjusted spent potential times the reduction, so a client always deals 0.
      float adjustedDamage = DamageHelp.AdjustDamage(potentialSpent, dd.DamageLogger.FactionId) * reduction;
      float damageDealt = System.Math.Min(adjustedDamage, currentHealth);
      dd.DamagePotential -= potentialSpent;
      if (typeOverride != DamageType.Nothing)
        DamageHelp.DisplayDamageMarker(damageDealt.FloatToInt(), typeOverride, dd.DamageLogger.FactionId);
      return damageDealt;
    }
  }
}
