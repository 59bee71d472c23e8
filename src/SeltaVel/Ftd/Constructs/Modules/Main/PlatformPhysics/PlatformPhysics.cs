/*
 * Drives the construct's rigidbody from forces computed in a sequenced task. Before blocks
 * initialise, it configures the rigidbody, registers a fixed-update hook and adds itself to the
 * AI/propulsion physics sequence. After blocks initialise, it builds the drag calculator from the
 * skin calculator's six face lists and adds a drag update task to the skin sequence. Each Perform
 * gathers requested forces, gravity and drag into Forces and queues a copy of the totals through
 * ApplyForceCallback, which writes them to the rigidbody later. The fixed-update hook reapplies
 * mass and inertia after collider changes and keeps the body awake.
 */
using System;
using System.Security;

using SeltaVel.Common.Drag;
using SeltaVel.Common.Explosions;
using SeltaVel.Common.Forces;
using static SeltaVel.Common.Forces.ForcePools;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructables.Physics;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Ftd.Planets;
using SeltaVel.Modding;
using SeltaVel.Profiling;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics
{
	[ConstructModule(typeof(IPlatformPhysics), typeof(IPlatformPhysicsRestricted))]
	public class PlatformPhysics : MainConstructModule, IPlatformPhysics, IPlatformPhysicsRestricted, IThreadTask
	{
		public VehicleForces Forces { get; private set; } = new VehicleForces(1000);

		public IPartPhysics OurPhysicsModule;

		private Rigidbody _myRigidbody;

		private ApplyForceCallback _forceApplyCallback;

		private DragCalcUpdateTask _dragTask;

		public VehicleDragModule DragCalculator = null;

		public AeroHeating AeroHeating = null;

		public bool HasToBeFinishedAtTheEndOfThePhase
		{
			get
			{
				return false;
			}
		}

		public bool HasToBeFinishedAtTheEndOfTheFrame
		{
			get
			{
				return false;
			}
		}

		public IExplosionRegulator ExplosionRegulator { get; private set; }

		public Rigidbody GetRigidbody()
		{
			return this._myRigidbody;
		}

		public Vector3 LocalDragForce { get; set; }

		public float AltitudeThrustModifier { get; private set; }

		public PlatformPhysics(MainConstruct mainConstruct) : base(mainConstruct)
		{
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			this.OurPhysicsModule = base._construct.PartPhysics;

			try
			{
				// A SecurityException from the rigidbody setup is caught and ignored, so the
				// remaining links below are still made.
				this.TryConfigureRigidbody();
			}
			catch (SecurityException)
			{
			}

			this.ExplosionRegulator = new ExplosionRegulatorVehicle(this);

			base._construct.Scheduler.RegisterForFixedUpdateTwo(new Action<ITimeStep>(this.RunFixedUpdate));
			SequentialTaskStore.AddTask(base._construct.AiPropulsionPhysicsSequence, 4, this);

			this.AeroHeating = new AeroHeating(base._construct);

			this._forceApplyCallback = new ApplyForceCallback(this);
		}

		private void TryConfigureRigidbody()
		{
			if (base._construct.GameObject != null)
			{
				this._myRigidbody = base._construct.GameObject.GetComponent<Rigidbody>();

				// A sleep threshold of 0 keeps the body from sleeping. Unity's own drag and
				// gravity are turned off because Perform adds both itself.
				this._myRigidbody.WakeUp();
				this._myRigidbody.sleepThreshold = 0f;
				this._myRigidbody.drag = 0f;
				this._myRigidbody.useGravity = false;
			}
		}

		/// <summary>
		/// This starts true so the first fixed update reapplies the inertia tensor and total mass.
		/// </summary>
		private bool _collidersChanged = true;

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			base.LinkUpExternallyAfterBlocksInitialising();

			this.OurPhysicsModule = base._construct.PartPhysics;

			var skinCalc = base._construct.SkinCalc;

			DragCalculator = new VehicleDragModule(4f, 0.2f);
			DragCalculator._calcs.SetLists(skinCalc.up_l, skinCalc.down_l, skinCalc.left_l, skinCalc.right_l, skinCalc.front_l, skinCalc.back_l);
			this._dragTask = new DragCalcUpdateTask(base._construct, DragCalculator);

			// The task goes at position 1 of the skin calculation sequence; MainConstructSkinCalc
			// adds itself at position 0 of the same sequence.
			SequentialTaskStore.AddTask(base._construct.SkinCalculationSequence, 1, this._dragTask);
		}

        protected override void CleanUp(CleanUpPhase phase)
		{
			// FinalCleanUp detaches this module from the scheduler and from both task sequences,
			// then releases the drag task. Any other phase releases Forces and DragCalculator and
			// disposes the explosion regulator.
			if (phase == CleanUpPhase.FinalCleanUp)
			{
				base._construct.Scheduler.UnregisterForFixedUpdateTwo(new Action<ITimeStep>(this.RunFixedUpdate));
				SequentialTaskStore.RemoveTask(base._construct.AiPropulsionPhysicsSequence, this);
				SequentialTaskStore.RemoveTask(base._construct.SkinCalculationSequence, _dragTask);
				this._dragTask.FinishedWith();
				this._dragTask = null;

				OurPhysicsModule = null;
			}
			else
			{
				if (Forces != null)
				{
					Forces.CleanUpOnDestroy();
					Forces = null;
				}

				if (DragCalculator != null)
				{
					DragCalculator.CleanUpOnDestroy();
					DragCalculator = null;
				}

				ExplosionRegulator.DisposeOf();
			}
		}

		public void RequestForce(IVehicleForce force)
		{
			if (force != null)
			{
				Forces.Add(force);
			}
		}

		public void CollidersChanged()
		{
			this._collidersChanged = true;

			// This reapplies mass and inertia at once when the physics module and its parts exist.
			// It also sets the flag so RunFixedUpdate reapplies them again on the next fixed step.
			this.OurPhysicsModule?.InertiaTensor?.Reapply();
			this.OurPhysicsModule?.TotalMass?.Reapply();
		}

		public void HoldStill()
		{
			// The Unity object test also fails for a destroyed rigidbody. Velocity is only zeroed
			// on a non-kinematic body.
			if (this._myRigidbody && !this._myRigidbody.isKinematic)
			{
				this._myRigidbody.velocity = Vector3.zero;
			}
		}

		protected void RunFixedUpdate(ITimeStep dt)
		{
			if (this._collidersChanged)
			{
				this._collidersChanged = false;

				this.OurPhysicsModule.InertiaTensor.Reapply();
				this.OurPhysicsModule.TotalMass.Reapply();
			}

			if (this._myRigidbody != null && this._myRigidbody.IsSleeping()) this._myRigidbody.WakeUp();
		}

		public void Perform(ITimeStep dt)
		{
			// The order below matters. Drag is computed from current velocities first. Then
			// external requests and gravity are gathered into Forces. Requested forces are then
			// resolved about the centre of mass, and drag is folded in to produce the totals.
			if (this.Active)
			{
				float profStart = P.Active ? AbstractModule<PhysicsProfiler>.Instance.VehicleFixedUpdate.Start() : 0;

				this.AltitudeThrustModifier = Planet.i.World.Physics.GetAirDensityForAltitude(this.OurPhysicsModule.TotalMass.GCOM.y);

				this.DragCalculator.SetLocalVelocities(this.OurPhysicsModule.iVelocities.LocalVelocityVector, this.OurPhysicsModule.iVelocities.LocalAngularVelocityVector, this.OurPhysicsModule.iVelocities.VelocityVector);
				var drag = this.DragCalculator.FixedUpdateDrag(base._construct.GameObject, this.OurPhysicsModule.TotalMass.LCOM, Planet.i.World.Physics.GetAirDensityForAltitude(this.OurPhysicsModule.TotalMass.GCOM.y));

				AeroHeating.AddHeating(drag.LocalAirDragForces);

				var profCalcapplyStart = P.Active ? AbstractModule<PhysicsProfiler>.Instance.CalculateAndApplyForces.Start() : 0;

				//Finally we pass our intentions to forcecalc
				base._construct.ForceAddition.ApplyTo(this.Forces, base._construct.GameObject);

				this.ApplyGravity();

				this.Forces.CalculateRequestedForces(this.OurPhysicsModule.TotalMass.GCOM, OurPhysicsModule.TotalMass.LCOM, base._construct.SafeRotation);

				var forcesToApply = this.Forces.AddDragForceToCalculation(GetDrags(drag), this.OurPhysicsModule.Velocities.VelocityVector, (float)this.OurPhysicsModule.TotalMass.TotalMass.UnitySimulationMass, this.OurPhysicsModule.TotalMass.GCOM, this.OurPhysicsModule.TotalMass.LCOM, base._construct.GameObject);

				if (P.Active) AbstractModule<PhysicsProfiler>.Instance.CalculateAndApplyForces.Finish(profCalcapplyStart);

				LocalDragForce = drag.LocalDragForces;

				if (P.Active) AbstractModule<PhysicsProfiler>.Instance.VehicleFixedUpdate.Finish(profStart);

				// Totals are only queued for the rigidbody while in game; outside the game the
				// calculation still runs but nothing is applied.
				if (Constants.Get.IsInGame)
				{
					this._forceApplyCallback.Enqueue(drag.RigidbodyAngularDragCoefficient, forcesToApply);
				}
			}
		}

		private void ApplyGravity()
		{
			// Gravity goes in as a pooled centre-of-mass force of type VelocityChange. It is
			// computed from the height of the global centre of mass and the simulation mass.
			this.RequestForce(ComForcePool.Acquire().Initialise(StaticPhysics.GravityReturnForce(this.OurPhysicsModule.TotalMass.GCOM.y, (float)this.OurPhysicsModule.TotalMass.TotalMass.UnitySimulationMass), enumForceType.VelocityChange));
		}

		public Drags GetDrags(Drags drag)
		{
			// The drag is returned unchanged only when the construct is moving and not held by a
			// tractor beam. Otherwise a Drags with only GlobalDragForces set, to zero, is
			// returned.
			if (OurPhysicsModule.Velocities.VelocityMagnitude > 0)
			{
				//Tractors use a large amount of Z drag to keep the engines behind
				//This is a noticeable problem when directly controlling them.
				//As we don't care about drag in these circumstances we're going to remove it
				if (!base._construct.DockingRestricted.AmIBeingTractored())
					return drag;
			}

			return new Drags { GlobalDragForces = Vector3.zero };
		}

		public Vector3 GetWorldDragApplicationPosition()
		{
			return this.Forces.DragForce.GlobalPositionOfZDragApplication;
		}

		public string GetDragString(Vector3i dirVector, bool withFriction = false)
		{
			return this.DragCalculator.GetDragString(dirVector, withFriction);
		}

		public string GetAngularDragString()
		{
			return this.DragCalculator.GetAngularDragString();
		}

		/// <summary>
		/// Carries the angular drag coefficient and a copy of the total forces from Perform to the
		/// point where they are written to the rigidbody.
		/// </summary>
		private class ApplyForceCallback : CallbackWithObjects<PlatformPhysics, float, VehicleTotalForceCopy>
		{
			private readonly EveryFrameChecker_FixedUpdate _consistencyCheck = new EveryFrameChecker_FixedUpdate();
			public ApplyForceCallback(PlatformPhysics obj) : base(obj)
			{
			}

			protected override void ApplyTo(PlatformPhysics obj, float rigidbodyAngularDragCoefficient, VehicleTotalForceCopy forces)
			{
				if (obj._myRigidbody != null)
				{
					// A NaN coefficient is logged and not assigned, leaving the previous angular
					// drag in place.
					if (!float.IsNaN(rigidbodyAngularDragCoefficient))
					{
						obj._myRigidbody.angularDrag = rigidbodyAngularDragCoefficient;
					}
					else
					{
						AdvLogger.LogError($@"Rigidbody Angular Drag Coefficient NaN on {obj._construct.GetName()}. Not assigning anything.", LogOptions.FileLog | LogOptions.SendAutomaticReportToDeveloper);
					}

					// Clean-up sets Forces to null, so a queued callback arriving after that
					// applies nothing. The last argument is true only while the construct's NI is
					// both responding and active.
					if (obj.Forces != null)
					{
						obj.Forces.ApplyRequestedForce(obj._myRigidbody, forces, obj._construct.NI.IsResponding && obj._construct.NI.IsActive);
					}
				}
			}
		}
	}
}
