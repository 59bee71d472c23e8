/*
 * Runs a cannon block that packs payload over time from the construct's ammo store and fires
 * pooled projectiles whose strength depends on how long they were packed. StateChanged hooks the
 * block into its CramNodeSet, the late-update scheduler and the construct's block store, and
 * AfterSendingOutFeelers refreshes cached muzzle speed, reload time, arc limits, barrel meshes and
 * packer ratios from Node.Stats. Each fixed update advances packing, eases the barrel toward the
 * aim direction and decides canFire, while LateVisualise animates the barrel and places the muzzle
 * flash. WeaponFire checks the firing gates, computes the shell from PackTime, zeroes PackTime and
 * queues FireCallback, which runs MainThreadFire to spawn the projectile and apply fusing, recoil,
 * flash and signature. The tooltip methods derive firepower, ammo and health rates from the
 * minimum pack percentage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel;
using SeltaVel.Ui;
using SeltaVel.Ui.Tips;
using SeltaVel.Blocks;
using SeltaVel.Blocks.Weapons;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Types;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Core.Attributes;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Returns.Velocities;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Game;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Effects;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.SimpleFlashes;
using SeltaVel.Effects.Regulation;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Effects.SpecialSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Modding.Types;
using SeltaVel.Modding;
using SeltaVel.Effects.Creators.FancyFlashes;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Logger;
using SeltaVel.Modding.Containers;
using UnityEngine;
using SeltaVel.Ai;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Profiling;
using SeltaVel.Blocks.Weapons.Uis.Cram;
using SeltaVel.Ftd.Weapons;
using SeltaVel.Common.CarriedObjects;

public class CannonFiringPiece : ConstructableWeapon, IGoverningBlock<CramNode>, IGoverningBlock, IBlock, IAlive, SeltaVel.Common.StatusChecking.IFlagState, IBlockWithNode<CramNode>
{
    /// <summary>
    /// The ticker resets roughly once per real-time second, and RunFixedUpdate uses it to limit how
    /// often barrel colour changes are checked.
    /// </summary>
    public CannonFiringPiece() {
        _barrelColorTicker = new Ticker_RealTime(1f);
    }

    public override enumWeaponType WeaponType
    {
        get
        {
            return enumWeaponType.cannon;
        }
    }

    /// <summary>
    /// Many members read Node.Stats without a null check. RunFixedUpdate, GetFirePoint,
    /// GetFirePower, CheckStatus and the gauge change actions are the ones that guard against a
    /// missing node.
    /// </summary>
    public CramNode Node { get; set; }

    public INode NodeInterface
    {
        get
        {
            return Node;
        }
    }

    /// <summary>
    /// Game time gathered since the last ammo draw. RunPacking resets it to zero after every draw
    /// attempt, whether the draw succeeded or not.
    /// </summary>
    public float PackDeltaTime { get; private set; }

    /// <summary>
    /// These are the settings the CRAM UI edits. WeaponStart points FiringPiece back at this block
    /// and attaches change actions to DesiredGauge and MaxMuzzleVelocity.
    /// </summary>
    public CramData CramData { get; set; } = new CramData(5u);

    /// <summary>
    /// Holds percentages that ProcessPackerRatios fills in, relative to the largest packer count.
    /// </summary>
    public CramPackerSliderData CramPackerData { get; } = new CramPackerSliderData();


    /// <summary>
    /// Seconds of packing done so far. RunPacking caps it at Node.Stats.MaxPackTime, WeaponFire
    /// sets it to zero after a shot, and GetStatsOfShell turns it into shell strength.
    /// </summary>
    public float PackTime { get; set; }

    /// <summary>
    /// Azimuth limit in degrees, checked by WeaponCheckDirection. AfterSendingOutFeelers sets it to
    /// 80 when a bomb chute is attached.
    /// </summary>
    public float MaxAzimuth { get; set; }

    public float MaxElevation { get; set; }

    public static ILocFile _locFile;

    public AudioClip BarrelRotate;

    public FancyMuzzleFlasher fancyMuzzleFlasher;

    public MuzzleFlasher flasher;

    public Vector3 direction;

    public Vector3 lerpDirection;

    public Vector3 lerpDirectionLocal;

    /// <summary>
    /// Holds the result of the most recent ammo draw in RunPacking. It starts true so CheckStatus
    /// shows no "Not enough ammo" warning before packing has been tried.
    /// </summary>
    private bool HadAmmo = true;

    public IMeshMaker MeshMaker { get; private set; }

    /// <summary>
    /// The localisation file is loaded once for all instances. Every lookup in this class passes an
    /// English fallback string with its key.
    /// </summary>
    static CannonFiringPiece()
    {
        _locFile = Loc.GetFile("CRAM_FiringPiece");
    }

    /// <summary>
    /// Turns the node's current stats into cached values: speed and ReloadTime feed firing and
    /// reload timing. RemoveOld runs before UpdateIfNeeded so the barrel meshes are rebuilt from
    /// the new layout. ProcessPackerRatios then refreshes the UI percentages.
    /// </summary>
    public void AfterSendingOutFeelers()
    {
        speed = Node.Stats.GetMuzzleVelocity();
        ReloadTime = Node.Stats.PrepareTime;
        // Without a chute the arc limits are left as they were. With one, both limits widen to 80
        // degrees.
        if (Node.BombChuteAttached)
        {
            MaxAzimuth = 80f;
            MaxElevation = 80f;
        }
        MeshMaker.RemoveOld();
        MeshMaker.UpdateIfNeeded();
        ProcessPackerRatios();
    }

    /// <summary>
    /// Joining the construct registers the block as a sender in the CRAM node set, as a late-update
    /// visualiser and in the firing-piece store, and leaving reverses all three. Meshes are cleared
    /// only on permanent removal or when the construct is destroyed.
    /// </summary>
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<CramNodeSet>().AddSender(this);
            MainConstruct.SchedulerRestricted.RegisterForLateUpdate(LateVisualise);
            MainConstruct.iBlockTypeStorage.CRAMFiringPieceStore.Add(this);
        }
        if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<CramNodeSet>().RemoveSender(this);
            // Not mesh maker can exist in detached subconstructs
            MeshMaker?.TemporarilyDisable();
            MainConstruct.SchedulerRestricted.UnregisterForLateUpdate(LateVisualise);
            MainConstruct.iBlockTypeStorage.CRAMFiringPieceStore.Remove(this);
        }
        // Whether the sound update is registered or unregistered is decided from the change
        // itself, so this runs on every state change.
        MainConstruct.SchedulerRestricted.RegisterOrUnregisterForFixedUpdate(SoundEffectsFixedUpdate, change);
        if (change.IsPermanentlyRemovedOrConstructDestroyed)
        {
            MeshMaker?.ClearAllMeshesOut();
        }
    }

    /// <summary>
    /// Velocity is fixed at 1, so the second argument becomes 5 × ShellDiameter and the third
    /// becomes 0.5 / max(0.3, ShellDiameter). For a 0.2 m shell that gives 1.0 and 0.5/0.3 ≈ 1.67.
    /// The barrel sound plays only while the gun can aim but is not yet on target.
    /// </summary>
    private void SoundEffectsFixedUpdate(ITimeStep obj)
    {
        var velocity = 1f;

        CramSound.me.NoiseHere(GameWorldPosition, 5f * Node.Stats.ShellDiameter / Mathf.Max(0.1f, velocity), 0.5f / Mathf.Max(0.3f, Node.Stats.ShellDiameter) * Mathf.Max(0.1f, Mathf.Sqrt(velocity)));
        if (canAim && !canFire)
        {
            BarrelSound.me.NoiseHere(GameWorldPosition, Node.Barrels, Node.GetBarrelLerpSpeed());
        }
    }

    /// <summary>
    /// Stores the arc type as a setting value and casts it back to the enum on every call.
    /// </summary>
    public override AimingArcType GetAimingArcType()
    {
        return (AimingArcType)CramData.AimingArcType;
    }

    /// <summary>
    /// A zero pellet rate outranks the ammo warning. If Node is null, the null-conditional
    /// comparison is false and neither warning appears. Resources are compared as percentages: 4%
    /// material against a threshold of 5 flags a warning. The material warning returns early, so at
    /// most one of the two resource warnings is shown.
    /// </summary>
    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);
        if (Node?.Stats.TotalPerSec == 0)
        {
            updater.FlagWarning(this, _locFile.Get("Warning_NoPelletsConnected", "No pellets connected to packers available, cannon can't fire"));
        }
        else if (!HadAmmo)
        {
            updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughAmmo", "Not enough ammo"));
        }
        if ((IsAmmoRestriction) && (100f * MainConstruct.GetForce().Material.GetFraction(0f)) < WeaponData.MinResorucePercentBeforeFiring)
        {
            updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughMaterialToReload", "Not enough material to pack"));
            return;
        }
        if ((IsEnergyRestriction) && (100f * MainConstruct.GetForce().Energy.GetFraction(0f)) < WeaponData.MinResorucePercentBeforeFiring)
        {
            updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughEnergyToReload", "Not enough energy to pack"));
        }
    }

    /// <summary>
    /// Effects objects are spawned only in game. A gauge change makes the node set relink this
    /// node, and a muzzle velocity change refreshes the cached speed. _fireCallback must exist
    /// before WeaponFire queues a shot.
    /// </summary>
    public override void WeaponStart()
    {
        CramData.FiringPiece = this;
        if (Constants.Get.IsInGame)
        {
            SpawnObjects();
        }
        CramData.DesiredGauge.SetChangeAction(
            (float f, float fold, ChangeFunctionCallType type) =>
            {
                if (Node != null)
                {
                    MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<CramNodeSet>().ManualTriggerRelink(Node);
                }
            });
        CramData.MaxMuzzleVelocity.SetChangeAction(
            (float f, float fold, ChangeFunctionCallType type) =>
            {
                if (Node != null)
                {
                    speed = Node.Stats.GetMuzzleVelocity();
                }
            });
        _fireCallback = new FireCallback(this);
    }

    /// <summary>
    /// Both flashers are created, but HandleMuzzleFlashTransforms and Flash use only the one that
    /// matches ProcessorLoading's FullMode. Both are carried with the block at locked level of
    /// detail.
    /// </summary>
    private void SpawnObjects()
    {
        fancyMuzzleFlasher = new FancyMuzzleFlashMaker(GameWorldPosition, GameWorldRotation)
        {
            Size = Vector3.one, Type = FancyMuzzleFlashType.Standard
        }.CreateMuzzleFlash();
        flasher = new MuzzleFlashMaker(GameWorldPosition, GameWorldRotation).CreateMuzzleFlash();

        _lastFireTime.Unset();

        CarryThisWithUs(flasher.gameObject, LevelOfDetail.Locked);
        CarryThisWithUs(fancyMuzzleFlasher.gameObject, LevelOfDetail.Locked);

        // Creates a copy of an empty mesh renderer to act as the barrel. The block item's material
        // is applied only if the material lookup finds it.
        var Cannon = R_Core.EmptyMeshFilterWithRenderer.InstantiateACopy(
            GameWorldPosition,
            GameWorldRotation,
            Vector3.zero,
            Quaternion.identity).transform;

        var t = item.MaterialReference;

        var colour = Configured.i.Materials.Find(t, out var isFound);

        if (isFound)
        {
            var renderer = Cannon.GetComponent<MeshRenderer>();
            renderer.sharedMaterial = colour.Material;
        }

        // MeshMaker takes the barrel transform and a carried empty object, and LateVisualise later
        // uses that empty as OriginTransform.
        MeshMaker = new MeshMaker(
            Cannon,
            CarryEmptyWithUs(LevelOfDetail.Locked).ObjectItself.transform);
    }

    /// <summary>
    /// Without a node there are no stats to pack or aim with, so the whole update is skipped.
    /// </summary>
    public override void RunFixedUpdate(SeltaVel.Core.Timing.ITimeStep dt)
    {
        if (Node == null) return;

        base.RunFixedUpdate(dt);

        RunPacking(dt);

        // Contraction recovers by a tenth of the remaining gap each step and snaps to 1 above
        // 0.99. After Flash sets it to 0, it reads 0.1, 0.19, 0.271 and so on, reaching the snap
        // after about 44 steps.
        if (contraction < 1f)
        {
            contraction = Mathf.Lerp(contraction, 1f, 0.1f);
            if (contraction > 0.99f)
            {
                contraction = 1f;
            }
        }

        // If no aim update has arrived for over 0.5 s, the barrel target falls back to straight
        // ahead and both flags clear. After 4 s the block counts as not in use, and LateVisualise
        // then returns the barrel to its origin.
        float time = lastUpdate.Since;
        if (time > 0.5f)
        {
            direction = GameWorldForwards;
            canFire = false;
            canAim = false;
        }

        if (time > 4f)
        {
            notInUse = true;
        }
        else notInUse = false;

        // The eased direction is kept in local space so it turns with the construct. Each step
        // converts it to world space and rotates it toward the target by at most
        // GetBarrelLerpSpeed radians.
        lerpDirection = GetConstructableOrSubConstructable().SafeLocalDirectionToGlobalDirection(lerpDirectionLocal);
        lerpDirection = Vector3.RotateTowards(lerpDirection, direction, Node.GetBarrelLerpSpeed(), float.MaxValue).normalized;
        float accuracy = Vector3.Angle(lerpDirection, direction);
        // Firing needs the barrel to be within RequiredAccuracy degrees of the target direction as
        // well as canAim.
        if (accuracy >= WeaponData.RequiredAccuracy)
        {
            canFire = false;
        }
        else
        {
            canFire = canAim;
        }
        // Stores the direction back in local space for the next step.
        lerpDirectionLocal = GetConstructableOrSubConstructable().SafeGlobalDirectionToLocalDirection(lerpDirection);

        // A 1 second tick, tied to realtime. This is because the color changing of the cram packets is expensive.
        if (_barrelColorTicker.CheckAndReset())
        {
            MeshMaker?.CheckForColorChanges();
        }
    }

    /// <summary>
    /// Packing stops when the shell is full, when no pellets are connected, or when material or
    /// energy is below the minimum percentage.
    /// </summary>
    private void RunPacking(ITimeStep dt)
    {
        if (PackTime >= Node.Stats.MaxPackTime)
        {
            return;
        }
        if ((Node.Stats.TotalPerSec) == 0)
        {
            return;
        }
       
        if ((IsAmmoRestriction) && (100f * MainConstruct.GetForce().Material.GetFraction(0f)) < WeaponData.MinResorucePercentBeforeFiring)
        {
            return;
        }
        if( (IsEnergyRestriction) && (100f * MainConstruct.GetForce().Energy.GetFraction(0f)) < WeaponData.MinResorucePercentBeforeFiring)
        {
            return;
        }

        // Time builds up until one PackTimeStep has passed, but only after ReloadTime has passed
        // since the last shot. While reload is still running, the else branch runs with
        // PackDeltaTime at zero, so it requests zero ammo and adds nothing.
        if ((PackDeltaTime < CramConstants.PackTimeStep - 0.0001f) && (_lastFireTime.Since > ReloadTime - 0.0001f))
        {
            PackDeltaTime += dt.DeltaTime;
        }
        else
        {
            // Ammo is charged only for the part that still fits. With MaxPackTime 5, PackTime 4.95
            // and PackDeltaTime 0.1, only 0.05 s is charged. PackTime reaches 5.05, and the check
            // below snaps it back to 5.
            float PackableTime = Node.Stats.MaxPackTime - PackTime;
            float PackToUse = Mathf.Min(PackDeltaTime, PackableTime) * Node.Stats.TotalPerSec * CramConstants.AmmoPerPayload;
            HadAmmo = Node.MainConstruct.Storage.Ammo.TakeIfPossible(PackToUse, true) == StoresAvailability.Yes;
            // PackTime advances only when the store could supply the full amount. Otherwise
            // HadAmmo becomes false and CheckStatus reports it.
            if (HadAmmo)
            {
                PackTime += PackDeltaTime;
                if (PackTime >= Node.Stats.MaxPackTime - 0.0001f)
                {
                    PackTime = Node.Stats.MaxPackTime;
                }
            }
            PackDeltaTime = 0.0f;
        }
    }

    [MainThread("Handled in the main thread for obvious reasons. Dispatched from the secondary thread's FixedUpdate callback.")]
    void HandleMuzzleFlashTransforms()
    {
        // ENSURE THIS WILL BE DONE AFTER topconstruct MOVEMENT AT ALL TIMES

        if (IsAlive)
        {
            if (ProcessorLoading.Instance.FullMode)
            {
                if (fancyMuzzleFlasher)
                {
                    fancyMuzzleFlasher.transform.position = GetFirePoint(0f);
                    fancyMuzzleFlasher.transform.rotation = Quaternion.LookRotation(GetFireDirection(), Vector3.up);
                }
            }
            else
            {
                if (flasher)
                {
                    flasher.transform.position = GetFirePoint(0f);
                    flasher.transform.rotation = Quaternion.LookRotation(GetFireDirection(), Vector3.up);
                }
            }
            MeshMaker?.UpdateIfNeeded();
        }
    }


    /// <summary>
    /// Public scratch values from the last WeaponCheckDirection call: the requested world
    /// direction, the local forward, the local direction, and the two signed angles.
    /// </summary>
    public Vector3 wsrVector, wsrForward, wsrDir;

    public float wsrF, wsrF2;

    /// <summary>
    /// Measures the requested direction in the block's local frame as signed angles about up and
    /// about right. Both must be strictly inside the limits for canAim. Both branches stamp
    /// lastUpdate, so the 0.5 s timeout in RunFixedUpdate starts only once these calls stop.
    /// </summary>
    public override void WeaponCheckDirection(WeaponStatusReturn WSR)
    {
        wsrVector = WSR.GetDirectionNotFromAimPoint();

        wsrForward = Vector3.forward;
        wsrDir = GlobalDirectionToLocalDirection(wsrVector);

        wsrF = Angles.SignedAngleInPlane(wsrForward, wsrDir, Vector3.up);
        wsrF2 = Angles.SignedAngleInPlane(wsrForward, wsrDir, Vector3.right);

        if ((Mathf.Abs(wsrF) < MaxAzimuth) && (Mathf.Abs(wsrF2) < MaxElevation))
        {
            canAim = true;
            direction = wsrVector;
            lastUpdate.Now();
        }
        else
        {
            // Out of arc, the barrel still follows the target's elevation, clamped to
            // ±MaxElevation, but drops the azimuth and points along the block's local forward.
            canAim = false;

            float elevationAm = Mathf.Clamp(-Angles.Eli(wsrDir), -MaxElevation, MaxElevation);


            direction = GetConstructableOrSubConstructable().SafeLocalDirectionToGlobalDirection(
                 LocalRotation * Quaternion.Euler(-elevationAm, 0f, 0f) *
                 Vector3.forward);
            lastUpdate.Now();
        }
    }

    /// <summary>
    /// Time of the last aim request. RunFixedUpdate measures the timeouts against it.
    /// </summary>
    public GameTime lastUpdate = new GameTime();
    public bool notInUse = true;
    /// <summary>
    /// 1 means the barrel is fully extended. Flash sets it to 0, and RunFixedUpdate eases it back.
    /// </summary>
    public float contraction = 1f;

    /// <summary>
    /// While the gun is in use, the barrel faces the fire direction. When idle, it is reset to the
    /// origin orientation once, guarded by _reset.
    /// </summary>
    private void LateVisualise()
    {
        if (!notInUse)
        {
            _reset = false;
            if (direction != Vector3.zero)
            {
                MeshMaker.MeshTransform.forward = GetFireDirection();
            }
            else
            {
                MeshMaker.MeshTransform.forward = MeshMaker.OriginTransform.forward;
            }
        }
        else if(!_reset)
        { 
            _reset = true;
            MeshMaker.MeshTransform.forward = MeshMaker.OriginTransform.forward;

        }

        contractionToUse = contraction;
        // Cooldown lies between 0 and 1 during the last second before reload completes. With
        // ReloadTime 3 and 2.7 s since the shot, cooldown is 0.7 and contraction becomes 1 −
        // 0.1/0.3 ≈ 0.67. At 0.95 it reads 0.5.
        var cooldown = (_lastFireTime.Since + 1f) - ReloadTime;
        if((cooldown > 0f) && (cooldown < 1f))
        {
            if((!soundPlayed) && (cooldown < 0.9f))
            {
                soundPlayed = true;
            }
            if (CramData.RotateOnReload)
            {
                // The spin is multiplied onto the rotation already set this frame, so it rotates
                // the barrel about its own axis by cooldown × 360 degrees.
                MeshMaker.MeshTransform.localRotation = MeshMaker.MeshTransform.localRotation * Quaternion.Euler(0, 0, cooldown * 360);
            }
            if ((cooldown > 0.6f) && (cooldown < 0.9f))
            {
                contractionToUse = 1f - (cooldown - 0.6f) * ((1f / 0.3f));
            }
            else if (cooldown > 0.9f)
            {
                contractionToUse = (cooldown - 0.9f) * ((1f / 0.1f) );
                soundPlayed = false;
            }
        }

        // The scale is rewritten only when the width differs from BarrelDiameter, the length is
        // below 1, or the barrel is contracted. Length maps contraction 0–1 to 0.8–1.0, so 0.5
        // gives 0.9.
        var trueScale = MeshMaker.MeshTransform.localScale;
        if (!((trueScale.x == Node.Stats.BarrelDiameter) 
            && (trueScale.z >= 1)
            && (contractionToUse == 1f)))
        {
            // Only performs this work when needed.
            var realcontrac = 0.8f + contractionToUse / 5;
            realcontrac = realcontrac > 0.999f ? 1 : realcontrac;
            MeshMaker.MeshTransform.localScale = new Vector3(Node.Stats.BarrelDiameter, Node.Stats.BarrelDiameter, realcontrac);
        }
        HandleMuzzleFlashTransforms();
    }

    /// <summary>
    /// Contraction after the reload animation has been applied. LateVisualise turns it into the
    /// barrel length.
    /// </summary>
    public float contractionToUse;
    bool soundPlayed = false;
    /// <summary>
    /// Throttles colour checks to once per real-time second.
    /// </summary>
    ITicker _barrelColorTicker;

    /// <summary>
    /// Optional laser targeter. When it is set and alive, it receives targets and altitudes, and
    /// MainThreadFire reads its fuse quotes.
    /// </summary>
    public LaserTargetterModule Targetter;

    /// <summary>
    /// Larger cannons, meaning nodes with more components, report a higher priority.
    /// </summary>
    public override float GetPriority()
    {
        return Node.ComponentList.CurrentComponentCount;
    }

    /// <summary>
    /// With a bomb chute attached, only a fifth of the vehicle velocity is used. MainThreadFire
    /// adds this value to the shell velocity.
    /// </summary>
    public override Vector3 GetVehicleVelocityToUseForAimingAndFiring()
    {
        var toReturn = base.GetVehicleVelocityToUseForAimingAndFiring();
        if (Node.BombChuteAttached) toReturn /= 5;
        return toReturn;
    }

    /// <summary>
    /// The fire point sits ahead of the block along the fire direction by Barrels + 0.5 + margin.
    /// Four barrels with a margin of 1 give 5.5 m. A bomb chute moves it a further 2.5 m along the
    /// block's forwards.
    /// </summary>
    public override Vector3 GetFirePoint(float extraMargin = 0f)
    {
        if (Node != null)
        {
            var toReturn = GameWorldPosition + GetFireDirection() * (Node.Barrels + 0.5f + extraMargin);

            if (Node.BombChuteAttached) toReturn += GameWorldForwards * 2.5f;

            return toReturn;
        }
        else return GameWorldPosition;
    }

    /// <summary>
    /// Falls back to the block's forwards before any eased direction exists.
    /// </summary>
    public override Vector3 GetFireDirection()
    {
        if (lerpDirection != Vector3.zero)
        {
            return lerpDirection;
        }
        else return GameWorldForwards;
    }

    /// <summary>
    /// This override always reports true, so this check never blocks a shot.
    /// </summary>
    public override bool CheckMaterialFiringLimiation(FiredMunitionReturn FMR)
    {
        return true;
    }

    FireCallback _fireCallback;

    /// <summary>
    /// Clients and dead blocks return without calling anything on FMR.
    /// </summary>
    public override void WeaponFire(FiredMunitionReturn FMR)
    {
        if (Net.NetworkType == NetworkType.Client || !IsAlive) return;

        // A missing or dead barrel exit stops the shot before the chain below runs.
        if (Node.BarrelExit == null || !Node.BarrelExit.IsAlive)
        {
            FMR.CantFire(CantFireReason.CantAim);
            return;
        }

        // Gates are checked in this order: aim, on-target (ForceFire skips these two), pellets,
        // minimum pack, then weapon sync. With MaxPackTime 10 and a 40% minimum, PackTime must
        // reach about 3.999.
        if (!canAim && !FMR.ForceFire)
            FMR.CantFire(CantFireReason.CantAim);
        else if (!canFire && !FMR.ForceFire)
            FMR.CantFire(CantFireReason.NotOnTarget);
        else if ((Node.Stats.TotalPerSec) == 0)
            FMR.CantFire(CantFireReason.NoInternalAmmo);
        else if (PackTime < (Node.Stats.MaxPackTime * (float)CramData.MinimumPackPercentage / 100f - 0.001f))
            FMR.CantFire(CantFireReason.Packing);
        else if (!WeaponSyncData.SyncFireReady(this, _lastFireTime))
            FMR.CantFire(CantFireReason.WaitingForSyncedWeapon);
        else
        {
            // Create and fire a shell. We need to do this from the main thread since we're creating gameobjects.

            var shell = Node.Stats.GetStatsOfShell(PackTime);
            // The shell is computed now and PackTime is zeroed before the queued callback runs, so
            // the queued shell carries the pack. FMR learns the projectile only later, in
            // MainThreadFire.
            _fireCallback.Enqueue(FMR, shell, FMR.Gunner);
            FMR.Fired();

            PackTime = 0;
        }
    }

    /// <summary>
    /// Fires from 1 m further out than the plain fire point. A bomb chute uses its own inaccuracy
    /// setting, and a firepower critical cuts inaccuracy to a fifth. Velocity is the adjusted aim
    /// direction times speed plus the vehicle velocity.
    /// </summary>
    void MainThreadFire(FiredMunitionReturn FMR, RailwayGunShellStats shell, IDamageLogger logger)
    {
        if (P.Active) CramProfile.Instance.Fire.Start();

        PooledCramProjectile proj;

        Vector3 fpos = GetFirePoint(1f);
        var tInaccuracy = Node.BombChuteAttached ? CramData.BombChuteInaccuracy : Node.Stats.Inaccuracy;
        if (CriticalCalculator.IsCriticalScored(GetTeam(), CriticalType.CRAM_FirepowerFiring))
        {
            tInaccuracy *= 0.2f;
        }
        var fvelocity =
            BoresightErrors.AdjustForAccuracy(GetFireDirection() * speed, tInaccuracy)
            + GetVehicleVelocityToUseForAimingAndFiring();
        // The server activates a networked projectile tagged with the construct's network id and
        // requests a block sync. Otherwise the projectile is activated locally.
        if (Net.IsServer)
        {
            proj = Pooler.GetPool<CramProjectilePool>().ActivateHereMP(
                fpos,
                fvelocity,
                shell.KineticDamage,
                shell.ArmourPiercing,
                Node.Stats.ShellDiameter,
                shell.Health,
                shell.GetTrailTime(speed),
                Colors.ColorToVector3(SharedWeaponConstants.ShellTrailColor),
                MainConstruct.NetworkViewId);
            GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this);
        }
        else
        {
            proj = Pooler.GetPool<CramProjectilePool>().ActivateHere(fpos, fvelocity, shell.KineticDamage, shell.ArmourPiercing, Node.Stats.ShellDiameter, shell.Health, true);
        }


        // Only high-arc shots get guidance. The impact point is stored in the target's frame,
        // relative to where the target will be after ExpectedHitTime, so the guidance position
        // turns with the target. Both lambdas read the target live.
        if ((guidanceTarget != null) && guidanceTarget.Exists && aimedWithHighArc)
        {
            var target = guidanceTarget;
            var localImpactposition =
                Quaternion.Inverse(target.Rotation) * (expectedHitPosition - target.CentreOfMass - target.Velocity * ExpectedHitTime);

            var posi = new PositionReturnPosition(() => target.CentreOfMass + target.Rotation * localImpactposition, () => target.Exists);
            var veli = new VelocityReturnVelocity(() => target.TrueVelocity, () => target.Exists);

            proj.InitiateGuidance(posi, veli, ExpectedHitTime, 2f);
        }
        if (aimedWithHighArc)
        {
            proj.MinimumGravity = StaticPhysics.GetGravityForAltitude(fpos.y).y;
        }
        // The fusing box settings are copied onto the projectile first. A live targeter may then
        // override them.
        if (Node.FusingBox != null)
        {
            if (Node.FusingBox.FusingData.UseLowAltitude)
            {
                proj._pState.Fusing.LowAltitude = Node.FusingBox.FusingData.LowAltitude;
                proj._pState.Fusing.UseLowAltitude = true;
            }
            if (Node.FusingBox.FusingData.UseHighAltitude)
            {
                proj._pState.Fusing.HighAltitude = Node.FusingBox.FusingData.HighAltitude;
                proj._pState.Fusing.UseHighAltitude = true;
            }
            if (Node.FusingBox.FusingData.UseTimed)
            {
                proj._pState.Fusing.TimeDelay = Node.FusingBox.FusingData.TimeDelay;
                proj._pState.Fusing.UseTimeDelay = true;
            }
            if(Targetter != null)
            {

                // A valid fuse-time quote replaces the box delay with the quote plus OffsetTime.
                if (Node.FusingBox.FusingData.UseTimed)
                {
                    if (Targetter.FuseTimeQuote != null)
                    {
                        if (Targetter.FuseTimeQuote.IsValid)
                        {
                            var time = Targetter.FuseTimeQuote.Variable;
                            proj._pState.Fusing.UseTimeDelay = true;
                            proj._pState.Fusing.TimeDelay = time + Targetter.OffsetTime;
                        }
                    }

                }
                // Altitude quotes apply only when an altitude fuse is enabled. A valid low quote
                // turns off the high fuse, and a valid high quote turns off the low fuse. If both
                // are valid, the high one is applied last and wins.
                if(Node.FusingBox.FusingData.UseLowAltitude || Node.FusingBox.FusingData.UseHighAltitude)
                {
                    if(Targetter.LowAltitudeQuote != null)
                    {
                        if (Targetter.LowAltitudeQuote.IsValid)
                        {
                            proj._pState.Fusing.UseHighAltitude = false;
                            var time = Targetter.LowAltitudeQuote.Variable;
                            proj._pState.Fusing.UseLowAltitude = true;
                            proj._pState.Fusing.LowAltitude = time - Targetter.OffsetAltitude;
                        }
                    }
                    if (Targetter.HighAltitudeQuote != null)
                    {
                        if (Targetter.HighAltitudeQuote.IsValid)
                        {
                            proj._pState.Fusing.UseLowAltitude = false;
                            var time = Targetter.HighAltitudeQuote.Variable;
                            proj._pState.Fusing.UseHighAltitude = true;
                            proj._pState.Fusing.HighAltitude = time + Targetter.OffsetAltitude;
                        }
                    }
                }

            }
            if (Node.FusingBox.FusingData.UseInertial)
            {
                proj._pState.Fusing.UseInertial = true;
                proj._pState.Fusing.InertialAngle = Node.FusingBox.FusingData.InertialAngle;
            }
            if (Node.FusingBox.FusingData.UsePenetration)
            {
                proj._pState.Fusing.UsePenetrationDepth = true;
                proj._pState.Fusing.PenetrationDepth = Node.FusingBox.FusingData.PenetrationDepth;
            }
            if (Node.FusingBox.FusingData.UseTimeFromSurface)
            {
                proj._pState.Fusing.UseTimeFromFirstSurface = true;
                proj._pState.Fusing.TimeFromFirstSurfaceDelay = Node.FusingBox.FusingData.FirstSurfaceTime;
            }
        }


        proj.SetExplosiveStats(shell.ExplosiveDamage, shell.ExplosiveRadius);
        proj.SetFragmentStats(shell.FragCount, shell.FragDamage, shell.FragAngle);
        proj.SetEmpStats(shell.EmpDamage);
        proj.TrailWrapper.Color = SharedWeaponConstants.ShellTrailColor;
        proj.TrailWrapper.Time = shell.GetTrailTime(speed);
        proj.ActiveDetectionRange *= Node.Stats.FlashEffect;
        // Lifetime is at least 40 s or the expected hit time plus 10 s, whichever is larger. A 35
        // s flight gives 45 s.
        proj.LifeTime = Mathf.Max(40f, ExpectedHitTime + 10f);

        proj.SetGunner(logger);

        FMR.SetProjectileFired(proj);

        MainConstruct.EventsRestricted.CramFire.Happened(Node.Stats.ShellDiameter);

        Flash(shell.TotalPayload);

        


        // Recoil scales with the payload and the barrel multiplier. It pushes opposite the fire
        // direction at the block's position in the main construct.
        var recoil = SharedWeaponConstants.RecoilForce * CramConstants.Recoil(shell.TotalPayload) * Node.Stats.BarrelRecoilMultiplier;
        MainConstruct.PlatformPhysicsRestricted.RequestForce(
            ForcePools.MainHullLocal.Acquire().Initialise(
                -GetFireDirection() * recoil,
                LocalPositionInMainConstruct));

        // IR emission
        var firepowerFlareSize = (100f
                + Node.Stats.ShellDiameter
                * 1000f) * Node.Stats.FlashEffect;

        if (fpos.y >= 0)
        {
            MainConstruct.HotObjectsRestricted.AddHotEvent(new HotEvent(
                    firepowerFlareSize, 
                    0.25f, 
                    Node.Stats.ShellDiameter * 2f, 
                    LocalForwardInMainConstruct,
                    0.1f));
        }
        else
        {
            MainConstruct.PassiveSignatureRestricted.AddSoundEvent(firepowerFlareSize);
        }
        
        // The profiling sample ends before proj.Run, so the projectile's first run is not counted
        // in it.
        if (P.Active) CramProfile.Instance.Fire.Finish();

        proj.Run();

        // Converts the shell's ammo cost to material before logging it for the gunner.
        logger.AmmoUsed(shell.AmmoCost / GameConstants.MaterialToAmmoRatio);
    }

    /// <summary>
    /// Replays the flash using a payload estimated from the current PackTime times the pellet rate.
    /// </summary>
    public override void SyncroniseUpdate()
    {
        Flash(PackTime * Node.Stats.TotalPerSec);
    }

    public float flashScale = 1f;
    /// <summary>
    /// A bomb chute suppresses sound, flash and recoil contraction entirely.
    /// </summary>
    public void Flash(float packedPayload)
    {
        if (Node.BombChuteAttached) return;

        // Flash scale is (FlashEffect × payload / 500)^0.35. A payload of 500 gives 1, and 4000
        // gives 8^0.35 ≈ 2.07.
        flashScale = Mathf.Pow(Node.Stats.FlashEffect * packedPayload / 500f, 0.35f);
        var gunSound = Configured.i.AudioCollections.GetRandomClipByCollectionName("Cram Fire");

        if(gunSound != null)
        {
            Pooler.GetPool<AdvSoundManager>().PlaySound(new SoundRequest(gunSound, GameWorldPosition)
            {
                Priority = SoundPriority.NotImportant,
                Pitch = UnityEngine.Random.Range(.9f, 1.1f) * (120f / Node.Stats.GetMuzzleVelocityUnscaled()),
                MinDistance = 50f,
                Volume = 1f
            });
            
        }
        // Zeroing contraction starts the barrel recoil that RunFixedUpdate eases back.
        contraction = 0f;
        if (!ProcessorLoading.Instance.FullMode)
        {
            flasher.nominalScale = 0.75f * Node.Stats.BarrelDiameter * Node.Stats.FlashEffect;
            flasher.nominalLengthScale = 1f * Node.Stats.BarrelDiameter;
            flasher.flashTime = 0.05f;
            // The number of simple flashes grows with the barrel: a 0.5 m diameter fires round(4)
            // = 4.
            flasher.FireSeveral(Mathf.RoundToInt(8 * Node.Stats.BarrelDiameter));
        }
        else
        {
            fancyMuzzleFlasher.transform.localScale = new Vector3(flashScale, flashScale, flashScale);
            fancyMuzzleFlasher.Fire(flashScale * 30f);
        }
    }

    /// <summary>
    /// Forwarded only to a live targeter.
    /// </summary>
    public override void SetFuseTime(float time)
    {
        if (Targetter != null && Targetter.fnIsAlive())
        {
            Targetter.SetQuote(time, 1.0f);
        }
    }

    /// <summary>
    /// Stored by InformOfTarget and read by MainThreadFire for guidance and gravity.
    /// </summary>
    Vector3 expectedHitPosition;
    I_Targetable guidanceTarget;
    bool aimedWithHighArc;

    public override void InformOfTarget(I_Targetable C, IPositionReturn iPos, Vector3 expectedHitPosition, float expectedHitTime = 0f, bool aimedWithHighArc = false)
    {

        // The base call always receives false for the high-arc flag. This class keeps the real
        // value in its own field.
        base.InformOfTarget(C, iPos, expectedHitPosition, expectedHitTime, false);
        if (Targetter != null && Targetter.fnIsAlive())
        {
            Targetter.SetTarget(C, iPos);
        }
        guidanceTarget = C;
        this.expectedHitPosition = expectedHitPosition;
        this.aimedWithHighArc = aimedWithHighArc;
    }

    public override void InformOfTargetAltitude(float altitude)
    {
        if (Targetter != null && Targetter.fnIsAlive())
        {
            Targetter.SetAltitude(altitude);
        }
    }

    /// <summary>
    /// Reads up to four values after the simple-weapon-stats delimiter. The first two are read only
    /// to move past them, and any missing trailing values leave their settings unchanged.
    /// </summary>
    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
        base.SetExtraInfo(v);
        v.FindDelimiterAndSpoolToIt(DelimiterType.AllSimpleWeaponStats);
        var elements = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.AllSimpleWeaponStats, false);
        if (elements >= 1)
        {
            v.GetNextFloat();
        }
        if (elements >= 2)
        {
            v.GetNextFloat();
        }
        if(elements >= 3)
        {
            CramData.BombChuteInaccuracy.Us = v.GetNextFloat();
        }
        if(elements >= 4)
        {
            CramData.AimingArcType.Us = (AimingArcType)v.GetNextInt();
        }
    }

    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        // Wiping first ensures only the connection types set here apply to each face.
        feeler.WipeConnections();

        if (feeler.LocalOutDirection == Vector3i.forward)
        {
            // 1st priority.
            feeler.SetConnection(3);
        }
        else
        {
            // 3rd priority
            feeler.SetConnection(0);
            feeler.SetConnection(1);
            feeler.SetConnection(2);

            // 2nd priority
            feeler.SetConnection(4);
        }
    }

    /// <summary>
    /// Also opens the CRAM settings window as a left-click GUI.
    /// </summary>
    public override void Secondary(Transform T)
    {
        base.Secondary(T);

        new CramUi(this).ActivateGui(GuiActivateType.LeftClick);
    }

    /// <summary>
    /// The default case packs to the saved fraction, clamped to full. Material reloads cost a full
    /// capacity's ammo converted to material, and the pack scales with what was obtained. Getting
    /// 60 of 100 gives 0.6 × MaxPackTime and returns false. Only an exact full take returns true.
    /// </summary>
    public bool PackPayloads(ReloadType reloadType, ResourceStoreCollection resourceStores)
    {
        switch (reloadType)
        {
            default:
                PackTime = Mathf.Min(CramData.PackedFraction * Node.Stats.MaxPackTime, Node.Stats.MaxPackTime);
                return true;
            case ReloadType.UseRefined:
            case ReloadType.UseMaterial:
                var cap = Node.Stats.MaxCapacity;
                var desiredPayloadAmount = cap * CramConstants.AmmoPerPayload;
                var cost = desiredPayloadAmount / GameConstants.MaterialToAmmoRatio;
                var achieved = resourceStores.TakeMaterialsWithTotalCheck(cost);
                PackTime = Mathf.Min((achieved / cost) * (Node.Stats.MaxPackTime), Node.Stats.MaxPackTime);
                return achieved == cost;
        }
    }

    protected void ProcessPackerRatios()
    {
        // Pesky fp.

        int total = Mathf.RoundToInt(Mathf.Max(Node.Stats.Compactors, Node.Stats.HardPerSec, Node.Stats.ExpPerSec, Node.Stats.FragPerSec, Node.Stats.EmpPerSec));
        if (total > 0)
        {
            CramPackerData.CompactorRatio = 100 * Node.Stats.Compactors / total;
            CramPackerData.HardenerRatio = 100 * Node.Stats.HardPerSec / total;
            CramPackerData.ExpRatio = 100 * Node.Stats.ExpPerSec / total;
            CramPackerData.FragRatio = 100 * Node.Stats.FragPerSec / total;
            CramPackerData.EmpRatio = 100 * Node.Stats.EmpPerSec / total;
        }
    }

    /// <summary>
    /// Adds name and interaction text, then the base tip, then the firepower figures.
    /// </summary>
    protected override void AppendToolTip(ProTip tip)
    {
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "CRAM Firing Piece") + GetIdForName(true), _locFile.Get("SpecialDescription", "The firing piece of the CRAM cannon"));
        tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToAdjust", "Press <<Q>> to adjust firing arc and weapon configuration"));
        base.AppendToolTip(tip);
        BuildToolTip(tip);
    }

    /// <summary>
    /// The arc display is drawn only when firing arc limits are enabled.
    /// </summary>
    public void BuildToolTip(ProTip tip)
    {
        if (FiringArc.LimitationsEnabled)
        {
            DisplayFOFM();
        }
        AppendFirepowerStats(tip);
    }

    /// <summary>
    /// Sums kinetic, explosive, EMP and fragment power, where fragment power uses count times
    /// per-fragment damage.
    /// </summary>
    public static float GetShellPower(RailwayGunShellStats shell)
    {
        float power = FirepowerHandler.GetKineticPower(shell.KineticDamage, shell.ArmourPiercing);
        power += FirepowerHandler.GetExplosivePowerFromScaledDamage(shell.ExplosiveDamage);
        power += FirepowerHandler.GetEmpPower(shell.EmpDamage);
        power += FirepowerHandler.GetFragPower(shell.FragCount * shell.FragDamage);
        return power;
    }

    /// <summary>
    /// A 10 s maximum pack at a 40% minimum gives 4 s.
    /// </summary>
    public float MinimumPackTime()
    {
        return Node.Stats.MaxPackTime * CramData.MinimumPackPercentage / 100f;
    }

    /// <summary>
    /// Power of a shell packed to the minimum, divided by one full cycle of prepare plus pack.
    /// Power 200 with 3 s prepare and 2 s pack gives 40. The local PackTime hides the property.
    /// </summary>
    public override float GetFirePower()
    {
        if(Node == null || Node.Stats.TotalPerSec == 0)
        {
            return 0f;
        }
        float PackTime = MinimumPackTime();
        var shell = Node.Stats.GetStatsOfShell(PackTime);
        var firePower = GetShellPower(shell) / (Node.Stats.PrepareTime + PackTime);

        return firePower;
    }

    /// <summary>
    /// Ammo per second over the same minimum-pack cycle used by GetFirePower.
    /// </summary>
    public override float GetAmmoPerSec()
    {
        var PackTime = MinimumPackTime();
        var shell = Node.Stats.GetStatsOfShell(PackTime);
        var ammoPerSec = shell.AmmoCost / (Node.Stats.PrepareTime + PackTime);
        return ammoPerSec;
    }

    /// <summary>
    /// Projectile health per second over the same minimum-pack cycle.
    /// </summary>
    public override float GetProjectileHealthPerSec()
    {
        var PackTime = MinimumPackTime();
        var shell = Node.Stats.GetStatsOfShell(PackTime);
        var healthPerSec = shell.Health / (Node.Stats.PrepareTime + PackTime);
        return healthPerSec;
    }

    /// <summary>
    /// Lists only pellet types with a nonzero rate, and adds nothing when no pellets are connected.
    /// </summary>
    public void AppendBoxStats(ProTip tip, int width = 500)
    {
        if (Node.Stats.TotalPerSec == 0)
        {
            return;
        }

        List<string> strings = new List<string>();
        if (Node.Stats.HardPerSec > 0)
        {
            strings.Add(_locFile.Format("String_Hardener", "<<{0}>> hardener", Node.Stats.HardPerSec));
        }
        if (Node.Stats.ExpPerSec > 0)
        {
            strings.Add(_locFile.Format("String_HE", "<<{0}>> HE", Node.Stats.ExpPerSec));
        }
        if (Node.Stats.FragPerSec > 0)
        {
            strings.Add(_locFile.Format("String_Frag", "<<{0}>> frag", Node.Stats.FragPerSec));
        }
        if (Node.Stats.EmpPerSec > 0)
        {
            strings.Add(_locFile.Format("String_Emp", "<<{0}>> EMP", Node.Stats.EmpPerSec));
        }
        tip.Add(new ProTipSegment_Text(width,
            _locFile.Format("Tip_Pellets", "Pellets: <<{0}>> ({1})", Node.Stats.TotalPerSec, string.Join(", ", strings))),
            Position.CentreLeft);
    }

    /// <summary>
    /// loadTime is the reload time still remaining. The first bar fills as it counts down, and the
    /// second shows the amount packed once reload is done.
    /// </summary>
    protected void AppendFirepowerStats(ProTip tip)
    {
        int width = 550;
        if (Node.Stats.TotalPerSec == 0)
        {
            return;
        }

        float loadTime = Mathf.Max(ReloadTime - _lastFireTime.Since, 0.0f);
        string packingProgress = (loadTime > 0.0f) ?
            _locFile.Format("String_PreparingPackers", "Preparing packers: {0}/{1} sec", loadTime.R1(), ReloadTime.R1()) :
            _locFile.Get("String_PreparingPackers_Ready", "Packers ready");
        float packingProgressRatio = (loadTime > 0.0f) ? (1.0f - loadTime / ReloadTime) : 1.0f;
        tip.Add(Position.CentreLeft, new ProTipSegment_BarWithTextOnIt(width, packingProgress, packingProgressRatio));

        // Packed amount is the pellet rate times PackTime, capped at capacity. A rate of 10 for 3
        // s against a capacity of 50 reads 30/50 and fills 0.6 of the bar.
        float packTime = Mathf.Min(Node.Stats.TotalPerSec * PackTime, Node.Stats.MaxCapacity);
        string packingInformation = (loadTime > 0.0f) ?
            _locFile.Get("String_Waiting", "Waiting for packers") :
            _locFile.Format("String_Packed", "Packed: {0}/{1}", packTime.R0(), Node.Stats.MaxCapacity.R0());
        float packingInformationRatio = (loadTime > 0.0f) ? 0.0f : (packTime / Node.Stats.MaxCapacity);
        tip.Add(Position.CentreLeft, new ProTipSegment_BarWithTextOnIt(width, packingInformation, packingInformationRatio));

        // At a 100% minimum, the minimum and best shells are the same, so one set of figures
        // serves both and the "at 100%" suffixes stay empty.
        bool accessTo100Stats = CramData.MinimumPackPercentage >= 100f;
        float minimumPackTime = MinimumPackTime();
        RailwayGunShellStats best = Node.Stats.GetStatsOfShell(Node.Stats.MaxPackTime);
        RailwayGunShellStats min = (accessTo100Stats) ? best : Node.Stats.GetStatsOfShell(minimumPackTime);
        var thisShell = Node.Stats.GetStatsOfShell(PackTime);

        float bestPower = GetShellPower(best);
        float minPower = (accessTo100Stats) ? bestPower : GetShellPower(min);

        float bestPowerPerSec = bestPower / Node.Stats.MaxTotalTime;
        // Effective firepower uses the minimum-pack cycle, while the full-pack figure divides by
        // MaxTotalTime.
        float bestEffective = (accessTo100Stats) ? bestPowerPerSec : (minPower / (Node.Stats.PrepareTime + minimumPackTime));
        float tReload = (accessTo100Stats) ? Node.Stats.MaxTotalTime : (Node.Stats.PrepareTime + minimumPackTime);

        float bestCostPerSec = best.MaterialCost / Node.Stats.MaxTotalTime;
        float minCostPerSec = min.MaterialCost / (Node.Stats.PrepareTime + minimumPackTime);

        string firepowerAt100 = (accessTo100Stats) ? "" : _locFile.Format("String_100%PackingMat", " (<<{0}/s>> at 100% packing)", bestCostPerSec.R2());
        string effectiveAt100 = (accessTo100Stats) ? "" : _locFile.Format("String_100%PackingFirepower", " (<<{0}>> at 100% packing)", bestPowerPerSec.R2());
        string reloadAt100 = (accessTo100Stats) ? "" : _locFile.Format("String_100%PackingReload", " (<<{0}s>> at 100% packing)", Node.Stats.MaxTotalTime.R2());

        float detectionRange = CramConstants.DetectionRange(Node.Stats.ShellDiameter) * Node.Stats.FlashEffect;

        AppendBoxStats(tip, width);
        tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_DetectionRange", "Diameter: <<{0}mm>> (<<{1}m>> detection range)",
            (1000f * Node.Stats.ShellDiameter).R0(),
            detectionRange.R0())), Position.CentreLeft);
        tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_MaterialUse", "Material use: <<{0}/s>>{1}",
            minCostPerSec.R2(), firepowerAt100)), Position.CentreLeft);
        tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_ReloadTime", "Reload time: <<{0}s>>{1}",
            tReload.R2(), reloadAt100)), Position.CentreLeft);
        tip.Add(Position.CentreLeft,
            new ProTipSegment_Text(width, _locFile.Format("Tip_Firepower", "Firepower: <<{0}>>{1}", bestEffective.R2(), effectiveAt100)));

        // Bail out early in this case, since the shell hasn't been completely packed with this amount of payload
        if (loadTime > 0.0f)
        {
            return;
        }

        string fuseFactor = "";
        if (Node.FusingBox != null)
        {
            // Fuse text appears only when fuses lower health. A factor of 0.75 shows "reduced to
            // 75%".
            float fuseMultiplier = Node.FusingBox.FusingData.FuseHealthFactor;
            fuseFactor = (fuseMultiplier < 1.0f) ?
                _locFile.Format("String_Reduced", "reduced to <<{0}%>> by fuses, ", (100.0f * fuseMultiplier).R0()) :
                "";
        }
        tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_ShellHealth", "Shell health: <<{0}>> ({1}<<{2}>> armor)",
            thisShell.Health.R0(), fuseFactor, SharedWeaponConstants.ProjectileArmor)), Position.CentreLeft);
        tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_MaterialUsed", "Material used: <<{0}>>", thisShell.MaterialCost.R0())), Position.CentreLeft);
        tip.Add(Position.CentreLeft, new ProTipSegment_Text(width, _locFile.Format("Tip_ShellPower", "Shell power: <<{0}>>", GetShellPower(thisShell).R1())));

        AppendShellDamageTips(thisShell, tip, width);
    }

    /// <summary>
    /// Fragment damage is shown after the angle multiplier, and the explosive, EMP and fragment
    /// lines appear only when nonzero.
    /// </summary>
    public static void AppendShellDamageTips(RailwayGunShellStats shell, ProTip tip, int width)
    {
        tip.Add(Position.CentreLeft, new ProTipSegment_Text(width, _locFile.Format("Tip_KinDamage", "Kinetic damage: <<{0}>> (<<{1}>> AP)", shell.KineticDamage.R0(), shell.ArmourPiercing.R1())));
        if (shell.ExplosiveDamage > 0f)
        {
            tip.Add(Position.CentreLeft, new ProTipSegment_Text(width, _locFile.Format("Tip_ExpDamage", "Explosive damage: <<{0}>> (<<{1}m>> radius)", shell.ExplosiveDamage.R0(), shell.ExplosiveRadius.R1())));
        }
        if (shell.EmpDamage > 0f)
        {
            tip.Add(Position.CentreLeft, new ProTipSegment_Text(width, _locFile.Format("Tip_EMPDamage", "EMP damage: <<{0}>>", shell.EmpDamage.R0())));
        }
        if (shell.FragCount > 0)
        {
            tip.Add(Position.CentreLeft, new ProTipSegment_Text(width, 
                _locFile.Format("Tip_Frag", "Fragments: <<{0}>> (<<{1}>> damage, <<{2}>> AP, <<{3}°>>)", 
                    shell.FragCount, 
                    (shell.FragDamage * FragGenerator.GetAngleDamageMultiplier(shell.FragAngle)).R0(),
                    SharedWeaponConstants.FragAP,
                    shell.FragAngle)));
        }

    }

    /// <summary>
    /// Set when the idle reset has been applied, so LateVisualise returns the barrel to its origin
    /// once per idle stretch.
    /// </summary>
    bool _reset;

    /// <summary>
    /// Enqueue in WeaponFire stores the shot, the shell and the gunner, and ApplyTo later passes
    /// them to MainThreadFire.
    /// </summary>
    private class FireCallback : CallbackWithThreeObjects<CannonFiringPiece, FiredMunitionReturn, RailwayGunShellStats, IDamageLogger>
    {
        public FireCallback(CannonFiringPiece obj) : base(obj)
        {
        }

        protected override void ApplyTo(CannonFiringPiece obj, FiredMunitionReturn FMR, RailwayGunShellStats shell, IDamageLogger logger)
        {
            obj.MainThreadFire(FMR,shell,logger);
        }
    }
}
