/*
 * Base for turret blocks that carry other weapons. Weapons on its subconstruct and on the
 * subconstructs below are its payload: targeting data, fuse times and fire commands are forwarded
 * down, and GPP is summed. Ballistic queries such as speed, gravity, arc type, fire point and fire
 * direction are answered by the fastest non-turret weapon found nearest the top, cached once per
 * frame. CheckDirection tests each requested aim against the firing arc, sets
 * DesiredAimingDirection, and falls back to idle after a second out of arc. Subclasses then turn
 * the block toward that direction.
 */
using System.Collections.Generic;
using SeltaVel.Blocks;
using SeltaVel.Common;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Overlaps;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Weapons;

public class Turrets : ConstructableWeapon
{
    /// <summary>
    /// World-space direction that subclasses steer toward; written by CheckDirection and
    /// SetDirectionToIdle.
    /// </summary>
    public Vector3 DesiredAimingDirection;
    
    /// <summary>
    /// Local rotation from the previous update, used by subclasses to measure turn rate.
    /// </summary>
    public Quaternion lastLocalRotation;

    public override bool IsAmmoRestriction { get; } = false;
    protected virtual SubConstructableMovemementType MovementType
    {
        get
        {
            return SubConstructableMovemementType.Rigidbody;
        }
    }

    /// <summary>
    /// lastDirCheck marks the latest CheckDirection call. lastDirOutOfArc marks when aim first left
    /// the arc, and is unset once aim is back inside.
    /// </summary>
    protected GameTime lastDirCheck = new GameTime();
    protected GameTime lastDirOutOfArc = new GameTime();

    /// <summary>
    /// Only weapons registered directly on this turret's subconstruct are summed.
    /// </summary>
    public override float GPPUsed
    {
        get
        {
            float gppUsed = 0f;
            for (int i = 0; i < this.weaponObj.Count; i++)
            {
                ConstructableWeapon weapon = this.weaponObj[i];
                gppUsed += weapon.GPPUsed;
            }
            return gppUsed;
        }
    }

    public List<ConstructableWeapon> weaponObj
    {
        get
        {
            // Read fresh on every access, so callers see weapons added or removed since the last
            // call.
            return ((IAllConstructBlock) SubConstruct).WeaponryRestricted.Weapons;
        }
    }

    public override float GetSpeed()
    {
        ConstructableWeapon fastestWeaponOnClosestLevelTurret = GetFastestWeaponOnClosestLevelTurret();
        if (fastestWeaponOnClosestLevelTurret == null)
        {
            // With no payload weapon, the turret reports a very large speed. The methods below
            // likewise fall back to gravity on, low arc, centre of mass as fire point, zero
            // vehicle velocity and the block's forward.
            return 10000000f;
        }
        return fastestWeaponOnClosestLevelTurret.GetSpeed();
    }

    public override bool UseGravity()
    {
        ConstructableWeapon fastestWeaponOnClosestLevelTurret = GetFastestWeaponOnClosestLevelTurret();
        return fastestWeaponOnClosestLevelTurret == null || fastestWeaponOnClosestLevelTurret.UseGravity();
    }

    public override AimingArcType GetAimingArcType()
    {
        ConstructableWeapon fastestWeaponOnClosestLevelTurret = GetFastestWeaponOnClosestLevelTurret();
        if (fastestWeaponOnClosestLevelTurret == null)
        {
            return AimingArcType.OnlyLow;
        }
        return fastestWeaponOnClosestLevelTurret.GetAimingArcType();
    }

    public override void InformOfTarget(I_Targetable C, IPositionReturn iPos, Vector3 expectedHitPosition, float expectedHitTime = 0f, bool aimedWithHighArc = false)
    {
        // The base and the weapons on nested subconstructs always get aimedWithHighArc as false;
        // only weapons directly on this turret get the caller's value.
        base.InformOfTarget(C, iPos, expectedHitPosition, expectedHitTime, false);
        List<ConstructableWeapon> mountedWeapons = this.weaponObj;
        for (int i = 0; i < mountedWeapons.Count; i++)
        {
            this.weaponObj[i].InformOfTarget(C, iPos, expectedHitPosition, expectedHitTime, aimedWithHighArc);
        }
        foreach (SubConstruct subConstruct in ((IAllConstructBlock)SubConstruct).AllBasicsRestricted.SubConstructList)
        {
            foreach (ConstructableWeapon constructableWeapon in ((IAllConstructBlock)subConstruct.ActiveBlock.SubConstruct).WeaponryRestricted.Weapons)
            {
                constructableWeapon.InformOfTarget(C, iPos, expectedHitPosition, expectedHitTime, false);
            }
        }
    }

