/*
 * Runs a cannon block that fires custom shells taken in turn from a chosen list of ammo
 * controllers, instead of one fixed round. The UI edits a working list, and ApplyAmmoModifications
 * copies it into the live list, saves the controllers' positions into Data and resynchronises the
 * block. When Data changes or a sync arrives, those positions are turned back into controllers a
 * few late updates later by DelayedLoadAmmoControllers. TryReload fills m_LoadedShells from the
 * live list, and SpecificFireShell turns the shell at the head of that queue into a pooled
 * projectile. ReferenceShell supplies stats whenever the queue is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Help;
using SeltaVel.Core.Pooling;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Core.Types;
using SeltaVel.Core.Returns;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core;

public class WorldWarCannonCustomShells : WorldWarCannonBase
{
    /// <summary>
    /// Passed to GetShellAtDiameter for every shell this gun loads; ItemSet reads it from the item
    /// variable DamageMultiplier, default 1.
    /// </summary>
    private float m_DamageMultiplier = 1f;

    /// <summary>
    /// Feeds both CalcSpeed and the shell accuracy calculation; it stays 0 until ItemSet runs,
    /// which defaults it to 1.
    /// </summary>
    private float m_BarrelLength = 0f;

    /// <summary>
    /// A shell whose propellant TotalLength exceeds this by more than 0.00001 is refused by both
    /// IsCompatible and TryReload; ItemSet defaults it to 0.5.
    /// </summary>
    private float m_MaxShellLength = 0f;

    /// <summary>
    /// Built from the first live controller at damage multiplier 1; GetShell falls back to it when
    /// nothing is loaded, so power, cost and accuracy still show a value.
    /// </summary>
    private ShellModel ReferenceShell;

    private AdvAmmoController m_CurrentAmmoControllerComplete = null;
    /// <summary>
    /// The getter hides a controller whose shell model is missing or invalid by returning null,
    /// even though the field still holds it.
    /// </summary>
    public AdvAmmoController CurrentAmmoControllerComplete
    {
        get
        {
            if (null != m_CurrentAmmoControllerComplete && m_CurrentAmmoControllerComplete.ShellModelPartsAndmesh != null && m_CurrentAmmoControllerComplete.ShellModelPartsAndmesh.ShellValid)
            {
                return m_CurrentAmmoControllerComplete;
            }
            else
            {
                return null;
            }
        }
        set
        {
            m_CurrentAmmoControllerComplete = value;
        }
    }

    /// <summary>
    /// -1 means no row is selected; the UI resets it to -1 whenever it builds the window fresh.
    /// </summary>
    private int m_CurrentAmmoControllerSelectedIndex = -1;
    public int CurrentAmmoControllerSelectedIndex
    {
        get { return m_CurrentAmmoControllerSelectedIndex;  }
        set { m_CurrentAmmoControllerSelectedIndex = value; }
    }

    /// <summary>
    /// Working copy that only the UI edits; it affects loading only after ApplyAmmoModifications
    /// copies it into m_SelectedAmmoControllers.
    /// </summary>
    protected List<AdvAmmoController> m_UiSelectedAmmoControllers = new List<AdvAmmoController>();
    public List<AdvAmmoController> UiSelectedAmmoControllers
    {
        get { return m_UiSelectedAmmoControllers;  }
    }

    /// <summary>
    /// Live list that TryReload draws shells from and that SaveAmmoControllersData writes out,
    /// entry for entry, into Data.
    /// </summary>
    protected List<AdvAmmoController> m_SelectedAmmoControllers = new List<AdvAmmoController>();
    public List<AdvAmmoController> SelectedAmmoControllers
    {
        get { return m_SelectedAmmoControllers;  }
    }

    /// <summary>
    /// Compares by reference and by position, so the same controllers in a new order count as a
    /// change: [A,B] against [B,A] gives true.
    /// </summary>
    public bool IsSelectedAmmoControllersListChanged
    {
        get
        {
            if (SelectedAmmoControllers.Count != UiSelectedAmmoControllers.Count)
                return true;

            for (int i = 0; i < SelectedAmmoControllers.Count; ++i)
            {
                if (UiSelectedAmmoControllers[i] != SelectedAmmoControllers[i])
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Round-robin cursor into m_SelectedAmmoControllers, advanced by GetNextAmmoController and
    /// reset to 0 on apply.
    /// </summary>
    protected int m_NextAmmoControllerToUseToGetAShell = 0;

    protected Vector2 m_CompleteControllerScroll = Vector2.zero;

    protected Vector2 m_SelectedControllerScroll = Vector2.zero;

    /// <summary>
    /// When true, the next BuildInterface opens straight on the custom-shells tab and clears the
    /// flag; otherwise it clears the current selection.
    /// </summary>
    public bool IsRebuildingUI = false;

    /// <summary>
    /// Per-item spread multiplier from the item variable InaccuracyBonus; it is applied together
    /// with the virtual InaccuracyBonus.
    /// </summary>
    private float m_LocalInaccuracyBonus = 1f;

    /// <summary>
    /// 0 leaves ReloadTime as the base sets it; any other value sets ReloadTime to the shell's
    /// propellant reload time times this value, e.g. 4 s × 0.5 = 2 s.
    /// </summary>
    private float m_ReloadTimeMultiplier = 0f;

    /// <summary>
    /// Saved list of controller positions; its change action schedules a delayed reload of the live
    /// list.
    /// </summary>
    public AllAmmoControllerLocationData Data { get; set; } = new AllAmmoControllerLocationData();

    #region unity

    public override void WeaponStart()
    {
        base.WeaponStart();
        this.Data.SetChangeAction(new Action(this.StartDelayedLoadAmmoControllers), false);
    }

    #endregion unity

    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("ACGuns_WorldWarCannon_CustomShells", $"");

    #region readonly_values

    /// <summary>
    /// Multiplies the spread both when firing and in GetAccuracy(); a value of 1 leaves the spread
    /// unchanged.
    /// </summary>
    public virtual float InaccuracyBonus
    {
        get
        {
            return 1f;
        }
    }

    public float DamageMultiplier
    {
        get { return m_DamageMultiplier; }
    }

    public float MaxShellLength
    {
        get { return m_MaxShellLength; }
    }

    #endregion readonly_values


    /// <summary>
    /// Builds the shell this controller would give at Caliber / 1000 and this gun's damage
    /// multiplier. A null controller or a null shell gives false. With MaxShellLength 0.5, a
    /// TotalLength of 0.500005 passes and 0.5001 fails.
    /// </summary>
    public bool IsCompatible(AdvAmmoController ammoController)
    {
        if (null == ammoController)
            return false;

        ShellModel s = ammoController.GetShellAtDiameter(Caliber / 1000f, DamageMultiplier);
        return s != null && s.Propellant.TotalLength <= MaxShellLength + 0.00001f;
    }

    /// <summary>
    /// Does nothing but play the failure sound when the working list matches the live one.
    /// Otherwise it copies the working list in, saves the positions, rebuilds ReferenceShell and,
    /// in a networked game, requests a block resync.
    /// </summary>
    public void ApplyAmmoModifications()
    {
        if (IsSelectedAmmoControllersListChanged)
        {
            m_SelectedAmmoControllers.Clear();
            m_SelectedAmmoControllers.AddRange(m_UiSelectedAmmoControllers);
            GUISoundManager.GetSingleton().PlayBeep();
            // Restarts the rotation at the first entry, so the cursor never points past the end of
            // a shorter new list.
            m_NextAmmoControllerToUseToGetAShell = 0;
            SaveAmmoControllersData();
            UpdateReferenceShell();

            // The resync reaches SyncroniseUpdate below, which schedules a reload of the
            // controllers from Data.
            if (Net.IsClient || Net.IsServer)
            {
                this.GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this);
            }
        }
        else
        {
            GUISoundManager.GetSingleton().PlayFailure();
        }
    }

    /// <summary>
    /// Makes the working list a copy of the live list again; the UI calls this on open, on discard
    /// and after a paste.
    /// </summary>
    public void DiscardAmmoModifications()
    {
        m_UiSelectedAmmoControllers.Clear();
        for (int i = 0; i < m_SelectedAmmoControllers.Count; ++i)
        {
            m_UiSelectedAmmoControllers.Add(m_SelectedAmmoControllers[i]);
        }
    }

    /// <summary>
    /// An empty live list clears ReferenceShell. Otherwise the first entry's shell is used at
    /// multiplier 1 rather than DamageMultiplier, and ReloadTime follows it only when a reload
    /// multiplier is set.
    /// </summary>
    protected void UpdateReferenceShell()
    {
        if (m_SelectedAmmoControllers.Count == 0)
        {
            ReferenceShell = null;
        }
        else
        {
            ReferenceShell = m_SelectedAmmoControllers[0].GetShellAtDiameter(m_Caliber / 1000f, 1f);

            if (m_ReloadTimeMultiplier != 0f)
            {
                ReloadTime = ReferenceShell.Propellant.ReloadTime * m_ReloadTimeMultiplier;
            }
        }
    }

    /// <summary>
    /// Synced state may carry a new Data, so the live list is rebuilt after the usual delay.
    /// </summary>
    public override void SyncroniseUpdate(bool b1, int i1)
    {
        base.SyncroniseUpdate(b1, i1);
        this.StartDelayedLoadAmmoControllers();
    }

    /// <summary>
    /// Queues shells until m_LoadedShells reaches TotalShellsCapacity. With alreadyPaidCount 0 it
    /// returns false when munitions are waiting or a controller has no ammo available. A positive
    /// alreadyPaidCount skips both checks and stops once that many shells are queued. A missing
    /// controller, an invalid shell or a too-long shell ends the loop but still returns true,
    /// keeping the shells already queued.
    /// </summary>
    protected override bool TryReload(int alreadyPaidCount = 0)
    {
        if (this.MainConstruct.MunitionsWaitingToBeLoaded && alreadyPaidCount == 0)
        {
            return false;
        }

        int ammoControllersUsed = 0;

        while (m_LoadedShells.Count < TotalShellsCapacity)
        {
            if (alreadyPaidCount > 0 && ammoControllersUsed >= alreadyPaidCount)
            {
                // we've already used enough to supply the other guns.
                return true;
            }

            // Controllers are taken in turn, so a mixed list loads mixed shells; null means no
            // entry has a valid shell model.
            AdvAmmoController ammoController = GetNextAmmoController();
            if (null == ammoController)
                break;

            // Each rejection posts its message to InfoStore and stops loading at this shell.
            ShellModel s = ammoController.GetShellAtDiameter(Caliber / 1000f, DamageMultiplier);
            if (s == null)
            {
                InfoStore.Add(_locFile.Get("Info_ShellIsNotValid", "Shell is not valid!"));
                break;
            }
            else if (s.Propellant.TotalLength > m_MaxShellLength + 0.00001f)
            {
                InfoStore.Add(_locFile.Get("Info_ShellIsTooLong", "Shell is too long for the weapon and cannot be accepted!"));
                break;
            }

            // This check runs only when nothing was prepaid; returning false here keeps the shells
            // already queued this call.
            if ((alreadyPaidCount == 0 && ammoController.GetShellIfAmmoIsAvailable(Caliber / 1000f) == null))
            {
                // can't take ammo from here unless we've already taken enough to fix things.
                return false;
            }

            ammoController.IncrementShellsInPlay();
            m_LoadedShells.Enqueue(s);
            ammoControllersUsed++;
        }

        ShellModel nextShell;
        // Speed and reload time follow the head of the queue, the shell that fires next.
        if (m_LoadedShells.TryPeek(out nextShell))
        {
            speed = CalcSpeed(nextShell);
            if (m_ReloadTimeMultiplier != 0f)
            {
                ReloadTime = nextShell.Propellant.ReloadTime * m_ReloadTimeMultiplier;
            }
        }

        return true;
    }

    /// <summary>
    /// Tries each entry at most once, starting at the cursor and moving it forward modulo the count
    /// on every try. With 3 entries, cursor 2, entry 2 invalid and entry 0 valid, it returns entry
    /// 0 and leaves the cursor at 1. An empty list returns null and leaves the cursor as it was.
    /// </summary>
    public AdvAmmoController GetNextAmmoController()
    {
        AdvAmmoController ammoController = null;

        for (int i = 0; i < m_SelectedAmmoControllers.Count; ++i)
        {
            // Wraps a cursor left past the end of a list that has since shrunk.
            if (m_NextAmmoControllerToUseToGetAShell >= m_SelectedAmmoControllers.Count)
                m_NextAmmoControllerToUseToGetAShell = 0;

            ammoController = m_SelectedAmmoControllers[m_NextAmmoControllerToUseToGetAShell];
            m_NextAmmoControllerToUseToGetAShell = (m_NextAmmoControllerToUseToGetAShell + 1) % m_SelectedAmmoControllers.Count;
            // there are no shells of the right type here, go investigate some where else.

            if (null != ammoController && ammoController.ShellModelPartsAndmesh != null && ammoController.ShellModelPartsAndmesh.ShellValid)
                return ammoController;
        }

        return null;
    }

    protected virtual void ClearShells()
    {
        ShellModel s;
        while (m_LoadedShells.TryDequeue(out s)) { }
    }

    #region onTheFlyChanges

    /// <summary>
    /// Joining a construct adds this gun to SimpleWeaponsWithApsShellsStore and registers the late
    /// update that drives the delayed load; losing the construct undoes both.
    /// </summary>
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            this.MainConstruct.iBlockTypeStorage.SimpleWeaponsWithApsShellsStore.Add(this);
            MainConstruct.SchedulerRestricted.RegisterForLateUpdate(new Action(this.DelayedLoadAmmoControllers));
        }
        else
        {
            if (change.IsLostToConstructOrConstructLost)
            {
                // probably over the top. 
                MainConstruct.SchedulerRestricted.UnregisterForLateUpdate(new Action(this.DelayedLoadAmmoControllers));
                this.MainConstruct.iBlockTypeStorage.SimpleWeaponsWithApsShellsStore.Remove(this);
            }
        }
    }

    #endregion onTheFlyChanges

    /// <summary>
    /// Each call builds a new UI, whose constructor resets the working list to the live list.
    /// </summary>
    public override void Secondary(Transform T)
    {
        WorldWarCannonCustomShellsUi gui = new WorldWarCannonCustomShellsUi(this);
        gui.ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.Reactive);
    }

    /// <summary>
    /// Takes the controller closest to the saved position, searched on the main construct or on
    /// this block's own construct.
    /// </summary>
    protected AdvAmmoController GetAmmoControlllerFromSavedPosition(bool bSearchOnMainConstruct, Vector3i LP)
    {
        AdvAmmoController c = null;
        if (bSearchOnMainConstruct)
            c = this.MainConstruct.CalculationRestricted.GetClosestAmmoController(LP);
        else
            c = GetConstructableOrSubConstructable().CalculationRestricted.GetClosestAmmoController(LP);

        return c;
    }

    /// <summary>
    /// Overwrites package i for each live entry, creates any missing packages and trims extras from
    /// the end, so Data ends with exactly one package per entry. For example, 3 packages and 1
    /// controller leave package 0 overwritten and 2 removed.
    /// </summary>
    private void SaveAmmoControllersData()
    {
        for (int i = 0; i < m_SelectedAmmoControllers.Count; ++i)
        {
            var C = m_SelectedAmmoControllers[i];
            AmmoControllerLocationData A = null;

            if (Data.Packages.Count > i)
            {
                A = Data.Packages[i];
            }
            else
            {
                A = Data.NewPackage<AmmoControllerLocationData>(new AmmoControllerLocationData());
            }

            A.Position.Us = C.LocalPosition;
            A.IsOnMainConstruct.Us = !(C.IsOnSubConstructable);
        }

        while(Data.Packages.Count > m_SelectedAmmoControllers.Count)
        {
            Data.RemovePackage(Data.Packages[Data.Packages.Count - 1]);
        }
    }

    #region delayed_retrieval

    /// <summary>
    /// -1 means idle; any other value counts down late-update calls until the load.
    /// </summary>
    private int _LoadAmmoControllerInNFrames = -1;

    private void StartDelayedLoadAmmoControllers()
    {
        _LoadAmmoControllerInNFrames = 2;
    }

    /// <summary>
    /// Starting from 2 the count goes 2→1, 1→0 and 0→-1, so LoadAmmoControllers runs on the third
    /// call and the counter is idle again.
    /// </summary>
    private void DelayedLoadAmmoControllers()
    {
        if (_LoadAmmoControllerInNFrames < 0) return;
        --_LoadAmmoControllerInNFrames;
        if (_LoadAmmoControllerInNFrames < 0)
            LoadAmmoControllers();
    }

    /// <summary>
    /// Rebuilds only the live list. Packages whose controller is missing or incompatible are
    /// dropped, so the list can be shorter than Data. The working list is left alone until
    /// DiscardAmmoModifications copies it over.
    /// </summary>
    public void LoadAmmoControllers()
    {
        m_SelectedAmmoControllers.Clear();
        for (int i = 0; i < Data.Packages.Count; ++i)
        {
            AmmoControllerLocationData savedLocation = Data.Packages[i];
            AdvAmmoController ammoController = GetAmmoControlllerFromSavedPosition(savedLocation.IsOnMainConstruct, savedLocation.Position);
            if (IsCompatible(ammoController)) m_SelectedAmmoControllers.Add(ammoController);
        }

        if (this.m_NextAmmoControllerToUseToGetAShell > this.m_SelectedAmmoControllers.Count)
            m_NextAmmoControllerToUseToGetAShell = 0;

        UpdateReferenceShell();
    }

    #endregion delayed_retrieval

    #region firing

    /// <summary>
    /// Cleared at the start of every shot, so it stays null after a failed fire.
    /// </summary>
    protected IAdvPooledProjectile m_LastAdvPooledProjectile = null;

    /// <summary>
    /// A null shell reports NotLoadedFromClip and fires nothing. Fuse settings come from the shell
    /// first, and a live laser targeter then overrides the timed and altitude fuses. After the
    /// shot, recoil and heat or sound are recorded, and speed and reload time are reset from the
    /// next queued shell.
    /// </summary>
    protected override bool SpecificFireShell(Vector3 TheFirePoint, FiredMunitionReturn FMR, IDamageLogger gunner, ShellModel CustomShellToFire)
    {
        this.m_LastAdvPooledProjectile = null;
        if (CustomShellToFire == null)
        {
            FMR.CantFire(CantFireReason.NotLoadedFromClip);
            return false;
        }
        speed = CalcSpeed(CustomShellToFire);
        float accuracy = this.GetAccuracy(CustomShellToFire);
        // Shot direction times speed is spread by the accuracy and both bonuses, then the
        // construct's velocity is added. A weapons critical multiplies the spread by 0.2, so
        // accuracy 10 becomes 2.
        Vector3 shellVelocity = BoresightErrors.AdjustForAccuracy(GetFireDirection() * speed, accuracy * this.InaccuracyBonus * this.m_LocalInaccuracyBonus * (CriticalCalculator.IsCriticalScored(GetTeam(), SeltaVel.Core.Enumerations.CriticalType.Weapons) ? 0.2f : 1f)) + MainConstruct.PartPhysicsRestricted.iVelocities.VelocityVector;
        this.m_LastAdvPooledProjectile = Pooler.GetPool<AdvProjectilePool>().ActivateHere(TheFirePoint, shellVelocity, CustomShellToFire, this.MainConstruct.NetworkViewId);
        // One altitude fuse sets both the lower and the upper bound.
        if (CustomShellToFire.Fusing.HasAltitudeFuse())
        {
            this.m_LastAdvPooledProjectile._pState.Fusing.UseLowAltitude = true;
            this.m_LastAdvPooledProjectile._pState.Fusing.UseHighAltitude = true;
            this.m_LastAdvPooledProjectile._pState.Fusing.LowAltitude = CustomShellToFire.Fusing.GetAltitudeToExplodeBelow();
            this.m_LastAdvPooledProjectile._pState.Fusing.HighAltitude = CustomShellToFire.Fusing.GetAltitudeToExplodeAbove();
        }
        if (CustomShellToFire.Fusing.HasTimedFuse())
        {
            this.m_LastAdvPooledProjectile._pState.Fusing.UseTimeDelay = true;
            this.m_LastAdvPooledProjectile._pState.Fusing.TimeDelay = CustomShellToFire.Fusing.GetFuseTimeSinceLaunch();
        }

        // Because this runs after the shell's values, a valid targeter quote wins. Time is the
        // quote plus OffsetTime, while the low altitude is the quote minus OffsetAltitude and the
        // high altitude is the quote plus it: a quote of 100 and an offset of 5 give 95 and 105.
        if (this.m_LaserTargeter != null)
        {
            if (this.m_LaserTargeter.FuseTimeQuote != null && this.m_LaserTargeter.FuseTimeQuote.IsValid && CustomShellToFire.Fusing.HasTimedFuse())
            {
                float near = this.m_LaserTargeter.FuseTimeQuote.Variable;
                this.m_LastAdvPooledProjectile._pState.Fusing.UseTimeDelay = true;
                this.m_LastAdvPooledProjectile._pState.Fusing.TimeDelay = near + (float)this.m_LaserTargeter.OffsetTime;
            }

            if (this.m_LaserTargeter.LowAltitudeQuote != null && this.m_LaserTargeter.LowAltitudeQuote.IsValid && CustomShellToFire.Fusing.HasAltitudeFuse())
            {
                float near = this.m_LaserTargeter.LowAltitudeQuote.Variable;
                this.m_LastAdvPooledProjectile._pState.Fusing.UseLowAltitude = true;
                this.m_LastAdvPooledProjectile._pState.Fusing.LowAltitude = near - (float)this.m_LaserTargeter.OffsetAltitude;
            }

            if (this.m_LaserTargeter.HighAltitudeQuote != null && this.m_LaserTargeter.HighAltitudeQuote.IsValid && CustomShellToFire.Fusing.HasAltitudeFuse())
            {
                float near = this.m_LaserTargeter.HighAltitudeQuote.Variable;
                this.m_LastAdvPooledProjectile._pState.Fusing.UseHighAltitude = true;
                this.m_LastAdvPooledProjectile._pState.Fusing.HighAltitude = near + (float)this.m_LaserTargeter.OffsetAltitude;
            }
        }

        if (CustomShellToFire.Fusing.HasPenetrationFuse())
        {
            this.m_LastAdvPooledProjectile._pState.Fusing.UsePenetrationDepth = true;
            this.m_LastAdvPooledProjectile._pState.Fusing.PenetrationDepth = CustomShellToFire.Fusing.GetPenetrationDepthLength();
        }
        if (CustomShellToFire.Fusing.HasInertialFuse())
        {
            this.m_LastAdvPooledProjectile._pState.Fusing.UseInertial = true;
            this.m_LastAdvPooledProjectile._pState.Fusing.InertialAngle = CustomShellToFire.Fusing.GetAngleChangeBeforeExplode();
        }
        if (CustomShellToFire.Fusing.HasTimeSinceFirstSurfaceFuse())
        {
            this.m_LastAdvPooledProjectile._pState.Fusing.UseTimeFromFirstSurface = true;
            this.m_LastAdvPooledProjectile._pState.Fusing.TimeFromFirstSurfaceDelay = CustomShellToFire.Fusing.GetTimeSinceFirstImpact();
        }
        this.m_LastAdvPooledProjectile.SetGunner(gunner);
        this.m_LastAdvPooledProjectile.InteractWithMissiles = FMR.InteractWithMissiles;
        FMR.SetProjectileFired(this.m_LastAdvPooledProjectile);
        this.m_RecoilForce = CustomShellToFire.Propellant.MuzzleVelocity;
        Vector2 xy = ShellConstants.TemperatureIncreaseForPropellantBurn(CustomShellToFire.Propellant.NormalisedVolumeOfPropellant);
        // A fire point with z ≥ 0 adds a heat event; a negative z adds only a sound event of the
        // same size.
        if (TheFirePoint.z >= 0f)
        {
            this.MainConstruct.HotObjectsRestricted.AddHotEvent(new HotEvent(xy.x, 0.25f, xy.y, this.LocalForwardInMainConstruct, 0.1f));
        }
        else
        {
            this.MainConstruct.PassiveSignatureRestricted.AddSoundEvent(xy.x);
        }

        // Once the shot is gone, speed refers to the next queued shell.
        ShellModel s;
        if (m_LoadedShells.TryPeek(out s))
            speed = CalcSpeed(s);

        if (m_ReloadTimeMultiplier != 0f)
        {
            ReloadTime = s.Propellant.ReloadTime * m_ReloadTimeMultiplier;
        }

        gunner.AmmoUsed(s.AmmoCost.GetMaterialCost());
        return true;
    }

    #region conversions

    /// <summary>
    /// Muzzle velocity scaled by a factor taken from the barrel length, the propellant amount and
    /// the shell diameter.
    /// </summary>
    protected float CalcSpeed(ShellModel shell)
    {
        var speed = shell.Propellant.MuzzleVelocity * ShellConstants.PropellantBurnForBarrelLength(m_BarrelLength, shell.Propellant.PropellantAmount, shell.Diameter);
        return speed;
    }

    #endregion conversions

    #endregion firing

    #region sensors

    /// <summary>
    /// The high-arc flag is always passed to the base as false; a live laser targeter also gets the
    /// target.
    /// </summary>
    public override void InformOfTarget(I_Targetable C, IPositionReturn iPos, Vector3 expectedHitPosition, float expectedHitTime = 0, bool aimedWithHighArc = false)
    {
        base.InformOfTarget(C, iPos, expectedHitPosition, expectedHitTime, false);

        if (this.m_LaserTargeter != null && this.m_LaserTargeter.fnIsAlive())
            this.m_LaserTargeter.SetTarget(C, iPos);
    }

    public override void InformOfTargetAltitude(float altitude)
    {
        base.InformOfTargetAltitude(altitude);
        if (this.m_LaserTargeter != null && this.m_LaserTargeter.fnIsAlive())
            this.m_LaserTargeter.SetAltitude(altitude);
    }

    /// <summary>
    /// The fuse time also goes to a live laser targeter as a quote, which SpecificFireShell then
    /// reads back.
    /// </summary>
    public override void SetFuseTime(float time)
    {
        base.SetFuseTime(time);
        if (this.m_LaserTargeter != null && this.m_LaserTargeter.fnIsAlive())
            this.m_LaserTargeter.SetQuote(time, 0.1f);
    }

    #endregion sensors

    #region in_game

    /// <summary>
    /// Computes 2 divided by BarrelLengthAccuracyFactor of the shell length and barrel length,
    /// times the shell's inaccuracy modifier, clamped to 0–80. A factor of 4 and a modifier of 1.5
    /// give 0.75.
    /// </summary>
    private float GetAccuracy(ShellModel shell)
    {
        float lengthOfShell = shell.Propellant.LengthOfShell;
        float inaccuracyModifier = shell.Accuracy.GetInaccuracyModifier();

        int n = 0;
        foreach (ShellModule i in shell.PartsAndMesh.ShellCasingParts)
        {
            if (i.Type == ShellModuleType.RailCasing)
            {
                n++;
            }
        }

        float accu;
        accu = 2 / ShellConstants.BarrelLengthAccuracyFactor(lengthOfShell, this.m_BarrelLength);

        accu *= inaccuracyModifier;
        accu = UnityEngine.Mathf.Clamp(accu, 0f, 80f);

        return accu;
    }

    /// <summary>
    /// This gun's own lines come first, with the base's entries appended after them.
    /// </summary>
    public override BlockTechInfo GetTechInfo()
    {
        BlockTechInfo techInfo = new BlockTechInfo();
        techInfo.AddStatement(_locFile.Get("TechInfo_CustomizedShells", "Using customized shells"));
        techInfo.AddSpec(_locFile.Get("TechInfo_MaxShellLength", "Max shell length"), this.m_MaxShellLength);
        techInfo.AddSpec(_locFile.Get("TechInfo_Caliber", "Caliber"), this.Caliber);
        techInfo.AddSpec(_locFile.Get("TechInfo_BarrelLength", "Barrel length"), this.m_BarrelLength);

        BlockTechInfo baseInfo = base.GetTechInfo();
        for (int i = 0; i < baseInfo.Info.Count; ++i)
        {
            techInfo.Info.Add(baseInfo.Info[i]);
        }
        return techInfo;
    }

    /// <summary>
    /// Each value falls back to its default when the item does not define it; a missing
    /// ReloadTimeMultiplier gives 0, which leaves the base reload time in place.
    /// </summary>
    public override void ItemSet()
    {
        base.ItemSet();
        m_LocalInaccuracyBonus = this.item.Code.Variables.GetFloat("InaccuracyBonus", 1f);
        m_MaxShellLength = this.item.Code.Variables.GetFloat("MaxShellLength", 0.5f);
        m_BarrelLength = this.item.Code.Variables.GetFloat("BarrelLength", 1f);
        m_DamageMultiplier = this.item.Code.Variables.GetFloat("DamageMultiplier", 1f);
        this.m_ReloadTimeMultiplier = this.item.Code.Variables.GetFloat("ReloadTimeMultiplier", 0f);
    }

    /// <summary>
    /// Returns the next queued shell, else ReferenceShell; null when both are absent, in which case
    /// the stat getters below return 0.
    /// </summary>
    protected ShellModel GetShell()
    {
        ShellModel s;
        return m_LoadedShells.TryPeek(out s) ? s : ReferenceShell;
    }

    protected override float GetShellPower()
    {
        ShellModel s = GetShell();

        if (s == null)
        {
            return 0f;
        }

        return s.GetEstimatedPower(0f);
    }

    protected override float GetShellAmmoCost()
    {
        ShellModel s = GetShell();

        if (s == null)
        {
            return 0f;
        }

        return s.AmmoCost.GetAmmoCost();
    }

    protected override float GetAccuracy()
    {
        ShellModel s = GetShell();

        if (s == null)
        {
            return 0f;
        }

        // Applies both bonuses but not the critical factor used at fire time.
        return GetAccuracy(s) * InaccuracyBonus * m_LocalInaccuracyBonus; // apply multipliers
    }

    public override float GetProjectileHealthPerSec()
    {
        ShellModel s = GetShell();

        if (s == null)
        {
            return 0f;
        }

        // Shell health times GetFireRate(true) / 60; a rate of 120 and health 50 give 100.
        float rate = GetFireRate(true) / 60f;
        return s.Health * rate;
    }

    protected override void ExtraToolTip(ProTip tip, int width)
    {
        // Shown only for multipliers other than 0 and 1, as a percentage: 0.75 displays 75%.
        if (m_ReloadTimeMultiplier != 0f && m_ReloadTimeMultiplier != 1f)
        {
            tip.Add(Position.Any, new ProTipSegment_Text(width, _locFile.Format("Tip_ShellReloadTimeReduced", "Shell reload time reduced to: <<{0}%>>", Rounding.R0(100 * m_ReloadTimeMultiplier))));
        }
    }
    #endregion
}
