/*
 * Spreads spall from a blast through one construct. A grid cast collects the blocks it hits in
 * order. Structural blocks build up armour depth and the spall's piercing, while other blocks are
 * damaged from a pool that shrinks as they absorb it. When the cast leaves the grid or reaches a
 * destroyed block, the remaining spall leaves as red fragments.
 */
using SeltaVel.Ftd.DamageModels;
using SeltaVel.GridCasts;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools.SpecialExplosionEffects
{
	public static class SpallingGenerator
	{
		public static void GenerateSpalling(Vector3 position, Vector3 direction, SeltaVel.Ftd.DamageLogging.IDamageLogger gunner, IAllConstructBlock C, float totalDamage)
		{
			SpallingGenerator._ourCaster.Setup(position, direction, totalDamage, 50, true);
			GridCastReturn gridCastReturn = SpallingGenerator._ourCaster.OneConstruct(C);
			int hitCount = gridCastReturn.HitCount;
			// spallPiercing is the piercing value given to the spall, armourDepthSum the sum of depth times armour
			// class, and totalDepth the total depth.
			float spallPiercing = SharedWeaponConstants.BaseSquashAp;
			float armourDepthSum = 0f;
			float totalDepth = 0f;
			bool passedArmour = false;
			for (int i = 0; i < hitCount; i++)
			{
				GridCastHit gridCastHit = gridCastReturn.SortedHits[i];
				bool structuralComponent = gridCastHit.BlockHit.item.ExtraSettings.StructuralComponent;
				if (structuralComponent)
				{
					float meters = (float)gridCastHit.PenetrationLengthIntoBlock.Meters;
					totalDepth += meters;
					armourDepthSum += meters * gridCastHit.BlockHit.item.ArmourClass;
					// Piercing is the depth-weighted average armour class, with the current block
					// counted three times. For 1 m of class 10 it is 10; after a further 1 m of
					// class 40 it becomes (50+80)/(2+2) = 32.5.
					spallPiercing = (armourDepthSum + 2f * meters * gridCastHit.BlockHit.item.ArmourClass) / (totalDepth + 2f * meters);
					passedArmour = true;
				}
				else
				{
					float spallingDamage = SpallingGenerator.GetSpallingDamage(totalDamage, armourDepthSum);
					if (spallingDamage < SpallingGenerator.MinDamage)
					{
						break;
					}
					float armourDamageReduction = DamageHelp.ArmourDamageReduction(gridCastHit.BlockHit.GetArmourClass(), spallPiercing);
					float damageToDestroy = (gridCastHit.BlockHit.GetCurrentHealth() * SharedWeaponConstants.HeatHeshDirectDamagePenaltyFactor + 1f) / armourDamageReduction;
					ProjectileDamageDescription damageMessage = new ProjectileDamageDescription(gunner, Mathf.Min(damageToDestroy, spallingDamage) / SharedWeaponConstants.HeatHeshDirectDamagePenaltyFactor, spallPiercing);
					gridCastHit.BlockHit.ApplyDamage(damageMessage);
					// The pool shrinks by the share this block took: spall damage 100 against 40
					// needed leaves 60% of totalDamage. A block that needs more than the spall
					// damage sets the pool to zero, and the loop then stops.
					totalDamage *= Mathf.Max(0f, 1f - damageToDestroy / spallingDamage);
					if (totalDamage < SpallingGenerator.MinDamage)
					{
						break;
					}
				}
				if (gridCastHit.Into == BarrierCondition.OutsideGrid || !gridCastHit.BlockHit.IsAlive)
				{
					float exitSpallingDamage = SpallingGenerator.GetSpallingDamage(totalDamage, armourDepthSum);
					if (exitSpallingDamage < SpallingGenerator.MinDamage)
					{
						gridCastReturn.FinishedWithForNow();
						return;
					}
					if (!passedArmour)
					{
						// When no structural block was crossed, the piercing is the armour class
						// of the last block hit.
						spallPiercing = gridCastHit.BlockHit.item.ArmourClass;
					}
					int fragmentCount = PayloadDerivedValues.GetFragmentCount(exitSpallingDamage);
					WeaponConfig spallParticle = WeaponConfigurations.SpallParticle;
					spallParticle.ArmourPiercing = spallPiercing;
					// The exit spall damage is split evenly across the fragment count from
					// PayloadDerivedValues.
					spallParticle.KineticDamage = exitSpallingDamage / (float)fragmentCount;
					Vector3 begincast = (gridCastHit.Into == BarrierCondition.OutsideGrid) ? gridCastHit.OutPointGlobal : gridCastHit.InPointGlobal;
					begincast += direction * 0.05f;
					FragGenerator fragGenerator = new FragGenerator(begincast, Quaternion.LookRotation(direction), Vector3.zero, gunner, null);
					fragGenerator.TrailColor = Color.red;
					fragGenerator.CreateFrags(spallParticle, fragmentCount, SharedWeaponConstants.SquashFragAngle, 0f, int.MaxValue);
					break;
				}
				if (SpallingGenerator.GetSpallingDamage(totalDamage, armourDepthSum) < SpallingGenerator.MinDamage)
				{
					break;
				}
			}
			gridCastReturn.FinishedWithForNow();
		}

		/// <summary>
		/// Divides by the square root of the armour sum, but never by less than 3: a sum of 25
		/// divides by 5, and a sum of 9 or less divides by 3.
		/// </summary>
		private static float GetSpallingDamage(float totalDamage, float armorSum)
		{
			return totalDamage / Mathf.Max(3f, Mathf.Sqrt(armorSum));
		}

		private const float MinAcMeters = 3f;

		private const float MinDamage = 3f;

		private static GridCasting _ourCaster = new GridCasting();
	}
}