    public override void InformOfTargetAltitude(float altitude)
    {
        base.InformOfTargetAltitude(altitude);
        List<ConstructableWeapon> mountedWeapons = this.weaponObj;
        for (int i = 0; i < mountedWeapons.Count; i++)
        {
            this.weaponObj[i].InformOfTargetAltitude(altitude);
        }
        foreach (SubConstruct subConstruct in ((IAllConstructBlock)SubConstruct).AllBasicsRestricted.SubConstructList)
        {
            foreach (ConstructableWeapon constructableWeapon in ((IAllConstructBlock)subConstruct.ActiveBlock.SubConstruct).WeaponryRestricted.Weapons)
            {
                constructableWeapon.InformOfTargetAltitude(altitude);
            }
        }
    }

    public override void SetFuseTime(float time)
    {
        // Unlike the two methods above, the base is not told the fuse time; only direct weapons
        // and weapons on nested subconstructs are.
        List<ConstructableWeapon> mountedWeapons = this.weaponObj;
        for (int i = 0; i < mountedWeapons.Count; i++)
        {
            this.weaponObj[i].SetFuseTime(time);
        }
        foreach (SubConstruct subConstruct in ((IAllConstructBlock)SubConstruct).AllBasicsRestricted.SubConstructList)
        {
            foreach (ConstructableWeapon constructableWeapon in ((IAllConstructBlock)subConstruct.ActiveBlock.SubConstruct).WeaponryRestricted.Weapons)
            {
                constructableWeapon.SetFuseTime(time);
            }
        }
    }

    public override Vector3 GetFirePoint(float extraMargin = 0f)
    {
        ConstructableWeapon fastestWeaponOnClosestLevelTurret = GetFastestWeaponOnClosestLevelTurret();
        if (fastestWeaponOnClosestLevelTurret == null)
        {
            return ((IAllConstructBlock)SubConstruct).PartPhysicsRestricted.MassInterface.GCOM;
        }
        return fastestWeaponOnClosestLevelTurret.GetFirePoint(0f);
    }

    public override Vector3 GetVehicleVelocityToUseForAimingAndFiring()
    {
        ConstructableWeapon fastestWeaponOnClosestLevelTurret = GetFastestWeaponOnClosestLevelTurret();
        if (fastestWeaponOnClosestLevelTurret == null)
        {
            return Vector3.zero;
        }
        return fastestWeaponOnClosestLevelTurret.GetVehicleVelocityToUseForAimingAndFiring();
    }

    ConstructableWeapon GetFastestWeaponOnClosestLevelTurret()
    {
        // The result is cached per frame counter, so any number of queries in one frame search the
        // tree at most once. The search starts with a layer limit of 1000, so nothing is pruned
        // until a weapon is found.
        ulong frameCounter = GameTimer.Instance.FrameCounter;
        if (m_LastFastestWeaponUpdateFrame == frameCounter)
        {
            return m_TheFastestWeapon;
        }
        m_LastFastestWeaponUpdateFrame = frameCounter;
        m_TheFastestWeapon = null;
        float maxSpeed = 0f;
        int layerOfMaxSpeed = 1000;
        Fastest(SubConstruct, ref m_TheFastestWeapon, ref maxSpeed, ref layerOfMaxSpeed, 0);
            
        return m_TheFastestWeapon;
    }

    ConstructableWeapon m_TheFastestWeapon = null;
    ulong m_LastFastestWeaponUpdateFrame = 0;

