/*
 * Implements a block that pushes its construct back toward level. It reads roll or pitch depending
 * on which way the block faces, turns the tilt into a force, and asks for matching power each
 * cycle. The recurring power request first calls IdealUse to compute the force and the power it
 * needs. Use then scales that force by the fraction of power granted and applies it at the block's
 * position. DoEffects drives the particles from the same product each fixed step. StateChanged
 * attaches and detaches both the effect update and the power request as the block joins or leaves
 * its construct.
 */
using SeltaVel.Common.Forces;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Effects.R_Particles;
using SeltaVel.Localisation;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using SeltaVel.Common.CarriedObjects;

namespace SeltaVel.Ftd.Overworld.Objects.Types {
  public class JetStabiliser : Block {
    public static ILocFile _locFile = Loc.GetFile("Air_JetStabiliser");

    private StabiliserEffect Effects;

    private float thrustPerAngle  = 1f;

    public float powerToThurstRatio = 0.02f;

    public PowerUserData PriorityData {get; set;} = new PowerUserData(34852);
    private IPowerRequestRecurring _powerUse;
    private enumBlockOrientations blockOrientation;

    public enumPropulsionDriveModes propulsionDriveMode = enumPropulsionDriveModes.thruster;

    public override void BlockStart() {
      base.BlockStart();
      Effects = StabiliserEffect.InstantiateACopy(GameWorldPosition, GameWorldRotation, Vector3.zero, Quaternion.identity);
      CarryThisWithUs(Effects.gameObject, LevelOfDetail.Pluto);

      // The orientation is computed once at start, and it decides which angle and which sign
      // CalculateForceToApply uses.
      this.blockOrientation = OrientationCalcs.DetermineBlockOrientation((Vector3) this.LocalForward);

      _powerUse = new PowerRequestRecurring(this, PowerRequestType.JetStabiliser, PriorityData.Get, PriorityData.Set) {
        fnCalculateIdealPowerUse = this.IdealUse,
        fnUseAllocatedPower = this.Use
      };
    }

    private void IdealUse(IPowerRequestRecurring request) {
      request.IdealCalculationValue = this.CalculateForceToApply();
      // Power is proportional to the size of the force. For example, a force of 15 needs 15 * 0.02
      // = 0.3.
      request.IdealPower = Mathf.Abs(request.IdealCalculationValue) * this.powerToThurstRatio;
    }

    private void Use(IPowerRequestRecurring request) {
      // The ideal value keeps its sign. A force of 15 with half the power granted becomes 7.5.
      float force = request.IdealCalculationValue * request.FractionOfPowerRequestedThatWasProvided;
      this.MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.MainHullLocal.Acquire().Initialise(this.GetUpFromOrientation(this.blockOrientation) * force, this.LocalPositionInMainConstruct, enumForceType.ConstantForce));
    }

    [MainThread("Needs to be in main thread- moved out of 'Use' and in here")]
    private void DoEffects(ITimeStep obj)
    {
      // This reads the values the power request last stored, so the particle work can stay on the
      // main thread.
      float fire = _powerUse.IdealCalculationValue * _powerUse.FractionOfPowerRequestedThatWasProvided;

      Effects.Effects(fire, Ftd.Planets.Planet.i.World.Physics.WaterLevel);
    }

    public float CalculateForceToApply() {
      float tiltAngle = 0f;
      float pushSign = 0f;
      // Left and right facings respond to roll (z), and forward and backward facings respond to
      // pitch (x). Opposite facings get opposite push signs.
      if (blockOrientation == enumBlockOrientations.left) {
        tiltAngle = this.MainConstruct.SafeEulerAngles.z;
        pushSign = -1f;
      }
      else if (blockOrientation == enumBlockOrientations.right) {
        tiltAngle = this.MainConstruct.SafeEulerAngles.z;
        pushSign = 1f;
      }
      else if (blockOrientation == enumBlockOrientations.backwards) {
        tiltAngle = this.MainConstruct.SafeEulerAngles.x;
        pushSign = 1f;
      }
      else if (blockOrientation == enumBlockOrientations.forwards) {
        tiltAngle = this.MainConstruct.SafeEulerAngles.x;
        pushSign = -1f;
      }
      else
        tiltAngle = 0.0f;
      // Euler angles come in 0 to 360. Angles from 180 up are shifted to negative, so 350 becomes
      // -10.
      if ( (double) tiltAngle >= 180.0 && (  double) tiltAngle <= 360.0)
        tiltAngle -= 360f;
      // The tilt is clamped to ±30 degrees, so 45 becomes 30 and the force is at most 30 *
      // thrustPerAngle.
      float clampedTilt = Mathf.Clamp(tiltAngle, -30f, 30f);
      return clampedTilt * pushSign * this.thrustPerAngle;
    }

    public override void StateChanged(IBlockStateChange change) {
      base.StateChanged(change);
      // The DoEffects registration is toggled by the same state change that adds or removes the
      // power user below.
      MainConstruct.SchedulerRestricted.FixedUpdate(DoEffects).Toggle(change);

      // Add the recurring power request to the construct
      if (change.IsAvailableToConstruct) {
        this.MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(this._powerUse);
      } else if (change.IsLostToConstructOrConstructLost) {
        this.MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(this._powerUse);
      }
    }

    public override BlockTechInfo GetTechInfo() => new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_ForcePerAngle", "Force per angle [degrees]"), thrustPerAngle).AddSpec(_locFile.Get("TechInfo_PowerUsePerThrust", "Power use per thrust"), powerToThurstRatio).AddStatement(_locFile.Get("TechInfo_RunAutomatically", "Jet stabiliser run automatically")).AddStatement(_locFile.Get("TechInfo_WorksAnywhere", "Works underwater, overwater and in space"));
  }
}
