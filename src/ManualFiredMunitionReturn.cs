/*
 * Extends the fire result to collect every reason a manual shot could not fire and reduce them to
 * one message for the player. CantFire appends to a list, and Setup clears it together with the
 * base state. GetErrorCode picks one reason by a fixed priority, and GetErrorCodeString turns that
 * reason into localised text.
 */
using System.Collections.Generic;
using System.Linq;

using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class ManualFiredMunitionReturn : FiredMunitionReturn
{
    /// <summary>
    /// Reasons reported since the last Setup, duplicates included; GetErrorCode only checks whether
    /// each reason is present.
    /// </summary>
    private readonly List<CantFireReason> _cantFireReasons = new List<CantFireReason>();
    public static ILocFile _locFile;

    /// <summary>
    /// The localisation file is loaded once, when the type is first used, and is shared by all
    /// instances.
    /// </summary>
    static ManualFiredMunitionReturn()
    {
        _locFile = Loc.GetFile("Weapons_ManualFiredMunitionReturn");
    }

    public override void CantFire(CantFireReason reason)
    {
        _cantFireReasons.Add(reason);
    }

    public override void Setup(int weaponSlot, SeltaVel.Ftd.DamageLogging.IDamageLogger gunner)
    {
        base.Setup(weaponSlot, gunner);
        // Clearing after base.Setup means a reused instance starts with no reasons and no fired
        // flags.
        _cantFireReasons.Clear();
    }

    public string GetErrorCodeString()
    {
        var code = GetErrorCode();
        // Every code GetErrorCode can return has a case below, so this empty value is always
        // replaced.
        var message = "";
        switch (code)
        {
            // Each case looks up a key in the localisation file together with an English default
            // text.
            case CantFireReason.CantAim: message = _locFile.Get("Error_AimIn", "Can't aim in that direction!"); break;
            case CantFireReason.NoAmmo: message = _locFile.Get("Error_NoAmmo", "No ammo!"); break;
            case CantFireReason.NoInternalAmmo: message = _locFile.Get("Error_NoInternalAmmoSupplies", "No internal ammo supplies!"); break;
            case CantFireReason.NoTarget: message = _locFile.Get("Error_NoTarget", "No target!"); break;
            case CantFireReason.NotOnTarget: message = _locFile.Get("Error_Turning", "Still turning!"); break;
            case CantFireReason.NotReloaded: message = _locFile.Get("Error_Reloading", "Reloading!"); break;
            // NA, returned when nothing should be reported, still maps to a text, so an empty
            // message does not signal that there is nothing to show.
            case CantFireReason.NA: message = _locFile.Get("Error_DisplayThis", "Don't display this"); break;
            case CantFireReason.WrongWeaponSlot: message = _locFile.Get("Error_WrongWeaponSlotSelected", "Wrong weapon slot selected!"); break;
            case CantFireReason.NotLoadedFromClip: message = _locFile.Get("Error_Shell", "Shell still loading from clip!"); break;
            case CantFireReason.CoolingDown: message = _locFile.Get("Error_BarrelCoolingDown", "Barrel cooling down!"); break;
            case CantFireReason.Waiting: message = _locFile.Get("Error_GunWaiting", "Gun waiting!"); break;
            case CantFireReason.ChargingUp: message = _locFile.Get("Error_RailsCharging", "Rails charging!"); break;
            case CantFireReason.NotEnoughEnergy: message = _locFile.Get("Error_NotEnoughEnergy", "Not enough energy!"); break;
            case CantFireReason.NotEnoughStoredAmmo: message = _locFile.Get("Error_NotEnoughStoredAmmo", "Not enough stored ammo!"); break;
            case CantFireReason.NotEnoughStoredEnergy: message = _locFile.Get("Error_NotEnoughStoredEnergy", "Not enough stored energy!"); break;
            case CantFireReason.Packing: message = _locFile.Get("Error_PackingPayload", "Packing Payload!"); break;
            case CantFireReason.MissingImportantComponent: message = _locFile.Get("Error_MissingRadar/SonarBuoy", "Missing radar/sonar buoy"); break;
            case CantFireReason.HatchInTheWay: message = _locFile.Get("Error_MissileHatchNotOpen", "Missile hatch not open yet"); break;
            case CantFireReason.NoFreeWinch: message = _locFile.Get("Error_NoFreeWinch", "No free winch to attach harpoon to"); break;
            case CantFireReason.FullSalvoNotReady: message = _locFile.Get("Error_NotAllLaunchers", "Not all launchers are loaded"); break;
            case CantFireReason.NoGaugeIncreases: message = _locFile.Get("Error_GaugeIncreases", "Not enough gauge increases"); break;
            case CantFireReason.WaitingForSyncedWeapon: message = _locFile.Get("Error_GunWaitingForSynced", "Waiting for synced weapon!"); break;
        }

        return message;
    }

    public CantFireReason GetErrorCode()
    {
        // Nothing is reported when no reason was recorded, when any shot fired since Setup, or
        // when StaggerDelay is among the reasons.
        if (_cantFireReasons.Count == 0 || _firedAny || _cantFireReasons.Any(t => t == CantFireReason.StaggerDelay))
        {
            return CantFireReason.NA;
        }
        // The checks from here on form a priority order: the first reason found in this sequence
        // wins, whatever order the reasons were added in. Example: with NoTarget added before
        // NotReloaded, NotReloaded is returned because it is tested earlier.
        if (_cantFireReasons.Any(t => t == CantFireReason.HatchInTheWay))
        {
            return CantFireReason.HatchInTheWay;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.NoFreeWinch))
        {
            return CantFireReason.NoFreeWinch;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.FullSalvoNotReady))
        {
            return CantFireReason.FullSalvoNotReady;
        }
        // Ammo and stored-supply shortages rank above reload, charge, cooldown and energy states,
        // which in turn rank above targeting and aiming problems.
        if (_cantFireReasons.Any(t => t == CantFireReason.NoAmmo))
        {
            return CantFireReason.NoAmmo;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.NoInternalAmmo))
        {
            return CantFireReason.NoInternalAmmo;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.NotEnoughStoredAmmo))
        {
            return CantFireReason.NotEnoughStoredAmmo;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.NotEnoughStoredEnergy))
        {
            return CantFireReason.NotEnoughStoredEnergy;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.NotReloaded))
        {
            return CantFireReason.NotReloaded;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.ChargingUp))
        {
            return CantFireReason.ChargingUp;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.CoolingDown))
        {
            return CantFireReason.CoolingDown;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.NotEnoughEnergy))
        {
            return CantFireReason.NotEnoughEnergy;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.Packing))
        {
            return CantFireReason.Packing;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.NoTarget))
        {
            return CantFireReason.NoTarget;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.NotOnTarget))
        {
            return CantFireReason.NotOnTarget;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.CantAim))
        {
            return CantFireReason.CantAim;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.WrongWeaponSlot))
        {
            return CantFireReason.WrongWeaponSlot;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.MissingImportantComponent))
        {
            return CantFireReason.MissingImportantComponent;
        }
        // Waiting states are tested last, after the slot and component checks.
        if (_cantFireReasons.Any(t => t == CantFireReason.Waiting))
        {
            return CantFireReason.Waiting;
        }
        if (_cantFireReasons.Any(t => t == CantFireReason.WaitingForSyncedWeapon))
        {
            return CantFireReason.WaitingForSyncedWeapon;
        }

        // Reached when every recorded reason is one not tested above, such as NotLoadedFromClip.
        return CantFireReason.NA;
    }
}
