/*
 * Smoke-dispensing block that, once activated, pays material from its construct each second and
 * keeps a smoke cloud at its centre until the trigger duration ends or material runs short.
 * StateChanged ties the block to its construct: joining adds it to the dispenser store and hooks a
 * fixed-update handler for smoke and a five-per-second handler for speed, and leaving undoes all
 * of it. Cloud strength grows with MaterialPerSec and is scaled by vehicle speed, which refreshes
 * only while active or when the tooltip is built. Settings live in Data and can be copied to every
 * dispenser on the construct.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Obscuration_System;

public class SmokeDispenser : Block
{
  public static ILocFile _locFile;
  private SmokeVolume _smoke;
  /// <summary>
  /// Frame the tooltip was last built, used to draw the smoke radius for a few frames afterwards.
  /// </summary>
  private ulong _lastLookedAtFrame;
  public bool IsActive = false;
  private float _activatedAt = -100f;
  /// <summary>
  /// Starting far in the past makes the first fixed update after activation charge material at once
  /// rather than a second later.
  /// </summary>
  private float _lastTickAt = -100f;
  private IResourcePacket _material;

  static SmokeDispenser() => SmokeDispenser._locFile = Loc.GetFile("LastCompilation_SmokeDispenser");

  public SmokeDispenserData Data { get; set; } = new SmokeDispenserData(1);

  /// <summary>
  /// Strength scales linearly with material use: raising MaterialPerSec from 1 to 2 doubles it.
  /// </summary>
  private float BaseSmokeStrength => (float) this.Data.MaterialPerSec * LaserConstants.DispenserSmokePerMaterial;

  private float SmokeStrengthAfterSpeed => this.BaseSmokeStrength * LaserDamageHelper.SmokeStrengthSpeedMultiplier(this.Speed);

  public float Speed { get; private set; }

  public float Amount => this._smoke == null ? 0.0f : this._smoke.Amount;

  public override void BlockStart()
  {
    base.BlockStart();
    // Cached once; every active tick draws from this construct-wide material packet.
    this._material = this.MainConstruct.GetForce().Material;
  }

  public override void StateChanged(IBlockStateChange change)
  {
    base.StateChanged(change);
    // A killed block leaves a separate short-lived cloud whether or not it was active.
    if (change.Killed)
      this.SpawnLastCloudOnDying();
    if (change.IsAvailableToConstruct)
    {
      this.MainConstruct.iBlockTypeStorage.SmokeDispenserStore.Add(this);
      this.MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(new System.Action<ITimeStep>(this.HandleSmokeIfActive));
      this.MainConstruct.SchedulerRestricted.RegisterFor5PerSecond(new System.Action<ITimeStep>(this.HandleSpeedIfActive));
    }
    else
    {
      // Changes that neither add the block to its construct nor remove it leave registration
      // untouched.
      if (!change.IsLostToConstructOrConstructLost)
        return;
      // Deactivating first destroys the live cloud so none outlives the block's registration.
      this.Deactivate();
      this.MainConstruct.iBlockTypeStorage.SmokeDispenserStore.Remove(this);
      this.MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(new System.Action<ITimeStep>(this.HandleSmokeIfActive));
      this.MainConstruct.SchedulerRestricted.UnregisterFor5PerSecond(new System.Action<ITimeStep>(this.HandleSpeedIfActive));
    }
  }

  public void Activate()
  {
    this.IsActive = true;
    // Activating again while already active restarts the duration timer from now.
    this._activatedAt = Time.time;
  }

  public void Deactivate()
  {
    this.IsActive = false;
    if (!(this._smoke != null))
      return;
    this._smoke.DestroyYourself();
    this._smoke = null;
  }

  private void HandleSpeedIfActive(ITimeStep dt)
  {
    if (!this.IsActive)
      return;
    this.UpdateSpeed();
  }

  private void HandleSmokeIfActive(ITimeStep dt)
  {
    // Draws the smoke radius around the block for about ten frames after the tooltip was last
    // shown, even when inactive.
    if (this._lastLookedAtFrame > GameTimer.Instance.FrameCounter - 10UL)
      DrawingHelper.DrawCardoidAroundBlock(this, SmokeVolume.SmokeRadius);
    if (!this.IsActive)
      return;
    float time = Time.time;
    // Activated at 100 s with TriggerDuration 40, the dispenser shuts off at the first update
    // after 140 s.
    if ((double) time > (double) this.Data.TriggerDuration.Us + (double) this._activatedAt)
    {
      this.Deactivate();
    }
    else
    {
      // Material is charged at most once per second and paid up front for the coming second; each
      // of the three checks below stops the dispenser instead of letting it run on partial
      // payment.
      if ((double) time > (double) this._lastTickAt + 1.0)
      {
        // When GetFraction reports 0.2 against the default threshold of 0.25, deployment stops.
        if ((double) this._material.GetFraction(0.0f) < (double) this.Data.FractionOfMaterialBelowWhichToStopDeployingSmoke)
        {
          this.Deactivate();
          return;
        }
        if ((double) this._material.fQuantity < (double) this.Data.MaterialPerSec)
        {
          this.Deactivate();
          return;
        }
        if (!this._material.Take(this.Data.MaterialPerSec))
        {
          this.Deactivate();
          return;
        }
        this._lastTickAt = time;
      }
      // Runs every fixed update while active, so a missing cloud is recreated and its strength and
      // position follow the block's current speed and centre.
      this.EnsureSmokeExists();
      this._smoke.Amount = this.SmokeStrengthAfterSpeed;
      this._smoke.myTransform.position = this.CenterOfBlockInGameWorldSpace();
    }
  }

  /// <summary>
  /// The construct's velocity magnitude, which feeds the speed multiplier on strength.
  /// </summary>
  private void UpdateSpeed() => this.Speed = ((ICastableParent) this.MainConstruct).Velocity.magnitude;

  private void EnsureSmokeExists()
  {
    // A cloud that still exists is reused; a missing or expired one is replaced.
    if (this._smoke != null && this._smoke.Exists)
      return;
    this._smoke = R_Gameplay.SmokeVolume.InstantiateACopy(this.GameWorldPosition, this.GameWorldRotation);
    this._smoke.SetConstructableDeployedFrom(this.MainConstruct);
    this._smoke.FromDispenser = true;
    TransformOrganiser.Instance.Organise(this._smoke.transform, "Smoke Volume");
    // Only the server requests a block sync after spawning; SyncroniseUpdate then calls back into
    // this method.
    if (!Net.IsServer)
      return;
    ((IAllConstructBlock) this.MainConstruct).iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock((Block) this);
  }

  private void SpawnLastCloudOnDying()
  {
    // This cloud is not kept in _smoke, so Deactivate does not destroy it; it lasts five seconds
    // at the strength for the last known speed.
    SmokeVolume smokeVolume = R_Gameplay.SmokeVolume.InstantiateACopy(this.GameWorldPosition, this.GameWorldRotation);
    smokeVolume.SetConstructableDeployedFrom(this.MainConstruct);
    smokeVolume.SetLifetime(5f);
    smokeVolume.Amount = this.SmokeStrengthAfterSpeed;
    TransformOrganiser.Instance.Organise(smokeVolume.transform, "Smoke Volume");
  }

  public override void SyncroniseUpdate() => this.EnsureSmokeExists();

  protected override void AppendToolTip(ProTip tip)
  {
    base.AppendToolTip(tip);
    // Marks this frame so the fixed-update handler draws the radius while the tooltip is up.
    this._lastLookedAtFrame = GameTimer.Instance.FrameCounter;
    int width = 600;
    // Refreshed here because the scheduled speed update runs only while active.
    this.UpdateSpeed();
    tip.SetSpecial(UniqueTipType.None, (IProTipSegment) new ProTipSegment_TitleSubTitle(SmokeDispenser._locFile.Get("SpecialName", "Smoke dispenser"), SmokeDispenser._locFile.Get("SpecialDescription", "Deploys smoke that disrupts lasers, reducing their armor piercing. Can be automated with a laser warner")));
    // Remaining time is activation time plus duration minus now: activated at 100 s with duration
    // 40 and viewed at 125 s, it shows 15.
    if (this.IsActive)
      tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, SmokeDispenser._locFile.Format("Tip_DeployingSmoke", "<<Active>>, deploying smoke for <<{0}>> seconds", Rounding.R0((float) ((double) this._activatedAt + (double) this.Data.TriggerDuration.Us - (double) Time.time)))), Position.Middle);
    tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, SmokeDispenser._locFile.Format("Tip_FuelUse", "Material use when active: <<{0}/s>>", this.Data.MaterialPerSec)), Position.Middle);
    tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, SmokeDispenser._locFile.Format("Tip_SmokeStrength", "Smoke strength: <<{0}>>", Rounding.R0(this.SmokeStrengthAfterSpeed))), Position.Middle);
    tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, SmokeDispenser._locFile.Format("Tip_SmokeReducesLaserAp", "Smoke reduces laser AP to : <<{0}%>>", Rounding.R1(100f * LaserDamageHelper.APMultiplierForDefenseStrength(this.SmokeStrengthAfterSpeed)))), Position.Middle);
    tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, SmokeDispenser._locFile.Format("Tip_SmokeRadius", "Smoke cloud radius : <<{0}m>>", 20)), Position.Middle);
    tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, SmokeDispenser._locFile.Format("Tip_LaserDesignatorMissiles", "Inaccuracy added to laser designator missiles: <<{0}m>>", Rounding.R1(MissileDesignatorReceiver.GetErrorMagnitude(this.SmokeStrengthAfterSpeed)))), Position.Middle);
    tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, SmokeDispenser._locFile.Format("Tip_SmokeVisualDetection", "Inaccuracy added to visual detection: <<{0}m>>", Rounding.R1(DetectionParametersAndMaths.SmokeError(this.SmokeStrengthAfterSpeed)))), Position.Middle);
    tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, SmokeDispenser._locFile.Format("Tip_SmokeVisualRange", "Visual detection range increase (when above water): <<{0}m>>", Rounding.R0(DetectionParametersAndMaths.SmokeDetectionRange(this.SmokeStrengthAfterSpeed)))), Position.Middle);
    // Speed details appear only above LaserConstants.SmokeStrengthSpeedThreshold.
    if ((double) this.Speed > (double) LaserConstants.SmokeStrengthSpeedThreshold)
    {
      tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, SmokeDispenser._locFile.Format("Tip_VehicleSpeed", "Vehicle speed: <<{0} m/s>>", Rounding.R0(this.Speed))), Position.Middle);
      tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, SmokeDispenser._locFile.Format("Tip_HighSpeedReducesSmokeStrength", "High speed reduces smoke strength to: <<{0}%>>", Rounding.R0(100f * LaserDamageHelper.SmokeStrengthSpeedMultiplier(this.Speed)))), Position.Middle);
    }
    tip.SetSpecial(UniqueTipType.AssignmentTip, (IProTipSegment) new ProTipSegment_TextAdjustableRight(width, SmokeDispenser._locFile.Get("Tip_PressQToConfigure", "Press <<Q>> to configure the smoke dispenser")));
  }

  public override void Secondary(Transform T) => new SmokeDispenserUi(this).ActivateGui(GuiActivateType.ActivateNormally);

  /// <summary>
  /// Only the stop threshold is read from the parameter vector, from its y component.
  /// </summary>
  public override void SetParameters1(Vector4 p) => this.Data.FractionOfMaterialBelowWhichToStopDeployingSmoke.Us = p.y;

  public void ApplyToAll()
  {
    GUISoundManager.GetSingleton().PlayBeep();
    // Copies all three settings to every dispenser in the construct's store, including this one,
    // and skips null entries.
    foreach (SmokeDispenser block in this.MainConstruct.iBlockTypeStorage.SmokeDispenserStore.Blocks)
    {
      if (!((Block) block == (Block) null))
      {
        block.Data.FractionOfMaterialBelowWhichToStopDeployingSmoke.Us = this.Data.FractionOfMaterialBelowWhichToStopDeployingSmoke.Us;
        block.Data.MaterialPerSec.Us = this.Data.MaterialPerSec.Us;
        block.Data.TriggerDuration.Us = this.Data.TriggerDuration.Us;
      }
    }
  }
}
