/*
 * Assigns targets to a vehicle's weapons, checks that each weapon can actually point at its
 * target, and tells the weapon what to aim at. Prepare stores the target list, weapon collection
 * and optional failsafe, and clears CanAimList. GiveAimOrders then walks each living weapon and
 * tries targets in list order, sending the weapon to the aiming routine that matches its type.
 * Each routine loads the shared AimModule, computes a direction, passes it through the
 * friendly-fire check in CheckFailsafe, and then fills the shared _wsr through CheckDirection. On
 * success the weapon is added to CanAimList and informed of its target.
 */
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Ballistics.External.AimingWithoutDrag;
using SeltaVel.Ftd.Planets;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Core.Collections;
using SeltaVel.Ftd.Weapons;

public class WeaponToTargetAiming
{
    /*
     * Find all weapons that aren't doing anything, give them a target and say "FIRE!"
     */

    public readonly AimingModule AimModule = new AimingModule();

    /// <summary>
    /// Only Prepare clears this list, so successive GiveAimOrders and GiveAimOrdersMissilesOnly
    /// calls append to it, and each call returns this same list. A weapon re-aimed before the next
    /// Prepare is added again.
    /// </summary>
    public List<ConstructableWeapon> CanAimList { get; private set; } = new List<ConstructableWeapon>();

    /// <summary>
    /// Copied into every _wsr.Setup call, so all checks in one pass use the same slot.
    /// </summary>
    public int WeaponSlot { get; set; }
    /// <summary>
    /// When true, GiveAimOrders skips both the is-being-controlled check and the recent-order
    /// check, so every living weapon is tried.
    /// </summary>
    public bool PlayerDoingTheControlling { get; set; }

    public static ILocFile _locFile;
    /// <summary>
    /// Each aiming routine reuses this one object: Setup overwrites it, CheckDirection fills in its
    /// results, and the routine reads those results immediately afterwards.
    /// </summary>
    public WeaponStatusReturn _wsr = new WeaponStatusReturn();

    static WeaponToTargetAiming()
    {
        _locFile = Loc.GetFile("Game_WeaponAiming_WeaponToTargetAiming");
    }

    List<ITargetObjectJustEnoughToFireOn> _targets;
    ISimpleSafeCollection<ConstructableWeapon> _weapons;

    AIFailsafe _failsafe;

    /// <summary>
    /// Must run before either GiveAimOrders method; until then _weapons and _targets are null. The
    /// list and collection are stored as given, so later changes by the caller show up on the next
    /// pass.
    /// </summary>
    public void Prepare(List<ITargetObjectJustEnoughToFireOn> targets, ISimpleSafeCollection<ConstructableWeapon> weapons, AIFailsafe failsafe)
    {
        CanAimList.Clear();

        _targets = targets;
        _weapons = weapons;
        _failsafe = failsafe;
    }

    /// <summary>
    /// A higher priority number wins: an order stamped in the last 0.05 s is kept only while its
    /// stored priority is greater than the new one. When onlyIfIdle is true, weapons with any
    /// recent order are skipped, and the weapons aimed in this pass are not stamped.
    /// </summary>
    public List<ConstructableWeapon> GiveAimOrders(int priority, bool onlyIfIdle = false)
    {
        for (int i = 0; i < _weapons.Count; i++)
        {
            ConstructableWeapon CW = _weapons[i];
            if (!CW.IsAlive)
                continue;

            if (!PlayerDoingTheControlling)
            {
                if (CW.IsBeingControlled())
                {
                    /*
                     * Used for when camera jumps from weapon to weapon
                     */
                    if (CW.IsControlLocal())
                        InfoStore.Add(_locFile.Get("Info_AIWaiting", "AI waiting for control of "), CW.item.DisplayName.ToString());

                    continue;
                }

                // early check - if this gun has been assigned an order at all, don't give it another unless that order was a higher priority
                if (CW.LastAimed > GameTimer.Instance.TimeCache - 0.05f &&
                    (onlyIfIdle || CW.LastAimPrio > priority))
                    continue;
            }

            // Targets are tried in list order, and the first target the weapon accepts ends the
            // search. A weapon type not matched by any branch below tries no target.
            for (int j = 0; j < _targets.Count; j++)
            {
                ITargetObjectJustEnoughToFireOn TO = _targets[j];

                if (!TO.IsAimPointValid())
                    continue;

                Vector3 aimPoint = TO.GetAimPointPosition();

                if (CW.WeaponType == enumWeaponType.cannon)
                {
                    if (CannonAiming(CW, TO, aimPoint))
                    {
                        // Idle-only passes leave LastAimed and LastAimPrio untouched, so they
                        // never block a later prioritised pass.
                        if (!onlyIfIdle)
                        {
                            CW.LastAimPrio = priority;
                            CW.LastAimed = GameTimer.Instance.TimeCache;
                        }
                        break;
                    }
                    else
                        continue;
                }

                else if (CW.WeaponType == enumWeaponType.turret)
                {
                    if (TurretAiming(CW, TO, aimPoint))
                    {
                        if (!onlyIfIdle)
                        {
                            CW.LastAimPrio = priority;
                            CW.LastAimed = GameTimer.Instance.TimeCache;
                        }
                        break;
                    }
                    else
                        continue;
                }

                else if (CW.WeaponType == enumWeaponType.missile || CW.WeaponType == enumWeaponType.missilecontrol)
                {
                    if (MissileAiming(CW, TO, aimPoint))
                    {
                        if (!onlyIfIdle)
                        {
                            CW.LastAimPrio = priority;
                            CW.LastAimed = GameTimer.Instance.TimeCache;
                        }
                        break;
                    }
                    else
                        continue;
                }

                else if (CW.WeaponType == enumWeaponType.laser)
                {
                    if (LaserAiming(CW, TO, aimPoint))
                    {
                        if (!onlyIfIdle)
                        {
                            CW.LastAimPrio = priority;
                            CW.LastAimed = GameTimer.Instance.TimeCache;
                        }
                        break;
                    }
                    else
                        continue;
                }
            }
        }

        return CanAimList;
    }

