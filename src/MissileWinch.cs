/*
 * Runs a winch that reels in a cable between a harpoon missile and the construct it was launched
 * from. The launchpad feeler links the winch to a pad and sets its power cap. Once the block joins
 * a construct it becomes a recurring power user and gets a fixed-update callback, FixedCheckWinch.
 * Each step, that callback releases the harpoon after the set time and springs the missile back
 * while it is still in flight. Once the harpoon is attached, it asks for power in proportion to
 * how far the cable is beyond the target range. The power actually granted arrives through
 * UsePower and caps the pulling force.
 */
using System;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Physics;

public class MissileWinch : MissileBlockComponent
{
	/// <summary>
	/// Localised text for the tooltip, tech info and connection instructions.
	/// </summary>
	public static ILocFile _locFile = Loc.GetFile("Missile_Winch");

	public WinchData Data { get; set; } = new WinchData(1u);


	public PowerUserData PriorityData { get; set; } = new PowerUserData(34852u);


	/// <summary>
	/// Power granted on the latest allocation, written by UsePower and read by WinchHarpoon as an
	/// upper limit.
	/// </summary>
	protected float CurrentPower;

	public LaunchpadAbstract launchPad;

	public Missile HarpoonOwner { get; private set; }

	/// <summary>
	/// Cap on the winch's power draw. FeelerFlowDown sets it to half the pad's cable strength, or
	/// back to 5000 when there is no pad.
	/// </summary>
	public float MaxPower { get; private set; } = 5000f;


	protected override int ConnectionType => 4;

	/// <summary>
	/// True while a harpoon is assigned, even if it has since become invalid and FixedCheckWinch
	/// has not cleared it yet.
	/// </summary>
	public bool IsUsed => _harpoon != null;

	private ProjectileBorneHarpoon _harpoon;

	private PowerRequestRecurring _powerUse;

	/// <summary>
	/// Cable length from the previous PullMissileAtMaxLength call, used to estimate how fast the
	/// cable is paying out.
	/// </summary>
	private float _previousCableLength;

	/// <summary>
	/// The spring pull starts only once the cable is more than this fraction of its full length.
	/// </summary>
	private const float cablePullDistanceFraction = 0.5f;

	private const float derivativeMultiplier = 0.01f;

	public override void ComponentStart()
	{
		base.ComponentStart();
		// The request starts at zero draw. FixedCheckWinch sets the draw each step, and the power
		// system hands the grant back through UsePower.
		_powerUse = new PowerRequestRecurring(this, PowerRequestType.Winch, new Func<int>(PriorityData.Get), new Action<int>(PriorityData.Set))
		{
			PowerUsePerFixedStep = 0f,
			fnUseAllocatedPower = UsePower
		};
	}

	protected void UsePower(IPowerRequestRecurring request)
	{
		// Scales the capped power setting by the share actually supplied. For example, a 4000
		// setting, a 5000 cap and half supply give 2000.
		CurrentPower = Mathf.Min(MaxPower, Data.Power.GetValue()) * request.FractionOfPowerUsePerFixedStepThatWasProvided;
	}

