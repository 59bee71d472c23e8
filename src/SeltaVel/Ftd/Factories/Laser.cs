/*
 * Drives a simple beam weapon block that pays ammo per shot for a timed beam. WeaponFire checks
 * aim, sync and ammo, then sets LaserData.Firing. Changes to that flag reach OnFiringChanged,
 * which starts a timer and registers FireLaser with the construct's fixed-update scheduler, or
 * stops the audio, hides the beam and unregisters. FireLaser plays sound through a 2 s charge,
 * then shows the beam and, off clients, deals damage scaled by the step length for 5 s before
 * clearing Firing itself. WeaponStart must run first, because it creates the damage helper and, in
 * game, the beam and audio that OnFiringChanged uses.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.Lasers;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Overworld.Objects;
using SeltaVel.Modding;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using SeltaVel.Ftd.Weapons;
using SeltaVel.Core.Widgets;
using SeltaVel.Core;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ftd.Factories {
  public class Laser : ConstructableWeapon {
    public static ILocFile _locFile = Loc.GetFile("SimpleWeapons_Laser");
    /// <summary>
    /// This is the ammo taken per shot. MaterialUse converts it to material through the game's
    /// ratio.
    /// </summary>
    private readonly int _ammoUse = 4;
    private readonly float _damagePerSecond = 1000f;
    private readonly float _armourPierce = 5f;
    private readonly float _chargeTime = 2f;
    private readonly float _beamDuration = 5f;
    private readonly float _maxRange = 500f;
    private readonly GameTime _firingStartTime = new GameTime();
    private LaserDamageHelper _damageHelper;
    private AudioSource _audioSource;
    private LaserBeam _beamComponent = null;
    private CarriedObjectReference _beam;
    private IDamageLogger _cachedDamageLogger = null;
    public override bool IsAmmoRestriction {get; } = false;

    public override bool IsEnergyRestriction {get; } = true;

    public LaserData LaserData {get; set;} = new LaserData(5);

    private float MaterialUse
    {
        get
        {
            return (float)this._ammoUse / GameConstants.MaterialToAmmoRatio;
        }
    }

    public override void Secondary(Transform T)
    {
        new LaserUi(this).ActivateGui(GuiActivateType.Hold);
    }

    public override void WeaponStart()
    {
        this._damageHelper = new LaserDamageHelper();
        this.speed = 100001f;
        if (Constants.Get.IsInGame)
        {
            this.ObtainVisuals();
        }
        // This ties the Firing flag to OnFiringChanged, so flag changes start and stop the
        // per-step beam loop.
        this.LaserData.Firing.SetChangeAction(this.OnFiringChanged, false, false);
    }

    private void OnFiringChanged(bool isFiringNow, bool wasFiring, ChangeFunctionCallType changeType)
    {
        if (isFiringNow)
        {
            this._firingStartTime.Now();
            // The beam stays hidden while charging, and FireLaser shows it once the charge time
            // has passed.
            this._beam.SetActive(false);
            this.MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(this.FireLaser);
        }
        else
        {
            this._firingStartTime.Unset();
            this._audioSource.Stop();
            this._beam.SetActive(false);
            // Unregistering ends the FireLaser calls, so no further damage is dealt once firing
            // stops.
            this.MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(this.FireLaser);
        }
    }

    public override BlockTechInfo GetTechInfo() => new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_DamagePerSecond", "Damage per second"), _damagePerSecond).AddSpec(_locFile.Get("TechInfo_ArmourPiercing", "Armour piercing"), _armourPierce).AddSpec(_locFile.Get("TechInfo_ReloadTime", "Reload time [s]"), ReloadTime).AddSpec(_locFile.Get("TechInfo_AmmoUsePerShot", "Material use per shot"), MaterialUse).AddSpec(_locFile.Get("TechInfo_MaximumRange", "Maximum range [m]"), _maxRange).AddStatement(_locFile.Get("TechInfo_NotDamageProjectiles", "Does not damage projectiles (missiles, etc)"));

    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
        base.SetExtraInfo(v);
        v.FindDelimiterAndSpoolToIt(DelimiterType.Block, false);
        // With fewer than four values in this block's section, the stored colour is left as it is.
        int elementCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Block, false);
        if (elementCount < 4)
        {
            return;
        }
        // C# evaluates arguments left to right, so the four floats are read as red, green, blue
        // and alpha.
        this.LaserData.Color.Us = new Color(v.GetNextFloat(), v.GetNextFloat(), v.GetNextFloat(), v.GetNextFloat());
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        int tipWidth = 400;
        tip.Add(new ProTipSegment_TitleSubTitle(string.Concat(_locFile.Get("SpecialName", "Simple laser"), base.GetIdForName(true)), string.Format(_locFile.Get("SpecialDescription", "Uses some ammunition to fire a continuous short range ({0}m) beam for a period of 5 seconds."), _maxRange)), Position.Title);
        tip.Add(Position.Middle, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_Firepower", "Firepower:      <<{0}>>", Rounding.R2(this.GetFirePower()))));
        // Sustained DPS spreads 5 s of beam over the reload time. For example, a 10 s reload gives
        // 1000*5/10 = 500.
        tip.Add(Position.Middle, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_Dps", "DPS:                <<{0}>> (<<{1}>> sustained)", Rounding.R0(this._damagePerSecond), this._damagePerSecond*this._beamDuration/this.ReloadTime)));
        tip.Add(Position.Middle, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_ArmorPiercing", "Armor piercing: <<{0}>>", Rounding.R0(this._armourPierce))));
        tip.Add(Position.Middle, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_AmmoUse", "Ammo use:       <<{0}>> (<<{1}/s>>)", Rounding.R1(this.MaterialUse), Rounding.R1(this.MaterialUse / this.ReloadTime))));
    }

    public override void WeaponFire(FiredMunitionReturn fmr)
    {
        // ForceFire only skips the aim check. The sync and ammo checks still apply.
        if (!this.canFire && !fmr.ForceFire)
        {
            fmr.CantFire(CantFireReason.CantAim);
            return;
        }
        if (!this.WeaponSyncData.SyncFireReady(this, this._lastFireTime))
        {
            fmr.CantFire(CantFireReason.WaitingForSyncedWeapon);
            return;
        }
        // Ammo is taken before the beam starts, and firing goes ahead only when the store reports
        // Yes.
        if(this.MainConstruct.StorageRestricted.Ammo.TakeIfPossible((long)this._ammoUse) != StoresAvailability.Yes)
        {
            fmr.CantFire(CantFireReason.NoAmmo);
            return;
        }

        this.LaserData.Firing.Us = true;
        // The gunner is cached so that damage dealt by FireLaser in later steps is logged against
        // it.
        this._cachedDamageLogger = fmr.Gunner;
        this._cachedDamageLogger.AmmoUsed((float)this._ammoUse / GameConstants.MaterialToAmmoRatio);
        fmr.Fired();
    }

    public override enumWeaponType WeaponType
    {
        get
        {
            return enumWeaponType.laser;
        }
    }

    public override Vector3 GetFirePoint(float extraMargin = 0f)
    {
        // The fire point sits 4 m ahead of the block along its forward axis, plus any extra
        // margin.
        return (GameWorldPosition + GameWorldForwards * (4f+extraMargin));
    }

    public void FireLaser(ITimeStep dt)
    {
        float time = _firingStartTime.Since;

        // Only non-clients end the beam, after 7 s in total or when the block is deleted. Clients
        // follow the synced Firing flag.
        if (Net.NotClient && (IsDeleted || time >= _chargeTime + _beamDuration))
        {
            this.LaserData.Firing.Us = false;
            return;
        }
        
        if (!_audioSource.isPlaying)
        {
            _audioSource.Play();
        }

        // During the first 2 s only the sound plays; there is no beam and no damage.
        if (time < _chargeTime)
        {
            return;
        }

        // Charged, now fire
        _beam.SetActive(true);

        if (Net.NotClient)
        {
            // Damage is scaled by the step length, so a 0.02 s step deals 20 and a full second
            // still totals 1000.
            var firedMunition = new LaserRequestReturn(this._damagePerSecond * dt.DeltaTime, _armourPierce, true) { Range = this._maxRange };

            this._damageHelper.SetTypes(true, false, true);
            Vector3 hitPoint = this._damageHelper.Fire(GetFirePoint(), GameWorldForwards, firedMunition, this._cachedDamageLogger);
            // In qualification games the beam is also reported to the test projectile manager.
            if (GAME_STATE.GetGameType() == enumGameType.qualification)
            {
                QualificationMain.i.TestManager.ProjectileManager.NewInstantaneousDamagingBeam(firedMunition, GetFirePoint(), GameWorldForwards);
            }
        }
    }

    public override void WeaponCheckDirection(WeaponStatusReturn wsr)
    {
        this._QuadrantBasedCheckDirection(wsr);
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.iBlockTypeStorage.SimpleLaserStore.Add(this);
            return;
        }
        if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.iBlockTypeStorage.SimpleLaserStore.Remove(this);
            // Unregistering here keeps a removed block from continuing to fire.
            MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(FireLaser);

        }
    }

    public override float GetFirePower()
    {
        // Firepower is rated on the sustained DPS, not the 1000 peak.
        return FirepowerHandler.GetLaserPower(this._damagePerSecond*this._beamDuration/this.ReloadTime, this._armourPierce);
    }

    public override float GetAmmoPerSec()
    {
        return (float)_ammoUse / ReloadTime;
    }

    private void ObtainVisuals()
    {
        _beamComponent = R_Blocks.LaserBeamForSimpleLaser.InstantiateACopy(GameWorldPosition, GameWorldRotation, Vector3.zero, Quaternion.identity);
        _beamComponent.SetRange(_maxRange);

        // The beam is carried by the construct at the block's local pose, so it moves with the
        // block.
        _beam = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, _beamComponent.gameObject, LocalPosition, LocalRotation));
        _beam.SetActive(false);

        // The audio source hangs on a carried empty object and is audible from 100 m fading out to
        // 500 m.
        var otherComponents = CarryEmptyWithUs(default(LevelOfDetail));

        AudioSourceMaker sourceMaker = new AudioSourceMaker(otherComponents.ObjectItself.transform)
        {
            MinDistance = 100f,
            MaxDistance = 500f
        };

        _audioSource = sourceMaker.MakeAudioSource();

        bool clipFound;
        // If the clip is not found, the audio source is left without a clip.
        var clip = Configured.i.AudioClips.Find("Simple_Laser", out clipFound);
        if (clipFound)
        {
            _audioSource.clip = clip.AudioClip;
        }

        // Actions
        this.LaserData.Color.SetChangeAction((Color c, Color old, ChangeFunctionCallType type) => _beamComponent.ChangeColor(c), true, false);
    }
}
}
