/*
 * Provides a staggered-fire add-on and a missile controller that fires the launch pads of its
 * MissileNode, plus the saved, slider-bound settings both use. Each stagger add-on registers with
 * the node during the feeler pass, and the controller sums all of their intervals into one delay.
 * When that sum is zero, WeaponFire fires every tube at once. Otherwise it starts a staggered
 * salvo, which FixedUpdateHandler advances one tube per call through StaggeredFire, alongside
 * reload handling and hatch control. The controller registers for fixed updates and with the
 * construct's stores when the block becomes available, and unregisters from both when it is lost.
 */
using System;
using System.Linq;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Blocks.Weapons.Uis;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Weapons;
using SeltaVel.Ftd.Missiles;

public class StaggerData : PrototypeSystem
{
    public StaggerData(uint uniqueId) : base(uniqueId)
    {
    }

    /// <summary>
    /// The slider edits 0 to 5 s in 0.05 s steps; the backing value defaults to 0.1 s and is
    /// clamped to the same 0 to 5 range.
    /// </summary>
    [LocalSliderScraped(0U, "###Missile_Block_StaggeredFire.Attribute_StaggerInterval", "Stagger interval {0}s", "Wait this many seconds between firing missiles", 0f, 5f, 0.05f)]
    public VarFloatClamp Stagger { get; } = new VarFloatClamp(0.1f, 0f, 5f, NoLimitMode.Prohibited);
}

public class MissileBlockStaggeredFire : MissileBlockComponent
{
    static MissileBlockStaggeredFire()
    {
        MissileBlockStaggeredFire._locFile = Loc.GetFile("Missile_Block_StaggeredFire");
    }

    protected override int ConnectionType { get; } = 2;

    public StaggerData Data { get; } = new StaggerData(1U);

    public override void FeelerFlowDown(MissileFeeler feeler)
    {
        // Adds this add-on to the node's list that MissileControl sums for its stagger delay, so
        // several add-ons accumulate.
        this.Node.staggeredFire.Add(this);
    }

    public override void Secondary(Transform T)
    {
        // The settings window opens only once the block is linked up.
        if (this.LinkedUp)
        {
            new MissileBlockStaggeredFireUi(this).ActivateGui(GuiActivateType.Additional1);
        }
    }


    public override void SetParameters1(Vector4 v)
    {
        // Only the w component carries the stagger interval; x, y and z are ignored.
        this.Data.Stagger.Us = v.w;
    }

    public float GetStagger()
    {
        // Returns the clamped variable through its conversion to float.
        return this.Data.Stagger;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(MissileBlockStaggeredFire._locFile.Get("SpecialName", "Missile Staggered Fire Addon", true), MissileBlockStaggeredFire._locFile.Get("SpecialDescription", "Allows for a delay between each missile launch to be configured.", true));
        int textWidth = 400;
        tip.Add(Position.Middle, new ProTipSegment_Text(textWidth, MissileBlockStaggeredFire._locFile.Format("Tip_AppliesDelay", "Applies a <b>{0}</b> delay between each launch.", new object[]
        {
            ((float)this.Data.Stagger).R3()
        })));
        tip.Add(Position.Middle, new ProTipSegment_Text(textWidth, MissileBlockStaggeredFire._locFile.Get("Tip_PressQToAdjust", "Press <b>Q</b> to adjust the firing delay", true)));
        tip.Add(Position.Middle, new ProTipSegment_Text(textWidth, MissileBlockStaggeredFire._locFile.Get("TechInfo_EffectIsCumulative", "Effect is cumulative if you have many of these components", true)));
    }

    public override string GetConnectionInstructions()
    {
        return MissileBlockStaggeredFire._locFile.Get("Return_Connect", "Connect to a missile controller or connector.", true);
    }

