/*
 * Lets an AI mainframe run one control axis on this block's stored PID gains, and counts how many
 * PID blocks serve each axis. Saved settings arrive through SetExtraInfo or
 * SetParameters1/SetParameters2 and wait in _pidLoad. When a feeler flows down from the mainframe,
 * LatchUp copies them onto the matching controller in the mainframe's common variables and then
 * drops them. The selected PidType also drives a per-axis availability count. LatchUp adds one for
 * the current type, and the change action registered in ComponentStart moves one count from the
 * old type to the new.
 */
using System;
using SeltaVel.Ai;
using SeltaVel.Ai.Common;
using SeltaVel.Core.Control;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using JetBrains.Annotations;
using UnityEngine;


public class AIPID : AIComponent
{
	static AIPID()
	{
		// Loaded once for every instance; AppendToolTip reads all its text from this file.
		AIPID._locFile = Loc.GetFile("AI_PID");
	}

	protected override int ConnectionType
	{
		get
		{
			return -1;
		}
	}

	public PidBlockType GetPidBlockType()
	{
		return PidBlockType.Ai;
	}

	public override void FeelerFlowDown(AiFeeler feeler)
	{
		this.LatchUp(base.Node.Master.Common);
	}

	public override void ComponentStart()
	{
		base.ComponentStart();
		// From here on, each change of Type goes through OnChangeOfType, so the availability
		// counts follow the selected axis.
		this.PidData.Type.SetChangeAction(new Action<PidType, PidType, ChangeFunctionCallType>(this.OnChangeOfType), false, false);
	}

	private void OnChangeOfType(PidType newValue, PidType oldValue, ChangeFunctionCallType type)
	{
		// The old type is released before the new one is claimed. Going from Yaw to Pitch leaves
		// YawControl one lower and PitchControl one higher.
		this.UpdateAvailability(oldValue, -1);
		this.UpdateAvailability(newValue, 1);
	}

	public void LatchUp(AiVehicleManoeuvreCommonVariables common)
	{
		// _pidLoad is non-null only after a load, so the copy runs once per load. Later calls only
		// add to availability.
		if (this._pidLoad != null)
		{
			VariableControllerMaster variableControllerMaster = null;
			// Only Yaw, Roll, Pitch and Hover have a controller to copy into. For ForwardBackward,
			// Strafe or None the variable stays null, and the loaded values are discarded below.
			if (this.PidData.Type.Us == PidType.Yaw)
			{
				variableControllerMaster = common.YawControl;
			}
			else if (this.PidData.Type.Us == PidType.Roll)
			{
				variableControllerMaster = common.RollControl;
			}
			else if (this.PidData.Type.Us == PidType.Pitch)
			{
				variableControllerMaster = common.PitchControl;
			}
			else if (this.PidData.Type.Us == PidType.Hover)
			{
				variableControllerMaster = common.HoverControl;
			}
			if (variableControllerMaster != null)
			{
				// The controller is set to External before its gains, fake set point, in-use flag
				// and aux parameter are overwritten with the loaded values.
				variableControllerMaster.Type.Us = VariableControllerType.External;
				variableControllerMaster.Pid.kD.Us = this._pidLoad.Pid.kD.Us;
				variableControllerMaster.Pid.kI.Us = this._pidLoad.Pid.kI.Us;
				variableControllerMaster.Pid.kP.Us = this._pidLoad.Pid.kP.Us;
				variableControllerMaster.FakeSetPoint.Us = this._pidLoad.FakeSetPoint.Us;
				variableControllerMaster.FakeSetPointInUse.Us = this._pidLoad.FakeSetPointInUse.Us;
				variableControllerMaster.AuxParam.Us = this._pidLoad.AuxParam.Us;
			}
			// Cleared even when no axis matched, so a load is never applied twice or later on.
			this._pidLoad = null;
		}
		// Runs on every call, whether or not a load was pending.
		this.UpdateAvailability(this.PidData.Type.Us, 1);
	}

	private void UpdateAvailability(PidType type, int change)
	{
		// Returns without counting when the block has no node or no master.
		AiVehicleManoeuvreCommonVariables aiVehicleManoeuvreCommonVariables = (base.Node != null && base.Node.Master != null) ? base.Node.Master.Common : null;
		if (aiVehicleManoeuvreCommonVariables == null)
		{
			return;
		}
		// None and any unlisted value fall to default and change no count.
		switch (type)
		{
		case PidType.Yaw:
			aiVehicleManoeuvreCommonVariables.YawControl.PidAvailability.Level += change;
			return;
		case PidType.Roll:
			aiVehicleManoeuvreCommonVariables.RollControl.PidAvailability.Level += change;
			return;
		case PidType.Pitch:
			aiVehicleManoeuvreCommonVariables.PitchControl.PidAvailability.Level += change;
			return;
		case PidType.Hover:
			aiVehicleManoeuvreCommonVariables.HoverControl.PidAvailability.Level += change;
			return;
		case PidType.ForwardBackward:
			aiVehicleManoeuvreCommonVariables.ForwardBackwardControl.PidAvailability.Level += change;
			return;
		case PidType.Strafe:
			aiVehicleManoeuvreCommonVariables.StrafeControl.PidAvailability.Level += change;
			return;
		default:
			return;
		}
	}

