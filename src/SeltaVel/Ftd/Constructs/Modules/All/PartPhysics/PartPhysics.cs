/*
 * Tracks a construct's velocities, the mass of its own blocks, a total mass that includes
 * subconstructs below it, and its inertia tensor. Before blocks initialise, it builds the tensor
 * and registers both as a phase-0 pool job and as a before-fixed-update callback. After they
 * initialise, it seeds the masses from all blocks and computes the first total and tensor. Block
 * additions and removals adjust the module mass and flag the tensor for recalculation; the
 * main-thread hook refreshes velocities and the tensor, and the pool job rebuilds the total-mass
 * list.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.PartPhysics
{
	[ConstructModule(typeof(IPartPhysics), typeof(IPartPhysicsRestricted))]
	public class PartPhysics : AllConstructModule, IPartPhysics, IPartPhysicsRestricted, IRestrictedModuleInterface, IFullModuleInterface, IThreadTask
	{
		/// <summary>
		/// Set only on the main construct; while it stays null, BeforeFixedUpdate derives
		/// velocities from TotalMass.GetFilteredUnroundedLcom instead.
		/// </summary>
		private Rigidbody _rigidBodyIfApplicable;

		/// <summary>
		/// Both completion flags return false and are virtual, so a subclass can require completion
		/// within the phase or the frame.
		/// </summary>
		public virtual bool HasToBeFinishedAtTheEndOfThePhase
		{
			get
			{
				return false;
			}
		}

		public virtual bool HasToBeFinishedAtTheEndOfTheFrame
		{
			get
			{
				return false;
			}
		}

		public IVelocities iVelocities
		{
			get
			{
				return (IVelocities)Velocities;
			}
		}

		public SeltaVel.Common.Masses.IModuleMass MassInterface
		{
			get
			{
				return (SeltaVel.Common.Masses.IModuleMass)Mass;
			}
		}

		public SeltaVel.Common.Masses.ITotalMass TotalMassInterface
		{
			get
			{
				return (SeltaVel.Common.Masses.ITotalMass)TotalMass;
			}
		}

		public InertiaTensorCalculation InertiaTensor { get; private set; }

		public ConstructableVelocities Velocities { get; } = new ConstructableVelocities();


		public SeltaVel.Common.Masses.ModuleMass Mass { get; } = new SeltaVel.Common.Masses.ModuleMass();


		public SeltaVel.Common.Masses.ConstructableMass TotalMass { get; } = new SeltaVel.Common.Masses.ConstructableMass();


		public PartPhysics(AllConstruct C)
			:base(C)
		{
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			// GameObject may be null, in which case the tensor is built with a null rigidbody.
			Rigidbody constructRigidbody = base._construct.GameObject?.GetComponent<Rigidbody>();
			InertiaTensor = new InertiaTensorCalculation(constructRigidbody);
			GameEvents.Pool.Phases[0].AddJob<PartPhysics>(this);
			((ISchedulerRestricted)base._construct.Main.Scheduler).RegisterForBeforeFixedUpdate(BeforeFixedUpdate);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			// Registrations are removed before release; the owned velocity, mass and tensor
			// objects are cleaned up only after release.
			if (phase == CleanUpPhase.BeforeInstanceRelease)
			{
				((ISchedulerRestricted)base._construct.Main.Scheduler).UnregisterForBeforeFixedUpdate(BeforeFixedUpdate);
				GameEvents.Pool.Phases[0].RemoveJob(this);
			}
			else if (phase == CleanUpPhase.AfterInstanceRelease)
			{
				Velocities?.CleanUp();
				Mass?.CleanUp();
				TotalMass?.CleanUp();
				InertiaTensor?.CleanUp();
				InertiaTensor = null;
			}
		}

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			Mass.Initialise(base._construct.AllBasicsRestricted.AliveAndDead.Blocks, (IThreadedGameObject)base._construct.GameObject);
			if (base._construct.IsMain)
			{
				_rigidBodyIfApplicable = base._construct.GameObject?.GetComponent<Rigidbody>();
				TotalMass.Initialise(_rigidBodyIfApplicable, (IThreadedGameObject)base._construct.GameObject);
			}
			else
			{
				TotalMass.Initialise((Rigidbody)null, (IThreadedGameObject)base._construct.GameObject);
			}
			// Adding its own mass here means the first CalculateMass, which runs before any
			// Perform call, already counts this construct's blocks.
			TotalMass.OtherMasses.Add((SeltaVel.Common.Masses.IModuleMass)Mass);
			TotalMass.CalculateMass();
			InertiaTensor.CalculateIntertialTensorFast(TotalMass.LCOM, base._construct.AllBasicsRestricted.AliveAndDead.Blocks);
		}

		public override void BlockRemoved(Block B, Removed removeType)
		{
			// Passes the item weight as kilograms; the tensor is only flagged here and is
			// recomputed later through InertiaTensor.RunUpdate.
			Mass.BlockLost((SeltaVel.Common.Masses.IHasMass)B, new SeltaVel.Core.Units.Mass(B.item.Weight, SeltaVel.Core.Units.MassUnit.Kilogram));
			InertiaTensor.RecalculationNeeded = true;
		}

		public override void BlockAdded(Block B, Added addType)
		{
			Mass.BlockAdded((SeltaVel.Common.Masses.IHasMass)B, new SeltaVel.Core.Units.Mass(B.item.Weight, SeltaVel.Core.Units.MassUnit.Kilogram));
			InertiaTensor.RecalculationNeeded = true;
		}

		[MainThread("Done on main thread")]
		private void BeforeFixedUpdate(ITimeStep dt)
		{
			if (_rigidBodyIfApplicable != null)
			{
				Velocities.UpdateFromRigidbody((IThreadedGameObject)base._construct.GameObject, _rigidBodyIfApplicable.velocity, _rigidBodyIfApplicable.angularVelocity);
			}
			else
			{
				Velocities.Update((IThreadedGameObject)base._construct.GameObject, TotalMass.GetFilteredUnroundedLcom((ITimer)dt), Vector3.zero);
			}
			// Runs every fixed step using the LCOM that TotalMass last computed.
			InertiaTensor.RunUpdate(TotalMass.LCOM, base._construct.AllBasicsRestricted.AliveAndDead.Blocks);
		}

		[ExtraThread("Done on extra thread")]
		public void Perform(ITimeStep dt)
		{
			// Clears the list first so it is rebuilt from scratch on each run instead of growing;
			// subconstructs that no longer exist are logged and skipped, and this module's own
			// mass is added last.
			TotalMass.OtherMasses.Clear();
			foreach (SubConstruct item in base._construct.AllBasicsRestricted.AllSubconstructsBelowUs)
			{
				if (item.Exists)
				{
					TotalMass.OtherMasses.Add(((IPartPhysicsRestricted)item.PartPhysics).MassInterface);
				}
				else
				{
					Debug.Log((object)"We have a sub constructable in our list but it's been deleted");
				}
			}
			TotalMass.OtherMasses.Add((SeltaVel.Common.Masses.IModuleMass)Mass);
			TotalMass.CalculateMass();
		}
	}
}
