/*
 * Decides how each projectile step is tested for collisions, switching between a cheap look-ahead
 * probe and a full per-step cast. CastMe is called once per step. In cheap mode it probes every
 * tenth call with a ray stretched to thirty times the step length, and a probe hit, or missile
 * interaction being on, switches to full casting. Full casting runs Cast each step against
 * constructs, balloons, shields, avatars and optionally missiles, and passes hits to DamageSystem.
 * It counts down 40 steps from the last hit before returning to cheap mode. The counters belong to
 * the instance, so Reset clears them before the instance is reused.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Constructs.Modules.All.Basics;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.GridCasts;
using SeltaVel.Profiling;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	public class ProjectileCastingSystem : IProjectileCastingSystem
	{
		/// <summary>
		/// Counts calls in cheap mode; the probe fires when this is a multiple of _castingModulus.
		/// </summary>
		private int _castIndex;

		/// <summary>
		/// Steps of full casting left; any value above zero means full casting is on.
		/// </summary>
		private int _fullCastingCounter;

		private int _counterMaxValue = 40;

		private int _castingModulus = 10;

		/// <summary>
		/// Scale on the probe length: with a step of 2 units the probe spans 60, about the next 30
		/// steps, so probing only every 10th step still covers the path ahead with overlap.
		/// </summary>
		private float _castingRangeModifier = 30f;

		/// <summary>
		/// One caster is shared by CastTest and Cast and set up afresh for each cast.
		/// </summary>
		private readonly GridCasting _ourGridCaster = new GridCasting();

		public ProjectileDamage DamageSystem { get; set; }

		public Func<Func<Vector3>, Vector3, Vector3, GridCastHit, bool> fnInertialFusing { get; set; }

		public bool InteractWithMissilesAndCrams { get; set; }

		private bool _fullCasting => _fullCastingCounter > 0;

		public void Reset()
		{
			_castIndex = 0;
			_fullCastingCounter = 0;
		}

		public ProjectileUpdateType CastMe(ProjectileImpactState pState, ISettablePositionAndRotation myTransform, Vector3 newPosition, Vector3 currentPosition, Vector3 normalisedDirection, float distance, Vector3 velocity)
		{
			if (!_fullCasting)
			{
				// Post-increment: the first call (index 0) probes, then calls 10, 20 and so on.
				if (_castIndex++ % _castingModulus == 0)
				{
					// The probe starts at the current position and reaches 30 steps ahead along
					// the same direction.
					ProjectileUpdateType projectileUpdateType = CastTest((newPosition - currentPosition) * _castingRangeModifier + currentPosition, currentPosition, normalisedDirection, distance * _castingRangeModifier, velocity);
					if (projectileUpdateType == ProjectileUpdateType.Ricochet)
					{
						// A probe hit starts full casting and restarts the probe count, so this
						// same call falls through to Cast below.
						_fullCastingCounter = _counterMaxValue;
						_castIndex = 0;
					}
					else if (projectileUpdateType == ProjectileUpdateType.Deactivate)
					{
						return ProjectileUpdateType.Deactivate;
					}
				}
				// Still in cheap mode: move by the plain step, face along the direction and clear
				// DontHitAgain.
				if (!_fullCasting)
				{
					myTransform.RequestPositionShift(newPosition, currentPosition);
					myTransform.AnyThreadRotationSet(normalisedDirection.LookRotation());
					pState.DontHitAgain = null;
				}
			}
			if (_fullCasting)
			{
				return Cast(pState, myTransform, newPosition, currentPosition, normalisedDirection, distance, velocity);
			}
			return ProjectileUpdateType.Nothing;
		}

		/// <summary>
		/// Returns Ricochet to mean that something may lie ahead, not that a bounce happened; only
		/// Ricochet or Nothing come back from here.
		/// </summary>
		private ProjectileUpdateType CastTest(Vector3 newPosition, Vector3 currentPosition, Vector3 normalisedDirection, float distance, Vector3 velocity)
		{
			bool needsCast = false;
			if (InteractWithMissilesAndCrams)
			{
				// Missile interaction needs the full cast on every step, so probing is skipped.
				return ProjectileUpdateType.Ricochet;
			}
			// Casting happens only on a non-client, and only when the segment crosses the active
			// play area and the calculator says a ray is needed.
			if (Net.NotClient && ActivePlayAreaCalculator.Instance.MovesThroughAreaOfPlay(currentPosition, newPosition) && ActivePlayAreaCalculator.Instance.DoINeedToRaycast(currentPosition, normalisedDirection, distance))
			{
				needsCast = true;
			}
			if (needsCast)
			{
				float constructsCastStart = ProjectileProfiler.Instance.CastingConstructs.Start();
				_ourGridCaster.Setup(currentPosition, normalisedDirection, distance, 1, countStartingPoint: true, velocity);
				GridCastReturn gridCastReturn = _ourGridCaster.AllConstructs(StaticConstructablesManager.constructables);
				ProjectileProfiler.Instance.CastingConstructs.Finish(constructsCastStart);
				if (gridCastReturn.HitSomething)
				{
					// Every exit path releases the cast result with FinishedWithForNow.
					gridCastReturn.FinishedWithForNow();
					return ProjectileUpdateType.Ricochet;
				}
				// The construct pass counts the start point; the object passes below do not.
				gridCastReturn.CountStartingPoint = false;
				float objectsCastStart = (P.Active ? ProjectileProfiler.Instance.CastingObjects.Start() : 0f);
				ObjectCasting.Balloons(gridCastReturn);
				ObjectCasting.ShieldsQuick(gridCastReturn, (ShieldProjector t) => t.ShieldData.Type != enumShieldType.none);
				ObjectCasting.Avatars(gridCastReturn);
				if (P.Active)
				{
					ProjectileProfiler.Instance.CastingObjects.Finish(objectsCastStart);
				}
				if (gridCastReturn.HitSomething)
				{
					gridCastReturn.FinishedWithForNow();
					return ProjectileUpdateType.Ricochet;
				}
				gridCastReturn.FinishedWithForNow();
			}
			return ProjectileUpdateType.Nothing;
		}

		/// <summary>
		/// Runs the full cast for one step and applies damage. Returns Deactivate when the
		/// projectile is finished or fused, Ricochet after a processed hit, and otherwise Nothing
		/// after moving by the plain step.
		/// </summary>
		private ProjectileUpdateType Cast(ProjectileImpactState pState, ISettablePositionAndRotation myTransform, Vector3 newPosition, Vector3 currentPosition, Vector3 normalisedDirection, float distance, Vector3 velocity)
		{
			bool needsCast = false;
			if (InteractWithMissilesAndCrams)
			{
				needsCast = true;
			}
			else if (Net.NotClient && ActivePlayAreaCalculator.Instance.MovesThroughAreaOfPlay(currentPosition, newPosition) && ActivePlayAreaCalculator.Instance.DoINeedToRaycast(currentPosition, normalisedDirection, distance + 4f))
			{
				needsCast = true;
			}
			if (needsCast)
			{
				float constructsCastStart = (P.Active ? ProjectileProfiler.Instance.CastingConstructs.Start() : 0f);
				_ourGridCaster.Setup(currentPosition, normalisedDirection, distance + 2f, 15, countStartingPoint: true, velocity);
				// Barrier state is carried in pState from step to step: it seeds the cast here and
				// is written back after the object passes.
				_ourGridCaster.Hits.InitialBarrierCondition = pState.BarrierCondition;
				GridCastReturn gridCastReturn = _ourGridCaster.AllConstructs(StaticConstructablesManager.constructables);
				if (P.Active)
				{
					ProjectileProfiler.Instance.CastingConstructs.Finish(constructsCastStart);
				}
				gridCastReturn.CountStartingPoint = false;
				float objectsCastStart = (P.Active ? ProjectileProfiler.Instance.CastingObjects.Start() : 0f);
				ObjectCasting.Balloons(gridCastReturn);
				ObjectCasting.ShieldsQuick(gridCastReturn, (ShieldProjector t) => t.ShieldData.Type != enumShieldType.none);
				ObjectCasting.Avatars(gridCastReturn);
				pState.BarrierCondition = gridCastReturn.FinalBarrierCondition;
				if (InteractWithMissilesAndCrams)
				{
					ObjectCasting.MissilesAndCrams(gridCastReturn, MissileConstants.CiwsDiameterMultiplier);
				}
				if (P.Active)
				{
					ProjectileProfiler.Instance.CastingObjects.Finish(objectsCastStart);
				}
				if (gridCastReturn.HitSomething)
				{
					Vector3 currentVelocity = pState.VelocityVector;
					// Any hit restarts the 40-step full-casting window.
					_fullCastingCounter = _counterMaxValue;
					Vector3 fpos;
					// ProcessAll reports the final position in fpos. When it returns false, the
					// plain step below applies and the counter drops from 40 to 39.
					if (DamageSystem.ProcessAll(pState, gridCastReturn, distance, out fpos))
					{
						myTransform.RequestPositionShift(fpos, currentPosition);
						if (pState.ProjectileFinished)
						{
							gridCastReturn.FinishedWithForNow();
							return ProjectileUpdateType.Deactivate;
						}
						GridCastHit firstHit = gridCastReturn.FirstHit;
						// The fuse check gets the point just before the hit cell, the velocity
						// before damage and pState's velocity after it.
						if (fnInertialFusing != null && fnInertialFusing(() => firstHit.DynamicJustPriorToCellInPointGlobal, currentVelocity, pState.VelocityVector, firstHit))
						{
							gridCastReturn.FinishedWithForNow();
							return ProjectileUpdateType.Deactivate;
						}
						gridCastReturn.FinishedWithForNow();
						return ProjectileUpdateType.Ricochet;
					}
				}
				gridCastReturn.FinishedWithForNow();
			}
			// No hit was processed this step, so one step of the window is used up.
			_fullCastingCounter--;
			myTransform.RequestPositionShift(newPosition, currentPosition);
			myTransform.AnyThreadRotationSet(normalisedDirection.LookRotation());
			pState.DontHitAgain = null;
			return ProjectileUpdateType.Nothing;
		}
	}
}
