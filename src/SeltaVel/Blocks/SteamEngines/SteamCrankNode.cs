/*
 * Holds the shared state of one connected crank assembly: stored kinetic energy and its cap,
 * rotation speed, and the pistons, generators and rotation callbacks gathered from member blocks.
 * On each relink, PriorToSendingOutFeelers resets the caps, lists and most friction values.
 * Feelers then let member blocks add friction, capacity and themselves. Finally,
 * AfterSendingOutFeelers applies the governor's rpm limit, restores saved energy once, clamps the
 * store and marks the node ready. Energy enters and leaves only through AddKineticEnergy and
 * TakeKineticEnergy, and the speed follows the square root of the stored fraction.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Types;
using UnityEngine;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.SteamEngines
{
	public class SteamCrankNode : GovernedNode<ISteamCrankGovernor>, IHasAngle, ISteamStatsConnector
	{
		public SteamCrankPropeller Propeller { get; set; }

		public SteamCrankTransmission Transmission { get; set; }

		public readonly List<SteamCrankPiston> Pistons = new List<SteamCrankPiston>();

		public readonly List<SteamCrankGenerator> Generators = new List<SteamCrankGenerator>();

		public float MaxRotationHz { get; set; }

		public int RotationDirection { get; set; } = 1;

		public float RotationAngle { get; set; }

		public float MaxKinetic { get; set; }

		public float CurrentKinetic { get; protected set; }

		public float CurrentRotationHz { get; protected set; }

		public float RotationRequest { get; set; }

		public float BaseMaxKinetic { get; set; }

		/// <summary>
		/// Holds the kinetic energy owed by drills; TakeKineticUsedByDrill removes it from the
		/// store and zeroes it.
		/// </summary>
		public float DrillKineticUsed;

		public bool HasDrill { get; set; }

		public int CrankIndex { get; set; }

		public float RpmFriction { get; set; }

		public float ConstantFriction { get; set; }

		/// <summary>
		/// Guards the one-time restore of saved energy, so later relinks keep the live stored
		/// value.
		/// </summary>
		protected bool WasLoaded { get; set; }

		public bool IsReady { get; protected set; }

		public SteamSize Size { get; }

		public SteamPartType GovernorType;

		public readonly List<Action<float>> RotationsToExecute = new List<Action<float>>();

		public SteamCrankNode(AllConstruct C, ISteamCrankGovernor B) : base(C, 200, B)
		{
			Size = B.Size;
			MaxRotationHz = Size.MaxShaftRotationHz;
			GovernorType = GoverningBlock.PartType;
			// Links the governor's energy data back to this node, which is where
			// AfterSendingOutFeelers reads the saved energy fraction.
			GoverningBlock.EnergyData.Node = this;
		}

		protected override void OnNodeDestroy()
		{
		}

		public override void PriorToSendingOutFeelers()
		{
			IsReady = false;
			RotationsToExecute.Clear();
			HasDrill = false;
			CrankIndex = 0;
			RotationRequest = 0f;
			// The base capacity starts at one component's worth and grows as feelers reach
			// rotating parts and propellers.
			BaseMaxKinetic = Size.MaxComponentEnergy;
			// Gearbox nodes start with an rpm friction of 1 and the gearbox constant loss. Other
			// nodes get the ratio of transmission friction to per-part crank friction and keep
			// their current constant friction.
			if (GovernorType == SteamPartType.Gearbox)
			{
				RpmFriction = 1f;
				ConstantFriction = SteamConstants.GearboxConstantLoss;
			}
			else RpmFriction = Size.TransmissionFriction / Size.CrankFrictionPerPart;
			// Detaches the propeller in both directions, so the coming pass either reattaches it
			// or leaves it free.
			if (Propeller != null)
			{
				Propeller.Node = null;
				Propeller = null;
			}
			Pistons.Clear();
			Generators.Clear();
		}

		public override void AfterSendingOutFeelers()
		{
			// A transmission's output-crank rotation is appended after the members' rotation
			// callbacks.
			if (GoverningBlock is SteamCrankTransmission steamCrankTransmission) RotationsToExecute.Add(steamCrankTransmission.RotateOutputCrank);
			UpdateMaxRotationSpeed(GoverningBlock.RpmLimit);
			if (!WasLoaded)
			{
				// On the first link only, this restores the saved fraction of the cap; for
				// example, 0.5 of 1000 gives 500.
				CurrentKinetic = (float)GoverningBlock.EnergyData.SavedEnergyFraction * MaxKinetic;
				WasLoaded = true;
			}
			// UpdateMaxRotationSpeed above has already clamped the store to MaxKinetic, and this
			// also keeps it within the base capacity.
			CurrentKinetic = Mathf.Min(BaseMaxKinetic, CurrentKinetic);
			UpdateRotationSpeed();
			// Pistons are checked only here, once every member of the assembly is known.
			for (int i = 0; i < Pistons.Count; i++)
			{
				Pistons[i]?.CheckForAttachedPistons();
				Pistons[i]?.CheckPorts();
			}
			IsReady = true;
		}

		public void AttachRotatingComponent(IHasRotationDelegate blockWithRotation)
		{
			if (blockWithRotation.RotationToExecute != null)
				RotationsToExecute.Add(blockWithRotation.RotationToExecute);
		}

		public void RotateAttachedComponents()
		{
			if (GoverningBlock == null) return;
			for (int i = 0; i < RotationsToExecute.Count; i++)
				RotationsToExecute[i]?.Invoke(RotationAngle);
		}

		public float AddKineticEnergy(float energy)
		{
			// A zero cap means no storage: the speed is forced to zero and nothing is accepted.
			if (MaxKinetic == 0f)
			{
				CurrentRotationHz = 0f;
				return 0f;
			}
			// Only the free space is accepted, and the accepted amount is returned so the caller
			// keeps the rest. For example, with a cap of 1000, 900 stored and 250 offered, 100 is
			// accepted.
			float accepted = Mathf.Min(MaxKinetic - CurrentKinetic, energy);
			CurrentKinetic = Mathf.Min(CurrentKinetic + accepted, MaxKinetic);
			return accepted;
		}

		public float TakeKineticEnergy(float kinetic)
		{
			if (MaxKinetic == 0f)
			{
				CurrentRotationHz = 0f;
				return 0f;
			}
			// Returns what was actually available; for example, 30 stored and 50 asked returns 30
			// and leaves 0.
			float result = Mathf.Min(CurrentKinetic, kinetic);
			CurrentKinetic = Mathf.Max(CurrentKinetic - kinetic, 0f);
			return result;
		}

		public void TakeKineticUsedByDrill()
		{
			TakeKineticEnergy(DrillKineticUsed);
			DrillKineticUsed = 0f;
		}

		public void UpdateMaxRotationSpeed(float rpmFactor)
		{
			MaxRotationHz = Size.MaxShaftRotationHz * rpmFactor;
			// The energy cap scales with the square of the rpm factor, which matches speed
			// following the square root of energy. For example, a factor of 0.5 gives half the top
			// speed and a quarter of the cap.
			MaxKinetic = BaseMaxKinetic * rpmFactor * rpmFactor;
			CurrentKinetic = Mathf.Min(CurrentKinetic, MaxKinetic);
			if (Transmission != null) Transmission.HandleLimitChange();
		}

		public float GetCurrentRotationSpeed()
		{
			if (MaxKinetic == 0f || CurrentKinetic < 1f) return 0f;
			// For example, with a top speed of 10 Hz and 250 of 1000 stored, the speed is 10 ×
			// √0.25 = 5 Hz; a store below 1 counts as stopped.
			return Mathf.Clamp(MaxRotationHz * Mathf.Sqrt(CurrentKinetic / MaxKinetic), 0f, MaxRotationHz);
		}

		public void UpdateRotationSpeed()
		{
			CurrentRotationHz = GetCurrentRotationSpeed();
		}

		public void TryToAttachExternalBlock(Block link, Vector3i positionFrom, Vector3i arrayDirection)
		{
			// A propeller attaches only when it is reached at its forward connection point from an
			// accessible direction and its size matches. It then adds EnergyPerHz × 10 to the base
			// capacity.
			if (link is SteamCrankPropeller steamCrankPropeller && steamCrankPropeller.AccessibleFromArrayDirection(arrayDirection) && positionFrom == steamCrankPropeller.ForwardConnectionPoint(0, out _))
			{
				if (Size != steamCrankPropeller.Size) return;
				steamCrankPropeller.Node = this;
				Propeller = steamCrankPropeller;
				BaseMaxKinetic += steamCrankPropeller.EnergyPerHz * 10f;
			}
			else
			{
				if (!(link is SteamCrankTransmission steamCrankTransmission) || !steamCrankTransmission.AccessibleFromArrayDirection(arrayDirection) || positionFrom != steamCrankTransmission.BackConnectionPoint(0, out _))
					return;
				// A transmission reached at its back point is fed by this node only when this node
				// is gearbox-governed and the sizes match. Otherwise its input node is cleared and
				// IsInputTransmission is set.
				if (GovernorType != SteamPartType.Gearbox || Size != steamCrankTransmission.Size)
				{
					steamCrankTransmission.InputNode = null;
					steamCrankTransmission.IsInputTransmission = true;
					return;
				}
				Transmission = steamCrankTransmission;
				steamCrankTransmission.InputNode = this;
				steamCrankTransmission.IsInputTransmission = false;
				AttachRotatingComponent(steamCrankTransmission);
			}
		}

		public void AttachStats(SteamStats stats)
		{
			// Stops when AddGovernedNode returns false; otherwise the walk goes on to the pistons'
			// storage modules, the propeller, and the node behind the transmission.
			if (!stats.AddGovernedNode(this)) return;
			for (int i = 0; i < Pistons.Count; i++)
			{
				Pistons[i].InputStorageModule.AttachStats(stats);
				Pistons[i].OutputStorageModule.AttachStats(stats);
			}
			if (Propeller != null) stats.AddBlock(Propeller);
			(Transmission?.Node)?.AttachStats(stats);
		}

		public float FrictionLossPerPart(bool maxInsteadOfCurrent = false)
		{
			float rotationHz = maxInsteadOfCurrent ? MaxRotationHz : CurrentRotationHz;
			// Per-part friction scales linearly with speed; at half the maximum shaft speed it is
			// half of CrankFrictionPerPart.
			return Size.CrankFrictionPerPart * (rotationHz / Size.MaxShaftRotationHz);
		}

		public float FrictionLoss(bool maxInsteadOfCurrent = false)
		{
			// Constant friction is counted in units of per-part friction, and rpm friction
			// multiplies the speed-dependent part. Member blocks add to both sums during feeler
			// flow.
			return ConstantFriction * Size.CrankFrictionPerPart + RpmFriction * FrictionLossPerPart(maxInsteadOfCurrent);
		}

		public float MaxGearboxPower(bool current = true)
		{
			// Output power is proportional to the stored energy, or to the cap when current is
			// false.
			return (current ? CurrentKinetic : MaxKinetic) * SteamConstants.MaxCrankOutputPerKinetic;
		}
	}
}