    protected void SetStagger(float stagger)
    {
        // Setting the current value again does nothing.
        if (stagger == this.Data.Stagger)
        {
            return;
        }
        // Works in hundredths of a second, so the rounding helper receives 2.5 (that is, 0.025 s)
        // as both of its step arguments.
        stagger = (stagger * 100f).RIncrementFromDefault(this.staggerIncrease * 100f, this.staggerIncrease * 100f);
        // Rounds back to three decimals of a second and clamps between staggerIncrease and the
        // variable's maximum, so this path never stores zero.
        this.Data.Stagger.Us = ((stagger / 100f).R3()).Clamp(this.staggerIncrease, this.Data.Stagger.Max);
    }

    public static ILocFile _locFile;

    /// <summary>
    /// The step size in seconds for SetStagger's rounding, which is also its lower bound.
    /// </summary>
    private float staggerIncrease = 0.025f;
}

public class MissileControlData : PrototypeSystem
{

    /// <summary>
    /// Defaults to continuous firing, the mode in which WeaponFire does not open a salvo window.
    /// </summary>
    [LocalVariableScraped(0U, "###Missile_Control.Attribute_FiringMode", "Firing mode", "The firing mode")]
    public Var<FiringMode> FiringMode { get; set; } = new Var<FiringMode>(global::FiringMode.Continuous);

    /// <summary>
    /// WeaponStart switches the default to true for controllers on a sub-construct.
    /// </summary>
    [LocalVariableScraped(1U, "###Missile_Control.Attribute_UseReqAcc", "Use required accuracy on hull", "Enable/disable required accuracy on hull (always activated on turrets)")]
    public VarBool UseRequiredAccuracy { get; set; } = new VarBool(false);

    public MissileControlData(uint uniqueId) : base(uniqueId)
    {
    }
}

public class MissileControl : ConstructableWeapon, IGoverningBlock<MissileNode>, IGoverningBlock, IBlock, IAlive, IFlagState, IBlockWithNode<MissileNode>
{

    public static ILocFile _locFile;

    /// <summary>
    /// Game time of the last tube fired by StaggeredFire; the stagger delay is measured from this
    /// time.
    /// </summary>
    private float lastFireTime;

    /// <summary>
    /// The gunner from the last accepted WeaponFire, handed to each tube's TryFiring, including the
    /// later staggered shots driven from FixedUpdateHandler.
    /// </summary>
    private IDamageLogger _cacheOfDamageLogger;

    static MissileControl()
    {
        MissileControl._locFile = Loc.GetFile("Missile_Control");
    }

    public MissileNode Node { get; set; }

    public INode NodeInterface
    {
        get
        {
            return this.Node;
        }
    }

    public override float GPPUsed
    {
        get
        {
            MissileNode node = this.Node;
            if (node == null)
            {
                return 0f;
            }
            return node.GPPUsed;
        }
    }

    public override enumWeaponType WeaponType
    {
        get
        {
            return enumWeaponType.missilecontrol;
        }
    }

    protected override float speed
    {
        get
        {
            return this.CalculateSpeed();
        }
    }

    public override void WeaponStart()
    {
        this.ReloadTime = -1f;
        if (base.IsOnSubConstructable)
        {
            this.MissileControlData.UseRequiredAccuracy.AlterDefault(true);
        }
    }

    /// <summary>
    /// Gives the projectile speed used for aiming. Without a node it returns 100, and with no pads,
    /// or only MIRV-launch pads, it returns 100000. Otherwise it uses the first non-MIRV pad: bombs
    /// get 70% of ejection speed, and other missiles get the largest of that, the blueprint's
    /// max-speed estimate at the nose height, and 10. Example: ejection 50 and estimate 200 give
    /// 200; a bomb with ejection 10 gives max(10, 7) = 10.
    /// </summary>
    protected float CalculateSpeed()
    {
        if (this.Node != null)
        {
            if (this.Node.launchPads.Count == 0)
            {
                return 100000f;
            }
            LaunchpadAbstract launchpadAbstract = null;
            for (int i = 0; i < this.Node.launchPads.Count; i++)
            {
                if (!this.Node.launchPads[i].MissileBlueprint.IsForMirvLaunch)
                {
                    launchpadAbstract = this.Node.launchPads[i];
                    break;
                }
            }
            if (launchpadAbstract != null)
            {
                MissileBlueprint missileBlueprint = launchpadAbstract.MissileBlueprint;
                if (missileBlueprint.IsBomb)
                {
                    return Mathf.Max(10f, launchpadAbstract.EjectionSpeed() * 0.7f);
                }
                return Mathf.Max(10f, launchpadAbstract.EjectionSpeed() * 0.7f, launchpadAbstract.MissileBlueprint.MovementInfo.MaxSpeedEstimate(launchpadAbstract.NosePosition.y));
            }
            else
            {
                return 100000f;
            }
        }
        else
        {
            return 100f;
        }
    }

