/*
 * Runs a general-purpose PID block. Each fixed step, one measurement picked by the configured
 * input type goes into the controller. The single result is then sent to every output flag that is
 * set: propulsion requests, hydrofoil angles, air pumps, controls and drives. Stimuli or the
 * responding module's drive can move the set point. StateChanged registers the block and its
 * responder with the construct while it is available. MigrateOldType maps legacy save data onto
 * the current input and output settings.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Blocks.Ai;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Control;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Blocks_AI
{
  public class PIDGP : BlockWithControl, IPidBlock
  {
    public static ILocFile _locFile;

    static PIDGP()
    {
      PIDGP._locFile = Loc.GetFile("Control_PIDGP");
    }

    public VariableControllerMaster Controller { get; set; } = new VariableControllerMaster(11);

    public GpPidInput PidInputType => this.Data.InputType.Us;

    public RespondingModule Responder { get; set; } = new RespondingModule(12);

    public PidGpData Data { get; set; } = new PidGpData(0);

    public PidBlockType GetPidBlockType() => PidBlockType.Gp;

    public override void BlockStart()
    {
      // Changing the input type zeroes the integral, so error summed against the old quantity is
      // not carried into the new one.
      this.Data.InputType.SetChangeAction(new Action<GpPidInput, GpPidInput, ChangeFunctionCallType>(this.ResetIntegral));
      this.Responder.Configure((IControlUser) this, new Action<ISectorTimeStep>(this.DoResponder));
    }

    private void DoResponder(ISectorTimeStep obj)
    {
      // Drive times power scale times step time times 10: a drive of 0.5 at scale 2 over a 0.02
      // step moves the set point by 0.2.
      float setPointChange = (float) this.Responder.Request.LastDrive * this.Responder.PowerScale.Us * obj.DeltaTime * 10f;
      this.Controller.FakeSetPoint.Us += setPointChange;
    }

    private void ResetIntegral(
      GpPidInput t,
      GpPidInput told,
      ChangeFunctionCallType type)
    {
      this.Controller.Pid.I = 0.0f;
    }

    protected override void RunControl(StimulusDirection stimDirection)
    {
      // The set point moves 10 units per second of fixed time, so at a 0.02 step each stimulus
      // shifts it by 0.2; other directions leave it unchanged.
      float setPointStep = 10f * GameTimer.Instance.FixedDeltaTimeCache;
      if (stimDirection == StimulusDirection.Negative)
        this.Controller.FakeSetPoint.Us -= setPointStep;
      else if (stimDirection == StimulusDirection.Positive)
        this.Controller.FakeSetPoint.Us += setPointStep;
    }

    protected override void RunControlFromDrive(StimulusDirection stimDirection, float driveValue)
    {
    }

    private void FixedControl(ITimeStep dt)
    {
      // Input types without a case, such as None, leave the measurement at 0.
      float input = 0.0f;
      switch (this.Data.InputType.Us)
      {
        case GpPidInput.AltitudeAboveSeaLevel:
          input = this.MainConstruct.AltitudeOfComAboveMeanSeaLevel;
          break;
        case GpPidInput.AltitudeAboveTerrainAndWaves:
          input = this.MainConstruct.AltitudeOfComAboveSeaWaveOrGroundLevel;
          break;
        case GpPidInput.AltitudeAboveWaves:
          input = this.MainConstruct.AltitudeOfComAboveSeaWave;
          break;
        case GpPidInput.Roll:
          input = this.MainConstruct.Roll;
          break;
        case GpPidInput.Pitch:
          // Pitch is fed in with its sign flipped, unlike roll and yaw.
          input = -this.MainConstruct.Pitch;
          break;
        case GpPidInput.Yaw:
          input = this.MainConstruct.Yaw;
          break;
        case GpPidInput.AltitudeAboveTerrain:
          input = this.MainConstruct.AltitudeOfComAboveTerrain;
          break;
      }
      // The result is kept as a double for the hydrofoil and air pump outputs and as a float for
      // all others; every set flag receives the same value.
      double controllerOutput = (double) this.Controller.NewMeasurement(0.0f, input, GameTimer.Instance.TimeCache);
      float output = (float) controllerOutput;
      if (this.Data.OutputType.CheckFlag(GpPidOutput.PropulsionRoll))
      {
        // A negative output requests roll left by its magnitude; zero or a positive output
        // requests roll right.
        if (output < 0.0)
          this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.RollLeft, -output);
        else
          this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.RollRight, output);
      }
      if (this.Data.OutputType.CheckFlag(GpPidOutput.HydrofoilAngle))
      {
        foreach (Hydrofoil block in (IEnumerable<Hydrofoil>) this.MainConstruct.iBlockTypeStorage.HydrofoilStore.Blocks)
        {
          if (block.IdSet.Name.IsPidAllowed)
            block.Responder.GovernedValue.ControlSyncType((float) controllerOutput * 45f);
        }
      }
      if (this.Data.OutputType.CheckFlag(GpPidOutput.PropulsionPitch))
      {
        // Unlike roll, a zero output here goes to the downward request with a magnitude of zero;
        // the vertical output below behaves the same way.
        if ((double) output > 0.0)
          this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.PitchUp, output);
        else
          this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.PitchDown, -output);
      }
      if (this.Data.OutputType.CheckFlag(GpPidOutput.PropulsionVertical))
      {
        if ((double) output > 0.0)
          this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.ThrustUp, output);
        else
          this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.ThrustDown, -output);
      }
      if (this.Data.OutputType.CheckFlag(GpPidOutput.AirpumpFraction))
      {
        foreach (AirPump block in (IEnumerable<AirPump>) this.MainConstruct.iBlockTypeStorage.AirPumpStore.Blocks)
        {
          if (block.IdSet.Name.IsPidAllowed)
            block.Responder.GovernedValue.ControlSyncType((float) controllerOutput);
        }
      }
      // Controls A, B and C take the signed output directly, with no split into opposite requests.
      if (this.Data.OutputType.CheckFlag(GpPidOutput.A))
        this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.A, output);
      if (this.Data.OutputType.CheckFlag(GpPidOutput.B))
        this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.B, output);
      if (this.Data.OutputType.CheckFlag(GpPidOutput.C))
        this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.C, output);
      // Stimulus drives are indexed 0, 1 and 2 for primary, secondary and tertiary.
      if (this.Data.OutputType.CheckFlag(GpPidOutput.StimPrimary))
        this.MainConstruct.AdvStimuliiRestricted.Drives.SetDrive(0, output);
      if (this.Data.OutputType.CheckFlag(GpPidOutput.StimSecondary))
        this.MainConstruct.AdvStimuliiRestricted.Drives.SetDrive(1, output);
      if (this.Data.OutputType.CheckFlag(GpPidOutput.StimTertiary))
        this.MainConstruct.AdvStimuliiRestricted.Drives.SetDrive(2, output);
      // The three drive outputs go through SetRequest, unlike the MakeRequest calls above.
      if (this.Data.OutputType.CheckFlag(GpPidOutput.PrimaryDrive))
        this.MainConstruct.ControlsRestricted.SetRequest(ControlType.PrimaryDrive, output);
      if (this.Data.OutputType.CheckFlag(GpPidOutput.SecondaryDrive))
        this.MainConstruct.ControlsRestricted.SetRequest(ControlType.SecondaryDrive, output);
      if (this.Data.OutputType.CheckFlag(GpPidOutput.TertiaryDrive))
        this.MainConstruct.ControlsRestricted.SetRequest(ControlType.TertiaryDrive, output);
    }

    public override void StateChanged(IBlockStateChange change)
    {
      base.StateChanged(change);
      // The responder is added or removed on every state change, before the store registrations
      // below.
      this.MainConstruct.ControlsRestricted.AddRemove(change, (RespondingModule) this.Responder);
      if (change.IsAvailableToConstruct)
      {
        this.MainConstruct.iBlockTypeStorage.GeneralPurposePidStore.Add(this);
        this.MainConstruct.BreadboardAndPidModule.Add(this);
      }
      else
      {
        // Changes that neither make the block available nor lose it leave both registrations as
        // they are.
        if (!change.IsLostToConstructOrConstructLost)
          return;
        this.MainConstruct.iBlockTypeStorage.GeneralPurposePidStore.Remove(this);
        this.MainConstruct.BreadboardAndPidModule.Remove(this);
      }
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
      base.SetExtraInfo(v);
      v.FindDelimiterAndSpoolToIt(DelimiterType.I_am_alone_as_a_sole_variable, false);
      // Counts the elements after the delimiter; with fewer than 7, nothing is applied and the
      // block keeps its current settings.
      int parameters = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.I_am_alone_as_a_sole_variable, false);
      if (parameters < 7)
        return;
      this.Controller.Pid.SetProportional(v.GetNextFloat());
      this.Controller.Pid.SetIntegral(v.GetNextFloat());
      this.Controller.Pid.SetDerivative(v.GetNextFloat());
      // Passing true lets the altitude legacy types also queue the thruster migration.
      this.MigrateOldType((ControlVariableType) v.GetNextInt(), true);
      this.Controller.FakeSetPoint.Us = v.GetNextFloat();
      this.Controller.FakeSetPointInUse.Us = v.GetNextBool();
      this.Controller.AuxParam.Us = v.GetNextFloat();
    }

    protected override void AfterLoad(Version blockVersion = null)
    {
      base.AfterLoad(blockVersion);
    }

    /// <summary>
    /// Maps each legacy control type to an input and output pair. None clears only the outputs, and
    /// values without a case change nothing. GeneralPurposeAltitude and
    /// GeneralPurposeAltitudeTerrainAndWave also schedule MigrateThrusters after a 0.1 delay when
    /// updateThrusters is true. GeneralPurposeAltitudeTerrain does not.
    /// </summary>
    public void MigrateOldType(
      ControlVariableType type,
      bool updateThrusters = false)
    {
      switch (type)
      {
        case ControlVariableType.None:
          this.Data.OutputType.Us = GpPidOutput.None;
          break;
        case ControlVariableType.GeneralPurposeRoll:
          this.Data.InputType.Us = GpPidInput.Roll;
          this.Data.OutputType.Us = GpPidOutput.PropulsionRoll;
          break;
        case ControlVariableType.GeneralPurposeHydrofoilPitch:
          this.Data.InputType.Us = GpPidInput.Pitch;
          this.Data.OutputType.Us = GpPidOutput.HydrofoilAngle;
          break;
        case ControlVariableType.GeneralPurposeHydrofoilAltitude:
          this.Data.InputType.Us = GpPidInput.AltitudeAboveSeaLevel;
          this.Data.OutputType.Us = GpPidOutput.HydrofoilAngle;
          break;
        case ControlVariableType.GeneralPurposePitch:
          this.Data.InputType.Us = GpPidInput.Pitch;
          this.Data.OutputType.Us = GpPidOutput.PropulsionPitch;
          break;
        case ControlVariableType.GeneralPurposeAltitude:
          this.Data.InputType.Us = GpPidInput.AltitudeAboveSeaLevel;
          this.Data.OutputType.Us = GpPidOutput.PropulsionVertical;
          if (!updateThrusters)
            break;
          CoroutineLaunch.Invoke(new Action(this.MigrateThrusters), 0.1f);
          break;
        case ControlVariableType.GeneralPurposeAltitudeTerrain:
          this.Data.InputType.Us = GpPidInput.AltitudeAboveTerrainAndWaves;
          this.Data.OutputType.Us = GpPidOutput.PropulsionVertical;
          break;
        case ControlVariableType.GeneralPurposeAirPumpAltitude:
          this.Data.InputType.Us = GpPidInput.AltitudeAboveSeaLevel;
          this.Data.OutputType.Us = GpPidOutput.AirpumpFraction;
          break;
        case ControlVariableType.GeneralPurposeAltitudeTerrainAndWave:
          this.Data.InputType.Us = GpPidInput.AltitudeAboveTerrainAndWaves;
          this.Data.OutputType.Us = GpPidOutput.PropulsionVertical;
          if (!updateThrusters)
            break;
          CoroutineLaunch.Invoke(new Action(this.MigrateThrusters), 0.1f);
          break;
      }
    }

    private void MigrateThrusters()
    {
      // Only modules oriented up are changed. Their up scale is set to 1, and variable governors
      // also get a vertical up response, matching the PropulsionVertical output set by the
      // migration.
      foreach (IPropulsionModule module in this.MainConstruct.ThrustersRestricted.Modules)
      {
        if (module.OrientationWithRespectToConstruct == Orientations.Up)
        {
          module.UpScale.Us = 1f;
          if (module is AdvRespondingModuleVariableGoverner governer)
            governer.UpResponseType.Us = ResponseType.Vertical;
        }
      }
    }

    /// <summary>
    /// Nested so it can call the private FixedControl; it is the only caller of that step in this
    /// class.
    /// </summary>
    public class PidSequencedTask : AbstractSequencedTask<PIDGP>
    {
      protected override void PerformOnObject(ITimeStep dt, PIDGP obj) => obj.FixedControl(dt);
    }

    public override void SetParameters1(Vector4 v)
    {
      float gain = v.x;
      this.Controller.Pid.SetProportional(gain);
      gain = v.y;
      this.Controller.Pid.SetIntegral(gain);
      gain = v.z;
      this.Controller.Pid.SetDerivative(gain);
      this.MigrateOldType((ControlVariableType) (int) v.w);
    }

    public override void SetParameters2(Vector4 p)
    {
      this.Controller.FakeSetPoint.Us = p.x;
      // Any positive y turns the artificial set point on; zero or a negative value turns it off.
      this.Controller.FakeSetPointInUse.Us = (double) p.y > 0.0;
    }

    /// <summary>
    /// Opens the PID configuration window for this block from the menu shortcut.
    /// </summary>
    public override void Secondary(Transform T) => new VariableControllerUi(PIDGP._locFile.Get("UI_GpPid", "GP PID", true)).ActivateGui((IPidBlock) this, GuiActivateType.MenuShortcut);

    protected override void AppendToolTip(ProTip tip)
    {
      base.AppendToolTip(tip);
      tip.SetSpecial(UniqueTipType.CaseDependant, (IProTipSegment) new ProTipSegment_TitleSubTitle(PIDGP._locFile.Get("SpecialName", "General Purpose PID Controller", true), PIDGP._locFile.Get("SpecialDescription", "Provides various AI-independent routines for controlling the vehicle's motion smoothly.", true)));
      // The artificial set point line appears only while it is in use.
      if (this.Controller.FakeSetPointInUse.Us)
        tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, PIDGP._locFile.Format("Tip_ArtificialSetPoint", "Set at an artificial set point of {0}", this.Controller.FakeSetPoint)), SeltaVel.Ui.Tips.Position.Bottom);
      ProTipSegment_LinesOfText proTipSegmentLinesOfText = tip.Add<ProTipSegment_LinesOfText>(new ProTipSegment_LinesOfText(500), SeltaVel.Ui.Tips.Position.Bottom);
      proTipSegmentLinesOfText.AddExtraLine(PIDGP._locFile.Format("Tip_CurrentlyResponding", "Currently responding to input <<{0}>>", this.Data.InputType));
      proTipSegmentLinesOfText.AddExtraLine(PIDGP._locFile.Format("Tip_ControllingOutput", "Controlling output(s) {0}", this.Data.OutputType));
      tip.SetSpecial(UniqueTipType.ClassDependant, (IProTipSegment) new ProTipSegment_TextAdjustableRight(500, PIDGP._locFile.Get("Tip_PressQToConfigure", "Press <<Q>> to configure the PID", true)));
    }
  }
}
