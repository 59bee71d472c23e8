/*
 * Drives a 360° turret whose turning is handled by an overlap-check manager instead of physics.
 * WeaponStart captures the initial local rotation and builds the manager. Once the block is
 * available to the construct, UpdateTurn runs each fixed step: it sets the manager's speed from
 * turret mass and base size, then steers toward DesiredAimingDirection, which comes from
 * CheckDirection in Turrets or from the idle logic here. The server publishes rounded azimuth and
 * elevation through TurretData so clients can rebuild the same aim. The measured turn rate drives
 * the turning noise and random sounds.
 */
using System;
using System.Linq;
using SeltaVel.Blocks.Weapons.Uis;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Effects.SpecialSounds;
using SeltaVel.Ftd;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Modding.Types;
using SeltaVel.Profiling;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;

using UnityEngine;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Common.Overlaps;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ui.Displayer;

public class Turret360Precision : Turrets
{
    /// <summary>
    /// Static, so all instances share it; the static constructor fills it once, and it supplies
    /// tooltip and warning text.
    /// </summary>
    public static ILocFile _locFile;
    
    /// <summary>
    /// Stays null until WeaponStart; AfterLoad, SetExtraInfo, UpdateTurn and AppendToolTip all
    /// dereference it, so they rely on WeaponStart having run first.
    /// </summary>
    public SeltaVel.Common.Overlaps.IOverlapCheckManager<AllConstruct> overlap = null;
    /// <summary>
    /// Holds this block's settings and sync values, created with unique id 3.
    /// </summary>
    public TurretData TurretData { get; set; } = new TurretData(3);

    public AxesCount Axes;
    
    static Turret360Precision()
    {
        _locFile = Loc.GetFile("Subobjects_Turret360");
    }
    
    protected override SubConstructableMovemementType MovementType
    {
        get
        {
            return SubConstructableMovemementType.Precision;
        }
    }
    
    public override void ItemSet()
    {
        base.ItemSet();
        // The item variable is one higher than the enum value: 1 gives 0 and 2 gives 1. A missing
        // variable reads as 0 and gives -1, and the int cast truncates fractions, so 2.7 gives 1.
        Axes = (AxesCount)(int)(item.Code.Variables.GetFloat("Axes", 0f) - 1f);
    }