    /// <summary>
    /// Depth-first search. A subtree deeper than the current best's layer is skipped. A weapon
    /// replaces the best only with strictly greater speed, so ties keep the first found and speeds
    /// of 0 or less never win. Turret weapons are ignored. Example: the top layer is empty and a
    /// first child has 500 at layer 1, so that child's layer-2 subconstructs are skipped; a second
    /// child with 800 at layer 1 then wins.
    /// </summary>
    private static void Fastest(ISubConstructBlock SC, ref ConstructableWeapon fastestWeapon, ref float maxSpeed, ref int layerOfMaxSpeed, int layer)
    {
        if (layer > layerOfMaxSpeed) return;
        foreach (ConstructableWeapon constructableWeapon in ((IAllConstructBlock)SC).WeaponryRestricted.Weapons)
        {
            if (constructableWeapon.WeaponType != enumWeaponType.turret)
            {
                float speed = constructableWeapon.GetSpeed();
                if (speed > maxSpeed)
                {
                    maxSpeed = speed;
                    layerOfMaxSpeed = layer;
                    fastestWeapon = constructableWeapon;
                }
            }
        }

        foreach (SubConstruct subConstruct in ((IAllConstructBlock)SC).AllBasicsRestricted.SubConstructList)
        {
            Fastest(subConstruct, ref fastestWeapon, ref maxSpeed, ref layerOfMaxSpeed, layer + 1);
        }
    }

    public override Vector3 GetFireDirection()
    {
        ConstructableWeapon fastestWeaponOnClosestLevelTurret = GetFastestWeaponOnClosestLevelTurret();
        if (fastestWeaponOnClosestLevelTurret == null)
        {
            return GameWorldForwards;
        }
        return fastestWeaponOnClosestLevelTurret.GetFireDirection();
    }

    public override enumWeaponType WeaponType
    {
        get
        {
            return enumWeaponType.turret;
        }
    }

    /// <summary>
    /// Callback for the carried base model that aligns it to the parent construct by block facing.
    /// Up copies the parent rotation. For Front, Rear, Left and Right, the model's forward is the
    /// parent's down and its up points along the facing. For Down, forward stays the parent's
    /// forward and up is the parent's down.
    /// </summary>
    public void SetBaseRotation(ICarriedObjectReference baseModel, ITimeStep dt)
    {
        if (SubConstruct.orientation == Orientations.Front)
        {
            baseModel.SetRotation(Quaternion.LookRotation(-ParentConstruct.SafeUp, ParentConstruct.SafeForward));
        }
        else if (SubConstruct.orientation == Orientations.Rear)
        {
            baseModel.SetRotation(Quaternion.LookRotation(-ParentConstruct.SafeUp, -ParentConstruct.SafeForward));
        }
        else if (SubConstruct.orientation == Orientations.Left)
        {
            baseModel.SetRotation(Quaternion.LookRotation(-ParentConstruct.SafeUp, -ParentConstruct.SafeRight));
        }
        else if (SubConstruct.orientation == Orientations.Right)
        {
            baseModel.SetRotation(Quaternion.LookRotation(-ParentConstruct.SafeUp, ParentConstruct.SafeRight));
        }
        else if (SubConstruct.orientation == Orientations.Up)
        {
            baseModel.SetRotation(ParentConstruct.SafeRotation);
        }
        else if (SubConstruct.orientation == Orientations.Down)
        {
            baseModel.SetRotation(Quaternion.LookRotation(ParentConstruct.SafeForward, -ParentConstruct.SafeUp));
        }
    }
    
    public override void Fire(FiredMunitionReturn FMR, bool IsManualFire = false)
    {
        // Ignored unless the turret holds the firing slot. Otherwise the command goes to direct
        // weapons and to every weapon in all subconstructs below.
        if (!WeaponData.HasSlot(FMR.WeaponSlot))
        {
            return;
        }
        // fire any weapons on this turret
        for (int i = 0; i < weaponObj.Count; i++)
        {
            weaponObj[i].Fire(FMR);
        }
        
        // fire all weapons that are attached to us (like a barrel)
        foreach (SubConstruct subConstruct in ((IAllConstructBlock)SubConstruct).AllBasicsRestricted.AllSubconstructsBelowUs)
        {
            foreach (ConstructableWeapon constructableWeapon in ((IAllConstructBlock)subConstruct.ActiveBlock.SubConstruct).WeaponryRestricted.Weapons)
            {
                constructableWeapon.Fire(FMR);
            }
        }
    }