    /// <summary>
    /// Aims missile and missile-control weapons only. Unlike GiveAimOrders, it applies no priority
    /// or recency check, ignores PlayerDoingTheControlling and stamps nothing.
    /// </summary>
    public List<ConstructableWeapon> GiveAimOrdersMissilesOnly()
    {
        for (int i = 0; i < _weapons.Count; i++)
        {
            ConstructableWeapon CW = _weapons[i];
            if (!CW.IsAlive)
                continue;


            if (CW.WeaponType != enumWeaponType.missile && CW.WeaponType != enumWeaponType.missilecontrol)
                continue;

            /*
             * Used for when camera jumps from weapon to weapon
             */
            if (CW.IsBeingControlled())
                continue;

            for (int j = 0; j < _targets.Count; j++)
            {
                ITargetObjectJustEnoughToFireOn TO = _targets[j];

                if (!TO.IsAimPointValid())
                    continue;

                Vector3 aimPoint = TO.GetAimPointPosition();

                if (MissileAiming(CW, TO, aimPoint))
                {
                    break;
                }
                else
                    continue;
            }
        }

        return CanAimList;
    }

    bool CannonAiming(ConstructableWeapon CW, ITargetObjectJustEnoughToFireOn TO, Vector3 aimPoint)
    {
        // AimModule is shared by every routine, so each routine sets its inputs before solving.
        // Any input a routine leaves unset keeps the value from the previous call.
        AimModule.TargetPosition = aimPoint;

        AimModule.FirePostPosition = CW.GetFirePoint(0);
        AimModule.FirePostVelocity = CW.GetVehicleVelocityToUseForAimingAndFiring();
        AimModule.TargetVelocity = TO.GetTargetVelocity();
        AimModule.ProjectileVelocity = CW.GetSpeed();
        AimModule.UseGravity = CW.UseGravity();

        AimingArcType AArc = CW.GetAimingArcType();
        // Low ends up true for DirectLine, OnlyLow and PreferLow, and false for every other arc
        // type, such as PreferHigh.
        bool ArcClean = AArc == AimingArcType.DirectLine;
        switch (AArc)
        {
            case AimingArcType.OnlyLow: ArcClean = true; break;
            case AimingArcType.PreferLow: ArcClean = true; break;
        }
        Vector3 lookdir;
        bool Low = ArcClean;

        // DirectLine uses the straight unit vector from fire point to target and ignores
        // velocities and gravity. Unity's normalized gives zero when the two points coincide.
        if (AArc == AimingArcType.DirectLine)
            lookdir = (AimModule.TargetPosition - AimModule.FirePostPosition).normalized;
        else
            lookdir = AimModule.CalculateAimDirection(Planet.i.World.Physics, true, Low);

        if (lookdir != Vector3.zero)
        {
            if (CheckFailsafe(CW, lookdir, AimModule.TargetPositionSolved, AimModule.FlightTimeSolved))
            {
                _wsr.Setup(enumAimType.direction, lookdir, aimPoint, WeaponSlot);
                CW.CheckDirection(_wsr);
                if (_wsr.Cannon.CanAnyAimOrFire)
                {

                    CanAimList.Add(CW);
                    // The last argument is the negation of the Low flag that produced this
                    // direction. The fallback below solves with !Low and passes Low, which keeps
                    // the same meaning.
                    CW.InformOfTarget(TO.C, TO.GetTrueAimPoint(), AimModule.TargetPositionSolved, AimModule.FlightTimeSolved, !Low);
                    CW.SetFuseTime(AimModule.FlightTimeSolved);
                    CW.InformOfTargetAltitude(AimModule.TargetPositionSolved.y);
                    return true;
                }
            }

            // DIFFERENT ANGLE SOLUTION

            if (AArc == AimingArcType.PreferLow || AArc == AimingArcType.PreferHigh)
            {
                lookdir = AimModule.CalculateAimDirection(Planet.i.World.Physics, false, !Low);

                if (CheckFailsafe(CW, lookdir, AimModule.TargetPositionSolved, AimModule.FlightTimeSolved))
                {
                    _wsr.Setup(enumAimType.direction, lookdir, aimPoint, WeaponSlot);
                    CW.CheckDirection(_wsr);
                    if (_wsr.Cannon.CanAnyAimOrFire)
                    {

                        CanAimList.Add(CW);
                        CW.InformOfTarget(TO.C, TO.GetTrueAimPoint(), AimModule.TargetPositionSolved, AimModule.FlightTimeSolved, Low);
                        CW.SetFuseTime(AimModule.FlightTimeSolved);
                        CW.InformOfTargetAltitude(AimModule.TargetPositionSolved.y);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks the weapons of this sub-construct first, then recurses depth-first into every nested
    /// sub-construct. It stops at the first missile or missile-control weapon it finds.
    /// </summary>
    bool IsAtLeastOneMissileOnTurret(ISubConstructBlock SC)
    {
        foreach (ConstructableWeapon CW in SC.WeaponryRestricted.Weapons)
        {
            if (CW.WeaponType == enumWeaponType.missile || CW.WeaponType == enumWeaponType.missilecontrol)
                return true;
        }
        foreach (SubConstruct SubC in SC.AllBasicsRestricted.SubConstructList)
        {
            if (IsAtLeastOneMissileOnTurret(SubC))
                return true;
        }
        return false;
    }

    bool TurretAiming(ConstructableWeapon CW, ITargetObjectJustEnoughToFireOn TO, Vector3 aimPoint)
    {
        AimModule.TargetPosition = aimPoint;

        AimModule.FirePostPosition = CW.GetFirePoint(0); ;
        AimModule.FirePostVelocity = CW.GetVehicleVelocityToUseForAimingAndFiring();
        AimModule.TargetVelocity = TO.GetTargetVelocity();
        AimModule.ProjectileVelocity = CW.GetSpeed();
        AimModule.UseGravity = CW.UseGravity();

        AimingArcType AArc = CW.GetAimingArcType();
        bool ArcClean = AArc == AimingArcType.DirectLine;
        switch (AArc)
        {
            case AimingArcType.OnlyLow: ArcClean = true; break;
            case AimingArcType.PreferLow: ArcClean = true; break;
        }
        Vector3 lookdir;
        bool Low = ArcClean;

        if (AArc == AimingArcType.DirectLine)
            lookdir = (AimModule.TargetPosition - AimModule.FirePostPosition).normalized;
        else
            lookdir = AimModule.CalculateAimDirection(Planet.i.World.Physics, true, Low);

        // When no ballistic solution exists, a turret that carries a missile anywhere in its
        // sub-construct tree still gets a direction from the infinite-velocity solve, so it can be
        // pointed for its missiles.
        if (lookdir == Vector3.zero)
        {
            if (IsAtLeastOneMissileOnTurret(CW.SubConstruct))
                lookdir = AimModule.CalculateAimDirectionInfiniteVelocity();
        }

        if (lookdir != Vector3.zero)
        {
            if (CheckFailsafe(CW, lookdir, AimModule.TargetPositionSolved, AimModule.FlightTimeSolved))
            {
                _wsr.Setup(enumAimType.point, lookdir, aimPoint, WeaponSlot);
                CW.CheckDirection(_wsr);
                if (_wsr.Turret.CanAnyAimOrFire)
                {
                    CanAimList.Add(CW);
                    CW.InformOfTarget(TO.C, TO.GetTrueAimPoint(), AimModule.TargetPositionSolved, AimModule.FlightTimeSolved, !Low);
                    CW.SetFuseTime(AimModule.FlightTimeSolved);
                    CW.InformOfTargetAltitude(AimModule.TargetPositionSolved.y);
                    return true;
                }
            }

            // DIFFERENT ANGLE SOLUTION

            if (AArc == AimingArcType.PreferLow || AArc == AimingArcType.PreferHigh)
            {
                lookdir = AimModule.CalculateAimDirection(Planet.i.World.Physics, false, !Low);

                if (CheckFailsafe(CW, lookdir, AimModule.TargetPositionSolved, AimModule.FlightTimeSolved))
                {
                    _wsr.Setup(enumAimType.direction, lookdir, aimPoint, WeaponSlot);
                    CW.CheckDirection(_wsr);
                    if (_wsr.Turret.CanAnyAimOrFire)
                    {
                        CanAimList.Add(CW);
                        CW.InformOfTarget(TO.C, TO.GetTrueAimPoint(), AimModule.TargetPositionSolved, AimModule.FlightTimeSolved, Low);
                        CW.SetFuseTime(AimModule.FlightTimeSolved);
                        CW.InformOfTargetAltitude(AimModule.TargetPositionSolved.y);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    bool MissileAiming(ConstructableWeapon CW, ITargetObjectJustEnoughToFireOn TO, Vector3 aimPoint)
    {
        AimModule.TargetPosition = aimPoint;

        AimModule.FirePostPosition = CW.GetFirePoint(0); ;
        AimModule.FirePostVelocity = CW.GetVehicleVelocityToUseForAimingAndFiring();
        AimModule.TargetVelocity = TO.GetTargetVelocity();
        AimModule.ProjectileVelocity = CW.GetSpeed();
        AimModule.UseGravity = CW.UseGravity();

        // Missiles always use the infinite-velocity solve. Success needs only one missile or
        // missile-control launcher able to fire, and no fuse time or altitude is passed on.
        Vector3 lookdir = AimModule.CalculateAimDirectionInfiniteVelocity();
        if (lookdir != Vector3.zero)
        {
            if (CheckFailsafe(CW, lookdir, AimModule.TargetPositionSolved, AimModule.FlightTimeSolved))
            {
                _wsr.Setup(enumAimType.point, lookdir, aimPoint, WeaponSlot);
                CW.CheckDirection(_wsr);
                if (_wsr.Missile.CanFire > 0 || _wsr.MissileControl.CanFire > 0)
                {
                    CW.InformOfTarget(TO.C, TO.GetTrueAimPoint(), AimModule.TargetPositionSolved, AimModule.FlightTimeSolved, false);
                    CanAimList.Add(CW);
                    return true;
                }
            }
        }
        return false;
    }

    bool LaserAiming(ConstructableWeapon CW, ITargetObjectJustEnoughToFireOn TO, Vector3 aimPoint)
    {
        // Only position, speed and gravity are set here, so FirePostVelocity and TargetVelocity
        // keep whatever the previous aiming call left in AimModule.
        AimModule.TargetPosition = aimPoint;

        AimModule.FirePostPosition = CW.GetFirePoint(0);
        AimModule.ProjectileVelocity = CW.GetSpeed();
        AimModule.UseGravity = CW.UseGravity();

        Vector3 lookdir = AimModule.CalculateAimDirection(Planet.i.World.Physics, true, true);
        if (lookdir != Vector3.zero)
        {
            if (CheckFailsafe(CW, lookdir, AimModule.TargetPositionSolved, AimModule.FlightTimeSolved))
            {
                _wsr.Setup(enumAimType.point, lookdir, aimPoint, WeaponSlot);
                CW.CheckDirection(_wsr);
                if (_wsr.Laser.CanFire > 0)
                {
                    CW.InformOfTarget(TO.C, TO.GetTrueAimPoint(), AimModule.TargetPositionSolved, AimModule.FlightTimeSolved, false);
                    CanAimList.Add(CW);
                    return true;
                }
            }
        }
        return false;
    }

    bool CheckFailsafe(ConstructableWeapon CW, Vector3 aimDirection, Vector3 expectedHitPosition, float flightTime)
    {
        // Any path that does not reach CheckForFriendlyVehicles returns true. This covers no
        // failsafe, friendly checking turned off, or HoldForFriendlies set.
        if (_failsafe != null)
        {
            if (_failsafe.Data.CheckFriendlies && !_failsafe.Data.HoldForFriendlies)
            {
                Vector3 calculatedVelocity;
                // Despite its name, this holds an acceleration in m/s². With gravity of 9.81 at
                // the fire point's altitude it is (0, -9.81, 0), and it is zero for weapons
                // without gravity.
                if (CW.UseGravity())
                    calculatedVelocity = new Vector3(0f, (float)(-Planet.i.World.Physics.GetGravityForAltitude(CW.GetFirePoint(0).y).MetersPerSecondSquared), 0f);
                else
                    calculatedVelocity = Vector3.zero;


                return _failsafe.CheckForFriendlyVehicles(CW.GetFirePoint(0), CW.GetVehicleVelocityToUseForAimingAndFiring(), aimDirection,
                    expectedHitPosition, calculatedVelocity, CW.GetSpeed(), flightTime);
            }
            else
                return true;
        }
        else return true;
    }
}