    public override void WeaponStart()
    {
        // Every aim vector in this class is built relative to this starting local rotation, and
        // the overlap manager is constructed from it, so it is captured first.
        m_InitialRotation = SubConstruct.SafeLocalRotation;
        ICarriedObjectReference carriedObjectReference = this.CarryThisWithUs(0, LevelOfDetail.MediumQuality);
        // SetBaseRotation rotates the carried base model on each update, keeping it aligned to the
        // parent construct while the turret turns.
        carriedObjectReference.Callback = new CarriedObjectReference.DCarriedObjectUpdateCallback(SetBaseRotation);
        overlap = new OverlapCheckManager(Axes, m_InitialRotation);
    }
    
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            // Delegates compare equal by target and method, so the new delegate passed to
            // Unregister below matches the one registered here.
            GetConstructable().SchedulerRestricted.RegisterForFixedUpdate(new Action<ITimeStep>(UpdateTurn));
            return;
        }
        if (change.IsLostToConstructOrConstructLost)
        {
            GetConstructable().SchedulerRestricted.UnregisterForFixedUpdate(new Action<ITimeStep>(UpdateTurn));
        }
    }
    
    private void RunOverlap(float dt)
    {
        // Clients do not decide aim themselves. They rebuild the direction from the server's
        // synced elevation and azimuth, apply the initial local rotation and then the parent's
        // world rotation, and let the manager turn toward that.
        if (Net.IsClient)
        {
            overlap.IsClient = true;
            Vector3 aimingSpace = QuaternionExtensions.Euler(TurretData.ElevationSynch.Us, TurretData.AzimuthSynch.Us, 0f) * Vector3.forward;
            aimingSpace = m_InitialRotation * aimingSpace;
            Vector3 desiredVector = ParentConstruct.SafeRotation * aimingSpace;
            overlap.RunDesiredWorldDirection(desiredVector, SubConstruct as SubConstruct, SubConstruct.Parent, FiringArc, dt);
            return;
        }
        // Server and single player steer toward the locally decided direction; only the server
        // then writes the reached angles for clients.
        overlap.RunDesiredWorldDirection(DesiredAimingDirection, SubConstruct as SubConstruct, SubConstruct.Parent, FiringArc, dt);
        if (Net.IsServer)
        {
            TurretData.AzimuthSynch.Us = Rounding.R0(overlap.CurrentAzimuth);
            TurretData.ElevationSynch.Us = Rounding.R0(overlap.CurrentElevation);
        }
    }
    
    protected override void AfterLoad(Version blockVersion = null)
    {
        base.AfterLoad(blockVersion);
        // Snaps the turret to its idle pose after loading. Elevation is negated because a positive
        // Euler X rotation in Unity tilts forward downward, so a positive idle elevation raises
        // the turret.
        overlap.DoTheMove(TurretData.IdleAzimuth, -Angles.FixRot180To180(TurretData.IdleElevation), m_InitialRotation * Quaternion.Euler(-TurretData.IdleElevation, TurretData.IdleAzimuth, 0f), SubConstruct as SubConstruct);
    }
    
    protected override void SetDirectionToIdle()
    {
        // Composes parent world rotation, initial local rotation and idle angles, then turns
        // forward into a world direction. With idle 0/0 this is just the initial forward in world
        // space.
        DesiredAimingDirection = SubConstruct.Parent.SafeRotation * m_InitialRotation * QuaternionSafe.Euler(-TurretData.IdleElevation.Us, TurretData.IdleAzimuth.Us, 0f) * Vector3.forward;
    }
    
    private void UpdateTurn(ITimeStep dt)
    {
        if (P.Active) { AbstractModule<MiscProfile>.Instance.OtherStuff.Start(); }
        
        // If CheckDirection has not stamped lastDirCheck for over half a second, nothing is aiming
        // this turret, so it stops reporting that it can aim and returns to idle.
        if (lastDirCheck.Since > 0.5f) 
        {
            canAim = false;
            SetDirectionToIdle();
        }
        
        float turretMass = (float) SubConstruct.PartPhysicsRestricted.TotalMassInterface.TotalMass.UnitySimulationMass;
        // The speed is recomputed every step, so changes in mass or in the limiter take effect
        // immediately.
        overlap.SpeedInDegreesPerSecond = CalcTurretSpeed(turretMass, TurretData.RotationSpeedLimitation.Us, item.SizeInfo.Dimensions.x);
        RunOverlap(dt.DeltaTime);

        // Skipped when no time has passed, which avoids dividing by zero in the rate below.
        if (dt.DeltaTime > 0)
        {
            Quaternion thisLocalRotation = SubConstruct.SafeLocalRotation;
            const float filter = 0.1f;
            
            if (lastLocalRotation != Quaternion.identity) 
            {
                // Exponential moving average of the turn rate: 90% old value, 10% new sample.
                // Turning 2° in a 0.02 s step samples 100°/s, so from 0 the average becomes 10°/s.
                angleChangePerSecond = (1f - filter) * angleChangePerSecond + filter * Quaternion.Angle(thisLocalRotation, lastLocalRotation) / dt.DeltaTime;
            }
            else 
            {
                // With no usable previous rotation, the average only decays by 10% this step.
                angleChangePerSecond = (1f - filter) * angleChangePerSecond;
            }
            lastLocalRotation = thisLocalRotation;
            
            // Both scale with the smoothed rate. At 10°/s the volume is 0.5 and the pitch 1.0.
            // From 20°/s the volume is full, and the pitch hits its 2.0 cap at 30°/s.
            float sndVol = Mathf.Clamp01(angleChangePerSecond / 20f);
            float sndPitch = Mathf.Clamp(0.5f + angleChangePerSecond / 20f, 0.5f, 2f);
            
            if (Constants.Get.IsInGame)
            {
                TurretSound.me.NoiseHere(this.GameWorldPosition, sndVol * 5, sndPitch);
                DoRandomTurretSounds(dt.DeltaTime, angleChangePerSecond, turretMass);
            }
        }
        
        if (P.Active) { AbstractModule<MiscProfile>.Instance.OtherStuff.Finish(-1f); }
    }
    
    /// <summary>
    /// Speed in degrees per second is limiter × 40 × min(10, base size × 10 / √mass), so it never
    /// exceeds 400 × limiter. Size 1 and mass 100 give 10/10 = 1, or 40°/s at full limiter. Size 3
    /// and mass 9 give 30/3 = 10, or 400°/s. Non-positive mass or size log an error and fall back
    /// to 100°/s.
    /// </summary>
    private float CalcTurretSpeed(float turretMass, float speedLimiter, float turretBaseDimension)
    {
        if (turretMass <= 0)
        {
            AdvLogger.LogError(string.Format("Turret mass is {0}. Returning turret rotation speed of 100°/s", turretMass), LogOptions._AlertDevInGame);
            return 100f;
        }
        if (turretBaseDimension <= 0)
        {
            AdvLogger.LogError(string.Format("Turret base dimension is {0}. Returning turret rotation speed of 100°/s", turretBaseDimension), LogOptions._AlertDevInGame);
            return 100f;
        }
        return speedLimiter * 40 * Mathf.Min(10f, turretBaseDimension * 10 / Mathf.Sqrt(turretMass));
    }

    /// <summary>
    /// Accumulates degrees turned (time × rate). The first sound plays after 10 degrees, then after
    /// each random 1500–9000 degrees. Mass over 50 picks the heavy sound, otherwise the light one,
    /// and pitch varies by ±20%.
    /// </summary>
    private void DoRandomTurretSounds(float dt, float changePerSecond, float turretMass)
    {
        _soundCounter += dt * changePerSecond;
        if (_soundCounter > _nextSound)
        {
            _soundCounter = 0f;
            _nextSound = Aux.Rnd.NextFloat(1500, 9000);
            string soundMode = "#turretlight";
            
            if (turretMass > 50)
            {
                soundMode = "#turretheavy";
            }
            
            var sndReq = new SoundFinder().GetRequest(GameWorldPosition, soundMode);
            
            // Nothing plays when the finder returns no request.
            if (sndReq != null)
            {
                sndReq.Pitch = sndReq.Pitch * Aux.Rnd.NextFloat(0.8f, 1.2f);
                Pooler.GetPool<AdvSoundManager>().PlaySound(sndReq);
            }
        }
    }
    
    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        string s = _locFile.Format("SpecialName", "360{0} Turret ", "°");

        // Adds the axis description to the title; any Axes value without a named case gets the
        // unknown label.
        switch (Axes)
        {
        case AxesCount.OneAxis:
            s += _locFile.Get("String_OneAxis", "(one axis)", true);
            break;
        case AxesCount.TwoAxis:
            s += _locFile.Get("String_TwoAxis", "(two axis)", true);
            break;
        case AxesCount.PitchOnly:
            s += _locFile.Get("String_ElevationOnly", "(elevation only)", true);
            break;
        default:
            s += _locFile.Get("String_Unknown", "(unknown type)", true);
            break;
        }

        tip.Add<ProTipSegment_TitleSubTitle>(new ProTipSegment_TitleSubTitle(s, _locFile.Get("Tip_PointingWeaponSystems", "Players and AI can control the orientation of the turret. Useful for pointing weapon systems that are attached to the turret", true)), Position.FirstLine);
        // Shows the speed UpdateTurn last gave the manager, rather than computing it again.
        tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(300, _locFile.Format("Tip_TurretRotationSpeed", "Turret rotation speed {0}{1}/s", overlap.SpeedInDegreesPerSecond, "°")), Position.SecondLine);
    }
    
    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
        base.SetExtraInfo(v);
        int elem = 0;
        // Reads up to three floats after the extra-info delimiter, in fixed order: speed limiter,
        // idle azimuth, idle elevation. The element count sets how many are read, so with two
        // elements only the limiter and azimuth change. Nothing happens when no delimiter is
        // found.
        if (v.FindDelimiterAndSpoolToIt(DelimiterType.ExtraInfo, false))
        {
            elem = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.ExtraInfo, false);

            if (elem >= 1)
            {
                // Rotation Speed Limiter
                TurretData.RotationSpeedLimitation.Us = Mathf.Clamp(v.GetNextFloat(), 0.1f, 1f);
            }

            if (elem >= 2)
            {
                // Idle Azimuth
                TurretData.IdleAzimuth.Us = Mathf.Clamp(v.GetNextFloat(), -180f, 180f);
            }

            if (elem >= 3)
            {
                // Idle Elevation
                TurretData.IdleElevation.Us = Mathf.Clamp(v.GetNextFloat(), -180f, 180f);
            }
            // After applying the values, the turret snaps straight to the new idle pose.
            overlap.DoTheMove(TurretData.IdleAzimuth, -Angles.FixRot180To180(TurretData.IdleElevation), m_InitialRotation * Quaternion.Euler(-TurretData.IdleElevation, TurretData.IdleAzimuth, 0f), SubConstruct as SubConstruct);
        }
    }
    
    public override void Secondary(Transform T)
    {
        base.Secondary(T);
        // Secondary interaction opens the turret settings dialog.
        new TurretUi(this).ActivateGui(GuiActivateType.Dialog);
    }
    
    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);
        AimingArcType aimingArcType = GetAimingArcType();
        // High-arc weapons need a ceiling on turret elevation. Warn when the chosen weapon fires
        // only high, or prefers high while the arc has no limits or still allows 180° elevation.
        if (aimingArcType == AimingArcType.OnlyHigh || (aimingArcType == AimingArcType.PreferHigh && (!FiringArc.LimitationsEnabled || FiringArc.MaxPlatformEl == 180f)))
        {
            updater.FlagWarning(this, _locFile.Get("Warning_MakeCannonsSet", "To make cannons set to 'prefer high' or 'only high' work well on turrets, you need to set field of fire restrictions on the turret limiting the max elevation of the turret to match the max elevation of the barrel.", true));
        }
    }
    

    #region Private members

    /// <summary>
    /// Identity until WeaponStart captures the real starting rotation.
    /// </summary>
    private Quaternion m_InitialRotation = Quaternion.identity;
    /// <summary>
    /// Degrees turned since the last random sound; _nextSound below is the threshold, 10 at first
    /// and then 1500–9000.
    /// </summary>
    private float _soundCounter = 0.0f;
    private float _nextSound = 10f;
    #endregion Private members

}
