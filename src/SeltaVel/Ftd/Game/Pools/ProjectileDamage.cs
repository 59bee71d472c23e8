using System;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Help;
using SeltaVel.Core.Units;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.GridCasts;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	/// <summary>
	/// Applies a shell's kinetic damage to what one cast hit, in order along the ray: shields may
	/// reflect it, each block takes what its armour allows and the remainder goes on, a grazing
	/// hit may ricochet. The owning shell is asked after each block whether its fuses fire.
	/// </summary>
	public class ProjectileDamage
	{
		/// <summary>
		/// Called with the depth travelled inside blocks, the block hit, whether the shell is spent,
		/// and whether it ricocheted; true when the shell detonated.
		/// </summary>
		public Func<Length, GridCastHit, bool, bool, bool> fnPenDepth { get; set; }

		/// <summary>Called when a shield is struck; true ends the shell there.</summary>
		public Func<GridCastHit, bool> fnShieldHit { get; set; }

		/// <summary>
		/// Works through the hits of one step. Returns false when nothing was struck; otherwise
		/// finalPosition is where the shell is this step's end, and pState says whether it is
		/// finished and where it now flies.
		/// </summary>
		public bool ProcessAll(ProjectileImpactState pState, GridCastReturn hits, float distance, out Vector3 finalPosition)
		{
			finalPosition = Vector3.zero;
			bool anyHit = false;
			for (int i = 0; i < hits.SortedHits.Count; i++)
			{
				GridCastHit hit = hits.SortedHits[i];
				if (hit.DamageableObject == null || hit.DamageableObject == pState.DontHitAgain)
				{
					continue;
				}
				Vector3 direction = pState.VelocityVector.normalized;
				if (!anyHit)
				{
					// Where the step ends when the shell passes through everything it hit.
					finalPosition = hit.InPointGlobal - hit.RayDirection * hit.TotalLengthOfRay + hit.RayDirection * distance;
					anyHit = true;
				}
				if (hit.HitSource == HitSource.Shield)
				{
					if (fnShieldHit != null && fnShieldHit(hit))
					{
						pState.ProjectileFinished = true;
						finalPosition = hit.InPointGlobal;
						return true;
					}
					ShieldProjector shield = hit.BlockHit as ShieldProjector;
					float angle = Vector3.Angle(-direction, hit.GlobalNormal);
					if (shield != null && shield.Reflect(new Angle(angle, AngleUnit.Degrees), Aux.Rnd.NextFloat(0f, 1f) + pState.ShieldPiercing))
					{
						Bounce(pState, hit, direction);
						finalPosition = hit.InPointGlobal + hit.GlobalNormal * 0.05f;
						return true;
					}
					continue;
				}
				pState.FirstSurfaceHit();
				if (hit.ConstructInvolved != null)
				{
					pState.Fusing.LastBlockHit = hit.ConstructInvolved;
				}
				float penetration = (float)hit.PenetrationLengthIntoBlock.Meters;
				ProjectileDamageDescription damage = new ProjectileDamageDescription(pState.Gunner, pState.KineticDamage, pState.ArmourPiercing);
				damage.FromAir = hit.From;
				damage.PenetrationLength = penetration;
				// Impact (melee) damage ignores armour stacking and the angle of the armour.
				if (!pState.ApplyAsMeleeDamage)
				{
					damage.AngleOfIncidenceDegrees = Mathf.Min(89f, Vector3.Angle(-direction, hit.GlobalNormal));
					damage.ArmourClassModifierBasedOnSurroundingComponents = hits.GetArmorStackingBonusForIndex(i);
				}
				hit.DamageableObject.ApplyDamage(damage);
				pState.KineticDamage = damage.DamagePotential;
				pState.PenetrationDepthSoFar += penetration;
				if (pState.GravitonForce > 0f && hit.ConstructInvolved != null)
				{
					hit.ConstructInvolved.iMain.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(direction * pState.GravitonForce, hit.InPointGlobal));
					pState.GravitonForce = 0f;
				}
				Length depth = new Length(pState.PenetrationDepthSoFar);
				if (damage.Ricochet)
				{
					pState.PlayCrunch(hit.InPointGlobal);
					Bounce(pState, hit, direction);
					finalPosition = hit.InPointGlobal + hit.GlobalNormal * 0.05f;
					if (fnPenDepth != null && fnPenDepth(depth, hit, false, true))
					{
						pState.ProjectileFinished = true;
					}
					return true;
				}
				if (pState.KineticDamage <= 0f)
				{
					// Spent inside this block.
					pState.PlayCrunch(hit.InPointGlobal);
					finalPosition = hit.InPointGlobal;
					pState.ProjectileFinished = true;
					fnPenDepth?.Invoke(depth, hit, true, false);
					return true;
				}
				if (fnPenDepth != null && fnPenDepth(depth, hit, false, false))
				{
					finalPosition = hit.InPointGlobal;
					pState.ProjectileFinished = true;
					return true;
				}
			}
			return anyHit;
		}

		/// <summary>Sends the shell off the surface it struck, keeping its speed.</summary>
		private static void Bounce(ProjectileImpactState pState, GridCastHit hit, Vector3 direction)
		{
			pState.VelocityVector = Vector3.Reflect(direction, hit.GlobalNormal) * pState.VelocityVector.magnitude;
			pState.DontHitAgain = hit.DamageableObject;
		}
	}
}
