/*
 * Turns wind into sail forces on each physics step. RunFixedUpdate rebuilds the list of sails from
 * the sail blocks of the construct and every subconstruct below it. CalculateForce then derives a
 * forward push and a turning force for each sail from the wind vector and the sail's direction.
 * Both forces are scaled down near the sail top speed and by the altitude modifier before being
 * requested from platform physics.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Explosions;
using SeltaVel.Common.Forces;
using static SeltaVel.Common.Forces.ForcePools;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Sails
{
	/// <summary>
	///     Manages sail forces on a vehicle
	/// </summary>
	public class VehicleSails : MainConstructModule, ISails, ISailsRestricted
	{
		/// <summary>
		///     Your list of sails and their properites
		/// </summary>
		public List<Sail> sails = new List<Sail>();

		public VehicleSails(MainConstruct C) : base(C)
		{
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			// Registered for fixed update so forces are requested at the physics rate. The Early
			// clean-up phase removes this registration before the Late phase releases the sails.
			_construct.Scheduler.RegisterForFixedUpdate(RunFixedUpdate);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			switch (phase)
			{
			case CleanUpPhase.Early:
				_construct.Scheduler.UnregisterForFixedUpdate(RunFixedUpdate);
				return;
			case CleanUpPhase.Late:
				sails.ForEach(delegate(Sail t)
				{
					t.CleanUp();
				});
				sails.Clear();
				return;
			default:
				return;
			}
		}

		private void RunFixedUpdate(ITimeStep dt)
		{
			// The list is cleared and refilled every step, so added or destroyed sail blocks take
			// effect at once.
			sails.Clear();
			IList<SailBlock> sailBlocks = _construct.iBlockTypeStorageSpecific.SailStore.Blocks;
			using (IEnumerator<SailBlock> enumerator = sailBlocks.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					SailBlock block = enumerator.Current;
					// Blocks whose sail is missing or destroyed are skipped.
					if (block.sail)
					{
						sails.Add(block.sail);
					}
				}
			}
			foreach (SubConstruct sc in _construct.AllBasics.AllSubconstructsBelowUs)
			{
				IList<SailBlock> subConstructSailBlocks = sc.iBlockTypeStorageSpecific.SailStore.Blocks;
				using (IEnumerator<SailBlock> enumerator = subConstructSailBlocks.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						SailBlock sailBlock = enumerator.Current;
						if (sailBlock.sail)
						{
							sails.Add(sailBlock.sail);
						}
					}
				}
			}
			CalculateForce();
		}

		private void CalculateForce()
		{
			float forwardForceCoff = 3f;
			float turningFactor = 15f;
			float minWindFrac = 0.4f;
			Vector3 windVector = WorldSpecification.i.Physics.WindDirectionAndMagnitude;
			Vector3 forward = _construct.SafeForward;
			float speedFreefactor = PropulsionConstants.GetSpeedLimitForceFactor((float) _construct.Velocity.magnitude, PropulsionConstants.SailTopSpeed);
			float altitudeFactor = _construct.PlatformPhysicsRestricted.AltitudeThrustModifier;
			foreach (Sail sail in sails)
			{
				// A zero area would divide by zero when the force per area is passed to the sail,
				// so it is raised to 0.1.
				if (sail.area == 0f)
				{
					sail.area = 0.1f;
				}
				Vector3 sidewardForceDirection = sail.GetForwardForceDirection();
				// Only the horizontal part of the sail direction is kept.
				sidewardForceDirection.y = 0f;
				sidewardForceDirection.Normalize();
				if (sail.GetSailType() == enumSailType.threePoint)
				{
					// Three-point sails use the sine of twice the wind angle, and 0.0174532924
					// converts degrees to radians. At 45 degrees the factor is 0.4 + 0.6 × 1 = 1,
					// at 90 degrees it drops to the 0.4 floor, and angles under 90 halve the
					// forward part.
					float windfactor = sail.getUprightFactor();
					float angle = Mathf.Abs(Vector3.Angle(windVector, sidewardForceDirection));
					Vector3 forwardForce = sidewardForceDirection * (minWindFrac + (1f - minWindFrac) * Mathf.Abs(Mathf.Sin(angle * 0.0174532924f * 2f))) * windfactor * sail.area;
					if (angle < 90f)
					{
						forwardForce /= 2f;
					}
					Vector3 sidewardForce = windVector * Mathf.Abs(Mathf.Sin(angle * 0.0174532924f)) * windfactor * sail.area;
					Vector3 totalForce = sidewardForce + forwardForce;
					// The total force is projected onto the vehicle's forward axis. The cosine is
					// floored at 0.1, so a sail always gives some forward push.
					float forwardmax = Mathf.Max(0.1f, Vector3.Dot(forward, totalForce.normalized)) * totalForce.magnitude;
					Vector3 finalForwardForce = forward * forwardmax * forwardForceCoff;
					Vector3 finalTorqueForce = sidewardForce / turningFactor;
					Vector3 position = sail.GetCentralPosition();
					sail.SailForce(totalForce.magnitude / sail.area);
					sail.SetGoodBadWind(forward * forwardmax, sidewardForce / 5f, windVector);
					finalForwardForce *= speedFreefactor * altitudeFactor;
					finalTorqueForce *= speedFreefactor * altitudeFactor;
					_construct.PlatformPhysicsRestricted.RequestForce(ComForcePool.Acquire().Initialise(finalForwardForce, enumForceType.Sail));
					// The forward push is requested without a position, while the side force is
					// requested at the sail's centre.
					_construct.PlatformPhysicsRestricted.RequestForce(Global.Acquire().Initialise(finalTorqueForce, position, enumForceType.Sail));
				}
				else
				{
					// Other sails use the cosine of the wind angle for both parts. Wind along the
					// sail direction (0 degrees) gives the full factor 0.4 + 0.6 × 1 = 1, and wind
					// at 90 degrees gives 0.4 forward and no side force.
					float windfactor = sail.getUprightFactor();
					float anglex = Mathf.Abs(Vector3.Angle(windVector, sidewardForceDirection));
					Vector3 forwardForcex = sidewardForceDirection * (minWindFrac + (1f - minWindFrac) * Mathf.Abs(Mathf.Cos(anglex * 0.0174532924f))) * windfactor * sail.area;
					Vector3 sidewardForcex = windVector * Mathf.Abs(Mathf.Cos(anglex * 0.0174532924f)) * windfactor * sail.area;
					Vector3 totalForcex = sidewardForcex + forwardForcex;
					float forwardmaxx = Mathf.Max(0.1f, Vector3.Dot(forward, totalForcex.normalized)) * totalForcex.magnitude;
					Vector3 finalForwardForcex = forward * forwardmaxx * forwardForceCoff;
					Vector3 finalTorqueForcex = sidewardForcex / turningFactor;
					Vector3 positionx = sail.GetCentralPosition();
					sail.SailForce(totalForcex.magnitude / sail.area);
					sail.SetGoodBadWind(forward * forwardmaxx, sidewardForcex / 5f, windVector);
					finalForwardForcex *= speedFreefactor * altitudeFactor;
					finalTorqueForcex *= speedFreefactor * altitudeFactor;
					_construct.PlatformPhysicsRestricted.RequestForce(ComForcePool.Acquire().Initialise(finalForwardForcex, enumForceType.Sail));
					_construct.PlatformPhysicsRestricted.RequestForce(Global.Acquire().Initialise(finalTorqueForcex, positionx, enumForceType.Sail));
				}
			}
		}
	}
}