    /// <summary>
    /// Unlike Fire, there is no slot check, and it walks SubConstructList instead of
    /// AllSubconstructsBelowUs.
    /// </summary>
    public override void WeaponFire(FiredMunitionReturn FMR)
    {
        // Send to weapon on top of turret first
        foreach (ConstructableWeapon weapon in weaponObj)
        {
            weapon.Fire(FMR);
        }

        // And weapons on subconstructs next. Fire this command to anything on this subconstruct such as more turrets and barrels etc.
        foreach (SubConstruct subConstruct in ((IAllConstructBlock)SubConstruct).AllBasicsRestricted.SubConstructList)
        {
            foreach (ConstructableWeapon constructableWeapon in ((IAllConstructBlock)subConstruct.ActiveBlock.SubConstruct).WeaponryRestricted.Weapons)
            {
                constructableWeapon.Fire(FMR);
            }
        }
    }

    public override void StateChanged(IBlockStateChange change)
    {
        // The turret is registered as a weapon of the main construct while attached, and
        // unregistered when it is lost.
        BlockStateChanged(change);
        if (change.IsAvailableToConstruct)
        {             
            this.MainConstruct.WeaponryRestricted.RegisterWeapon(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        { 
            this.MainConstruct.WeaponryRestricted.UnregisterWeapon(this);
        }
    }

    protected virtual void SetDirectionToIdle()
    {
        // Default idle holds the last direction the firing arc accepted, in parent or main
        // construct space as the arc is configured.
        this.DesiredAimingDirection = this.FiringArc.GetLastGoodWorldDirection((bool)this.FiringArc.IsRelativeToParent ? ParentConstruct.SafeRotation : this.MainConstruct.SafeRotation);
    }

    public override void CheckDirection(WeaponStatusReturn WSR)
    {
        // Slots the turret does not own are ignored. Every other call stamps lastDirCheck, which
        // the precision turret uses to notice when it is no longer being aimed.
        if (!this.WeaponData.HasSlot(WSR.Slot))
            return;
        
        Vector3 aimDirection = WSR.GetDirectionNotFromAimPoint();

        lastDirCheck.Now();

        // Out of arc the turret can neither aim nor fire. The first miss starts lastDirOutOfArc;
        // for the first second the turret holds the last accepted direction, and after that it
        // goes to idle, which a subclass may override.
        if (!FiringArc.CheckArc(aimDirection, GetRotationForFofm((bool) FiringArc.IsRelativeToParent, true).Rotation))
        {
            canAim = false;
            canFire = false;
            if (lastDirOutOfArc.NeverSet()) lastDirOutOfArc.Now();
            if (lastDirOutOfArc.Since > 1f) SetDirectionToIdle();
            else DesiredAimingDirection = FiringArc.GetLastGoodWorldDirection((bool)FiringArc.IsRelativeToParent ? ParentConstruct.SafeRotation : MainConstruct.SafeRotation);
        }
        else
        {
            // Back in arc, the timer is cleared so a later miss gets a fresh one-second grace.
            // Nested weapons are checked only when the request is not limited to the top level.
            lastDirOutOfArc.Unset();
            this.DesiredAimingDirection = aimDirection;
            canAim = true;

            if (!WSR.JustTheTopLevel)
            {
                CheckDirectionWeapons(WSR);
            }
        }
        // The status is tagged in both branches.
        TagWeaponStatus(WSR);
    }

    /// <summary>
    /// Only alive weapons are checked: first those on this subconstruct, then those on the
    /// subconstructs in SubConstructList.
    /// </summary>
    public void CheckDirectionWeapons(WeaponStatusReturn weaponStatus)
    {
        // Weapons on weapon at top of turret
        foreach (ConstructableWeapon weapon in weaponObj)
        {
            if (weapon.IsAlive)
            {
                weapon.CheckDirection(weaponStatus);
            }
        }

        // Weapons on weapon subconstructs
        foreach (SubConstruct subConstruct in SubConstruct.AllBasicsRestricted.SubConstructList) {
            foreach (ConstructableWeapon weapon in subConstruct.ActiveBlock.SubConstruct.WeaponryRestricted.Weapons) {
                if (weapon.IsAlive)
                    weapon.CheckDirection(weaponStatus);
            }
        }
    }

    /// <summary>
    /// Smoothed turn rate in degrees per second, kept by the subclass update and used for the
    /// turning sounds.
    /// </summary>
    public float angleChangePerSecond = 0.0f;
}
