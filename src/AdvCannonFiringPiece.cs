/*
 * Drives one advanced cannon block, from aiming each physics tick to spawning the shot.
 * RunFixedUpdate runs on an extra thread and moves lerpDirection toward the direction set by
 * WeaponCheckDirection, which sets canAim and canFire. WeaponFire checks those flags, the shell
 * racks, the firing scheduler, rail energy and barrel cooldown, then consumes a shell. It queues
 * FireCallback, and MainThreadFireCallback later spawns the projectile, sets its fuses and applies
 * recoil and heat. Node supplies racks, intakes and rail charge, Data holds the player settings,
 * and BarrelSystem is rebuilt by OnSetBarrelCount. The tooltip code reuses CalcSpeed, GetAccuracy,
 * RailgunDraw and RateOfFire for its estimates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SeltaVel.Blocks.AdvCannonComponents;
using SeltaVel.Blocks.Weapons.Uis;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Forces;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.GunSounds;
using SeltaVel.Effects.Regulation;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Effects.SpecialSounds;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Weapons;

/// <summary>
/// The Controller of the cannon, asking the nodes to communicate to each other.
/// </summary>
public class AdvCannonFiringPiece : ConstructableWeapon, IGoverningBlock<AdvCannonNode>
{
    #region Localisation
    /// <summary>
    /// Shared by every instance for warning and tooltip text; each Get or Format call also carries
    /// an English fallback string.
    /// </summary>
    public static ILocFile _locFile;

    /// <summary>
    /// The static constructor runs once per type before first use, so _locFile is ready before any
    /// instance reports a status or builds a tooltip.
    /// </summary>
    static AdvCannonFiringPiece()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("APS_CannonFiringPiece");
    }
    #endregion

    public override enumWeaponType WeaponType => enumWeaponType.cannon;

    /// <summary>
    /// The direction we are facing
    /// </summary>
    public Vector3 direction;

    /// <summary>
    /// The interp between where we are pointing and where we want to point
    /// </summary>
    public Vector3 lerpDirection;

    /// <summary>
    /// The interp between where we are pointing and where we want to point in the grids directional space (to make rotation of the grid not effect the accuracy of calculations around the elevation point)
    /// </summary>
    public Vector3 lerpDirectionLocal;

    // --------------------------------------  Particle Systems  ------------------------------------- //
    public ParticleSystem particleMagnetGlow, particleRailgunFire;
    /// <summary>
    /// Created in OnSetBarrelCount on the multi-barrel mounting. Vent starts it and LateVisuals
    /// stops it two seconds after SmokePlayingTime was last stamped.
    /// </summary>
    private ParticleSystem _particleSmoke;    // apply venting stuff to this
    // --------------------------------------- Railgun stuff ------------------------------------------ //
    /// <summary>
    /// The temporary energy storage for use when the peak draw of the rail gun is more than the cap of the magnets.
    /// </summary>
    public float _railEnergy;

    // ------------------------------------------------------------------------------------------------ //
    /// <summary>
    /// The cannon barrel visuals for this block
    /// </summary>
    public ICannonBarrelSystem BarrelSystem { get; private set; }


    // Radial Recoil Stuff
    public float _recoilReduction, _recoilReductionCapacity, _recoilReductionRefresh;

    /// <summary>
    /// Smoke system created in SetupObjects and carried with the construct; Vent rescales its
    /// emission.
    /// </summary>
    public ParticleSystem PS;
    /// <summary>
    /// Base emission multiplier captured when PS is created, so Vent always scales from this base
    /// and repeated calls don't compound.
    /// </summary>
    private float _rate;

    /// <summary>
    /// The node that this is a part of
    /// </summary>
    public AdvCannonNode Node { get; set; }

    public INode NodeInterface => Node;


    /// <summary>
    /// The data for this block
    /// </summary>
    public AdvCannonData Data { get; set; } = new AdvCannonData(0u);

    /// <summary>
    /// Built in the constructor over ShellRackData so the model and the data object are the same
    /// pair; LoadSound reads the next shell from it.
    /// </summary>
    public ShellRackModel ShellRackModel;

    /// <summary>
    /// A record of the parts we need to place object wise
    /// </summary>
    private CarriedObjectReference ObjectRef;

    public ShellRackData ShellRackData { get; set; } = new ShellRackData(28u);

    /// <summary>
    /// Stamped by WeaponCheckDirection on every aim update. RunFixedUpdate treats more than 0.5
    /// seconds without a stamp as idle and returns to the rest elevation.
    /// </summary>
    public GameTime lastUpdate = new GameTime();

    /// <summary>
    /// Global speed multiplier applied last in CalcSpeed. It is assigned in WeaponStart, so
    /// CalcSpeed depends on WeaponStart having run.
    /// </summary>
    private SeltaVel.PlayerProfiles.GameConfigAttribute _weaponSpeedFactor;

    /// <summary>
    /// Performance profile module; its ParticleFactor scales smoke emission in Vent.
    /// </summary>
    private MPerformance _options;

    public AdvCannonFiringPiece()
    {
        // The rack model holds a reference to ShellRackData, so both must be replaced together if
        // either is swapped.
        ShellRackModel = new FiringPieceShellRackModel(ShellRackData);
    }

    private Vector2 audioPitchStart = new Vector2(0.018f, 3f);
    private Vector2 audioPitchEnd = new Vector2(0.5f, 0.5f);

    /// <summary>
    /// Reports to the status updater, and does nothing more when Node is null. The material check
    /// returns before the energy check, so at most one of the two resource warnings is flagged per
    /// call.
    /// </summary>
    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);

        if (Node == null)
        {
            return;
        }
        // One error is enough: the break stops at the first intake without a controller, so the
        // same message is never flagged twice.
        for (int i = 0; i < Node.intakes.Count; i++)
        {
            if (null == Node.intakes[i].Info.Controller)
            {
                updater.FlagError(this, _locFile.Get("Warning_NoIntakeAssigned", "An ammo intake isn't assigned"));
                break;
            }
        }
        // Passing false reads the next shell without taking it; WeaponFire passes true only once a
        // shot is committed.
        ShellModel nextShell = Node.ShellRacks.GetNextShell(false);
        if (nextShell == null)
        {
            updater.FlagWarning(this, _locFile.Get("Warning_NoShellLoaded", "No shell is loaded"));
        }
        // The force fraction is turned into a percentage before comparing, e.g. a fraction of 0.3
        // becomes 30 and is flagged if MinResorucePercentBeforeFiring is 40.
        if (IsAmmoRestriction && 100f * MainConstruct.GetForce().Material.GetFraction() < WeaponData.MinResorucePercentBeforeFiring)
        {
            updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughMaterialToReload", "Not enough material to reload"));
            return;
        }
        if (IsEnergyRestriction && 100f * MainConstruct.GetForce().Energy.GetFraction() < WeaponData.MinResorucePercentBeforeFiring)
        {
            updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughEnergyToReload", "Not enough energy to reload"));
            return;
        }
    }

    /// <summary>
    /// The three registrations made when the block becomes available (node set sender, firing piece
    /// store, late update) are undone together on loss. Barrel visuals are destroyed on loss or
    /// permanent removal, and a repair rebuilds them.
    /// </summary>
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsLostToConstructOrConstructLost)
        {
            if (null != BarrelSystem) BarrelSystem.Destroyed();
        }

        if (change.IsRepaired)
        {
            // Same count passed as new and old. The Internal call type means OnSetBarrelCount
            // rebuilds the barrels but skips the node relink.
            OnSetBarrelCount(Data.BarrelCount, Data.BarrelCount, ChangeFunctionCallType.Internal); // fires when repaired
        }
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<AdvCannonNodeSet>().AddSender(this);
            MainConstruct.iBlockTypeStorage.ApsFiringPieceStore.Add(this);
            MainConstruct.SchedulerRestricted.RegisterForLateUpdate(LateVisuals);

        }
        if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<AdvCannonNodeSet>().RemoveSender(this);
            MainConstruct.iBlockTypeStorage.ApsFiringPieceStore.Remove(this);
            MainConstruct.SchedulerRestricted.UnregisterForLateUpdate(LateVisuals);
        }


        // Registers or unregisters the traverse sound depending on the change, so it follows the
        // block's state without a separate branch.
        MainConstruct.SchedulerRestricted.RegisterOrUnregisterForFixedUpdate(FixedUpdateBarrelTraverseSound, change);

        if (change.IsPermanentlyRemovedOrConstructDestroyed)
        {
            if (null != BarrelSystem) BarrelSystem.Destroyed();
        }
    }

    /// <summary>
    /// Plays the traverse noise only while the target is inside the arc but the barrel hasn't
    /// reached it yet, i.e. canAim true and canFire false.
    /// </summary>
    private void FixedUpdateBarrelTraverseSound(ITimeStep obj)
    {
        if(canAim && !canFire)
        {
            // Now play the barrel traverse noise, if aiming
            BarrelSound.me.NoiseHere(GameWorldPosition, BarrelSystem.BarrelLength, BarrelSystem.GetLerpSpeed(obj));
        }
    }


    public override AimingArcType GetAimingArcType()
    {
        return Data.AimingArcType;
    }

    // Registered with the visuals scheduler
    public override void WeaponStart()
    {
        _options = ProfileManager.Instance.GetModule<MPerformance>();
        // Read once here. CalcSpeed dereferences this attribute on every call.
        _weaponSpeedFactor = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<ApsSpeedFactorAttribute>();

        m_InitialRotation = SubConstruct != null ? SubConstruct.SafeLocalRotation : Quaternion.identity;
        m_InitialRotation = LocalRotation;



        // Make barrel
        if (Constants.Get.IsInGame)
        {
            // Make the object in the appropriate place
            SetupObjects();
            // OnSetBarrelCount builds BarrelSystem on ObjectRef's transform, so SetupObjects must
            // run before this hook is set.
            Data.BarrelCount.SetChangeAction(OnSetBarrelCount, true);
            Data.AllowBarrelSpin.SetChangeAction(OnSetBarrelSpin);
            Data.AllowRailgunSpin.SetChangeAction(OnSetRailgunSpin);
        }

        // Hooked outside the in-game check as well, so gauge changes always reach the node.
        Data.DesiredGauge.SetChangeAction(OnDesiredGaugeChange);

        // WeaponFire queues every shot through this callback, so WeaponStart must have run before
        // the first shot.
        _fireCallback = new FireCallback(this);
    }

    private void OnDesiredGaugeChange(float newDesiredGauge, float arg2, ChangeFunctionCallType arg3)
    {
        // Node is null until the block is linked into a cannon, hence the null-conditional call.
        Node?.CheckGauge();
    }

    /// <summary>
    /// Allow other blocks to increase the recoil capacity and refresh rate of radial, such as recoil absorbers
    /// </summary>
    /// <param name="Capacity"></param>
    /// <param name="Refresh"></param>
    public void SetRecoilAbsorbers(float Capacity, float Refresh)
    {
        // Recalculate default
        _recoilReductionCapacity = BarrelSystem.RecoilCapacity();
        // Both values are reset to the barrel defaults before the arguments are added, so the
        // arguments are totals, not increments. For example, with a default capacity of 100, two
        // calls with 50 each leave 150, not 200.
        _recoilReductionRefresh = BarrelSystem.RecoilRefresh();

        // Add new
        _recoilReductionCapacity += Capacity;
        _recoilReductionRefresh += Refresh;
    }

    /// <summary>
    /// ObjectRef is an empty carried GameObject at the block's pose; OnSetBarrelCount parents the
    /// whole barrel system to its transform.
    /// </summary>
    private void SetupObjects()
    {
        ObjectRef = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, new GameObject(), LocalPosition, LocalRotation)); // this is a dot in the middle
        // Added at the block's local pose, then its own offset and rotation are reset.
        ObjectRef.SetLocalPosition(Vector3.zero);
        ObjectRef.SetLocalRotation(Quaternion.identity);


        PS = R_Blocks.GaugeCoolerWhiteSmoke.InstantiateACopy(GameWorldPosition, GameWorldRotation).GetComponent<ParticleSystem>();
        // Stored before any rescale so Vent can multiply from the original rate.
        _rate = PS.emission.rateOverTimeMultiplier;
        GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, PS.gameObject, LocalPosition, LocalRotation, LevelOfDetail.FullLocalImportance));
    }

    protected override void AfterLoad(System.Version blockVersion = null)
    {
        base.AfterLoad(blockVersion);

        // A stored EnergyToUse below 1.01 is treated as unset and replaced with 1000; for example
        // 0 or 1 becomes 1000, while 1.5 is kept.
        if (Data.EnergyToUse.Us < 1.01f)
        {
            Data.EnergyToUse.Us = 1000f;
        }
    }

    private void CalculateReloadTimeAndShotVelocity()
    {
        // Called every fixed tick. With a shell ready, ReloadTime is zero and speed is predicted
        // from the current rail energy; with none, ReloadTime is infinite and speed keeps its last
        // value.
        var shell = Node.ShellRacks.GetNextShell(false);
        if (shell != null)
        {
            ReloadTime = 0f; // All shots are instantaneous after charge time has elapsed.
            speed = CalcSpeed(shell);
        }
        else
        {
            ReloadTime = float.PositiveInfinity;
        }

        // Runs on every tick whether or not a shell is ready, so the loaded flag also drops when
        // the racks empty.
        LoadSound();
    }

    protected virtual float CalcSpeed(ShellModel shell, bool useRails = true)
    {
        float railDraw = 0;
        // Rails only count when enabled, energy is stored and EnergyToUse is positive. The
        // accuracy share is removed; for example, a draw of 1000 with FractionForAccuracy 0.25
        // leaves 750 for speed.
        if (useRails && _railEnergy > 0 && (float)Data.EnergyToUse > 0)
        {
            railDraw = RailgunDraw(shell) * (1f - Data.FractionForAccuracy);
        }
        return CalcSpeed(shell, railDraw);
    }

    protected virtual float CalcSpeed(ShellModel shell, float railDraw)
    {
        // Base muzzle velocity scaled by how much of the propellant the barrel length burns.
        float gunpowderSpeed = shell.Propellant.BaseMuzzleVelocity *
                               ShellConstants.PropellantBurnForBarrelLength
                               (BarrelSystem.BarrelLength,
                                shell.Propellant.PropellantAmount,
                                shell.Diameter);

        if (railDraw > 0)
        {
            // The velocity the barrel length fails to deliver. It is subtracted from the
            // rail-boosted base speed, so short barrels keep their loss. For example, a base of
            // 500 scaled to 400 loses 100, and a rail-boosted base of 700 then gives 600.
            float gunpowderImparted = shell.Propellant.BaseMuzzleVelocity - gunpowderSpeed;
            gunpowderSpeed = shell.Propellant.GetBaseSpeedWithRailDraw(railDraw) - gunpowderImparted;
        }

        // Barrel, propellant and global multipliers are applied after the rail adjustment, so they
        // scale the rail share too.
        gunpowderSpeed *= BarrelSystem.SpeedModifier;
        gunpowderSpeed *= shell.Propellant.SpeedModifier;
        gunpowderSpeed *= _weaponSpeedFactor.Value;

        return gunpowderSpeed;
    }

    /// <summary>
    /// The block's rest orientation; idle and out-of-arc directions are built from it by pitching
    /// about the local x axis.
    /// </summary>
    private Quaternion m_InitialRotation = Quaternion.identity;


    private void LoadSound()
    {
        // Plays the load sound only on the transition from empty to loaded; _loaded keeps it from
        // repeating on every tick while a shell stays ready.
        if (ShellRackModel.GetNextShell(false) != null)
        {
            if (!_loaded)
            {
                var request = item.Sounds.CreateSoundRequest(0, GameWorldPosition);
                if (request != null)
                {
       
                    request.Priority = SoundPriority.SelfSilencingEffects;
                    request.MinDistance = 0.5f;
                    request.Volume = 0.15f;
                    request.Pitch = 1f;
                    Pooler.GetPool<AdvSoundManager>().PlaySound(request);
                }
            }
            _loaded = true;
        }
        else
        {
            _loaded = false;
        }
    }

    private bool _loaded = false;

    /// <summary>
    /// Order per tick: refresh reload and speed, charge rails, fall back to idle if aiming went
    /// stale, move lerpDirection, set canFire, recharge recoil absorption, then check barrel
    /// colours when the ticker fires.
    /// </summary>
    [ExtraThread("Done in an extra thread called from LWCs processing.")]
    public override void RunFixedUpdate(ITimeStep dt)
    {
        base.RunFixedUpdate(dt);
        CalculateReloadTimeAndShotVelocity();

        // Charge rail guns
        if (Node.RailgunCharging > 0)
        {
            // Charging is per second and scaled by the step, capped at capacity. For example,
            // 200/s over 0.025 s adds 5.
            _railEnergy = Mathf.Min(_railEnergy + Node.RailgunCharging * dt.DeltaTime, Node.RailgunCapacity);
        }
        float passedTime = lastUpdate.Since;

        // No aim update for more than 0.5 s means nothing is steering the gun, so it returns to
        // rest and both flags are cleared.
        if (passedTime > 0.5f)
        {
            float maxEle = BarrelSystem.MaxElePositiveTraverse;
            float minEle = -BarrelSystem.MaxEleNegativeTraverse;
            // Negative pitch about local x raises the barrel. IdleElevation is clamped into the
            // traverse limits, so 30 with a positive limit of 20 rests at 20.
            direction = GetConstructableOrSubConstructable().SafeLocalDirectionToGlobalDirection(m_InitialRotation * Quaternion.Euler(-Mathf.Clamp(Data.IdleElevation, minEle, maxEle), 0f, 0f) * Vector3.forward);
            canFire = false;
            canAim = false;

            // The same 2400 RPM threshold decides in WeaponFire whether the scheduler is consulted
            // at all.
            if (Data.MaxFireRatePerMinute < 2400f)
            {
                FiringScheduler.MarkIdling(Data.MaxFireRatePerMinute, _lastFireTime);
            }
        }

        // Rebuilt from the stored local copy so the construct's own turning carries the barrel
        // with it; only the remaining offset is moved toward direction.
        lerpDirection = GetConstructableOrSubConstructable().SafeLocalDirectionToGlobalDirection(lerpDirectionLocal);
        // MoveTowards on unit vectors steps a distance in vector space, not degrees; the result is
        // renormalised to stay a unit vector.
        lerpDirection =
            Vector3.MoveTowards(lerpDirection.normalized, direction.normalized, BarrelSystem.GetLerpSpeed(dt))
                   .normalized;

        float deviation = Vector3.Angle(lerpDirection, direction);

        // Firing needs the deviation below RequiredAccuracy and canAim. Within 0.5° the barrel
        // snaps exactly on target; for example, with RequiredAccuracy 2, a deviation of 1.2 allows
        // fire without snapping, while 0.3 snaps.
        if (deviation >= WeaponData.RequiredAccuracy)
        {
            canFire = false;
        }
        else
        {
            if (deviation <= 0.5)
            {
                lerpDirection = direction;
            }
            canFire = canAim;
        }

        // Saved in local space for the next tick's reconstruction.
        lerpDirectionLocal = GetConstructableOrSubConstructable().SafeGlobalDirectionToLocalDirection(lerpDirection);

        // Update recoil reset
        _recoilReduction = Mathf.Min(_recoilReduction + _recoilReductionRefresh * dt.DeltaTime, _recoilReductionCapacity);

        // Barrel colours are checked only when the ticker fires, not every fixed tick.
        if (_barrelColorTicker.CheckAndReset())
        {
            BarrelSystem?.CheckBarrelColors();
        }
    }

    private ITicker _barrelColorTicker = new Ticker_RealTime(1);

    /// <summary>
    /// Splits the requested direction into local azimuth and elevation. Inside all four traverse
    /// limits it is taken as is and canAim is set. Otherwise canAim is cleared and the barrel faces
    /// straight ahead at a clamped elevation. Both branches stamp lastUpdate, so the idle fallback
    /// only triggers when calls stop.
    /// </summary>
    public override void WeaponCheckDirection(WeaponStatusReturn WSR)
    {
        Vector3 direction = WSR.GetDirectionNotFromAimPoint();
        Vector3 localForward = Vector3.forward;
        Vector3 localAim = GlobalDirectionToLocalDirection(direction);
        float azimuth = Angles.SignedAngleInPlane(localForward, localAim, Vector3.up);
        // Negated so that positive elevation means above the local forward, matching the traverse
        // limits.
        float elevation = -Angles.SignedAngleInPlane(localForward, localAim, Vector3.right);

        // Strict comparisons, so a target exactly on a limit counts as out of arc.
        if (azimuth < BarrelSystem.MaxAziPositiveTraverse && azimuth > -BarrelSystem.MaxAziNegativeTraverse && elevation < BarrelSystem.MaxElePositiveTraverse && elevation > -BarrelSystem.MaxEleNegativeTraverse)
        {
            canAim = true;
            this.direction = direction;
            lastUpdate.Now();
        }
        else
        {
            canAim = false;
            // The elevation from Angles.Eli is negated and clamped to the limits; azimuth is
            // dropped, so the barrel points straight ahead at that elevation.
            float clamped = Mathf.Clamp(-Angles.Eli(localAim), -BarrelSystem.MaxEleNegativeTraverse, BarrelSystem.MaxElePositiveTraverse);
            this.direction = GetConstructableOrSubConstructable().SafeLocalDirectionToGlobalDirection(m_InitialRotation * Quaternion.Euler(-clamped, 0, 0) * Vector3.forward);
            lastUpdate.Now();
        }

        if (Targetter != null)
        {
            if (Targetter.fnIsAlive() == true)
            {
                // The laser targetter gets the requested direction, not the clamped one stored in
                // this.direction.
                Targetter.PointInThisDirection(direction);
            }
        }
    }

    /// <summary>
    /// Stamped by Vent; LateVisuals stops the smoke once more than two seconds have passed.
    /// </summary>
    public GameTime SmokePlayingTime = new GameTime();

    /// <summary>
    /// Registered for late update in StateChanged. It stops expired smoke, redraws the barrels and
    /// aims them along lerpDirection, using the block's forward while that is still zero.
    /// </summary>
    private void LateVisuals()
    {
        if (_particleSmoke != null && _particleSmoke.isPlaying)
        {
            if (SmokePlayingTime.Since > 2)
            {
                _particleSmoke.Stop();
            }
        }


        BarrelSystem?.RedrawBarrels();

        BarrelSystem.AimDirection = GetFireDirection() != Vector3.zero ? GetFireDirection() : GameWorldForwards;
        BarrelSystem.LateUpdate(GameWorldUp);

        if (particleMagnetGlow != null)
        {
            // The glow only shows while charging with at least one rail fixture, which also keeps
            // the division below from dividing by zero.
            if (Node.RailgunCharging > 0 && Node.nRailgunFixtures > 0)
            {
                var em = particleMagnetGlow.emission;
                var main = particleMagnetGlow.main;
                em.enabled = true;

                // Scales with capacity per fixture. For example, 3000 capacity over 4 fixtures
                // gives (750 + 0.25) / 2 = 375.125.
                main.startSpeed = (Node.RailgunCapacity / Node.nRailgunFixtures +.25f) / 2;
                main.startSize = 2f * BarrelSystem.GetMultiBarrelModifiedDiameter();
            }
            else
            {
                var em = particleMagnetGlow.emission;
                em.enabled = false;
            }
        }
    }

    // Priority is equal to the amount of components
    public override float GetPriority() { return Node.ComponentList.CurrentComponentCount; }

    /// <summary>
    /// Placed past the muzzle along the smoothed direction. MainThreadFireCallback passes a margin
    /// of 1, so a 4 m barrel spawns the shell 5.5 m out.
    /// </summary>
    public override Vector3 GetFirePoint(float extraMargin = 0) { return GameWorldPosition + GetFireDirection() * (BarrelSystem.BarrelLength + 0.5f + extraMargin); }

    /// <summary>
    /// Shots follow where the barrel currently points, not where the target direction is.
    /// </summary>
    public override Vector3 GetFireDirection() { return lerpDirection; }

    public override bool CheckMaterialFiringLimiation(FiredMunitionReturn FMR)
    {
        return true;
    }
    public override void WeaponFire(FiredMunitionReturn FMR)
    {
        // Clients, dead blocks and blocks without barrel length return silently, without a
        // CantFire reason; on clients Flash mirrors the shot instead.
        if (Net.NetworkType == NetworkType.Client || !IsAlive || BarrelSystem.BarrelLength == 0) return;

        if (!Node.HasEnoughGaugeIncreases)
        {
            FMR.CantFire(CantFireReason.NoGaugeIncreases);
            return;
        }

        // ForceFire skips only the aim and on-target checks; every later check still applies.
        if (!canAim && !(FMR.ForceFire))
        {
            FMR.CantFire(CantFireReason.CantAim);
            return;
        }


        if (!canFire && !(FMR.ForceFire))
        {
            FMR.CantFire(CantFireReason.NotOnTarget);
            return;
        }

        // Each failed check reports its reason and returns before any shell is consumed.
        if (Node.ShellRacks.ShellCount == 0)
        {
            FMR.CantFire(CantFireReason.NoInternalAmmo);
            return;
        }

        // The scheduler is only consulted below 2400 RPM; at or above that, the remaining checks
        // alone limit the rate.
        if (Data.MaxFireRatePerMinute < 2400f
            && !FiringScheduler.CanFire(Data.MaxFireRatePerMinute, _lastFireTime))
        {
            FMR.CantFire(CantFireReason.Waiting);
            return;
        }

        // Read without taking, so a failed later check leaves the rack intact.
        var nextShell = Node.ShellRacks.GetNextShell(false);
        if (nextShell == null)
        {
            FMR.CantFire(CantFireReason.NotLoadedFromClip);
            return;
        }

        // Rail gun energy calculations
        float railDraw = 0;

        if (Node.RailgunCapacity > 0)
        {
            IResourcePacket energy = MainConstruct.GetForce().Energy;
            // The shot's full charge is the smaller of the player setting and the shell's maximum.
            // For example, EnergyToUse 1000 and MaxRailDraw 800 need 800 stored unless
            // semi-charged firing is allowed.
            float maxShellDraw = Mathf.Min(Data.EnergyToUse, nextShell.Propellant.MaxRailDraw);

            if (!Data.AllowSemiChargedRailFiring && _railEnergy < maxShellDraw)
            {
                FMR.CantFire(CantFireReason.ChargingUp);
                return;
            }

            // && binds tighter than ||, so this reads (no semi-charge and too little draw) or
            // force energy fraction below DontFireBelow; the second part applies even when
            // semi-charged firing is allowed.
            if (!Data.AllowSemiChargedRailFiring && RailgunDraw() < maxShellDraw || Data.DontFireBelow > energy.GetFraction())
            {
                FMR.CantFire(CantFireReason.NotEnoughEnergy);
                return;
            }

            railDraw = RailgunDraw(nextShell);
            // The force returns what it couldn't supply, and only the part actually taken is drawn
            // from stored rail energy. For example, a draw of 800 with 200 unmet gives 600 and
            // takes _railEnergy from 1000 to 400.
            float railUnused = energy.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(railDraw);
            railDraw = Mathf.Max(0, railDraw - railUnused);
            _railEnergy = Mathf.Max(0, _railEnergy - railDraw);
        }

        // Null when every barrel is still cooling.
        var barrel = BarrelSystem.GetNextBarrelReady();
        if (barrel == null)
        {
            FMR.CantFire(CantFireReason.CoolingDown);
            return;
        }

        if (!WeaponSyncData.SyncFireReady(this, _lastFireTime))
        {
            FMR.CantFire(CantFireReason.WaitingForSyncedWeapon);
            return;
        }

        // The barrel cooldown starts and the shell is taken with true only after all checks pass.
        BarrelSystem.Fire(nextShell.Propellant.CooldownTime, nextShell.Propellant.NormalisedVolumeOfPropellant, barrel);
        nextShell = Node.ShellRacks.GetNextShell(true);

        FiringScheduler.OnFire(_lastFireTime);

        // The argument order follows the callback's type parameters; ApplyTo reorders them for
        // MainThreadFireCallback, and the projectile is spawned there on the main thread.
        _fireCallback.Enqueue(FMR, nextShell, FMR.Gunner, railDraw);
        FMR.Fired();
    }


    /// <summary>
    /// Runs on the main thread for each queued shot, using the rail draw actually taken in
    /// WeaponFire rather than the per-tick prediction.
    /// </summary>
    private void MainThreadFireCallback(FiredMunitionReturn FMR, IDamageLogger logger, ShellModel shellModel, float railDraw)
    {
        if (railDraw > 0)
        {
            logger.EnergyUsage(railDraw);
        }

        // The accuracy share and the speed share together make up the full draw. For example, 600
        // with FractionForAccuracy 0.25 gives 150 for accuracy and 450 for speed.
        float power = railDraw * Data.FractionForAccuracy;
        float gunPower = railDraw - power;

        // Calculate recoil
        float gunRecoil = shellModel.Propellant.GetRecoil(gunPower);

        // Reduce recoil by max of recoil capacity (radial)
        var newGunRecoil = Mathf.Min(_recoilReduction, gunRecoil);
        // newGunRecoil is the part absorbed by the radial pool and recoilReduction is what is left
        // over. For example, a pool of 300 against recoil 500 absorbs 300, leaves 200 for the
        // accuracy penalty and empties the pool.
        float recoilReduction = Mathf.Max(gunRecoil - newGunRecoil, 0);
        _recoilReduction = Mathf.Max(_recoilReduction - newGunRecoil, 0);

        // Overwrites the speed predicted in RunFixedUpdate with the one for this shot's actual
        // draw.
        speed = CalcSpeed(shellModel, gunPower);

        float accuracy = GetAccuracy(shellModel, recoilReduction, power);

        float flareFactor, dAccuracy;

        // Uses the previous flare shot's time and speed. The stamp below comes afterwards, so a
        // flare shell doesn't improve its own accuracy.
        accuracy = FlareAccuracyAdjustment(accuracy, _lastFlareTime.Since, _lastFlareSpeed, speed, out flareFactor, out dAccuracy);

        if (shellModel.PartsAndMesh.ShellParts.Any(t => t.Type == ShellModuleType.VisibleFlare))
        {
            _lastFlareSpeed = speed;
            _lastFlareTime.Now();
        }

        // Critical damage for MAIN ENGINE
        if (CriticalCalculator.IsCriticalScored(GetTeam(), CriticalType.MainEngineCrippled))
        {
            accuracy *= 0.2f;
        }

        Vector3 vA = GetFirePoint(1);
        // Muzzle velocity is perturbed by the inaccuracy angle, then the construct's velocity is
        // added so the shell inherits its motion.
        Vector3 direction = BoresightErrors.AdjustForAccuracy(GetFireDirection() * speed, accuracy) + MainConstruct.PartPhysicsRestricted.iVelocities.VelocityVector;
        var adv = Pooler.GetPool<AdvProjectilePool>().ActivateHere(vA, direction, shellModel, MainConstruct.NetworkViewId);
        // If the pool gives no projectile, the rest of this callback is skipped: no fuses, sync,
        // recoil, heat or ammo logging.
        if(adv == null)
        {
             return;
        }

        // Update Projectile Fusing data
        if (shellModel.Fusing.HasAltitudeFuse())
        {
            // The shell's own fuse settings come first; valid targetter quotes below override
            // them.
            adv._pState.Fusing.UseLowAltitude = true;
            adv._pState.Fusing.UseHighAltitude = true;
            adv._pState.Fusing.LowAltitude = shellModel.Fusing.GetAltitudeToExplodeBelow();
            adv._pState.Fusing.HighAltitude = shellModel.Fusing.GetAltitudeToExplodeAbove();
        }
        if (shellModel.Fusing.HasTimedFuse())
        {
            adv._pState.Fusing.UseTimeDelay = true;
            adv._pState.Fusing.TimeDelay = shellModel.Fusing.GetFuseTimeSinceLaunch();
        }


        if (Targetter != null)
        {
            if (Targetter.FuseTimeQuote != null && Targetter.FuseTimeQuote.IsValid)
            {
                // A valid time quote replaces the shell's delay with quote plus offset, e.g. 3.2 +
                // 0.1 = 3.3 s.
                if (shellModel.Fusing.HasTimedFuse())
                {
                    float fuseTime = Targetter.FuseTimeQuote.Variable + Targetter.OffsetTime;
                    adv._pState.Fusing.UseTimeDelay = true;
                    adv._pState.Fusing.TimeDelay = fuseTime;
                }
            }
            if(Targetter.LowAltitudeQuote != null && Targetter.LowAltitudeQuote.IsValid)
            {
                if (shellModel.Fusing.HasAltitudeFuse())
                {
                    // A valid low-altitude quote switches to low-only. If the high quote is also
                    // valid, it runs after this and leaves high-only.
                    adv._pState.Fusing.UseHighAltitude = false;
                    float quotedAltitude = Targetter.LowAltitudeQuote.Variable;
                    adv._pState.Fusing.UseLowAltitude = true;
                    // The offset widens the window on both sides; with a quote of 100 and offset
                    // 10, low becomes 90 here and high would be 110.
                    adv._pState.Fusing.LowAltitude = quotedAltitude - Targetter.OffsetAltitude;
                }
            }
            if (Targetter.HighAltitudeQuote != null && Targetter.HighAltitudeQuote.IsValid)
            {
                if (shellModel.Fusing.HasAltitudeFuse())
                {
                    adv._pState.Fusing.UseLowAltitude = false;
                    float quotedAltitude = Targetter.HighAltitudeQuote.Variable;
                    adv._pState.Fusing.UseHighAltitude = true;
                    adv._pState.Fusing.HighAltitude = quotedAltitude + Targetter.OffsetAltitude;
                }
            }
        }

        if (shellModel.Fusing.HasPenetrationFuse())
        {
            adv._pState.Fusing.UsePenetrationDepth = true;
            adv._pState.Fusing.PenetrationDepth = shellModel.Fusing.GetPenetrationDepthLength();
        }

        if (shellModel.Fusing.HasInertialFuse())
        {
            adv._pState.Fusing.UseInertial = true;
            adv._pState.Fusing.InertialAngle = shellModel.Fusing.GetAngleChangeBeforeExplode();
        }
        if (shellModel.Fusing.HasTimeSinceFirstSurfaceFuse())
        {
            adv._pState.Fusing.UseTimeFromFirstSurface = true;
            adv._pState.Fusing.TimeFromFirstSurfaceDelay = shellModel.Fusing.GetTimeSinceFirstImpact();
        }

        if (Net.IsServer)
        {
            // The server pushes a block sync, which leads clients to call SyncroniseUpdate and
            // replay the flash.
            GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this);
        }

        adv.SetGunner(logger);
        adv.InteractWithMissiles = FMR.InteractWithMissiles;
        FMR.SetProjectileFired(adv);

        // The server plays its own flash here; clients get theirs through SyncroniseUpdate.
        Flash();


        // Only the absorbed part is scaled by this factor; the unabsorbed remainder passes through
        // at full strength in the force below.
        float absorption = AdvCannonConstants.AbsorbedRecoilForce * BarrelSystem.RecoilForceFactor;

        // Apply the recoil
        MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.MainHullLocal.Acquire().Initialise(-GetFireDirection() * ((recoilReduction + newGunRecoil * absorption) * SharedWeaponConstants.RecoilForce), LocalPositionInMainConstruct));

        // x feeds both the hot event and the underwater sound event; y is the hot event's third
        // argument.
        var normalisedVolumeOfPropellant =
            ShellConstants.TemperatureIncreaseForPropellantBurn(shellModel.Propellant.NormalisedVolumeOfPropellant);

        // Muzzle sound event
        if (vA.y >= 0)
        {
            // Light smoke visual
            MainConstruct.HotObjectsRestricted.AddHotEvent(new HotEvent(normalisedVolumeOfPropellant.x, 0.25f, normalisedVolumeOfPropellant.y, LocalForwardInMainConstruct, 0.1f));
        }
        else
        {
            // Do not create a slow falling cloud for an underwater firing
            MainConstruct.PassiveSignatureRestricted.AddSoundEvent(normalisedVolumeOfPropellant.x);
        }
        
        // Fire Projectile
        adv.Run();

        // Count ammo cost
        logger.AmmoUsed(shellModel.AmmoCost.GetMaterialCost());

        // Raised once per spawned projectile with its diameter.
        MainConstruct.EventsRestricted.ApsFired.Happened(shellModel.Diameter);
    }

    /// <summary>
    /// Client-side counterpart of the server's flash after a sync.
    /// </summary>
    public override void SyncroniseUpdate()
    {
        Flash();
    }

    public void Flash()
    {
        // The regulator limits how many firing sounds play.
        GunSoundSystem.PlaySound(GameWorldPosition, BarrelSystem.ShellDiameter, _firingSoundRegulator);

        // Start railgun fire effect
        if (RailgunDraw() > 0)
        {
            var main = particleRailgunFire.main;
            main.startSize = 3f * BarrelSystem.GetMultiBarrelModifiedDiameter();
            particleRailgunFire.Emit(3);
        }

        // WeaponFire returns at once on clients, so the shell is taken and a barrel fired here to
        // mirror the shot locally.
        if (Net.IsClient)
        {
            var nextShell = Node.ShellRacks.GetNextShell(true);

            var barrel = BarrelSystem.GetNextBarrelReady();

            if (null != nextShell)
            {
                BarrelSystem.Fire(nextShell.Propellant.CooldownTime, nextShell.Propellant.NormalisedVolumeOfPropellant, barrel);
            }
            else
            {
                // Without a known shell, a fixed cooldown and a volume based on the barrel's shell
                // diameter stand in for the propellant values.
                BarrelSystem.Fire(20f, ShellConstants.ModuleVolume(BarrelSystem.ShellDiameter) * 4f, barrel);
            }
        }
    }

    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        // Cleared first so each face gets only its own set: barrels at the front, engine and
        // control at the back, and the rest on the sides.
        feeler.WipeConnections();
        if (feeler.LocalOutDirection == Vector3.forward)
        {
            feeler.SetConnection(iConnectionType.CON_BARREL);
        }
        else if (feeler.LocalOutDirection == Vector3.back)
        {
            feeler.SetConnection(iConnectionType.CON_ENGINE);
            feeler.SetConnection(iConnectionType.CON_CONTROL);
            feeler.SetConnection(iConnectionType.CON_ASS);
        }
        else // one of the sides
        {
            feeler.SetConnection(iConnectionType.CON_ELEC);
            feeler.SetConnection(iConnectionType.CON_MAINAMMO);
            feeler.SetConnection(iConnectionType.CON_ASS);

            feeler.SetConnection(iConnectionType.CON_MATERIALS);
            feeler.SetConnection(iConnectionType.CON_CONTROL);
            feeler.SetConnection(iConnectionType.CON_COOLANT);
        }
    }

    public override void Secondary(Transform T)
    {
        base.Secondary(T);

        // A new UI object is built on each activation.
        ApsUi apsUi = new ApsUi(this);

        apsUi.ActivateGui(GuiActivateType.Secondary);
    }

    /// <summary>
    /// With no shell, only the slot, rack count, material and gauge lines are added. Otherwise the
    /// rail draw is split as in MainThreadFireCallback and speed, accuracy, recoil, rail and
    /// firepower lines follow.
    /// </summary>
    public void AddToTip(ProTip tip)
    {
        ShellModel shell = Node.ShellRacks.PeekNextShell();

        int width = 600;
        ProTipSegment_LinesOfText stats = new ProTipSegment_LinesOfText(width);

        string slots = WeaponData.DescribeSlotMask();

        stats.AddExtraLine(_locFile.Format("Tip_Slot", "Weapon slot: <<{0}>>", slots));

        if (shell == null)
        {
            stats.AddExtraLine(_locFile.Get("Tip_NoShellLoaded", "<!NO SHELL LOADED!>"));
        }
        int nextRack = Node.ShellRacks.ShellCount;
        int nextMaximumRack = Node.ShellRacks.ShellCapacity();
        // Sums the material cost of shells held in every rack.
        stats.AddExtraLine(_locFile.Format("Tip_ShellsAvailable", "Shells available: <<{0}/{1}>> (<<{2}>> materials)", nextRack, nextMaximumRack, (LoadedShellCost()).R1()));

        if (shell == null)
        {
            AppendGaugeInfo(tip, width);
            tip.Add(Position.Body, stats);
            return;
        }

        float recoil = 0, shellSpeed = 0, ror = 0, sustainedRateOfFire = 0;
        // Same accuracy and speed split as MainThreadFireCallback, here based on RailgunDraw for
        // the next shell.
        float railDraw = RailgunDraw(shell), railUsePower = railDraw * Data.FractionForAccuracy, gunpowderPower = railDraw - railUsePower;
        ror = RateOfFire(shell);
        sustainedRateOfFire = RateOfFire(shell, sustained: true);
        shellSpeed = CalcSpeed(shell, gunpowderPower);
        recoil = shell.Propellant.GetRecoil(gunpowderPower);

        // Unabsorbed recoil is estimated as recoil minus the current pool, floored at 0.
        float accuracy = GetAccuracy(shell, Mathf.Max(0, recoil - _recoilReduction), railUsePower);
        float factor, dAccuracy;
        accuracy = FlareAccuracyAdjustment(accuracy, _lastFlareTime.Since, _lastFlareSpeed, speed, out factor, out dAccuracy);

        // The recoil penalty is measured as the difference from the zero-recoil accuracy.
        float inaccuracy = Mathf.Max(0, accuracy - GetAccuracy(shell, 0, railUsePower));


        if (railDraw > 0)
        {
            // The rail contribution is the difference from the speed with rails off.
            float normalShellSpeed = CalcSpeed(shell, false);
            stats.AddExtraLine(_locFile.Format("Tip_ShellSpeed_Rails", "Shell speed: <<{0}m/s>> (including <<{1}m/s>> from rails)", (shellSpeed).R0(), (shellSpeed - normalShellSpeed).R0()));
        }
        else
        {
            // NaN speed is shown as 0 rather than printed.
            float shellSpeedC = float.IsNaN(shellSpeed) ? 0 : shellSpeed;

            stats.AddExtraLine(_locFile.Format("Tip_ShellSpeed", "Shell speed: <<{0}m/s>>", (shellSpeedC).R0()));
        }

        CannonMultiBarrelSystem cA = BarrelSystem as CannonMultiBarrelSystem;

        string s = null;

        if (inaccuracy > 0)
        {
            s = _locFile.Format("Tip_Inaccuracy", "<<{0}{1}>> from recoil", inaccuracy.R2(), "°");
        }

        if (cA.BarrelCount > 1)
        {
            // Divides out the barrel-count modifier to get the multibarrel share; for example, 0.6
            // with a modifier of 1.5 gives 0.4 before, so 0.2 is shown.
            float before = accuracy / cA.BarrelCountAccuracyModifier();
            string multibarrel = _locFile.Format("Tip_Inaccuracy_Multibarrel", "<<{0}{1}>> from multibarrel", (accuracy - before).R2(), "°");
            // The multibarrel note is appended to the recoil note when both exist, and the pair is
            // wrapped in parentheses below.
            s = s == null ? multibarrel : _locFile.Format("Tip_Extra_Inaccuracy_Existing", "{0}, {1}", s, multibarrel);
        }

        if (s != null)
        {
            s = _locFile.Format("Tip_Extra_Inacccuracy_New", " ({0})", s);
        }


        stats.AddExtraLine(_locFile.Format("Tip_FinalAccuracy", "Inaccuracy: <<{0}{1}>>{2}", (accuracy).R2(), "°", s));

        // The factor is below 1 only when a flare shot came within the last 15 seconds.
        if (factor < 1)
        {
            stats.AddExtraLine(_locFile.Format("Tip_InaccuracyAfterTracer", "Inaccuracy after tracer: <<{0}%>> (<<-{1}°>>)", (100 * factor).R0(), dAccuracy.R2()));
        }

        stats.AddExtraLine(_locFile.Format("TechInfo_Azimuth_Value", "Azimuth range: <<{0}{1}>> to <<{2}{3}>> ", (-cA.MaxAziNegativeTraverse).R0(), "°", cA.MaxAziPositiveTraverse.R0(), "°"));
        stats.AddExtraLine(_locFile.Format("TechInfo_Elevation_Value", "Elevation range: <<{0}{1}>> to <<{2}{3}>> ", (-cA.MaxEleNegativeTraverse).R0(), "°", cA.MaxElePositiveTraverse.R0(), "°"));
        stats.AddExtraLine(_locFile.Format("Tip_CannonUsingMaxComponents", "Cannon using {0} components", Node.ComponentList.CurrentComponentCount));

        tip.Add(Position.Body, stats);


        AppendGaugeInfo(tip, width);

        // Display recoil
        tip.Add(Position.Body, new ProTipSegment_Text(width, _locFile.Format("Tip_RecoilDisplay", "Recoil: <<{0}>> ({1}/s). Absorption: <<{2}>>/{3} ({4}/s)", recoil.R0(), (recoil * ror / 60).R0(), _recoilReduction.R0(), _recoilReductionCapacity.R0(), _recoilReductionRefresh.R0())));

        // Rail lines are shown only while energy is stored.
        if (_railEnergy > 0)
        {
            float targetDraw = TargetDrawPerShot(shell);
            tip.Add(Position.Body, new ProTipSegment_Text(width, _locFile.Format("Tip_RailDisplay", "Rail use: <<{0}>> ({1}/s). Capacity: <<{2}>>/{3} ({4}/s)", RailgunDraw(shell).R0(), (targetDraw * ror / 60).R0(), _railEnergy.R0(), Node.RailgunCapacity.R0(), Node.RailgunCharging.R0())));
        }

        AppendFirePowerStats(tip, shell, ror, sustainedRateOfFire, width);
    }

    /// <summary>
    /// Within 15 s of the last flare, inaccuracy is divided by the flare improvement. For example,
    /// an improvement of 2 gives factor 0.5, so 0.8° becomes 0.4° with a reduction of 0.4.
    /// Otherwise the factor stays 1 and the reduction 0.
    /// </summary>
    public static float FlareAccuracyAdjustment(float accuracy, float timeSinceLastFlare, float lastFlareSpeed, float speed,out float flareFactor, out float flareReduction)
    {
        flareFactor = 1;
        flareReduction = 0;
        if (timeSinceLastFlare < 15f)
        {
            flareFactor = 1f / ShellConstants.GetFlareAccuracyImprovement(timeSinceLastFlare, lastFlareSpeed, speed);
            flareReduction = accuracy * (1 - flareFactor);
            accuracy *= flareFactor;
        }

        return accuracy;
    }

    /// <summary>
    /// Appends the gauge information of this cannon to the tip
    /// </summary>
    protected void AppendGaugeInfo(ProTip tip, int width)
    {
        // A result of -1 means no count up to 8 reaches the node's diameter at this barrel scale,
        // so only the cap and target are shown.
        int gaugeIncreases = GaugeIncreasesToProvideShellDiameter(Node.ShellDiameter, BarrelSystem.GetBarrelAndShellScaleFactor());
        if (gaugeIncreases < 0)
        {
            float factor = BarrelSystem.GetBarrelAndShellScaleFactor();
            tip.Add(Position.Body, new ProTipSegment_Text(width, _locFile.Format("Tip_CantFireOverMaxGauge", "<!Can't fire, max gauge with {0} barrels: {1}mm!>", BarrelSystem.BarrelCount, (500f * factor).R0())));
            tip.Add(Position.Body, new ProTipSegment_Text(width, _locFile.Format("Tip_TargetGauge", "Target gauge: <<{0}mm>>", (Node.ShellDiameter * 1000).R0())));
            return;
        }

        // Forced gauge shows required against available increasers; unforced shows the current
        // gauge only.
        if (Data.ForceDesiredGauge.Us)
        {
            if (!Node.HasEnoughGaugeIncreases)
            {
                tip.Add(Position.Body, new ProTipSegment_Text(width, _locFile.Get("Tip_NotEnoughGaugeIncreases", "<!Not enough gauge increasers, can't fire!>")));
            }
            tip.Add(Position.Body, new ProTipSegment_Text(width, _locFile.Format("Tip_TargetGauge_NonForced", "Target gauge: <<{0}mm>> (<<{1}/{2}>> gauge increasers available)", (Node.ShellDiameter * 1000).R0(), Node.nGaugeIncreases, gaugeIncreases)));
        }
        else
        {
            tip.Add(Position.Body, new ProTipSegment_Text(width, _locFile.Format("Tip_Gauge", "Gauge: <<{0}mm>> (<<{1}>> gauge increasers available)", (Node.ShellDiameter * 1000).R0(), Node.nGaugeIncreases)));
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        // The firing arc display is refreshed only when arc limits are enabled.
        if (FiringArc.LimitationsEnabled) DisplayFOFM();

        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "APS Firing Piece") + GetIdForName(), _locFile.Get("SpecialDescription", "Main component for the advanced projectile system"));
        AddToTip(tip);
    }

    public override float GetFirePower()
    {
        // Uses the burst rate, not the sustained one.
        return CalculateFirepower();
    }

    public override float GetAmmoPerSec()
    {
        // Rounds per minute over 60 gives shots per second; for example, 120 RPM with an ammo cost
        // of 5 uses 10 per second.
        var shell = Node.ShellRacks.PeekNextShell();
        if (shell != null)
        {
            var rof = RateOfFire(shell);
            return rof / 60f * shell.AmmoCost.GetAmmoCost();
        }
        return 0;
    }

    public override float GetPowerUsed()
    {
        var shell = Node.ShellRacks.PeekNextShell();
        if (shell != null)
        {
            var rof = RateOfFire(shell);
            // Rail power is counted only while energy is stored.
            float railEnergyUse = _railEnergy > 0 ? TargetDrawPerShot(shell) : 0;
            return (railEnergyUse) * rof / 60;
        }
        return 0;
    }

    public override float GetProjectileHealthPerSec()
    {
        var shell = Node.ShellRacks.PeekNextShell();
        if (shell != null)
        {
            var rof = RateOfFire(shell);
            // Projectile health fired per second.
            return rof / 60f * shell.Health;
        }
        return 0;
    }

    /// <summary>
    /// Firepower per second, based on full draw for one shot
    /// </summary>
    protected float CalculateFirepower(bool sustained = false)
    {
        // Firepower per second from the next shell, with the rail draw capped by what charging can
        // refill between shots.
        var shell = Node.ShellRacks.PeekNextShell();
        if (shell == null)
        {
            return 0;
        }
        float rof = RateOfFire(shell, sustained);
        float drawPerShot = TargetDrawPerShot(shell);
        // Energy the chargers supply per shot: 500/s at 60 RPM is 500 per shot, so a target of 800
        // becomes 500, then 375 after a 0.25 accuracy share. At 0 RPM this is infinite and the
        // result is 0.
        float drawpermin = Node.RailgunCharging * 60 / rof;
        float desiredDraw = Mathf.Min(drawPerShot, drawpermin) * (1f - Data.FractionForAccuracy);
        float firePower = shell.GetEstimatedPower(desiredDraw);
        return firePower * (rof / 60);
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
        base.SetExtraInfo(v);
        // Values are read in a fixed order after the delimiter. Each group is read only when
        // enough elements exist, so shorter arrays leave later settings unchanged. The thresholds
        // skip numbers where a group reads two values.
        v.FindDelimiterAndSpoolToIt(DelimiterType.CarriageReturn);
        int elementCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.CarriageReturn);

        if (elementCount >= 2)
        {
            Data.BarrelCount.Us = v.GetNextInt();
            Data.CooldownOverClock.Us = v.GetNextFloat();
        }
        if (elementCount >= 3)
        {
            Data.DesiredGauge.Us = v.GetNextFloat();
        }
        if (elementCount >= 4)
        {
            Data.ChargerOverclock.Us = v.GetNextFloat();
        }
        if (elementCount >= 5)
        {
            Data.MaxFireRatePerMinute.Us = v.GetNextFloat();
        }
        if (elementCount >= 7)
        {
            Data.UntouchableReserve.Us = v.GetNextFloat();
            Data.EnergyToUse.Us = v.GetNextFloat();
        }
        if (elementCount >= 8)
        {
            Data.AllowSemiChargedRailFiring.Us = v.GetNextBool();
        }
        if (elementCount >= 10)
        {
            Data.DontFireBelow.Us = v.GetNextFloat();
            Data.FractionForAccuracy.Us = v.GetNextFloat();
        }
        if (elementCount >= 11)
        {
            Data.AllowRailgunSpin.Us = v.GetNextBool();
        }
        if (elementCount >= 12)
        {
            Data.AllowBarrelSpin.Us = v.GetNextBool();
        }
        if (elementCount >= 13)
            Data.IdleElevation.Us = (float)v.GetNextFloat();
        if (elementCount >= 14)
            Data.AimingArcType.Us = (AimingArcType)v.GetNextInt();
    }

    protected float RailgunDraw(ShellModel shell = null)
    {
        // Nothing is drawn when nothing is stored or the setting is zero.
        if (_railEnergy == 0 || Data.EnergyToUse == 0)
        {
            return 0;
        }
        // Take the minimum of enough for the max shell - stored energy - max setting that's safe, and max setting possible, and cap at
        // maximum shell power if there's enough and it does not exceed perfect
        IResourcePacket energy = MainConstruct.GetForce().Energy;
        float max = energy.Maximum;
        float q = energy.fQuantity;
        // Energy under the reserve share is off limits. For example, a maximum of 10000 with
        // reserve 0.2 protects 2000, so 2500 held leaves 500, and EnergyToUse 1000 yields 500.
        float d = max * Data.UntouchableReserve;
        var available = Mathf.Max(0, Mathf.Min(Data.EnergyToUse, q - d));
        // With a shell, the draw is also capped by the shell's maximum and by stored rail energy.
        return shell == null ? available : Mathf.Min(shell.Propellant.MaxRailDraw, available, _railEnergy);
    }

    // Includes accuracy modification for firepower, barrel length and inaccuracy
    public float GetAccuracy(ShellModel shell, float recoil, float railDraw = 0)
    {
        float length = shell.Propellant.LengthOfShell;

        float inaccuracyModifier = shell.Accuracy.GetInaccuracyModifier();
        // Base inaccuracy is divided by the barrel-length factor, then scaled by shell and barrel
        // modifiers, rail draw and recoil, and clamped to 0–15°.
        float accuracy = AdvCannonConstants.BaseInaccuracy / ShellConstants.BarrelLengthAccuracyFactor(length, BarrelSystem.BarrelLength);
        accuracy *= inaccuracyModifier;
        accuracy *= BarrelSystem.AccuracyModifier;

        if (railDraw > 0)
        {
            accuracy *= shell.Propellant.GetRailDrawAccuracyIncrease(railDraw);
        }

        if (recoil > 0)
        {
            accuracy *= shell.Propellant.GetRecoilInaccuracyFactor(recoil);
        }

        return Mathf.Clamp(accuracy, 0, 15);
    }



    /// <summary>
    /// Called when the railgun spin option is changed
    /// </summary>
    /// <param name="b"></param>
    private void OnSetRailgunSpin(bool b, bool bOld, ChangeFunctionCallType type)
    {
        if (BarrelSystem != null)
        {
            // The secondary system turns by a step proportional to stored energy, e.g. 4000 at
            // time scale 1 gives 4°, capped at 8°.
            if (b)
                BarrelSystem.FnGetLocalRotationOfSecondarySystem = rMain => rMain * Quaternion.AngleAxis(Mathf.Clamp(0.001f * _railEnergy * Time.timeScale, 0, 8), Vector3.forward);
            else
                BarrelSystem.FnGetLocalRotationOfSecondarySystem = rMain => rMain;
        }
        else
        {
            AdvLogger.LogError("No BarrelSystem created in OnSetBarrelSpin in the AdvCannonFiringPiece");
        }
    }

    public void ClearAllClips()
    {
        if (Node != null)
        {
            // Empties every rack, including the firing piece's own.
            for (int i = 0; i < Node.ShellRacks.Racks.Count; i++)
            {
                IShellRackModel shellRackModel = Node.ShellRacks.Racks[i];
                shellRackModel.ClearShells();
            }
        }
    }

    /// <summary>
    /// Triggers a loader manually
    /// </summary>
    public void AccessIntake()
    {
        // Opens the first intake's interaction only.
        if (Node != null && Node.intakes.Count > 0)
            Node.intakes[0].Secondary(null);
    }

    private float BarrelSpinSpeed()
    {
        // Spin step per call shrinks with more barrels; 600 RPM over 3 barrels gives -15°. The
        // rate is clamped to 1–2399 first.
        return -0.075f / (BarrelSystem.BarrelCount) * Mathf.Clamp(Data.MaxFireRatePerMinute, 1f, 2399f) * Time.timeScale;
    }

    /// <summary>
    /// Called when the barrel spin option is changed
    /// </summary>
    /// <param name="b"></param>
    public void OnSetBarrelSpin(bool b, bool bold, ChangeFunctionCallType type)
    {
        if (BarrelSystem != null)
        {
            {
                // The delegate is rebuilt on each change, so the choice takes effect on the next
                // barrel update.
                if (b)
                    BarrelSystem.FnGetLocalRotationOfMultiSystem = rMain => rMain * Quaternion.AngleAxis(BarrelSpinSpeed(), Vector3.forward);
                else
                    BarrelSystem.FnGetLocalRotationOfMultiSystem = rMain => rMain; // just don't rotate it if not there
            }
        }
        else
        {
            AdvLogger.LogError("No BarrelSystem created in OnSetBarrelSpin in the AdvCannonFiringPiece");
        }
    }

    /// <summary>
    /// Called when the barrel count is changed
    /// </summary>
    /// <param name="n"></param>
    public void OnSetBarrelCount(int n, int oldCount, ChangeFunctionCallType type)
    {
        // Counts outside 0–6 fall back to 1 with a warning.
        if (n > 6 || n < 0)
        {
            AdvLogger.LogWarning(string.Format("Requested barrel count is {0}. Save/Load issue. Using a barrel count of 1.", n));
            n = 1;
        }
        // The old system is destroyed before a new one is built on ObjectRef's transform, and the
        // particle effects are recreated on the new mounts.
        BarrelSystem?.Destroyed();

        BarrelSystem = new CannonMultiBarrelSystem(
                n, ObjectRef.ObjectItself.transform,
                item.MaterialReference, this);

        BarrelSystem.AddASecondarySystem();

        particleRailgunFire = R_Blocks.RailGunFireEffect.InstantiateACopy(BarrelSystem.MultiBarrelMountingTransform).GetComponent<ParticleSystem>();
        particleMagnetGlow = R_Blocks.RailGunMagnetEffect.InstantiateACopy(BarrelSystem.SecondarySystemTransform).GetComponent<ParticleSystem>();

        _particleSmoke = R_Blocks.GaugeCoolerWhiteSmoke.InstantiateACopy(BarrelSystem.MultiBarrelMountingTransform).GetComponent<ParticleSystem>();

        // The spin delegates are re-applied to the new system from the current settings.
        OnSetBarrelSpin(Data.AllowBarrelSpin, Data.AllowBarrelSpin, type);
        OnSetRailgunSpin(Data.AllowRailgunSpin, Data.AllowRailgunSpin, type);

        // Only first-time, networked and external changes relink the node; internal calls such as
        // repairs skip it.
        if (type == ChangeFunctionCallType.FirstTime || type == ChangeFunctionCallType.Networked || type == ChangeFunctionCallType.External)
        {
            if (Node != null)
            {
                MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<AdvCannonNodeSet>().ManualTriggerRelink(Node);
            }
        }

        // Stats are updated last, after the secondary system and delegates are in place.
        BarrelSystem.UpdateBarrelSystemStats();
    }

    private FireCallback _fireCallback;
    /// <summary>
    /// Carries a fire request from WeaponFire's thread to the main thread, where ApplyTo runs
    /// MainThreadFireCallback.
    /// </summary>
    private class FireCallback : CallbackWithFourObjects<AdvCannonFiringPiece, FiredMunitionReturn, ShellModel, IDamageLogger, float>
    {
        public FireCallback(AdvCannonFiringPiece obj) : base(obj)
        {
        }

        protected override void ApplyTo(AdvCannonFiringPiece obj, FiredMunitionReturn toApply, ShellModel shell, IDamageLogger logger, float railDraw)
        {
            obj.MainThreadFireCallback(toApply, logger, shell, railDraw);
        }
    }

    /// <summary>
    /// Forwards the fuse time to the laser targetter only when it exists and is alive.
    /// </summary>
    public override void SetFuseTime(float time)
    {
        if(Targetter != null)
        {
            if(Targetter.fnIsAlive() == true)
            {
                Targetter.SetQuote(time, 1f);
            }
        }
    }

    private IFiringScheduler _firingSchedulerBackingVariable = new FiringSchedulerBurst();
    /// <summary>
    /// At or below 120 RPM a rate scheduler is used, above it a burst one, e.g. 100 RPM gives rate
    /// and 300 gives burst. A switch creates a fresh scheduler, so earlier timing state is dropped.
    /// </summary>
    private IFiringScheduler FiringScheduler
    {
        get
        {
            if (Data.MaxFireRatePerMinute <= 120f)
            {
                if (_firingSchedulerBackingVariable.IsBurst)
                {
                    _firingSchedulerBackingVariable = new FiringSchedulerRate();
                }
            }
            else
            {
                if (!_firingSchedulerBackingVariable.IsBurst)
                {
                    _firingSchedulerBackingVariable = new FiringSchedulerBurst();
                }
            }
            return _firingSchedulerBackingVariable;
        }
    }

    private readonly SoundEventRegulator _firingSoundRegulator = new SoundEventRegulator(3);


    /// <summary>
    /// Optional laser targetter; every use checks both null and fnIsAlive.
    /// </summary>
    public LaserTargetterModule Targetter;
    public override void InformOfTarget(I_Targetable C, SeltaVel.Core.Returns.IPositionReturn iPos, Vector3 expectedHitPosition, float expectedHitTime = 0, bool aimedWithHighArc = false)
    {
        // The base always receives false for the high-arc flag.
        base.InformOfTarget(C,iPos, expectedHitPosition, expectedHitTime,false);

        if (Targetter != null)
        {
            if (Targetter.fnIsAlive() == true)
            {
                Targetter.SetTarget(C,iPos);
            }
        }
    }

    /// <summary>
    /// Altitude goes to the targetter only; nothing else is stored here.
    /// </summary>
    public override void InformOfTargetAltitude(float altitude)
    {
        if (Targetter != null)
        {
            if (Targetter.fnIsAlive() == true)
            {
                Targetter.SetAltitude(altitude);
            }
        }
    }

    

    /// Venting

    [SeltaVel.Core.Threading.MainThread("Dispatched to the main thread for obvious reasons")]
    public void Vent()
    {
        // Does nothing unless processor loading is in full mode.
        if (!ProcessorLoading.Instance.FullMode)
        {
            return;
        }

        var em = PS.emission;
        // Scaled from the stored base rate, so repeated vents don't compound.
        em.rateOverTimeMultiplier = _rate * _options.ParticleFactor;

        _lastRequested.Now();

        // The smoke is placed at the governing block's muzzle and facing, and LateVisuals stops it
        // two seconds after this stamp.
        Node.GoverningBlock._particleSmoke.transform.position = Node.GoverningBlock.GetFirePoint();
        Node.GoverningBlock._particleSmoke.transform.forward = Node.GoverningBlock.GetFireDirection();

        var emission = Node.GoverningBlock._particleSmoke.emission;
        emission.rateOverTime = 10f * _options.ParticleFactor;

        Node.GoverningBlock._particleSmoke.Play();
        Node.GoverningBlock.SmokePlayingTime.Now();
    }


    private GameTime _lastFlareTime = new GameTime();
    private float _lastFlareSpeed = 0;

    /// <summary>
    /// Sums the material cost of shells held across all racks.
    /// </summary>
    public float LoadedShellCost()
    {
        float k = 0;
        for (int j = 0; j < Node.ShellRacks.Racks.Count; j++)
        {
            k += Node.ShellRacks.Racks[j].TotalShellMaterialCost();
        }
        return k;
    }

    /// <summary>
    /// Instantly load from intakes
    /// </summary>
    public void InstantlyLoadShells()
    {
        // Intakes load from a heap. An intake that loads goes back in, one that fails has its time
        // reset and is dropped, so the loop ends once every intake has failed.
        var set = new BinaryHeap<AdvCannonAmmoIntake>();
        foreach (var intake in Node.intakes)
        {
            set.Insert(intake);
        }
        AdvCannonAmmoIntake nextIntake = null;
        while (set.Pop(ref nextIntake))
        {
            if (nextIntake.LoadNewShellFreeIgnoreTime())
                set.Insert(nextIntake);
            else
            {
                nextIntake.ResetTime();
            }
        }
    }

    /// <summary>
    /// Stops at the first rack that fails; earlier racks keep what they loaded.
    /// </summary>
    public bool LoadAllSavedShells(ReloadType reloadType = ReloadType.UseRefined, ResourceStoreCollection resourceStores = null)
    {
        for (int i = 0; i < Node.ShellRacks.Racks.Count; i++)
        {
            if (!Node.ShellRacks.Racks[i].LoadSavedShells(this, reloadType, resourceStores))
            {
                return false;
            }
        }
        return true;
    }

    private GameTime _lastRequested = new GameTime();

    /// <summary>
    /// How much power is drawn per shot, the target to compute estimations from
    /// </summary>
    /// <param name="shell"></param>
    /// <returns></returns>
    protected float TargetDrawPerShot(ShellModel shell)
    {
        IResourcePacket energy = MainConstruct.GetForce().Energy;
        // Usable energy excludes the reserve share; a maximum of 10000 with reserve 0.2 allows
        // 8000.
        float max = energy.Maximum * (1f - Data.UntouchableReserve);
        return Mathf.Min(Data.EnergyToUse, shell.Propellant.MaxRailDraw, max);
    }

    /// <summary>
    /// Sets the firepower, based on full draw for one shot - for the tip
    /// </summary>
    /// <param name="shell"></param>
    protected void AppendFirePowerStats(ProTip tip, ShellModel shell, float rof, float sustainedRof, int width)
    {
        // Same draw rule as CalculateFirepower, with one shell's power multiplied by the rate for
        // per-second figures.
        float drawPerShot = TargetDrawPerShot(shell);
        float drawpermin = Node.RailgunCharging * 60 / rof;
        float desiredDraw = Mathf.Min(drawPerShot, drawpermin) * (1f - Data.FractionForAccuracy);
        float firePower = shell.GetEstimatedPower(desiredDraw);

        float ammoCost = rof / 60 * shell.AmmoCost.GetMaterialCost();

        if (rof > 0)
        {
            string sustainedFirepowerText = "", sustainedAmmoText = "";

            // Sustained figures are added only when they differ from the burst rate.
            if (rof != sustainedRof)
            {
                sustainedFirepowerText = _locFile.Format("Stats_SustainedFirepower", " (sustained: <<{0}>>)", (firePower * (sustainedRof / 60)).R2());
                sustainedAmmoText = _locFile.Format("Stats_SustainedAmmo", " (sustained: <<{0}/s>>)", (sustainedRof / 60 * shell.AmmoCost.GetMaterialCost()).R1());
            }

            tip.Add(Position.Body, new ProTipSegment_Text(width, _locFile.Format("Tip_SustainedFirepower", "Firepower: <<{0}>>{1}", (firePower * (rof / 60)).R2(), sustainedFirepowerText)));
            tip.Add(Position.Body, new ProTipSegment_Text(width, _locFile.Format("Tip_ShellPower", "Shell power: <<{0}>>", firePower.R2())));
            tip.Add(Position.Body, new ProTipSegment_Text(width, _locFile.Format("Tip_SustainedAmmo", "Material use: <<{0}/s>>{1}", ammoCost.R1(), sustainedAmmoText)));
            tip.Add(Position.Body, new ProTipSegment_Text(width, _locFile.Format("Tip_SustainedROF", "Rate of fire: <<{0} RPM>> ({1}s/shot)", rof.R1(), (60f / rof).R2())));
        }

        // Technical rate of fire display
        ProTipSegment_LinesOfText segment = new ProTipSegment_LinesOfText(width);

        // Loader and intake limits are listed only when positive.
        float rofLoader = LoaderRateOfFire(shell);
        if (rofLoader > 0)
        {
            segment.AddExtraLine(_locFile.Format("Tip_AutoloaderLimit", "Autoloader limit: {0} RPM", rofLoader.R1()));
        }
        float rofIntake = IntakeRateOfFire(shell);
        if (rofIntake > 0)
        {
            segment.AddExtraLine(_locFile.Format("Tip_IntakeLimit", "Ammo intake limit: {0} RPM", rofIntake.R1()));
        }

        if (shell.Propellant.NormalisedVolumeOfPropellant > 0)
        {
            segment.AddExtraLine(GetCoolingStats(shell));
        }
        tip.Add(Position.Body, segment);
    }


    protected string GetCoolingStats(ShellModel shell)
    {
        // Other barrel systems get no cooling text.
        if (!(BarrelSystem is CannonMultiBarrelSystem cmbs)) return "";
        var txt = new StringBuilder();

        float cooldown = cmbs.MultiBarrelCoolingPenalty();
        float cooldownMultiplier = cmbs.VentCoolingMultiplier();

        float rofCooler = CoolerRateOfFire(shell);
        if (rofCooler > 0)
        {
            // Extra RPM one more cooler would allow, from the cooldown shortened by the per-cooler
            // increase.
            float cooledBySingle = (cmbs.BarrelCountCoolerFactor() * 60f)
                                      / (shell.Propellant.CooldownTime / (AdvCannonConstants.CoolerMultiplierIncrease * cmbs.BarrelDiameterCoolerModifier()));

            txt.Append(_locFile.Format("Tip_CoolingLimit", "Cooling limit: {0} RPM (+{1} RPM/cooler)", rofCooler.R1(), cooledBySingle.R2()));
        }

        if (cooldownMultiplier > 1)
        {
            txt.Append(_locFile.Format("Tip_BarrelCooldown", "\nBarrel cooldown: {0}s ({1} coolers)", (shell.Propellant.CooldownTime * cooldown / cooldownMultiplier).R2(), cmbs.Coolers));
        }

        if (cooldown > 1)
        {
            txt.Append(_locFile.Format("Tip_MultibarrelMultiplier", "\nMultibarrel: {0}X cooling time multiplier", cooldown.R2()));
        }

        return txt.ToString();
    }

    /// <summary>
    /// Gets the max RoF of the weapon
    /// </summary>
    /// <returns></returns>
    public float RateOfFire(ShellModel shell, bool sustained = false)
    {
        // Firing-piece racks contribute 60 × intakes / (2 × IntakeTime), e.g. 2 intakes with a 3 s
        // intake time give 20 RPM. Other racks add MaxRpm, with belt-fed racks scaled by uptime
        // when sustained. The total is capped by cooling.
        float rof = 0;
        IShellRackModel firingPieceShellRackModel;
        for (int i = 0; i < Node.ShellRacks.Racks.Count; i++)
        {
            firingPieceShellRackModel = Node.ShellRacks.Racks[i];
            if (firingPieceShellRackModel.IsFiringPiece)
            {
                rof += 60 * firingPieceShellRackModel.Intakes.Count / (2f * shell.Propellant.IntakeTime);
            }
            else
            {
                float rateOfShellRack = firingPieceShellRackModel.MaxRpm(shell);
                if (sustained && firingPieceShellRackModel.LoadingTimeFactor < 1f &&
                    firingPieceShellRackModel is BeltFeedShellRackModel cache)
                {
                    rateOfShellRack *= cache.UptimeFraction(shell);
                }

                rof += rateOfShellRack;
            }
        }

        return Mathf.Min(rof, CoolerRateOfFire(shell));
    }

    /// <summary>
    /// Gets the rof potential of all auto loaders
    /// </summary>
    /// <param name="shell"></param>
    /// <returns></returns>
    protected float LoaderRateOfFire(ShellModel shell)
    {
        // Skips the firing-piece rack and sums autoloader racks without the extra factor.
        float rof = 0;
        IShellRackModel firingPieceShellRackModel;
        for (int i = 0; i < Node.ShellRacks.Racks.Count; i++)
        {
            firingPieceShellRackModel = Node.ShellRacks.Racks[i];
            if (firingPieceShellRackModel.IsFiringPiece)
            {
                continue;
            }

            rof += firingPieceShellRackModel.MaxRpm(shell, false);
        }

        return rof;
    }

    protected float CoolerRateOfFire(ShellModel shell)
    {
        // Without a multi-barrel system this returns 0, so RateOfFire becomes 0 too.
        if (!(BarrelSystem is CannonMultiBarrelSystem cmbs)) return 0;

        float cooldown = cmbs.CooldownFactor * shell.Propellant.CooldownTime;
        // For example, factor 0.5 × 4 s over 2 barrels is 1 s, giving 60 RPM.
        cooldown /= cmbs.BarrelCount; // A volley can be fired in equal parts from each mounting.
        return 60f / cooldown;
    }

    /// <summary>
    /// Gets the intake-allowed rate of fire
    /// </summary>
    /// <param name="shell"></param>
    /// <returns></returns>
    protected float IntakeRateOfFire(ShellModel shell)
    {
        float intakeCooldown = shell.Propellant.IntakeTime;

        float t = 0;
        // Intakes add as parallel rates. Two intakes with factor 1 make t = 2, so an intake time
        // of 3 s becomes 1.5 s and gives 40 RPM; with no intakes, 60 / IntakeTime is used.
        for (int j = 0; j < Node.intakes.Count; j++)
        {
            AdvCannonAmmoIntake advCannonAmmoIntake = Node.intakes[j];
            t += 1f / advCannonAmmoIntake.LoadingTimeFactor;
        }

        float segmentBurstTime = intakeCooldown;
        if (t > 0f) segmentBurstTime = segmentBurstTime / t;
        return (60 / segmentBurstTime);
    }

    public void SetForcedDesiredGauge(bool isForced)
    {
        // The node re-checks its gauge right away, so Node must be set.
        Data.ForceDesiredGauge.Us = isForced;
        Node.CheckGauge();
    }

    /// <summary>
    /// Gets an upper bound for the required gauge increases to supply the diameter of the shell
    /// </summary>
    /// <param name="diameter"></param>
    /// <returns></returns>
    public static int GaugeIncreasesToProvideShellDiameter(float diameter, float barrelModifier = 1f)
    {
        // Returns the smallest count from 0 to 8 whose scaled value meets the diameter, or -1 when
        // none does.
        for (int i = 0; i <= 8; i++)
        {
            if (barrelModifier * Adjustments.BiAM(0.06f, i, 0.06f, 0.98f) >= diameter)
            {
                return i;
            }
        }

        return -1;
    }
}