    public override void Secondary(Transform T)
    {
        new MissileUi(this).ActivateGui(GuiActivateType.Additional1);
    }

    public override bool UseGravity()
    {
        // Only the first pad's blueprint decides gravity aiming; the result is false when there
        // are no pads.
        return this.Node.launchPads.Count != 0 && (this.Node.launchPads[0]).MissileBlueprint.AimWithGravity;
    }

    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);
        // Without a node there is nothing further to check.
        if (this.Node == null)
        {
            return;
        }
        if (this.Node.launchPads.Count == 0 && this.Node.lasers.Count == 0)
        {
            updater.FlagError(this, MissileControl._locFile.Get("Error_NoLaunchpadsOrEmitters", "No launchpads or laser emitters", true));
        }
        // The material fraction (0 to 1) is scaled to a percentage to compare against the minimum
        // reserve; the return means the energy check runs only if the material check passes.
        if (this.IsAmmoRestriction && 100f * base.MainConstruct.GetForce().Material.GetFraction(0f) < this.WeaponData.MinResorucePercentBeforeFiring)
        {
            updater.FlagWarning(this, MissileControl._locFile.Get("Warning_NotEnoughMaterialToReload", "Not enough material to reload", true));
            return;
        }
        if (this.IsEnergyRestriction && 100f * base.MainConstruct.GetForce().Energy.GetFraction(0f) < this.WeaponData.MinResorucePercentBeforeFiring)
        {
            updater.FlagWarning(this, MissileControl._locFile.Get("Warning_NotEnoughEnergyToReload", "Not enough energy to reload", true));
        }
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            // Registers as a sender in the missile node set, joins the controller store and starts
            // FixedUpdateHandler; the lost branch undoes all three.
            base.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<MissileNodeSet>().AddSender(this);
            base.MainConstruct.iBlockTypeStorage.MissileControlStore.Add(this);
            base.MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(new Action<ITimeStep>(this.FixedUpdateHandler));
            return;
        }
        if (change.IsLostToConstructOrConstructLost)
        {
            base.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<MissileNodeSet>().RemoveSender(this);
            base.MainConstruct.iBlockTypeStorage.MissileControlStore.Remove(this);
            base.MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(new Action<ITimeStep>(this.FixedUpdateHandler));
        }
    }

    public override Vector3 GetFirePoint(float extraMargin = 0f)
    {
        // Falls back to the controller's own position when no pad yields a fire point; pads are
        // tried in list order, and the first that yields one wins.
        if (this.Node.launchPads.Count <= 0)
        {
            return this.GameWorldPosition;
        }
        for (int i = 0; i < this.Node.launchPads.Count; i++)
        {
            Vector3 firePoint;
            if (this.Node.launchPads[i].GetFirePoint(extraMargin, out firePoint))
            {
                return firePoint;
            }
        }
        return this.GameWorldPosition;
    }

    public override Vector3 GetVehicleVelocityToUseForAimingAndFiring()
    {
        // Platform velocity is included only if the first pad's blueprint asks for it.
        if (this.Node.launchPads.Count == 0)
        {
            return Vector3.zero;
        }
        if (!this.Node.launchPads[0].MissileBlueprint.AimWithPlatformVelocity)
        {
            return Vector3.zero;
        }
        return base.GetVehicleVelocityToUseForAimingAndFiring();
    }

    public override Vector3 GetFireDirection()
    {
        if (this.Node.launchPads.Count > 0)
        {
            // Aims along the first pad's forward direction whenever a pad exists.
            return this.Node.launchPads[0].GameWorldForwards;
        }
        return this.GameWorldForwards;
    }

    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        // Clears the feeler's connections before setting them, so only the three listed types
        // remain allowed.
        feeler.WipeConnections();
        feeler.SetConnection(0);
        feeler.SetConnection(2);
        feeler.SetConnection(1);
    }

    public override bool CheckMaterialFiringLimiation(FiredMunitionReturn FMR)
    {
        return true;
    }

    public override void WeaponFire(FiredMunitionReturn FMR)
    {
        if (this.Node == null)
        {
            return;
        }
        // Refuses while a staggered salvo is still running; _salvoStartTime stays below MaxValue
        // until StaggeredFire finds no tube left to fire. ForceFire overrides only the direction
        // result held in canFire.
        if (this.Node.launchPads.Count == 0 || (!this.canFire && !FMR.ForceFire) || this._salvoStartTime < float.MaxValue)
        {
            return;
        }
        // Sums every add-on interval; for example, two add-ons at 0.1 s and 0.25 s give 0.35 s
        // between launches.
        float stagger = (this.Node.staggeredFire.Count == 0) ? 0f : this.Node.staggeredFire.Sum(t => t.GetStagger());
        // In full-salvo mode, every tube on each pad without a missing gantry must be loaded
        // before anything fires.
        if (this.MissileControlData.FiringMode == FiringMode.FullSalvo && !this.IsFullSalvoReady())
        {
            FMR.CantFire(CantFireReason.FullSalvoNotReady);
            return;
        }
        if (!this.WeaponSyncData.SyncFireReady(this, this._lastFireTime))
        {
            FMR.CantFire(CantFireReason.WaitingForSyncedWeapon);
            return;
        }
        this._cacheOfDamageLogger = FMR.Gunner;
        // Zero stagger fires every tube at once and never opens a salvo window.
        if (stagger == 0f)
        {
            this.UnstaggeredFire(FMR);
            return;
        }
        // Non-continuous modes record the salvo start, so each tube fires at most once until the
        // window closes. Continuous mode leaves the start at MaxValue, so the fixed-update calls
        // do nothing and each WeaponFire call drives the next shot.
        if (this.MissileControlData.FiringMode != FiringMode.Continuous)
        {
            this._salvoStartTime = GameTimer.Instance.TimeCache;
        }

        this._cacheOfDamageLogger = FMR.Gunner;
        this.StaggeredFire(FMR, new float?(stagger));
    }

    protected bool UnstaggeredFire(FiredMunitionReturn FMR)
    {
        // Tries every tube on every pad and reports whether at least one fired.
        bool firedAny = false;
        for (int i = 0; i < this.Node.launchPads.Count; i++)
        {
            LaunchpadAbstract launchpadAbstract = this.Node.launchPads[i];
            for (int j = 0; j < launchpadAbstract.MissileTubes.Count; j++)
            {
                if (launchpadAbstract.MissileTubes[j].TryFiring(FMR, this._cacheOfDamageLogger))
                {
                    firedAny = true;
                }
            }
        }
        return firedAny;
    }

    /// <summary>
    /// Fires at most one tube per call. It is called from WeaponFire with an FMR, or with no
    /// arguments on each fixed update, where it proceeds only while a salvo window is open.
    /// </summary>
    protected bool StaggeredFire(FiredMunitionReturn FMR = null, float? stagger = null)
    {
        if (this._salvoStartTime == float.MaxValue && FMR == null)
        {
            return false;
        }

        if (stagger == null)
        {
            // Recomputed from the add-ons when the caller supplies no stagger.
            stagger = (this.Node.staggeredFire.Count == 0) ? 0f : this.Node.staggeredFire.Sum(t => t.GetStagger());
        }
        // Example: with the last shot at 10.0 s and a 0.35 s stagger, every call before 10.35 s
        // returns false.
        if (GameTimer.Instance.TimeCache - this.lastFireTime < stagger)
        {
            if (FMR != null)
            {
                FMR.CantFire(CantFireReason.StaggerDelay);
            }
            return false;
        }

        var count = this.Node.firingOrder.Count;
        for (int i = 0; i < count; i++)
        {
            var launchpadAbstract = this.Node.firingOrder[i];
            foreach (MissileTube missileTube in launchpadAbstract.MissileTubes)
            {
                // Skips tubes already fired since the salvo started.
                if (missileTube.LastFireTime >= this._salvoStartTime)
                {
                    continue;
                }
               
                if (missileTube.TryFiring(FMR, this._cacheOfDamageLogger))
                {
                    this.lastFireTime = GameTimer.Instance.TimeCache;
                    // Moves the pad that fired to the back of firingOrder so pads take turns;
                    // returning at once keeps the loop from running on after the list has shifted.
                    this.Node.firingOrder.RemoveAt(i);
                    this.Node.firingOrder.Add(launchpadAbstract);
                    return true;
                }
            }
        }
        // No tube could fire, so the salvo window closes and WeaponFire may start a new one.
        this._salvoStartTime = float.MaxValue;
        return false;
    }

    protected bool IsFullSalvoReady()
    {
        int count = this.Node.firingOrder.Count;
        for (int i = 0; i < count; i++)
        {
            LaunchpadAbstract launchpadAbstract = this.Node.firingOrder[i];
            // Pads with a missing gantry are ignored, so they cannot hold back a full salvo.
            if (!(launchpadAbstract.HasMissingGantry))
            {
                foreach (MissileTube missileTube in launchpadAbstract.MissileTubes)
                {
                    if (!missileTube.Loaded)
                    {
                        return false;
                    }
                }
            }
        }
        // Also true when firingOrder is empty.
        return true;
    }

    public override void WeaponCheckDirection(WeaponStatusReturn WSR)
    {
        Vector3 directionFromHere = WSR.GetDirectionFromHere(this.GameWorldPosition);
        // A zero direction means there is nothing to aim at, so firing is blocked.
        if (directionFromHere == Vector3.zero)
        {
            this.canFire = false;
            return;
        }
        if (this.MainConstruct == null)
        {
            this.canFire = false;
            return;
        }
        if (WSR.TargetType == enumAimType.point)
        {
            this.Node.AimPoint = WSR.GetAimPoint();
        }
        else
        {
            // For non-point targets, the node aims 2000 m along the target direction from the
            // controller.
            this.Node.AimPoint = this.GameWorldPosition + directionFromHere * 2000f;
        }
        // Lasers are pointed before the pad and arc checks, so they still track when the missiles
        // cannot fire.
        foreach (MissileBlockLaser missileBlockLaser in this.Node.lasers)
        {
            if ((Block)missileBlockLaser)
            {
                missileBlockLaser.PointLaser(WSR.GetDirectionFromHere(missileBlockLaser.GameWorldPosition));
            }
        }
        if (this.Node.launchPads.Count == 0)
        {
            this.canFire = false;
            return;
        }
        // The arc is checked in the parent construct's rotation when the arc is relative to the
        // parent, and in the main construct's rotation otherwise.
        if (!this.FiringArc.CheckArc(directionFromHere, base.FiringArc.IsRelativeToParent ? base.ParentConstruct.SafeRotation : this.MainConstruct.SafeRotation))
        {
            this.canFire = false;
            return;
        }
        this.canFire = true;
        for (int i = 0; i < this.Node.launchPads.Count; i++)
        {
            LaunchpadAbstract launchpadAbstract = this.Node.launchPads[i];
            // Each pad receives the status only after the controller is cleared to fire.
            launchpadAbstract.WeaponCheckDirection(WSR);
        }
    }

    public override void WeaponCheckDirectionWhenNotAbleToContinue(WeaponStatusReturn WSR)
    {
        for (int i = 0; i < this.Node.launchPads.Count; i++)
        {
            LaunchpadAbstract launchpadAbstract = this.Node.launchPads[i];
            launchpadAbstract.WeaponCheckDirectionWhenNotAbleToContinue(WSR);
        }
    }

    public override int WeaponsInSlot
    {
        get
        {
            // Counts tubes only on pads whose blueprint has at least one gantry.
            int tubeCount = 0;
            for (int i = 0; i < this.Node.launchPads.Count; i++)
            {
                LaunchpadAbstract launchpadAbstract = this.Node.launchPads[i];
                if (launchpadAbstract.BlueprintBuilder.GantryCount > 0)
                {
                    tubeCount += launchpadAbstract.MissileTubes.Count;
                }
            }
            return tubeCount;
        }
    }

    public override float GetFirePower()
    {
        float firePower = 0f;
        for (int i = 0; i < this.Node.launchPads.Count; i++)
        {
            LaunchpadAbstract launchpadAbstract = this.Node.launchPads[i];
            // Each pad contributes its warhead fire power times its tube count.
            firePower += launchpadAbstract.MissileBlueprint.Warheads.GetFirePower() * (float)launchpadAbstract.MissileTubes.Count;
        }
        return firePower;
    }

    public override float GetAmmoPerSec()
    {
        float ammoPerSec = 0f;
        for (int i = 0; i < this.Node.launchPads.Count; i++)
        {
            LaunchpadAbstract launchpadAbstract = this.Node.launchPads[i];
            ammoPerSec += launchpadAbstract.MissileBlueprint.AmmoPerSec * (float)launchpadAbstract.MissileTubes.Count;
        }
        return ammoPerSec;
    }

    public override float GetProjectileHealthPerSec()
    {
        float healthPerSec = 0f;
        for (int i = 0; i < this.Node.launchPads.Count; i++)
        {
            LaunchpadAbstract launchpadAbstract = this.Node.launchPads[i];
            // Each pad contributes blueprint health times tube count divided by reload time; for
            // example, 100 health, 4 tubes and an 8 s reload give 50.
            healthPerSec += launchpadAbstract.MissileBlueprint.GetHealth() * (float)launchpadAbstract.MissileTubes.Count / launchpadAbstract.GetReloadTime();
        }
        return healthPerSec;
    }

    public float MissileAmmoCost()
    {
        float ammoCost = 0f;
        for (int i = 0; i < this.Node.launchPads.Count; i++)
        {
            ammoCost += this.Node.launchPads[i].MissileAmmoCost();
        }
        return ammoCost;
    }

    public float MissileMaterialCost()
    {
        // Converts ammo cost to material using the game's fixed ratio.
        return this.MissileAmmoCost() / GameConstants.MaterialToAmmoRatio;
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddStatement(MissileControl._locFile.Get("TechInfo_ConnectsForwardsLeftRight", "Connects forwards left and right into missile connectors and launch pads", true)).AddStatement(MissileControl._locFile.Get("TechInfo_FiresAllAtOnce", "Fires all connected launch pads at once", true));
    }

    protected override void AppendToolTip(ProTip tip)
    {
        int width = 400;
        // Treats a missing node as zero pads.
        int count = this.Node?.launchPads.Count ?? 0;
        string subTitle = (count == 0) ? MissileControl._locFile.Get("Tip_NotConnected", "<color=red>No launchpads</color> attached", true) : MissileControl._locFile.Format("Tip_ControlsXLaunchpads", "Controls the firing of {0} connected launchpads", new object[]
        {
            count
        });
        tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(MissileControl._locFile.Get("Tip_ControllerID", "Missile Controller", true) + base.GetIdForName(true), subTitle));
        base.AppendToolTip(tip);
        tip.Add(Position.Middle, new ProTipSegment_Text(width, MissileControl._locFile.Format("Tip_FullAmmoCost", "Full load material cost: <<{0}>>", new object[]
        {
            this.MissileMaterialCost().R0()
        })));
        if (this.GPPUsed > 0f)
        {
            tip.Add(Position.Middle, new ProTipSegment_Text(width, MissileControl._locFile.Format("Tip_GPPP", "GPPP needed: <<{0}>>", new object[]
            {
                this.GPPUsed.R1()
            })));
            // Reached only when GPPUsed is positive, which requires a node, so Node is set here.
            tip.Add(Position.Middle, new ProTipSegment_Text(width, MissileControl._locFile.Format("Tip_GPPP_Avail", "GPPP available: <<{0}%>>", new object[]
            {
                (this.Node.GPPFraction * 100f).R1()
            })));
        }
        MissileNode node = this.Node;
        if (node == null)
        {
            return;
        }
        node.AppendReloadBars(tip, width);
    }

    public void FixedUpdateHandler(ITimeStep timeStep)
    {
        // Copies the processing fraction available from CurrentLwc's node on each step, when both
        // nodes exist.
        if (this.Node != null && this.CurrentLwc != null && this.CurrentLwc.Node != null)
        {
            this.Node.GPPFraction = this.CurrentLwc.Node.GetProcessingFractionAvailable();
        }
        // Each step runs in this order: reloads, then hatches, then at most one staggered shot.
        this.HandleReloads(ReloadType.UseRefined, null, false);
        this.ControlHatches(timeStep);
        this.StaggeredFire();
    }

    protected bool HandleReloads(ReloadType reloadType = ReloadType.UseRefined, ResourceStoreCollection resourceStores = null, bool isInitializing = false)
    {
        // With no node, or while the construct waits to load munitions outside initial loading,
        // this reports success without doing anything.
        if (this.Node == null || (base.MainConstruct.MunitionsWaitingToBeLoaded && !isInitializing))
        {
            return true;
        }
        // Initial loading skips the minimum-reserve checks.
        if (!isInitializing)
        {
            if (this.IsAmmoRestriction && 100f * base.MainConstruct.GetForce().Material.GetFraction(0f) < this.WeaponData.MinResorucePercentBeforeFiring)
            {
                return false;
            }
            if (this.IsEnergyRestriction && 100f * base.MainConstruct.GetForce().Energy.GetFraction(0f) < this.WeaponData.MinResorucePercentBeforeFiring)
            {
                return false;
            }
        }
        for (int i = 0; i < this.Node.launchPads.Count; i++)
        {
            LaunchpadAbstract launchpadAbstract = this.Node.launchPads[i];
            // Stops at the first pad that fails, so later pads are not reloaded on this step.
            if (!launchpadAbstract.HandleReloads(reloadType, resourceStores))
            {
                return false;
            }
        }
        return true;
    }

    public bool LoadInitialMissiles(ReloadType reloadType, ResourceStoreCollection resourceStores)
    {
        return this.HandleReloads(reloadType, resourceStores, true);
    }

    public void ForceOpenHatches(bool mustForceOpen)
    {
        this._forceOpenHatches = mustForceOpen;
    }

    protected void ControlHatches(ITimeStep timeStep)
    {
        // Hatches open when forced or when this block is being controlled; failing both, they open
        // if any AI node has a target.
        bool openHatches = this._forceOpenHatches || base.IsBeingControlled();

        if (this.Node != null)
        {
            if (!openHatches) {
                // loop for ai nodes

                int aiNodeCount = base.MainConstruct.NodeSetsRestricted.AiNodes.NodeCount;

                for (int i = 0; i < aiNodeCount; i++) {
                    var node = base.MainConstruct.NodeSetsRestricted.AiNodes.Nodes[i];
                    if (node.targetManager.TargetExists) {
                        openHatches = true;
                        break;
                    }
                }
            }
            for (int i = 0; i < this.Node.launchPads.Count; i++)
            {
                // Null entries in the pad list are skipped.
                this.Node.launchPads[i]?.ControlHatch(openHatches, timeStep);
            }
        }
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
        base.SetExtraInfo(v);
        // Reads the firing mode only if the block's section of the extra-info data holds at least
        // one element.
        v.FindDelimiterAndSpoolToIt(DelimiterType.Block, false);
        if (v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Block, false) > 0)
        {
            this.MissileControlData.FiringMode.Us = (FiringMode)v.GetNextInt();
        }
    }

    public MissileControlData MissileControlData { get; set; } = new MissileControlData(5U);

    /// <summary>
    /// MaxValue means no salvo window is open.
    /// </summary>
    private float _salvoStartTime = float.MaxValue;

    /// <summary>
    /// Set through ForceOpenHatches; while true, it keeps hatches open regardless of control or
    /// targets.
    /// </summary>
    protected bool _forceOpenHatches = false;
}
