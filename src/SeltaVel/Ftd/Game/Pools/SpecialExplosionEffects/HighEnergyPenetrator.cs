/*
 * Sends a penetrating jet through one construct. A grid cast from position along direction
 * collects the blocks it hits in order. The loop then spends the metric on depth and armour, and
 * spends fragments killing non-structural blocks. Once the jet has met a living block and reaches
 * open space or a destroyed block, the remaining fragments burst out from that point.
 */
using System;
using SeltaVel.Core.Threading;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.GridCasts;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools.SpecialExplosionEffects
{
	public static class HighEnergyPenetrator
	{
		[ExtraThread("Needs to be able to execute on an extra thread")]
		public static void HighEnergyBlast(Vector3 position, Vector3 direction, SeltaVel.Ftd.DamageLogging.IDamageLogger gunner, IAllConstructBlock C, float metric, int fragCount, float damagePerFrag)
		{
			HighEnergyPenetrator._theCaster.Setup(position, direction, metric, 50, true);
			GridCastReturn gridCastReturn = HighEnergyPenetrator._theCaster.OneConstruct(C);
			WeaponConfig weaponConfig = WeaponConfigurations.HeatParticle.DeepCopy();
			int hitCount = gridCastReturn.HitCount;
			weaponConfig.KineticDamage = damagePerFrag;
			bool metLiveBlock = false;
			for (int i = 0; i < hitCount; i++)
			{
				GridCastHit gridCastHit = gridCastReturn.SortedHits[i];
				if (metric <= 0f)
				{
					break;
				}
				// Living ERA armour takes the impact and stops the whole jet, so nothing is
				// damaged and no fragments are spawned past it.
				EraArmour eraArmour = gridCastHit.BlockHit as EraArmour;
				if (eraArmour != null && eraArmour.IsAlive)
				{
					eraArmour.HeshHeatOrFragImpact();
					break;
				}
				if (gridCastHit.BlockHit.IsAlive)
				{
					metLiveBlock = true;
				}
				if (!gridCastHit.BlockHit.item.ExtraSettings.StructuralComponent && gridCastHit.BlockHit.IsAlive)
				{
					float armourDamageReduction = DamageHelp.ArmourDamageReduction(gridCastHit.BlockHit.GetArmourClass(), weaponConfig.ArmourPiercing);
					float damageToKill = (gridCastHit.BlockHit.GetCurrentHealth() * SharedWeaponConstants.HeatHeshDirectDamagePenaltyFactor + 1f) / armourDamageReduction;
					// The fragments spent are the fewest that kill the block, capped by how many
					// remain. For example, with health 99, penalty factor 1, reduction 0.5 and 30
					// damage per fragment: (99+1)/0.5 = 200, and ceil(200/30) = 7 fragments.
					int fragsSpent = Convert.ToInt32(Mathf.Min((float)fragCount, Mathf.Ceil(damageToKill / weaponConfig.KineticDamage)));
					ProjectileDamageDescription damageMessage = new ProjectileDamageDescription(gunner, (float)fragsSpent * weaponConfig.KineticDamage / SharedWeaponConstants.HeatHeshDirectDamagePenaltyFactor, weaponConfig.ArmourPiercing);
					gridCastHit.BlockHit.ApplyDamage(damageMessage);
					fragCount -= fragsSpent;
					if (fragCount <= 0)
					{
						break;
					}
				}
				if (metLiveBlock && (gridCastHit.Into == BarrierCondition.OutsideGrid || (!gridCastHit.BlockHit.IsAlive && fragCount > 0)))
				{
					Vector3 begincast = (gridCastHit.Into == BarrierCondition.OutsideGrid) ? gridCastHit.OutPointGlobal : gridCastHit.InPointGlobal;
					begincast += direction * 0.05f;
					FragGenerator fragGenerator = new FragGenerator(begincast, Quaternion.LookRotation(direction), Vector3.zero, gunner, null);
					fragGenerator.TrailColor = Color.yellow;
					fragGenerator.CreateFrags(weaponConfig, fragCount, SharedWeaponConstants.HeatFragAngle, 0f, int.MaxValue);
					break;
				}
				// Each block costs its penetration length times the square root of its armour
				// class, so 1 m of class 16 costs 4. Structural blocks are only charged this cost;
				// the loop never damages them.
				metric -= gridCastHit.PenetrationLengthIntoBlock.FMeters * Mathf.Sqrt(gridCastHit.BlockHit.GetArmourClass());
			}
			gridCastReturn.FinishedWithForNow();
		}

		private static GridCasting _theCaster = new GridCasting();
	}
}