	public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
	{
		base.SetExtraInfo(v);
		// Counts the values before the next second-level delimiter. Fewer than 7 means there is no
		// full PID record, so _pidLoad and Type are left untouched. The seven reads below are P,
		// I, D, the old type number, fake set point, in-use flag and aux parameter, in that order.
		int valueCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Second, false);
		if (valueCount < 7)
		{
			return;
		}
		this._pidLoad = new VariableControllerMaster(0u);
		this._pidLoad.Pid.SetProportional(v.GetNextFloat());
		this._pidLoad.Pid.SetIntegral(v.GetNextFloat());
		this._pidLoad.Pid.SetDerivative(v.GetNextFloat());
		// The type is written straight to PidData, not to _pidLoad, after converting it from the
		// old ControlVariableType number.
		this.PidData.Type.Us = AIPID.MigrateOldType((ControlVariableType)v.GetNextInt());
		this._pidLoad.FakeSetPoint.Us = v.GetNextFloat();
		this._pidLoad.FakeSetPointInUse.Us = v.GetNextBool();
		this._pidLoad.AuxParam.Us = v.GetNextFloat();
	}

	/// <summary>
	/// Aerial and naval variants of an axis map to one PidType: AerialPitch and NavalPitch both
	/// give Pitch, and AerialAltitudeControl gives Hover. General-purpose kinds and any unlisted
	/// value give None.
	/// </summary>
	private static PidType MigrateOldType(ControlVariableType type)
	{
		PidType result = PidType.None;
		switch (type)
		{
		case ControlVariableType.None:
			result = PidType.None;
			break;
		case ControlVariableType.AerialYaw:
			result = PidType.Yaw;
			break;
		case ControlVariableType.NavalYaw:
			result = PidType.Yaw;
			break;
		case ControlVariableType.NavalPitch:
			result = PidType.Pitch;
			break;
		case ControlVariableType.AerialRoll:
			result = PidType.Roll;
			break;
		case ControlVariableType.AerialPitch:
			result = PidType.Pitch;
			break;
		case ControlVariableType.AerialAltitudeControl:
			result = PidType.Hover;
			break;
		case ControlVariableType.NavalRoll:
			result = PidType.Roll;
			break;
		case ControlVariableType.GeneralPurposePitch:
		case ControlVariableType.GeneralPurposeAltitude:
		case ControlVariableType.GeneralPurposeAltitudeTerrain:
		case ControlVariableType.GeneralPurposeAltitudeTerrainAndWave:
		case ControlVariableType.GeneralPurposeRoll:
		case ControlVariableType.GeneralPurposeHydrofoilPitch:
		case ControlVariableType.GeneralPurposeHydrofoilAltitude:
		case ControlVariableType.GeneralPurposeAirPumpAltitude:
			result = PidType.None;
			break;
		}
		return result;
	}

	public override void SetParameters1(Vector4 v)
	{
		this._pidLoad = new VariableControllerMaster(0u);
		this._pidLoad.Pid.SetProportional(v.x);
		this._pidLoad.Pid.SetIntegral(v.y);
		this._pidLoad.Pid.SetDerivative(v.z);
		this.PidData.Type.Us = AIPID.MigrateOldType((ControlVariableType)((int)v.w));
	}

	public override void SetParameters2(Vector4 p)
	{
		// Works only after SetParameters1 has created a load, and is ignored otherwise. Any
		// positive y turns the fake set point on, and zero or negative turns it off. AuxParam is
		// left as constructed.
		if (this._pidLoad != null)
		{
			this._pidLoad.FakeSetPoint.Us = p.x;
			this._pidLoad.FakeSetPointInUse.Us = (p.y > 0f);
		}
	}

	public override void Secondary(Transform T)
	{
		// The UI is built from this.Node, so it opens only when linked. It then moves the first
		// window to the PidTab screen.
		if (this.LinkedUp)
		{
			var vehicleAiUi = AiUiBuilder.LaunchUi(this.Node, GuiActivateType.Ui, null);
			vehicleAiUi.Windows[0].SelectMatchingScreen((ConsoleUiScreen t) => t.GetType() == typeof(PidTab));
		}
	}

	/// <summary>
	/// Persisted settings hold only the axis type. The gains are held by the mainframe's controller
	/// once LatchUp has copied them.
	/// </summary>
	public AiPidData PidData { get; set; } = new AiPidData(1u);

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.SpecialName, new ProTipSegment_TitleSubTitle(AIPID._locFile.Get("WindowTitle", "AI PID", true), AIPID._locFile.Get("WindowTitle_Tip", "Helps mainframes do error over time adjustments to help smooth vehicle motion", true)));
		if (this.LinkedUp)
		{
			// The mode line appears only when linked.
			tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, AIPID._locFile.Format("Tip_CurrentlyInMode", "Currently in <<{0}>> mode", new object[]
			{
				this.PidData.Type.Us.ToString()
			})), Position.Left);
		}
		tip.SetSpecial(UniqueTipType.QClick, new ProTipSegment_TextAdjustableRight(500, AIPID._locFile.Get("Tip_PressQToConfigure", "Press <<Q>> to configure the PID", true)));
	}

	public static ILocFile _locFile;

	/// <summary>
	/// Settings waiting to be applied; null when none were loaded or after LatchUp has used them.
	/// </summary>
	[CanBeNull]
	private VariableControllerMaster _pidLoad;
}