	public override void FeelerFlowDown(MissileFeeler feeler)
	{
		feeler.lastLaunchPad?.AddWinch(this);
		launchPad = feeler.lastLaunchPad;
		if (feeler.lastLaunchPad != null)
		{
			// Each winch may use half of the blueprint's cable strength.
			MaxPower = feeler.lastLaunchPad.MissileBlueprint.CableStrength / 2f;
		}
		else
		{
			MaxPower = 5000f;
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Missile Winch"), _locFile.Get("SpecialDescription", "Is used alongside harpoon components on missiles to control a cable between the missile and the vehicle.  Energy draw, desired range and time to release can be set."));
		launchPad?.AppendLaunchData(tip, 400);
		int supplementaryInfo = 400;
		if (_harpoon != null && _harpoon.Valid)
		{
			// Share of the cable paid out, drawn as a bar. For example, 30m used out of 60m fills
			// half the bar.
			float barProportion = _harpoon.CurrentLength / _harpoon.CableLength;
			string barText = _locFile.Format("Tip_CableUsed", "Harpoon cable used: {0}/{1}m", Rounding.R0(_harpoon.CurrentLength), _harpoon.CableLength);
			tip.Add(Position.Middle, new ProTipSegment_BarWithTextOnIt(supplementaryInfo, barText, barProportion));
		}
		if (LinkedUp)
		{
			tip.Add(Position.Middle, new ProTipSegment_Text(supplementaryInfo, _locFile.Get("Tip_PressQToAdjust", "Press <b>Q</b> to adjust Winch options")));
		}
	}

	public override void Secondary(Transform T)
	{
		if (LinkedUp)
		{
			new MissileWinchUi(this).ActivateGui();
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_RequiredForHarpoons", "Harpoon missiles cannot work without it"));
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to a missile launchpad.");
	}

	public void NewHarpoon(ProjectileBorneHarpoon harpoon, Missile harpoonOwner)
	{
		_harpoon = harpoon;
		HarpoonOwner = harpoonOwner;
	}

	private void FixedCheckWinch(ITimeStep dt)
	{
		// A release time of 100 or more turns off timed release. Otherwise the harpoon is
		// invalidated once it has been attached longer than that time.
		if (_harpoon != null && (_harpoon.AttachedFor > Data.ReleaseTime && Data.ReleaseTime < 100f))
		{
			_harpoon.Valid = false;
		}
		// Runs before the validity check, so the spring pull sees the harpoon state after any
		// timed release above.
		PullMissileAtMaxLength();
		if (_harpoon == null || !_harpoon.Valid)
		{
			// Drops an invalid harpoon and stops drawing power, which frees the winch for the next
			// harpoon.
			_harpoon = null;
			_powerUse.PowerUsePerFixedStep = 0f;
		}
		else if (!_harpoon.AttachedAndReadyToUse)
		{
			_powerUse.PowerUsePerFixedStep = 0f;
		}
		else
		{
			float powerFraction = WinchOutput(_harpoon);
			if (powerFraction > 0f)
			{
				WinchHarpoon(powerFraction);
			}
			// The request follows the fraction, so a winch near its target range draws little
			// power.
			_powerUse.PowerUsePerFixedStep = Mathf.Min(MaxPower, Data.Power.GetValue()) * powerFraction;
		}
	}

	private void PullMissileAtMaxLength()
	{
		// When the cable is set to break at full length, no spring force is applied. The early
		// return also skips updating the stored previous length.
		if (Data.BreakAtMaxCableLength.GetValue() || _harpoon == null || !_harpoon.Valid)
		{
			return;
		}
		// Only applies while the missile is still flying, before the harpoon is attached and
		// ready.
		if (HarpoonOwner != null && !_harpoon.AttachedAndReadyToUse)
		{
			float baseStrength = 0.7f * MissileConstants.BaseHarpoonStrength;
			float efficiency = HarpoonOwner.Blueprint.Size.EfficiencyModifier;
			if (_harpoon.CurrentLength > cablePullDistanceFraction * _harpoon.CableLength)
			{
				// The damping term follows the cable's payout rate per second, so fast payout
				// pulls harder.
				float dampingForce = derivativeMultiplier * (_harpoon.CurrentLength - _previousCableLength) / Time.fixedDeltaTime * baseStrength * efficiency;
				// Rises linearly from 0 at half the cable length to 1 at full length. For a 100m
				// cable, 75m gives 1 - 25/100/0.5 = 0.5.
				float springForce = (1f - (_harpoon.CableLength - _harpoon.CurrentLength) / _harpoon.CableLength / 0.5f) * baseStrength * efficiency;
				float force = dampingForce + springForce;
				// The clamp keeps the force non-negative, so the spring never pushes, and caps it
				// at the scaled base strength.
				force = Mathf.Clamp(force, 0f, baseStrength * efficiency);
				Vector3 forceVector = force * _harpoon.DirToHarpoon;
				Rigidbody rigidbody = HarpoonOwner.Rigidbody;
				Vector3 postion = HarpoonOwner.TailPosition * 0.02f + HarpoonOwner.Position * 0.98f;
				// The missile gets a 40th of the force, pointing back along the cable, applied at
				// a point 2% of the way from its centre toward its tail. The cable construct gets
				// the full force, pointing the other way, at the winch position.
				rigidbody.AddForceAtPosition(-forceVector / 40f, postion);
				_harpoon.CableConstructable.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(forceVector, GameWorldPosition, enumForceType.cable));
			}
		}
		_previousCableLength = _harpoon.CurrentLength;
	}

	private float WinchOutput(ProjectileBorneHarpoon harpoon)
	{
		// No winching while the harpoon is invalid or not attached, or while the cable is already
		// at or inside the target range.
		if (!harpoon.Valid || !harpoon.AttachedAndReadyToUse || harpoon.CurrentLength <= Data.WinchToRange)
		{
			return 0f;
		}
		if (Data.WinchToRange > 0f)
		{
			// Ramps up to full power over the first 10% beyond the target range. For example, with
			// a 100m range, 105m gives 10*5/100 = 0.5, and 110m or more gives 1.
			return Mathf.Clamp01(10f * (harpoon.CurrentLength - Data.WinchToRange) / Data.WinchToRange);
		}
		// A target range of zero or less, with any positive length, always winches at full power.
		return 1f;
	}

	private void WinchHarpoon(float powerFraction)
	{
		if (_harpoon != null && _harpoon.AttachedAndReadyToUse)
		{
			Vector3 dirToHarpoon = _harpoon.DirToHarpoon;
			// The force is limited both by the power granted last time and by the power wanted
			// now. Each body gets two half-forces, so the total on each body equals the full
			// force.
			float halfForce = 0.5f * Mathf.Min(CurrentPower, Mathf.Min(MaxPower, Data.Power.GetValue()) * powerFraction) * MissileConstants.WinchForcePerPower;
			Rigidbody cableBody = _harpoon.CableConstructable.PlatformPhysicsRestricted.GetRigidbody();
			Rigidbody harpoonBody = _harpoon.HarpoonConstructable.PlatformPhysicsRestricted.GetRigidbody();
			// Half of the force acts at each centre of mass to move the bodies. The other half
			// acts at the cable ends, so it also turns them toward each other.
			cableBody.AddForceAtPosition(dirToHarpoon * halfForce, cableBody.worldCenterOfMass);
			harpoonBody.AddForceAtPosition(-dirToHarpoon * halfForce, harpoonBody.worldCenterOfMass);
			cableBody.AddForceAtPosition(dirToHarpoon * halfForce, _harpoon.CableConnection.GameWorldPosition);
			harpoonBody.AddForceAtPosition(-dirToHarpoon * halfForce, _harpoon.CurrentPosition);
			_harpoon.CableConstructable.iForceAddition.BeingWinched();
			_harpoon.HarpoonConstructable.iForceAddition.BeingWinched();
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			// Registration here and removal below are paired, so a winch that is lost stops
			// drawing power and stops being updated.
			MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(_powerUse);
			MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(FixedCheckWinch);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(_powerUse);
			MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(FixedCheckWinch);
			if (_harpoon != null)
			{
				// Detaches the harpoon's cable from this lost winch. The harpoon reference itself
				// is kept.
				_harpoon.CableConnection = null;
			}
		}
	}

	public void ApplyToAll()
	{
		// Copies this winch's four settings onto every winch of the same block type on the same
		// node, this winch included.
		foreach (Block block in MainConstruct.iBlockTypeStorage.EntireBlockCatalogue.GetBlockListingByRuntimeIdIfWeKnowIt(item.ComponentId.RuntimeId))
		{
			if (!(block is MissileWinch missileWinch) || Node != missileWinch.Node)
			{
				continue;
			}
			WinchData otherData = missileWinch.Data;
			WinchData ownData = Data;
			otherData.Power.Us = ownData.Power.Us;
			otherData.ReleaseTime.Us = ownData.ReleaseTime.Us;
			otherData.WinchToRange.Us = ownData.WinchToRange.Us;
			otherData.BreakAtMaxCableLength.Us = ownData.BreakAtMaxCableLength.Us;
		}
	}

	public override void SetParameters1(Vector4 p)
	{
		// Parameter slots are range, power and release time. The fourth component is ignored.
		Data.WinchToRange.Us = p[0];
		Data.Power.Us = p[1];
		Data.ReleaseTime.Us = p[2];
	}
}
