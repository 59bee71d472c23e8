/*
 * Turns the steam pressure difference across a piston into kinetic energy on the shared
 * crank-shaft node. Each piston owns an input and an output storage module sized from its size
 * data. FeelerFlowDown clears all links, restores saved pressure once and registers the piston
 * with the node. CheckPorts then probes the port offsets that subclasses supply and attaches the
 * storage modules to pipes, valves or, on inputs only, boilers, raising the venting state as
 * outputs are found. When AttachedPistons is set, every attachment is copied to each piston in
 * that group. On each tick, UpdateSteamAvailable must run before RunFixedUpdate, which consumes
 * the available steam scaled by demand.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Blocks.SteamEngines.Valves;

public abstract class SteamCrankPiston : SteamCrankRotatingComponent
{
	protected override int ConnectionType
	{
		get
		{
			return 1;
		}
	}

	protected override float RpmLossFactor
	{
		get
		{
			return 1f;
		}
	}

	/// <summary>
	/// Port offsets are in the block's own frame; CheckPort rotates them by LocalRotation before
	/// reading the neighbouring cell.
	/// </summary>
	protected abstract Vector3i[] InputPorts { get; }

	protected abstract Vector3i[] OutputPorts { get; }

	public override SteamPartType PartType
	{
		get
		{
			return SteamPartType.Piston;
		}
	}

	public SteamStorageModule InputStorageModule { get; protected set; }

	public SteamStorageModule OutputStorageModule { get; protected set; }

	public List<ISteamStatsConnector> InputConnections { get; } = new List<ISteamStatsConnector>();

	public List<ISteamStatsConnector> OutputConnections { get; } = new List<ISteamStatsConnector>();

	/// <summary>
	/// Input and output each keep their own data record. FeelerFlowDown points its Storage at the
	/// matching module and reads SavedPressure from it only on the first pass.
	/// </summary>
	public SteamStorageData InputStorageData { get; set; } = new SteamStorageData(53U);

	public SteamStorageData OutputStorageData { get; set; } = new SteamStorageData(54U);

	/// <summary>
	/// Steam for the current tick, set by UpdateSteamAvailable before any demand scaling.
	/// </summary>
	public float SteamAvailable { get; protected set; }

	/// <summary>
	/// This and the next two values are per-second rates once RunFixedUpdate divides them by
	/// deltaTime; the tooltip displays them.
	/// </summary>
	protected float SteamThroughPut { get; set; }

	protected float SteamConverted { get; set; }

	protected float SteamPassed { get; set; }

	/// <summary>
	/// The demand fraction from the last tick; the tooltip shows a reduced-output note when it is
	/// below 0.999.
	/// </summary>
	protected float OutputNeeded { get; set; }

	/// <summary>
	/// Makes sure saved pressure is applied only on the first FeelerFlowDown, so later re-flows
	/// keep the live steam amounts.
	/// </summary>
	protected bool WasLoaded { get; set; }

	protected SteamCrankPiston.PistonVenting Venting { get; set; }

	/// <summary>
	/// Set by AttachBoiler or by a serial neighbour feeding this piston; cleared on every
	/// FeelerFlowDown.
	/// </summary>
	public bool HasStandaloneFlow { get; protected set; }

	public override void ItemSet()
	{
		base.ItemSet();
		// Arm length comes from the item's code variables and is used by the rod geometry in
		// RotateWithCrank.
		this._armLength = this.item.Code.Variables.GetFloat("ArmLength", 0f);
		// Both modules receive AttachStats as their callback, so stats arriving through either
		// module spread to this piston's node, connections and group.
		this.InputStorageModule = new SteamStorageModule(SteamPartType.Piston, new Action<SteamStats>(this.AttachStats));
		this.OutputStorageModule = new SteamStorageModule(SteamPartType.Piston, new Action<SteamStats>(this.AttachStats));
		this.InputStorageModule.Capacity = this.Size.PistonCapacity;
		this.OutputStorageModule.Capacity = this.Size.PistonCapacity;
	}

	public override void ComponentStart()
	{
		this._carriedObjectCylinder = base.CarryThisWithUs(0, LevelOfDetail.Medium);
		this._carriedObjectArm = base.CarryThisWithUs(1, LevelOfDetail.Low);
		// The crank drives the animation through this hook, passing its rotation angle to
		// RotateWithCrank.
		this.RotationToExecute = new Action<float>(this.RotateWithCrank);
	}

	public override void FeelerFlowDown(SteamCrankFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		this.InputConnections.Clear();
		this.OutputConnections.Clear();
		// Venting starts as blocked and only moves up as CheckPort and the attach methods find
		// outputs or empty output cells.
		this.Venting = SteamCrankPiston.PistonVenting.blocked;
		this.HasStandaloneFlow = false;
		this.InputStorageData.Storage = this.InputStorageModule;
		this.OutputStorageData.Storage = this.OutputStorageModule;
		this._crank = feeler.LastCrank;
		if (!this.WasLoaded)
		{
			// SavedPressure is on the 0–10 scale the tooltip uses as maximum. For example,
			// capacity 200 and saved pressure 5 give an amount of 200 × 5 / 10 = 100.
			this.InputStorageModule.Amount = this.InputStorageModule.Capacity * (float)this.InputStorageData.SavedPressure / 10f;
			this.OutputStorageModule.Amount = this.OutputStorageModule.Capacity * (float)this.OutputStorageData.SavedPressure / 10f;
			this.WasLoaded = true;
		}
		this.Node.Pistons.Add(this);
	}

	public void RotateWithCrank(float rotationAngle)
	{
		// Skips the animation when the piston is dead or the crank's construct no longer exists.
		if (!this.IsAlive || !this._crank.ConstructExists)
		{
			return;
		}
		// Each crank index shifts the phase by a quarter turn; for example, an angle of 300 at
		// index 2 gives (300 + 180) % 360 = 120.
		float crankAngle = (rotationAngle + (float)this._crank.CrankIndex * 90f) % 360f;
		// The crank pin sits CrankLength below the crank centre, rotated about z by the crank
		// angle, and is converted to global space.
		Vector3 pinPosition = this._crank.LocalPointToGlobalPoint(Quaternion.Euler(0f, 0f, crankAngle) * new Vector3(0f, -this._crank.CrankLength, 0f));
		Vector3 localPin = base.GlobalPointToLocalPoint(pinPosition);
		float pinZ = localPin.z;
		float pinY = localPin.y;
		// The cylinder slides along local z, and the rod of fixed arm length spans from the slide
		// to the pin. With arm 2, pinY 1.2 and pinZ 0.5, the offset is 0.5 − √(4 − 1.44) = 0.5 −
		// 1.6 = −1.1. A real root needs |pinY| no larger than the arm length.
		float pistonOffset = pinZ - Mathf.Sqrt(this._armLength * this._armLength - pinY * pinY);
		this._carriedObjectCylinder.SetLocalPosition(new Vector3(0f, 0f, pistonOffset));
		this._carriedObjectArm.SetLocalPosition(new Vector3(0f, 0f, pistonOffset));
		Vector3 pistonHead = this.GameWorldPosition + this.GameWorldForwards * pistonOffset;
		Vector3 armDirection = pinPosition - pistonHead;
		// LookRotation cannot take a zero direction, so the arm keeps its old rotation when the
		// pin coincides with the piston head.
		if (armDirection != Vector3.zero)
		{
			this._carriedObjectArm.SetRotation(Quaternion.LookRotation(armDirection, this.GameWorldUp));
		}
	}

	public float UpdateSteamAvailable(float deltaTime)
	{
		// Only an input pressure above the output pressure drives flow; a reversed difference
		// yields zero.
		float pressureDifference = Mathf.Max(0f, this.InputStorageModule.Pressure - this.OutputStorageModule.Pressure);
		float flowFraction = pressureDifference / 10f;
		// For example, input 8 and output 3 give a fraction of 0.5; with a throughput of 40 and a
		// 0.02 s step, that is 0.4 units of steam.
		this.SteamAvailable = flowFraction * this.Size.PistonThroughput * deltaTime;
		return this.SteamAvailable;
	}

	public void RunFixedUpdate(float deltaTime, float outputFractionNeeded)
	{
		// Works from what TakeSteam returns rather than from the requested amount. The
		// PistonWasteFactor share is passed to the output module, and the rest becomes shaft
		// energy.
		float steamTaken = this.InputStorageModule.TakeSteam(this.SteamAvailable * outputFractionNeeded);
		this.SteamPassed = steamTaken * SteamConstants.PistonWasteFactor;
		this.SteamConverted = steamTaken - this.SteamPassed;
		this.OutputNeeded = outputFractionNeeded;
		this.OutputStorageModule.AddSteam(this.SteamPassed);
		// The node reports how much energy it actually added, and that figure goes to the stats.
		float energyAdded = this.Node.AddKineticEnergy(this.SteamConverted);
		if (this.Stats != null)
		{
			this.Stats.PistonSteamUsed.Add(this.SteamConverted);
			this.Stats.PistonEnergyAdded.Add(energyAdded);
		}
		// Stats receive the per-tick amounts first; only afterwards are the three values turned
		// into per-second rates for the tooltip.
		this.SteamThroughPut = steamTaken / deltaTime;
		this.SteamPassed /= deltaTime;
		this.SteamConverted /= deltaTime;
		if (this.Venting == SteamCrankPiston.PistonVenting.open)
		{
			// While venting is open, a VentFactor share of the output storage is dumped on each
			// tick instead of being piped away.
			float steamVented = this.OutputStorageModule.TakeSteam(this.OutputStorageModule.Amount * SteamConstants.VentFactor);
			if (this.Stats != null)
			{
				this.Stats.SteamVented.Add(steamVented);
			}
		}
	}

	public void CheckPorts()
	{
		IAllBasicsRestricted allBasicsRestricted = base.GetConstructableOrSubConstructable().AllBasicsRestricted;
		Vector3i[] inputPorts = this.InputPorts;
		Vector3i[] outputPorts = this.OutputPorts;
		for (int i = 0; i < inputPorts.Length; i++)
		{
			this.CheckPort(allBasicsRestricted, inputPorts[i], true);
		}
		for (int j = 0; j < outputPorts.Length; j++)
		{
			this.CheckPort(allBasicsRestricted, outputPorts[j], false);
		}
	}

	protected void CheckPort(IAllBasicsRestricted basics, Vector3i offset, bool isInput)
	{
		// The rotated offset is added to the piston's own position to find the port cell in
		// construct coordinates.
		Vector3i portPosition = this.LocalPosition + this.LocalRotation * offset;
		Block block = basics.ElementStorage.ReadAlive(portPosition);
		if (block == null)
		{
			// An empty output cell opens venting only while nothing else has been found. For
			// example, an empty first port gives open and a pipe on the second then gives
			// hasOutput. If the pipe is found first, the later empty port leaves hasOutput
			// unchanged. An empty input cell does nothing.
			if (!isInput && this.Venting == SteamCrankPiston.PistonVenting.blocked)
			{
				if (this.AttachedPistons == null)
				{
					this.Venting = SteamCrankPiston.PistonVenting.open;
				}
				else
				{
					for (int i = 0; i < this.AttachedPistons.Count; i++)
					{
						this.AttachedPistons[i].Venting = SteamCrankPiston.PistonVenting.open;
					}
				}
			}
		}
		else if (offset.x != 0)
		{
			// The direction passed on follows the first non-zero axis of the offset, tested in the
			// order x, y, z. An offset such as (2, −1, 0) therefore faces right.
			this.CheckBlock(block, (offset.x > 0) ? this.LocalRight : (-this.LocalRight), isInput);
		}
		else if (offset.y != 0)
		{
			this.CheckBlock(block, (offset.y > 0) ? this.LocalUp : (-this.LocalUp), isInput);
		}
		else
		{
			this.CheckBlock(block, (offset.z > 0) ? this.LocalForward : (-this.LocalForward), isInput);
		}
	}

	protected void CheckBlock(Block block, Vector3i direction, bool isInput)
	{
		SteamPipe steamPipe;
		SteamValve steamValve;
		// Pipes and valves are accepted on both port kinds; boilers are accepted only on inputs
		// and only when they have a node.
		if ((steamPipe = (block as SteamPipe)) != null)
		{
			if (steamPipe.AccessibleFromArrayDirection(direction, false))
			{
				// Without a group the piston attaches itself; otherwise the same pipe is attached
				// to every member of the shared list, which includes this piston.
				if (this.AttachedPistons == null)
				{
					this.AttachToPipe(steamPipe, isInput);
					return;
				}
				for (int i = 0; i < this.AttachedPistons.Count; i++)
				{
					this.AttachedPistons[i].AttachToPipe(steamPipe, isInput);
				}
				return;
			}
		}
		else if ((steamValve = (block as SteamValve)) != null)
		{
			if (steamValve.AccessibleFromArrayDirection(direction, false))
			{
				if (this.AttachedPistons == null)
				{
					this.AttachToValve(steamValve, isInput, direction);
					return;
				}
				for (int j = 0; j < this.AttachedPistons.Count; j++)
				{
					this.AttachedPistons[j].AttachToValve(steamValve, isInput, direction);
				}
			}
		}
		else if (isInput)
		{
			SteamBoiler steamBoiler;
			if ((steamBoiler = (block as SteamBoiler)) != null && steamBoiler.AccessibleFromArrayDirection(direction, false) && steamBoiler.Node != null)
			{
				if (this.AttachedPistons == null)
				{
					this.AttachBoiler(steamBoiler.Node);
					return;
				}
				for (int k = 0; k < this.AttachedPistons.Count; k++)
				{
					this.AttachedPistons[k].AttachBoiler(steamBoiler.Node);
				}
			}
		}
	}

	protected void AttachToPipe(SteamPipe pipe, bool isPipeInput)
	{
		if (isPipeInput)
		{
			this.InputConnections.Add(pipe.Node);
			pipe.Node.Consumers.Add(this.InputStorageModule);
			return;
		}
		this.OutputConnections.Add(pipe.Node);
		pipe.Node.Providers.Add(this.OutputStorageModule);
		// Each output found moves the venting state up one step: blocked or open becomes
		// hasOutput, and hasOutput becomes hasAllOutputs.
		this.Venting = ((this.Venting == SteamCrankPiston.PistonVenting.hasOutput) ? SteamCrankPiston.PistonVenting.hasAllOutputs : SteamCrankPiston.PistonVenting.hasOutput);
	}

	protected void AttachToValve(SteamValve valve, bool isValveInput, Vector3i direction)
	{
		if (isValveInput)
		{
			valve.AttachConsumer(this.InputStorageModule, direction);
			return;
		}
		this.OutputConnections.Add(valve.Node);
		valve.AttachProvider(this.OutputStorageModule, direction);
		this.Venting = ((this.Venting == SteamCrankPiston.PistonVenting.hasOutput) ? SteamCrankPiston.PistonVenting.hasAllOutputs : SteamCrankPiston.PistonVenting.hasOutput);
	}

	protected void AttachBoiler(SteamBoilerNode boilerNode)
	{
		// The boiler's storage becomes a direct input source, and the piston is marked as having
		// standalone flow.
		this.InputConnections.Add(boilerNode.StorageModule);
		boilerNode.Connections.Add(this.InputStorageModule);
		this.HasStandaloneFlow = true;
	}

	/// <summary>
	/// Does nothing for ungrouped pistons; the large piston types override it to build neighbour
	/// links.
	/// </summary>
	public virtual void CheckForAttachedPistons()
	{
	}

	protected void AttachStats(SteamStats stats)
	{
		if (this.Node != null)
		{
			this.Node.AttachStats(stats);
		}
		for (int i = 0; i < this.InputConnections.Count; i++)
		{
			if (this.InputConnections[i] != null)
			{
				this.InputConnections[i].AttachStats(stats);
			}
		}
		for (int j = 0; j < this.OutputConnections.Count; j++)
		{
			if (this.OutputConnections[j] != null)
			{
				this.OutputConnections[j].AttachStats(stats);
			}
		}
		// Each group member's AttachStats walks the same list again. Members whose stats already
		// carry the same FrameCreated are skipped, and so are members with no stats.
		if (this.AttachedPistons != null)
		{
			for (int k = 0; k < this.AttachedPistons.Count; k++)
			{
				SteamCrankPistonParallel steamCrankPistonParallel = this.AttachedPistons[k];
				SteamStats pistonStats = steamCrankPistonParallel.Stats;
				if (pistonStats != null && pistonStats.FrameCreated != stats.FrameCreated)
				{
					steamCrankPistonParallel.AttachStats(stats);
				}
			}
		}
	}

	public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);
		if (this.Node == null)
		{
			return;
		}
		// Returns after a missing input, so the blocked-output error is raised only for pistons
		// that do have input.
		if (this.InputConnections.Count == 0)
		{
			updater.FlagError(this, SteamCrankPiston._locFile.Get("Error_NoInputConnection", "No input piping connected", true));
			return;
		}
		if (this.Venting == SteamCrankPiston.PistonVenting.blocked)
		{
			updater.FlagError(this, SteamCrankPiston._locFile.Get("Error_NoOutputClearance", "Output is blocked, can't dissipate steam", true));
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		tip.SetSpecial_Name(this.item.DisplayName + SteamSharedUiHelper.GetSteamSystemIdString(this.Stats), this.item.Description.ToString());
		if (!this.LinkedUp)
		{
			return;
		}
		string inputPressureText = SteamCrankPiston._locFile.Format("Tip_InputCurrentAndMaxPressure", "Input pressure: {0}/{1}", new object[]
		{
			Rounding.R1(this.InputStorageModule.Pressure),
			Rounding.R1(10f)
		});
		string outputPressureText = SteamCrankPiston._locFile.Format("Tip_OutputCurrentAndMaxPressure", "Output pressure: {0}/{1}", new object[]
		{
			Rounding.R1(this.OutputStorageModule.Pressure),
			Rounding.R1(10f)
		});
		float barWidthScale = 0.5f;
		SteamSharedUiHelper.AppendPressureAndCapacityBar(tip, this.InputStorageModule, inputPressureText, barWidthScale);
		SteamSharedUiHelper.AppendPressureAndCapacityBar(tip, this.OutputStorageModule, outputPressureText, barWidthScale);
		float throughput = this.SteamThroughPut;
		float maxThroughput = (float)this.Size.PistonThroughput;
		// The bar fill uses per-second throughput over the size's maximum and is clamped to 0–1.
		float utilisation = throughput / maxThroughput;
		// The displayed difference is absolute, while UpdateSteamAvailable uses only the positive
		// input-over-output part.
		float pressureDifference = Mathf.Abs(this.InputStorageModule.Pressure - this.OutputStorageModule.Pressure);
		float maxPressureDifference = 10f;
		tip.Add(Position.NextSegment, new ProTipSegment_BarWithDoubleTextOnIt(SteamConstants.TooltipBarWidth, SteamCrankPiston._locFile.Format("Tip_CurrentPistonUtilisation", "Steam used/s: {0}/{1}", new object[]
		{
			Rounding.R0(throughput),
			Rounding.R0(maxThroughput)
		}), SteamCrankPiston._locFile.Format("Tip_PistonPressureDiff", "Pressure diff: {0}/{1}", new object[]
		{
			Rounding.R1(pressureDifference),
			Rounding.R0(maxPressureDifference)
		}), Mathf.Clamp01(utilisation), barWidthScale));
		tip.Add(Position.NextSegment, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, SteamCrankPiston._locFile.Format("Tip_PistonSteamUsed", "Steam to kinetic energy/s:", Array.Empty<object>()), Rounding.R0(this.SteamConverted), true, 0.2f));
		tip.Add(Position.NextSegment, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, SteamCrankPiston._locFile.Format("Tip_PistonSteamPassed", "Steam to output/s:", Array.Empty<object>()), Rounding.R0(this.SteamPassed), true, 0.2f));
		// The friction note scales the per-part friction by the node's maximum speed relative to
		// the size's maximum shaft speed.
		SteamSharedUiHelper.AppendFrictionNote(tip, this.Size.CrankFrictionPerPart * this.RpmLossFactor * (this.Node.MaxRotationHz / this.Size.MaxShaftRotationHz), 0f);
		if (this.OutputNeeded < 0.999f)
		{
			// For example, an OutputNeeded of 0.75 is shown as "75%".
			tip.Add(Position.NextSegment, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, SteamCrankPiston._locFile.Format("Tip_ReducedOutputNeeded", "Shaft at max RPM, output used:", Array.Empty<object>()), string.Format("{0}%", Rounding.R1(100f * this.OutputNeeded)), true, 0.2f));
		}
		if (this.Venting == SteamCrankPiston.PistonVenting.hasAllOutputs)
		{
			tip.Add(Position.NextSegment, new ProTipSegment_Text(SteamConstants.TooltipWidth, "<<" + SteamCrankPiston._locFile.Get("Tip_PistonOutputsConnected", "All outputs connected", true) + ">>"));
		}
		else if (this.Venting == SteamCrankPiston.PistonVenting.hasOutput)
		{
			// With a single output port, one connection means everything is connected. With more
			// ports, hasOutput means one port is used and the unused one is closed.
			if (this.OutputPorts.Length == 1)
			{
				tip.Add(Position.NextSegment, new ProTipSegment_Text(SteamConstants.TooltipWidth, "<<" + SteamCrankPiston._locFile.Get("Tip_PistonOutputConnected", "Output connected", true) + ">>"));
			}
			else
			{
				tip.Add(Position.NextSegment, new ProTipSegment_Text(SteamConstants.TooltipWidth, "<<" + SteamCrankPiston._locFile.Get("Tip_PistonDirectOutputVentsClosed", "Output connected, unused output port closed", true) + ">>"));
			}
		}
		else if (this.Venting == SteamCrankPiston.PistonVenting.open)
		{
			tip.Add(Position.NextSegment, new ProTipSegment_Text(SteamConstants.TooltipWidth, "<<" + SteamCrankPiston._locFile.Format("Tip_PistonOutputSteamDissipated", "No output piping, steam is dissipated", Array.Empty<object>()) + ">>"));
		}
		if (this.Stats != null)
		{
			SteamSharedUiHelper.AppendQToSteamStatPrompt(tip);
		}
	}

	public static ILocFile _locFile = Loc.GetFile("Steam_Crank_Piston");

	/// <summary>
	/// Stays null for pistons outside a group. Parallel pistons in the same group share one list
	/// instance.
	/// </summary>
	protected List<SteamCrankPistonParallel> AttachedPistons;

	private SteamCrankCrank _crank;

	private ICarriedObjectReference _carriedObjectArm;

	private ICarriedObjectReference _carriedObjectCylinder;

	private float _armLength = 1f;

	/// <summary>
	/// The members are ordered so that blocked and open come before the attach steps that advance
	/// to hasOutput and then hasAllOutputs.
	/// </summary>
	protected enum PistonVenting
	{
		blocked,
		open,
		hasOutput,
		hasAllOutputs
	}
}
