/*
 * Applies water drag from big rudder segments as forces on the main construct. After blocks
 * initialise, the module adds itself as a task to the construct's AI propulsion physics sequence,
 * and it removes itself on total cleanup. Each Perform gathers this construct and every construct
 * below it, then visits every rudder segment on each of them. For each segment it smooths that
 * segment's local velocity and requests one rudder-type force from the main construct's platform
 * physics, scaled by how far the segment is under water.
 */
using System.Collections.Generic;
using SeltaVel.Common.Forces;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Modding;
using UnityEngine;



namespace SeltaVel.Ftd.Constructs.Modules.All.BigRudders
{
	[ConstructModule(typeof(IBigRudder), typeof(IBigRudderRestricted))]
	public class MainConstructBigRudderModule : MainConstructModule, IBigRudder, IBigRudderRestricted, IThreadTask
	{
		public bool HasToBeFinishedAtTheEndOfThePhase { get; }

		public bool HasToBeFinishedAtTheEndOfTheFrame { get; }


		public MainConstructBigRudderModule(MainConstruct construct) : base(construct)
		{
		}

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			base.LinkUpExternallyAfterBlocksInitialising();
			// The module registers itself, with the value 3, through its IThreadTask Perform; the
			// construct's sequence must already exist at this point.
			SequentialTaskStore.AddTask(_construct.AiPropulsionPhysicsSequence, 3, this);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.Total)
			{
				SequentialTaskStore.RemoveTask(_construct.AiPropulsionPhysicsSequence, this);
			}
		}

		/// <summary>
		/// Reused buffer that Perform clears and refills on every run, so no new list is allocated
		/// each step.
		/// </summary>
		private List<AllConstruct> _constructs = new List<AllConstruct>();

		public void Perform(ITimeStep dt)
		{
			_constructs.Clear();
			_construct.AllBasics.GetAllConstructsBelowUsAndIncludingUs(_constructs);

			foreach (AllConstruct processAllConstruct in _constructs)
			{
				RunOnConstruct(processAllConstruct);
			}
		}

		private void RunOnConstruct(AllConstruct construct)
		{
			foreach (BigRudder processBigRudder in construct.BlockTypeStorageSpecific.RudderSegments.Blocks)
			{
				RunOnSegment(construct, processBigRudder);
			}
		}

		private void RunOnSegment(AllConstruct rudderConstruct, BigRudder segment)
		{
			// Submersion is 1 at or below the wave surface, 0.5 when the altitude is 0.5, and 0 at
			// an altitude of 1 or more.
			float submersion = Mathf.Clamp01(1f - segment.AltitudeAboveWaves);

			// Below 1% submersion no force is requested, and the smoothed velocity is reset so the
			// next wet step seeds from the raw rate.
			if (submersion < 0.01f)
			{
				segment._velocityLerp = Vector3.zero;
			}
			else
			{
				Vector3 linearRate = rudderConstruct.VibrationRestricted.GetLinearRate(segment.LocalPosition);

				// A zero vector marks a fresh start, so the rate is copied instead of lerped up
				// from zero. Otherwise, at time scale 1 the value moves 10% toward the new rate
				// per run.
				if (segment._velocityLerp == Vector3.zero)
				{
					segment._velocityLerp = linearRate;
				}
				else
				{
					segment._velocityLerp = Vector3.Lerp(segment._velocityLerp, linearRate, 0.1f * GameTimer.Instance.TimeScaleCache);
				}

				float speedSquared = segment._velocityLerp.sqrMagnitude;
				// The squared speed is capped at 50 with stabilizeY and at 20 without: a speed of
				// 6 gives 36, which becomes 20 without stabilizeY.
				speedSquared = Mathf.Min((float)(segment.Data.stabilizeY.Us ? 50 : 20), speedSquared);
				// The magnitude of forceScale counts up to 1, and the minus sign makes the force
				// oppose motion. For example, 20 × 0.5 × -10 gives -100.
				float forceMagnitude = -10f * speedSquared * Mathf.Min(1f, Mathf.Abs(segment.forceScale));
				Vector3 normalized = segment._velocityLerp.normalized;
				float upAlignment = Vector3.Dot(segment.GameWorldUp, normalized);
				// Equals n(n·up) − up: it lies in the plane of the velocity and up, and is
				// perpendicular to the velocity.
				Vector3 perpendicular = Vector3.Cross(normalized, Vector3.Cross(normalized, segment.GameWorldUp));
				// Both parts scale with the up alignment, so purely horizontal motion produces no
				// force. The part along the velocity uses the absolute value, and the side part
				// keeps the sign.
				Vector3 forceDirection = forceMagnitude * normalized * Mathf.Abs(upAlignment);
				Vector3 trueForceDirection = -forceMagnitude * perpendicular * upAlignment;
				Vector3 localPosition = segment.GameWorldPosition;

				// With stabilizeY, both parts are flattened onto the horizontal plane. The
				// application point then keeps its local x and z but takes the local y of the
				// centre of mass.
				if (segment.Data.stabilizeY.Us)
				{
					forceDirection = Vector3.ProjectOnPlane(forceDirection, Vector3.up);
					trueForceDirection = Vector3.ProjectOnPlane(trueForceDirection, Vector3.up);
					localPosition = _construct.SafeGlobalToLocal(localPosition);
					localPosition.y = _construct.PartPhysics.TotalMassInterface.LCOM.y;
					localPosition = _construct.SafeLocalToGlobal(localPosition);
				}

				_construct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise((forceDirection + trueForceDirection) * submersion, localPosition, enumForceType.RudderType));
			}
		}
	}
}
