// Replacement for the framework's CommonVehicleThrusterManager, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Common.Controls.Thrusters
{
	/// <summary>
	/// A construct's propulsion modules: registered by their blocks, scored, and sorted into the
	/// sets that push the construct along, and turn it about, each axis.
	/// </summary>
	public abstract class CommonVehicleThrusterManager<TConstruct, TBlock, TBlockPart> : AbstractMainConstructModule<TConstruct, TBlock, TBlockPart>, IJetBalancing
	{
		protected CommonVehicleThrusterManager(TConstruct construct) : base(construct)
		{
			BalancedForwards = Pushing(Orientations.Forwards);
			BalancedBackwards = Pushing(Orientations.Backwards);
			BalancedUpwards = Pushing(Orientations.Up);
			BalancedDownwards = Pushing(Orientations.Down);
			BalancedSideStepLeft = Pushing(Orientations.Left);
			BalancedSideStepRight = Pushing(Orientations.Right);
			BalancedNoseUp = Turning(t => t.x < 0f);
			BalancedNoseDown = Turning(t => t.x > 0f);
			BalancedYawLeft = Turning(t => t.y < 0f);
			BalancedYawRight = Turning(t => t.y > 0f);
			BalancedRollLeft = Turning(t => t.z > 0f);
			BalancedRollRight = Turning(t => t.z < 0f);
		}

		public List<IPropulsionModule> Modules { get; } = new List<IPropulsionModule>();

		public int WaterThrusters { get; private set; }

		/// <summary>
		/// The lift of the wings, where it acts relative to the centre of mass.
		/// </summary>
		public Vector3 WingLiftPoint { get; private set; }

		public Vector3 WingLiftForce { get; private set; }

		public Vector3 LastSoundVelocity { get; private set; }

		public float LastSoundPowerFraction { get; private set; }

		public ThrusterBalance BalancedForwards { get; private set; }
		public ThrusterBalance BalancedBackwards { get; private set; }
		public ThrusterBalance BalancedUpwards { get; private set; }
		public ThrusterBalance BalancedDownwards { get; private set; }
		public ThrusterBalance BalancedSideStepLeft { get; private set; }
		public ThrusterBalance BalancedSideStepRight { get; private set; }
		public ThrusterBalance BalancedNoseUp { get; private set; }
		public ThrusterBalance BalancedNoseDown { get; private set; }
		public ThrusterBalance BalancedYawLeft { get; private set; }
		public ThrusterBalance BalancedYawRight { get; private set; }
		public ThrusterBalance BalancedRollLeft { get; private set; }
		public ThrusterBalance BalancedRollRight { get; private set; }

		protected abstract void GetWingForce(out Vector3 liftPointRelativeToCom, out Vector3 liftForce);

		private ThrusterBalance Pushing(Orientations orientation)
		{
			return new ThrusterBalance(() => Modules, m => m.OrientationWithRespectToConstruct == orientation);
		}

		private ThrusterBalance Turning(Func<Vector3, bool> wanted)
		{
			return new ThrusterBalance(() => Modules, m => wanted(Torque(m)));
		}

		/// <summary>
		/// The turn a module gives about the centre of mass of the main hull, for each unit of force.
		/// </summary>
		private static Vector3 Torque(IPropulsionModule module)
		{
			RespondingModule responding = module as RespondingModule;
			if (responding == null || responding.User == null)
			{
				return Vector3.zero;
			}
			return Vector3.Cross(responding.User.GetPositionRelativeToCentreOfMassOfMainHull(), ThrusterBalance.Direction(module.OrientationWithRespectToConstruct));
		}

		public void AddPropulsion(IPropulsionModule module)
		{
			if (module == null || Modules.Contains(module))
			{
				return;
			}
			Modules.Add(module);
			Changed();
		}

		public void RemovePropulsion(IPropulsionModule module)
		{
			if (Modules.Remove(module))
			{
				Changed();
			}
		}

		/// <summary>
		/// The force all the propulsion can give at its power scale.
		/// </summary>
		public float GetPropulsionScore()
		{
			float score = 0f;
			foreach (IPropulsionModule module in Modules)
			{
				score += Math.Abs(module.NominalMaxForce * module.PowerScale.Us);
			}
			return score;
		}

		/// <summary>
		/// Plays no sound here; the speed and power asked for are kept.
		/// </summary>
		public void SoundEffects(Vector3 velocity, float fractionOfPowerProvided)
		{
			LastSoundVelocity = velocity;
			LastSoundPowerFraction = fractionOfPowerProvided;
		}

		/// <summary>
		/// Keeps the wing lift up to date each fixed update.
		/// </summary>
		protected void UpdateThrusterSet(ITimeStep dt)
		{
			Vector3 point;
			Vector3 force;
			GetWingForce(out point, out force);
			WingLiftPoint = point;
			WingLiftForce = force;
		}

		private void Changed()
		{
			int water = 0;
			foreach (IPropulsionModule module in Modules)
			{
				if (module.Type == PropulsionBlockType.Water)
				{
					water++;
				}
			}
			WaterThrusters = water;
			foreach (ThrusterBalance balance in new[] { BalancedForwards, BalancedBackwards, BalancedUpwards, BalancedDownwards, BalancedSideStepLeft, BalancedSideStepRight, BalancedNoseUp, BalancedNoseDown, BalancedYawLeft, BalancedYawRight, BalancedRollLeft, BalancedRollRight })
			{
				balance.ModulesVersion++;
			}
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.FinalCleanUp)
			{
				Modules.Clear();
			}
		}
	}
}
