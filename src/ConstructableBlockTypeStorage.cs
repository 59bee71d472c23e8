/*
 * Keeps one typed store per block kind on a construct, plus a few lists typed by interface, and
 * attaches delegates that get and set bool, int and float values on many of those stores. The
 * constructor creates the stores that have no property initializer and appends the delegates. The
 * order of the Add calls for each store decides which index reaches which value. GetBlockStore
 * maps an integer code to one of the stores that expose values, and GetAntennaAbility reduces the
 * antenna blocks to a total weight and a weighted mean height. The lifecycle overrides create the
 * block catalogue in LinkUpExternallyPriorToBlocksInitialising and call CleanUp on the catalogue
 * and a long list of stores, but only on a full clean-up.
 */
using SeltaVel.Ai;
using SeltaVel.Blocks;
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Blocks.BlueprintSpawner;
using SeltaVel.Blocks.Decorative;
using SeltaVel.Blocks.Feet;
using SeltaVel.Blocks.Heartstones;
using SeltaVel.Blocks.SoundBlocks;
using SeltaVel.Blocks.Tutorials;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Collections;
using SeltaVel.GridCasts;
using SeltaVel.Modding;
using SeltaVel.ResourceGatherer;
using SeltaVel.Ui.Displayer.Types;
using System;
using UnityEngine;
using SeltaVel.Blocks.StatesAndTriggers;
using SeltaVel.Blocks.SubvehicleSpawning;
using SeltaVel.Ftd.Blocks_AI;
using SeltaVel.Ftd.Detection.Datas;
using SeltaVel.Ftd.Factories;
using SeltaVel.Ftd.Missiles;

/// <summary>
/// Used to store Block Types
/// </summary>
[ConstructModule(typeof (IConstructBlockTypeStorage), typeof (IBlockToConstructBlockTypeStorage))]
public class ConstructableBlockTypeStorage
    : MainConstructModule, IConstructBlockTypeStorage, IBlockToConstructBlockTypeStorage
{
    /// <summary>
    /// This property has no initializer, so it is null until
    /// LinkUpExternallyPriorToBlocksInitialising assigns a new BlockCatalogue. On a full clean-up
    /// it is replaced by the value returned from the catalogue's own CleanUp.
    /// </summary>
    public IBlockCatalgoue EntireBlockCatalogue { get; private set; }

    public BlockStore<StickyFoot> StickyFeet { get; } = new BlockStore<StickyFoot>(); //All StickFeet

    public BlockStore<TextBlock> TextBlocks { get; } = new BlockStore<TextBlock>(); //Text blocks

    /// <summary>
    /// DriveWheelStore, TurnWheelStore and MimicStore have private setters but are assigned only by
    /// these initializers. No accessor delegates are added to them in the constructor.
    /// </summary>
    public BlockStore<DriveWheel> DriveWheelStore { get; private set; } = new BlockStore<DriveWheel>();

    public BlockStore<TurnWheel> TurnWheelStore { get; private set; } = new BlockStore<TurnWheel>();

    public BlockStore<Mimic> MimicStore { get; private set; } = new BlockStore<Mimic>();

    /// <summary>
    /// These two lists are typed by interface rather than by block class, so any block implementing
    /// IControlSurface or ISoundBlock fits. Both have CleanUp called on a full clean-up.
    /// </summary>
    public ClassWithList<IControlSurface> ControlSurfaceBlocks { get; } = new ClassWithList<IControlSurface>();

    public ClassWithList<ISoundBlock> SoundBlocks { get; } = new ClassWithList<ISoundBlock>();

    /// <summary>
    /// Typed as plain Block, so blocks of any class can be held here regardless of their kind.
    /// </summary>
    public BlockStore<Block> RendersWhenHudExtended { get; } = new BlockStore<Block>();

    /// <summary>
    /// Property initializers run before this body, so the stores created inline above already exist
    /// here. Each value-bearing store has separate get and set lists per value type, and a value's
    /// index is its position among the Add calls on that list. Inserting or reordering an Add
    /// therefore shifts every later index of that type on that store. Several getters have no
    /// matching setter, which makes those values read-only and the get list longer than the set
    /// list. In that case the extra getters come after the paired ones.
    /// </summary>
    public ConstructableBlockTypeStorage(MainConstruct construct)
        : base(construct)
    {
        EnemySimulatorStore = new BlockStore<EnemySimulator>();
        HydrofoilStore = new BlockStore<Hydrofoil>();
        // Hydrofoils expose one float at index 0: the responder's governed value, for both reading
        // and writing.
        HydrofoilStore.fnGetFloatLogicList.Add(t => t.Responder.GovernedValue);
        HydrofoilStore.fnSetFloatLogicList.Add((t, f) => t.Responder.GovernedValue.Us = f);
        DriveMaintainerStore = new BlockStore<DriveMaintainer>();
        // Int index 0 is the channel. Float index 0 goes through GetDrive and SetDrive rather than
        // a data field.
        DriveMaintainerStore.fnGetIntLogicList.Add(t => t.Data.Channel);
        DriveMaintainerStore.fnSetIntLogicList.Add((t, i) => t.Data.Channel.Us = i);
        DriveMaintainerStore.fnGetFloatLogicList.Add(t => t.GetDrive());
        DriveMaintainerStore.fnSetFloatLogicList.Add((t, f) => t.SetDrive(f));
        FireControlComputerStore = new BlockStore<FireControlComputer>();
        BalloonStore = new BlockStore<BalloonDeployer>();
        BalloonStore.fnGetBoolLogicList.Add(t => t.BalloonInUse);
        // A bool write turns into a balloon demand of 1 for true and 0 for false. A bool read
        // reports BalloonInUse rather than echoing the demand that was last written.
        BalloonStore.fnSetBoolLogicList.Add((t, b) =>
        {
            if (b)
                t.SetDemandForBalloon(1f);
            else
                t.SetDemandForBalloon(0.0f);
        });
        ShieldProjectorStore = new BlockStore<ShieldProjector>();
        // Bool index 0 reads ShieldState and has no setter, so the shield's on/off state cannot be
        // written through this store.
        ShieldProjectorStore.fnGetBoolLogicList.Add(t => t.ShieldClass.ShieldState);
        ShieldProjectorStore.fnGetIntLogicList.Add(t => (int) t.ShieldData.Type.Us);
        ShieldProjectorStore.fnSetIntLogicList.Add((t, i) =>
        {
            var shieldType = (enumShieldType) i;
            // Casting an int to an enum in C# never fails, so Enum.IsDefined guards the write. An
            // int with no matching enumShieldType member is dropped, and the shield keeps its
            // current type. The getter at int index 0 returns the same enum cast back to int.
            if (Enum.IsDefined(typeof (enumShieldType), shieldType))
                t.ShieldData.Type.Us = shieldType;
        });
        // Float indices for shield projectors, in Add order: 0 excess drive, 1 azimuth, 2
        // elevation, 3 range, 4 width, 5 height, 6 alpha, 7 red, 8 green, 9 blue. Each setter sits
        // at the same index as its getter, so writing index 3 changes the range read back at index
        // 3.
        ShieldProjectorStore.fnGetFloatLogicList.Add(t => t.ShieldData.ExcessDrive);
        ShieldProjectorStore.fnSetFloatLogicList.Add((t, f) => t.ShieldData.ExcessDrive.Us = f);
        ShieldProjectorStore.fnGetFloatLogicList.Add(t => t.ShieldData.Azimuth);
        ShieldProjectorStore.fnSetFloatLogicList.Add((t, f) => t.ShieldData.Azimuth.Us = f);
        ShieldProjectorStore.fnGetFloatLogicList.Add(t => t.ShieldData.Elevation);
        ShieldProjectorStore.fnSetFloatLogicList.Add((t, f) => t.ShieldData.Elevation.Us = f);
        ShieldProjectorStore.fnGetFloatLogicList.Add(t => t.ShieldData.Range);
        ShieldProjectorStore.fnSetFloatLogicList.Add((t, f) => t.ShieldData.Range.Us = f);
        ShieldProjectorStore.fnGetFloatLogicList.Add(t => t.ShieldData.Width);
        ShieldProjectorStore.fnSetFloatLogicList.Add((t, f) => t.ShieldData.Width.Us = f);
        ShieldProjectorStore.fnGetFloatLogicList.Add(t => t.ShieldData.Height);
        ShieldProjectorStore.fnSetFloatLogicList.Add((t, f) => t.ShieldData.Height.Us = f);
        // Colour channels are read from Color.Us but written through SetAlpha, SetRed, SetGreen
        // and SetBlue, so one channel changes without the caller supplying the whole colour.
        ShieldProjectorStore.fnGetFloatLogicList.Add(t => t.ShieldData.Color.Us.a);
        ShieldProjectorStore.fnSetFloatLogicList.Add((t, f) => t.ShieldData.Color.SetAlpha(f));
        ShieldProjectorStore.fnGetFloatLogicList.Add(t => t.ShieldData.Color.Us.r);
        ShieldProjectorStore.fnSetFloatLogicList.Add((t, f) => t.ShieldData.Color.SetRed(f));
        ShieldProjectorStore.fnGetFloatLogicList.Add(t => t.ShieldData.Color.Us.g);
        ShieldProjectorStore.fnSetFloatLogicList.Add((t, f) => t.ShieldData.Color.SetGreen(f));
        ShieldProjectorStore.fnGetFloatLogicList.Add(t => t.ShieldData.Color.Us.b);
        ShieldProjectorStore.fnSetFloatLogicList.Add((t, f) => t.ShieldData.Color.SetBlue(f));
        TractorBeamStore = new BlockStore<TractorBeam>();
        // Bool index 0 is the on/off state, read with IsOn and written with SetOnOff. Int index 0
        // reads Data.Target.Us.
        TractorBeamStore.fnGetBoolLogicList.Add(t => t.IsOn());
        TractorBeamStore.fnSetBoolLogicList.Add((t, b) => t.SetOnOff(b));
        TractorBeamStore.fnGetIntLogicList.Add(t => t.Data.Target.Us);
        TractorBeamStore.fnSetIntLogicList.Add((t, i) =>
        {
            // The written int is treated as a UniqueId and compared, after both sides are widened
            // to long, with each construct from GetConstructableList. The first match is handed to
            // SetC. With no match, RemoveC runs instead. For example, writing 42 when no listed
            // construct has UniqueId 42 calls RemoveC.
            MainConstruct targetConstruct =
                t.GetConstructableList().Find(c => (long) c.UniqueId == (long) i);
            if (targetConstruct != null)
                t.SetC( targetConstruct);
            else
                t.RemoveC();
        });
        // Float indices 0 to 3 are hold distance, azimuth, elevation and roll, each with a
        // matching setter.
        TractorBeamStore.fnGetFloatLogicList.Add(t => t.Data.HoldDistance);
        TractorBeamStore.fnSetFloatLogicList.Add((t, f) => t.Data.HoldDistance.Us = f);
        TractorBeamStore.fnGetFloatLogicList.Add(t => t.Data.HoldAzimuth);
        TractorBeamStore.fnSetFloatLogicList.Add((t, f) => t.Data.HoldAzimuth.Us = f);
        TractorBeamStore.fnGetFloatLogicList.Add(t => t.Data.HoldElevation);
        TractorBeamStore.fnSetFloatLogicList.Add((t, f) => t.Data.HoldElevation.Us = f);
        TractorBeamStore.fnGetFloatLogicList.Add(t => t.Data.HoldRoll);
        TractorBeamStore.fnSetFloatLogicList.Add((t, f) => t.Data.HoldRoll.Us = f);
        AirPumpStore = new BlockStore<AirPump>();
        AirPumpStore.fnGetBoolLogicList.Add(t => t.IsTurnedOn());
        // A bool write stores 1 or 0 in the governed value, while a bool read uses IsTurnedOn.
        // Float index 0 reads ControlValueNow but writes GovernedValue, so a read right after a
        // write need not return the written number. Float index 1 reads FloodedFraction and has no
        // setter.
        AirPumpStore.fnSetBoolLogicList.Add((t, b) => t.Responder.GovernedValue.Us = b ? 1f : 0.0f);
        AirPumpStore.fnGetFloatLogicList.Add(t => t.Responder.ControlValueNow);
        AirPumpStore.fnSetFloatLogicList.Add((t, f) => t.Responder.GovernedValue.Us = f);
        AirPumpStore.fnGetFloatLogicList.Add(t => t.FloodedFraction);
        HeliumPumpStore = new BlockStore<HeliumPump>();
        // Helium pumps are wired exactly like the air pumps above: the same bool, float 0 and
        // read-only float 1 layout.
        HeliumPumpStore.fnGetBoolLogicList.Add(t => t.IsTurnedOn());
        HeliumPumpStore.fnSetBoolLogicList.Add((t, b) => t.Responder.GovernedValue.Us = b ? 1f : 0.0f);
        HeliumPumpStore.fnGetFloatLogicList.Add(t => t.Responder.ControlValueNow);
        HeliumPumpStore.fnSetFloatLogicList.Add((t, f) => t.Responder.GovernedValue.Us = f);
        HeliumPumpStore.fnGetFloatLogicList.Add(t => t.FloodedFraction);
        ResourceGathererStore = new BlockStore<ResourceGathererAbstract>();
        // Bool index 0 reads OnOffData.On and writes through SetOnOff.
        ResourceGathererStore.fnGetBoolLogicList.Add(t => t.OnOffData.On);
        ResourceGathererStore.fnSetBoolLogicList.Add((t, b) => t.SetOnOff(b));
        // This is a BlockModuleStore over the IPropulsionModule interface rather than a BlockStore
        // of one block class, so it is typed by module instead of block. Float index 0 is
        // PowerScale. Index 1 reads DriveSoFar, but its setter calls AddRequest with type Actual
        // instead of overwriting, so two writes of 0.5 make two AddRequest calls. Indices 2
        // (LastDrive) and 3 (NominalMaxForce) have no setters.
        PropulsionStore = new BlockModuleStore<IPropulsionModule>();
        PropulsionStore.fnGetFloatLogicList.Add(t => t.PowerScale);
        PropulsionStore.fnSetFloatLogicList.Add((t, f) => t.PowerScale.Us = f);
        PropulsionStore.fnGetFloatLogicList.Add(t => t.Request.DriveSoFar);
        PropulsionStore.fnSetFloatLogicList.Add((t, f) => t.Request.AddRequest(f, PropulsionRequestType.Actual));
        PropulsionStore.fnGetFloatLogicList.Add(t => t.Request.LastDrive);
        PropulsionStore.fnGetFloatLogicList.Add(t => t.NominalMaxForce);
        SteamBoilerStore = new BlockStore<SteamBoiler>();
        ChairStore = new BlockStore<Chair>();
        ControllerStore = new BlockStore<ConstructableController>();
        MainframeStore = new BlockStore<AIMainframe>();
        // Int index 0 is Node.Master.MovementType and index 1 is FiringType, on both the get and
        // the set list. Each setter drops values that are not defined members of its enum, leaving
        // the current mode in place.
        MainframeStore.fnGetIntLogicList.Add(t => (int) t.Node.Master.MovementType);
        MainframeStore.fnGetIntLogicList.Add(t => (int) t.Node.Master.FiringType);
        MainframeStore.fnSetIntLogicList.Add((t, i) =>
        {
            var movementType = (MovementType) i;
            if (Enum.IsDefined(typeof (MovementType), movementType))
                t.Node.Master.MovementType = movementType;
        });
        MainframeStore.fnSetIntLogicList.Add((t, i) =>
        {
            var firingType = (FiringType) i;
            if (Enum.IsDefined(typeof (FiringType), firingType))
                t.Node.Master.FiringType = firingType;
        });
        ElectricEngineStore = new BlockStore<ElectricEngine>();
        // Float index 0 reads and writes PowerOutput directly.
        ElectricEngineStore.fnGetFloatLogicList.Add(t => t.PowerOutput);
        ElectricEngineStore.fnSetFloatLogicList.Add((t, f) => t.PowerOutput = f);
        AerialAiStore = new BlockStore<AIAerialMovementCard>();
        BlueprintSpawnerStore = new BlockStore<SeltaVel.Blocks.BlueprintSpawner.Spawner>();
        SpinnersStore = new BlockStore<Spinners>();
        PistonsStore = new BlockStore<TelescopicPiston>();
        AcbStore = new BlockStore<ControlBlock>();
        AIFlagPostStore = new BlockStore<AIFlagPost>();
        AcbControllerStore = new BlockStore<AcbController>();
        VideoControllerStore = new BlockStore<VideoController>();
        AllAmmoControllersStore = new BlockStore<AdvAmmoController>();
        // Int index 0 is the controller's Id and has no setter. The ammo intake's id setter
        // further down looks controllers up by this same value.
        AllAmmoControllersStore.fnGetIntLogicList.Add(t => t.IdSet.Id.Us);
        WirelessCameraStore = new BlockStore<WirelessCamera>();
        SubvehicleSpawnerStore = new BlockStore<SubvehicleSpawner>();
        HeartstoneStore = new BlockStore<HeartStone>();
        AntennaStore = new BlockStore<Antenna>();
        AvatarRespawnerStore = new BlockStore<SpawnBeacon>();
        AvatarTeleporterStore = new BlockStore<TeleportPad>();
        RepairOtherStore = new BlockStore<RepairOther>();
        RepairSelfStore = new BlockStore<RepairSelf>();
        FortressTurbinesStore = new BlockStore<FortressTurbine>();
        WinchStore = new BlockStore<SailWinch>();
        SailBlockStore = new BlockStore<SailBlock>();
        // Int index 0 gives the sail type and is read-only. Float index 0 is the mast winch and
        // index 1 the boom winch. A missing winch reads as NaN, and a write to it is ignored.
        // Otherwise the write goes to WinchTowards rather than setting the winch position
        // outright. Indices 2 (mast height) and 3 (boom length) have no setters.
        SailBlockStore.fnGetIntLogicList.Add(t => (int) t.sail.GetSailType());
        SailBlockStore.fnGetFloatLogicList.Add(t =>
            t.Node.mastWinch == null ? float.NaN : t.Node.mastWinch.WinchSetting);
        SailBlockStore.fnSetFloatLogicList.Add((t, f) =>
        {
            if (t.Node.mastWinch != null)
                t.Node.mastWinch.WinchTowards(f);
        });
        SailBlockStore.fnGetFloatLogicList.Add(t =>
            t.Node.boomWinch == null ? float.NaN : t.Node.boomWinch.WinchSetting);
        SailBlockStore.fnSetFloatLogicList.Add((t, f) =>
        {
            if (t.Node.boomWinch != null)
                t.Node.boomWinch.WinchTowards(f);
        });
        SailBlockStore.fnGetFloatLogicList.Add(t => t.Node.mastHeight);
        SailBlockStore.fnGetFloatLogicList.Add(t => t.Node.boomLength);
        HeatDecoyStore = new BlockStore<HeatDecoy>();
        SonarDecoyStore = new BlockStore<SonarDecoy>();
        RadarDecoyStore = new BlockStore<RadarDecoy>();
        PoweredDecoyStore = new BlockStore<PoweredDecoy>();
        AiWirelessReceiverStore = new BlockStore<AIWirelessReciever>();
        // Int index 0 is the wireless channel. The transmitter store below uses the same layout,
        // so channel numbers written to either store land in the same field.
        AiWirelessReceiverStore.fnGetIntLogicList.Add(t => t.Data.Channel);
        AiWirelessReceiverStore.fnSetIntLogicList.Add((t, i) => t.Data.Channel.Us = i);
        AiWirelessTransmitterStore = new BlockStore<AIWirelessTransmitter>();
        AiWirelessTransmitterStore.fnGetIntLogicList.Add(t => t.Data.Channel);
        AiWirelessTransmitterStore.fnSetIntLogicList.Add((t, i) => t.Data.Channel.Us = i);
        MissileLaserStore = new BlockStore<MissileBlockLaser>();
        MissileLaunchPadStore = new BlockStore<LaunchpadAbstract>();
        MissileLuaTransceiverStore = new BlockStore<MissileBlockLuaTransceiver>();
        FuelRefineryStore = new BlockStore<FuelRefineryStill>();
        // Bool index 0 reads and writes IsOn. Float index 0 reads the node's gas amount and falls
        // back to 0 when Node is null, not to NaN as the engine values below do.
        FuelRefineryStore.fnGetBoolLogicList.Add(t => t.IsOn);
        FuelRefineryStore.fnSetBoolLogicList.Add((t, b) => t.IsOn = b);
        FuelRefineryStore.fnGetFloatLogicList.Add(t => t.Node == null ? 0.0f : t.Node.GasAmount);
        ApsFiringPieceStore = new BlockStore<AdvCannonFiringPiece>();
        SmokeDispenserStore = new BlockStore<SmokeDispenser>();
        SmokeGeneratorStore = new BlockStore<SmokeGenerator>();
        // Float indices: 0 speed, 1 size, 2 red, 3 green, 4 blue. Each setter pairs with the
        // getter at the same index.
        SmokeGeneratorStore.fnGetFloatLogicList.Add(t => t.Data.Speed);
        SmokeGeneratorStore.fnSetFloatLogicList.Add((t, f) => t.Data.Speed.Us = f);
        SmokeGeneratorStore.fnGetFloatLogicList.Add(t => t.Data.Size);
        SmokeGeneratorStore.fnSetFloatLogicList.Add((t, f) => t.Data.Size.Us = f);
        SmokeGeneratorStore.fnGetFloatLogicList.Add(t => t.Data.Color.Us.r);
        SmokeGeneratorStore.fnSetFloatLogicList.Add((t, f) => t.Data.Color.SetRed(f));
        SmokeGeneratorStore.fnGetFloatLogicList.Add(t => t.Data.Color.Us.g);
        SmokeGeneratorStore.fnSetFloatLogicList.Add((t, f) => t.Data.Color.SetGreen(f));
        SmokeGeneratorStore.fnGetFloatLogicList.Add(t => t.Data.Color.Us.b);
        SmokeGeneratorStore.fnSetFloatLogicList.Add((t, f) => t.Data.Color.SetBlue(f));
        GeneralPurposePidStore = new BlockStore<PIDGP>();
        FuelEngineStore = new BlockStore<EngineModelBlock>();
        // Float indices 0 (maximum relative RPM) and 1 (battery charge drive) can be written.
        // Indices 2 to 4 (relative RPM, no-heat maximum power estimate, fuel used) come from Node,
        // have no setters, and read NaN while the block has no node, so absence differs from a
        // real zero.
        FuelEngineStore.fnGetFloatLogicList.Add(t => t.Data.MaximumRelativeRpm);
        FuelEngineStore.fnSetFloatLogicList.Add((t, f) => t.Data.MaximumRelativeRpm.Us = f);
        FuelEngineStore.fnGetFloatLogicList.Add(t => t.Data.BatteryChargeDrive);
        FuelEngineStore.fnSetFloatLogicList.Add((t, f) => t.Data.BatteryChargeDrive.Us = f);
        FuelEngineStore.fnGetFloatLogicList.Add(t => t.Node == null ? float.NaN : t.Node.RelativeRpm);
        FuelEngineStore.fnGetFloatLogicList.Add(t => t.Node == null ? float.NaN : t.Node.NoHeatMaxPowerEstimate);
        FuelEngineStore.fnGetFloatLogicList.Add(t => t.Node == null ? float.NaN : t.Node.PowerCreator.FuelUsed);
        LightFittingStore = new BlockStore<LightFitting>();
        // Float indices: 0 intensity, 1 range, 2 red, 3 green, 4 blue. Intensity and range are
        // read from their Us values directly.
        LightFittingStore.fnGetFloatLogicList.Add(t => t.LightData.Intensity.Us);
        LightFittingStore.fnSetFloatLogicList.Add((t, f) => t.LightData.Intensity.Us = f);
        LightFittingStore.fnGetFloatLogicList.Add(t => t.LightData.Range.Us);
        LightFittingStore.fnSetFloatLogicList.Add((t, f) => t.LightData.Range.Us = f);
        LightFittingStore.fnGetFloatLogicList.Add(t => t.LightData.Color.Us.r);
        LightFittingStore.fnSetFloatLogicList.Add((t, f) => t.LightData.Color.SetRed(f));
        LightFittingStore.fnGetFloatLogicList.Add(t => t.LightData.Color.Us.g);
        LightFittingStore.fnSetFloatLogicList.Add((t, f) => t.LightData.Color.SetGreen(f));
        LightFittingStore.fnGetFloatLogicList.Add(t => t.LightData.Color.Us.b);
        LightFittingStore.fnSetFloatLogicList.Add((t, f) => t.LightData.Color.SetBlue(f));
        SpotLightFittingStore = new BlockStore<SpotLightFitting>();
        // Spot lights put cone angle, azimuth and elevation at float indices 0 to 2. The shared
        // light values follow at 3 (intensity), 4 (range) and 5 to 7 (red, green, blue), three
        // places later than on LightFittingStore.
        SpotLightFittingStore.fnGetFloatLogicList.Add(t => t.SpotLightData.ConeAngle);
        SpotLightFittingStore.fnSetFloatLogicList.Add((t, f) => t.SpotLightData.ConeAngle.Us = f);
        SpotLightFittingStore.fnGetFloatLogicList.Add(t => t.SpotLightData.AzimuthAngle);
        SpotLightFittingStore.fnSetFloatLogicList.Add((t, f) => t.SpotLightData.AzimuthAngle.Us = f);
        SpotLightFittingStore.fnGetFloatLogicList.Add(t => t.SpotLightData.ElevationAngle);
        SpotLightFittingStore.fnSetFloatLogicList.Add((t, f) => t.SpotLightData.ElevationAngle.Us = f);
        SpotLightFittingStore.fnGetFloatLogicList.Add(t => t.LightData.Intensity.Us);
        SpotLightFittingStore.fnSetFloatLogicList.Add((t, f) => t.LightData.Intensity.Us = f);
        SpotLightFittingStore.fnGetFloatLogicList.Add(t => t.LightData.Range.Us);
        SpotLightFittingStore.fnSetFloatLogicList.Add((t, f) => t.LightData.Range.Us = f);
        SpotLightFittingStore.fnGetFloatLogicList.Add(t => t.LightData.Color.Us.r);
        SpotLightFittingStore.fnSetFloatLogicList.Add((t, f) => t.LightData.Color.SetRed(f));
        SpotLightFittingStore.fnGetFloatLogicList.Add(t => t.LightData.Color.Us.g);
        SpotLightFittingStore.fnSetFloatLogicList.Add((t, f) => t.LightData.Color.SetGreen(f));
        SpotLightFittingStore.fnGetFloatLogicList.Add(t => t.LightData.Color.Us.b);
        SpotLightFittingStore.fnSetFloatLogicList.Add((t, f) => t.LightData.Color.SetBlue(f));
        ResourceContainers = new BlockStore<ResourceContainer>();
        LaserMultipurposeStore = new BlockStore<LaserMultipurpose>();
        LocalWeaponControllerStore = new BlockStore<AiWeaponControlBlock>();
        ControlSurfacePivotStore = new BlockStore<ControlSurfacePivot>();
        CRAMFiringPieceStore = new BlockStore<CannonFiringPiece>();
        MissileControlStore = new BlockStore<MissileControl>();
        JetControllers = new BlockStore<JetController>();
        RTGStore = new BlockStore<RTG>();
        // These four are ClassWithList instances typed by interface. The last three share the
        // element type IRetroReflectable but are separate instances, so a part can be listed in
        // one without the others.
        DetonatableStore = new ClassWithList<IDetonatable>();
        WarpControllerStore = new BlockStore<WarpDriveController>();
        RetrorelectableParts = new ClassWithList<IRetroReflectable>();
        Sonars = new ClassWithList<IRetroReflectable>();
        Radars = new ClassWithList<IRetroReflectable>();
        DetectionComponents = new BlockStore<AiDetectionComponent>();
        // Bool index 0 reads and writes ParametersAndMaths.OnOff.
        DetectionComponents.fnGetBoolLogicList.Add(t => t.ParametersAndMaths.OnOff);
        DetectionComponents.fnSetBoolLogicList.Add((t, b) => t.ParametersAndMaths.OnOff.Us = b);
        RadarBuoyHolders = new BlockStore<RadarBuoyHolder>();
        SonarBuoyHolders = new BlockStore<SonarBuoyHolder>();
        SensorScramblers = new BlockStore<AISensorScrambler>();
        VideoScreenStore = new BlockStore<VideoBlock>();
        SimpleCannonStore = new BlockStore<WorldWarCannon>();
        SimpleWeaponsWithApsShellsStore = new BlockStore<WorldWarCannonCustomShells>();
        HologramProjectorStore = new BlockStore<HologramProjector>();
        // Bool indices: 0 IsOn, 1 IsMirrored. Float indices: 0 width, 1 height, 2 range, 3 right
        // shift, 4 up shift, 5 azimuth, 6 elevation, 7 rotation, each with a setter at the same
        // index.
        HologramProjectorStore.fnGetBoolLogicList.Add(t => t.HoloData.IsOn);
        HologramProjectorStore.fnSetBoolLogicList.Add((t, b) => t.HoloData.IsOn.Us = b);
        HologramProjectorStore.fnGetBoolLogicList.Add(t => t.HoloData.IsMirrored);
        HologramProjectorStore.fnSetBoolLogicList.Add((t, b) => t.HoloData.IsMirrored.Us = b);
        HologramProjectorStore.fnGetFloatLogicList.Add(t => t.HoloData.Width);
        HologramProjectorStore.fnSetFloatLogicList.Add((t, f) => t.HoloData.Width.Us = f);
        HologramProjectorStore.fnGetFloatLogicList.Add(t => t.HoloData.Height);
        HologramProjectorStore.fnSetFloatLogicList.Add((t, f) => t.HoloData.Height.Us = f);
        HologramProjectorStore.fnGetFloatLogicList.Add(t => t.HoloData.Range);
        HologramProjectorStore.fnSetFloatLogicList.Add((t, f) => t.HoloData.Range.Us = f);
        HologramProjectorStore.fnGetFloatLogicList.Add(t => t.HoloData.RightShift);
        HologramProjectorStore.fnSetFloatLogicList.Add((t, f) => t.HoloData.RightShift.Us = f);
        HologramProjectorStore.fnGetFloatLogicList.Add(t => t.HoloData.UpShift);
        HologramProjectorStore.fnSetFloatLogicList.Add((t, f) => t.HoloData.UpShift.Us = f);
        HologramProjectorStore.fnGetFloatLogicList.Add(t => t.HoloData.Azimuth);
        HologramProjectorStore.fnSetFloatLogicList.Add((t, f) => t.HoloData.Azimuth.Us = f);
        HologramProjectorStore.fnGetFloatLogicList.Add(t => t.HoloData.Elevation);
        HologramProjectorStore.fnSetFloatLogicList.Add((t, f) => t.HoloData.Elevation.Us = f);
        HologramProjectorStore.fnGetFloatLogicList.Add(t => t.HoloData.Rotation);
        HologramProjectorStore.fnSetFloatLogicList.Add((t, f) => t.HoloData.Rotation.Us = f);
        PosterHolderStore = new BlockStore<PosterHolder>();
        // Float index 0 is width and index 1 is height.
        PosterHolderStore.fnGetFloatLogicList.Add(t => t.Data.Width);
        PosterHolderStore.fnSetFloatLogicList.Add((t, f) => t.Data.Width.Us = f);
        PosterHolderStore.fnGetFloatLogicList.Add(t => t.Data.Height);
        PosterHolderStore.fnSetFloatLogicList.Add((t, f) => t.Data.Height.Us = f);
        AdvCannonLaserTargeterStore = new BlockStore<AdvCannonLaserTargeter>();
        AdvCannonLaserTargeterStore.fnGetIntLogicList.Add(t =>
        {
            // Int index 0 returns the position of the governing firing piece in the Weapons list
            // of whichever construct or subconstruct holds it. It returns -1 when there is no node
            // or no governing block, and also, through FindIndex, when the piece is not in that
            // list. For example, a governing piece that is third in Weapons gives 2.
            AdvCannonNode node = t.Node;
            if (node == null)
                return -1;
            AdvCannonFiringPiece governingBlock = node.GoverningBlock;
            if (governingBlock == null)
                return -1;
            return governingBlock.GetConstructableOrSubConstructable().WeaponryRestricted.Weapons.FindIndex(
                w => w == governingBlock);
        });
        // Float index 0 reads the fuse time quote's Variable and writes through SetQuote with a
        // second argument of 1. Index 1 reads the low altitude quote and writes through
        // SetAltitude. Index 2 reads the high altitude quote and has no setter. Any missing quote
        // reads as NaN.
        AdvCannonLaserTargeterStore.fnGetFloatLogicList.Add(t =>
            t.Targetter.FuseTimeQuote == null ? float.NaN : t.Targetter.FuseTimeQuote.Variable);
        AdvCannonLaserTargeterStore.fnSetFloatLogicList.Add((t, f) => t.Targetter.SetQuote(f, 1f));
        AdvCannonLaserTargeterStore.fnGetFloatLogicList.Add(t =>
            t.Targetter.LowAltitudeQuote == null ? float.NaN : t.Targetter.LowAltitudeQuote.Variable);
        AdvCannonLaserTargeterStore.fnSetFloatLogicList.Add((t, f) => t.Targetter.SetAltitude(f));
        AdvCannonLaserTargeterStore.fnGetFloatLogicList.Add(t =>
            t.Targetter.HighAltitudeQuote == null ? float.NaN : t.Targetter.HighAltitudeQuote.Variable);
        CramCannonLaserTargeterStore = new BlockStore<CannonLaserTargetter>();
        // Same layout as the targeter above, but for CramNode and CannonFiringPiece. Int index 0
        // gives the weapon index or -1, and float indices 0 to 2 give fuse time, low altitude and
        // high altitude.
        CramCannonLaserTargeterStore.fnGetIntLogicList.Add(t =>
        {
            CramNode node = t.Node;
            if (node == null)
                return -1;
            CannonFiringPiece governingBlock = node.GoverningBlock;
            if (governingBlock == null)
                return -1;
            return governingBlock.GetConstructableOrSubConstructable().WeaponryRestricted.Weapons.FindIndex(
                w => w == governingBlock);
        });
        CramCannonLaserTargeterStore.fnGetFloatLogicList.Add(t =>
            t.Targetter.FuseTimeQuote == null ? float.NaN : t.Targetter.FuseTimeQuote.Variable);
        CramCannonLaserTargeterStore.fnSetFloatLogicList.Add((t, f) => t.Targetter.SetQuote(f, 1f));
        CramCannonLaserTargeterStore.fnGetFloatLogicList.Add(t =>
            t.Targetter.LowAltitudeQuote == null ? float.NaN : t.Targetter.LowAltitudeQuote.Variable);
        CramCannonLaserTargeterStore.fnSetFloatLogicList.Add((t, f) => t.Targetter.SetAltitude(f));
        CramCannonLaserTargeterStore.fnGetFloatLogicList.Add(t =>
            t.Targetter.HighAltitudeQuote == null ? float.NaN : t.Targetter.HighAltitudeQuote.Variable);
        SteamBoilerControllerStore = new BlockStore<SteamBoilerController>();
        SteamCrankGearboxStore = new BlockStore<SteamCrankGearbox>();
        SteamCrankTransmissionGearStore = new BlockStore<SteamCrankTransmission>();
        SteamCrankMotorStore = new BlockStore<SteamCrankMotor>();
        // Float index 0 reads Node.BurnRate but writes Node.GoverningBlock.Data.BurnRate. Index 1
        // reads the storage module's pressure, gives NaN when Node is null, and has no setter.
        SteamBoilerControllerStore.fnGetFloatLogicList.Add(t => t.Node.BurnRate);
        SteamBoilerControllerStore.fnSetFloatLogicList.Add((t, f) => t.Node.GoverningBlock.Data.BurnRate.Us = f);
        SteamBoilerControllerStore.fnGetFloatLogicList.Add(t => t.Node?.StorageModule.Pressure ?? float.NaN);
        AdvCannonAmmoIntakeStore = new BlockStore<AdvCannonAmmoIntake>();
        // Int indices on ammo intakes: 0 is the attached controller's Id, 1 is that controller's
        // position in AllAmmoControllersStore.Blocks, and 2 is the governing firing piece's index
        // in its construct's Weapons list. Each of these reads -1 when what it depends on is
        // missing. Only indices 0 and 1 have setters.
        AdvCannonAmmoIntakeStore.fnGetIntLogicList.Add(t =>
            t.Info.Controller == null ? -1 : (int) t.Info.Controller.IdSet.Id.Us);
        AdvCannonAmmoIntakeStore.fnSetIntLogicList.Add((t, i) =>
        {
            // Selects a controller by Id: the first controller in AllAmmoControllersStore whose Id
            // equals the written int becomes the intake's controller. If none matches, the intake
            // keeps its current controller, so this setter never clears the link.
            AdvAmmoController advAmmoController =
                AllAmmoControllersStore.Blocks.Find(b => (long) b.IdSet.Id.Us == (long) i);
            if (advAmmoController == null)
                return;
            t.Info.Controller = advAmmoController;
        });
        AdvCannonAmmoIntakeStore.fnGetIntLogicList.Add(
            t => t.Info.Controller == null ? -1 : AllAmmoControllersStore.Blocks.FindIndex(b => b == t.Info.Controller));
        AdvCannonAmmoIntakeStore.fnSetIntLogicList.Add((t, i) =>
        {
            // Selects a controller by position through GetBlock. When GetBlock gives null for the
            // written int, the current controller is kept rather than cleared.
            AdvAmmoController block = AllAmmoControllersStore.GetBlock(i);
            if (block == null)
                return;
            t.Info.Controller = block;
        });
        AdvCannonAmmoIntakeStore.fnGetIntLogicList.Add(t =>
        {
            AdvCannonNode node = t.Node;
            if (node == null)
                return -1;
            AdvCannonFiringPiece governingBlock = node.GoverningBlock;
            if (governingBlock == null)
                return -1;
            return governingBlock.GetConstructableOrSubConstructable().WeaponryRestricted.Weapons.FindIndex(
                w => w == governingBlock);
        });
        AIAimPointStore = new BlockStore<AIAimPointSelection>();
        // Int index 0 is the aim point type, and writes that are not a defined
        // enumAimpointSelection are dropped. Float index 0 is MaxTimeBeforeReTargeting.
        AIAimPointStore.fnGetIntLogicList.Add(t => (int) t.Data.AimPointType.Us);
        AIAimPointStore.fnSetIntLogicList.Add((t, i) =>
        {
            var aimpointSelection = (enumAimpointSelection) i;
            if (Enum.IsDefined(typeof (enumAimpointSelection), aimpointSelection))
                t.Data.AimPointType.Us = aimpointSelection;
        });
        AIAimPointStore.fnGetFloatLogicList.Add(t => t.Data.MaxTimeBeforeReTargeting);
        AIAimPointStore.fnSetFloatLogicList.Add((t, f) => t.Data.MaxTimeBeforeReTargeting.Us = f);
        LaserColorerStore = new BlockStore<LaserColorer>();
        // Float indices: 0 red, 1 green, 2 blue, 3 width factor.
        LaserColorerStore.fnGetFloatLogicList.Add(t => t.Data.Color.Us.r);
        LaserColorerStore.fnSetFloatLogicList.Add((t, f) => t.Data.Color.SetRed(f));
        LaserColorerStore.fnGetFloatLogicList.Add(t => t.Data.Color.Us.g);
        LaserColorerStore.fnSetFloatLogicList.Add((t, f) => t.Data.Color.SetGreen(f));
        LaserColorerStore.fnGetFloatLogicList.Add(t => t.Data.Color.Us.b);
        LaserColorerStore.fnSetFloatLogicList.Add((t, f) => t.Data.Color.SetBlue(f));
        LaserColorerStore.fnGetFloatLogicList.Add(t => t.Data.WidthFactor);
        LaserColorerStore.fnSetFloatLogicList.Add((t, f) => t.Data.WidthFactor.Us = f);
        LaserMissileDefenceStore = new BlockStore<LaserMissileDefence>();
        // The laser missile defence, particle cannon and simple laser stores each expose only
        // colour: float indices 0 red, 1 green and 2 blue, with setters at the same indices.
        LaserMissileDefenceStore.fnGetFloatLogicList.Add(t => t.Data.Color.Us.r);
        LaserMissileDefenceStore.fnSetFloatLogicList.Add((t, f) => t.Data.Color.SetRed(f));
        LaserMissileDefenceStore.fnGetFloatLogicList.Add(t => t.Data.Color.Us.g);
        LaserMissileDefenceStore.fnSetFloatLogicList.Add((t, f) => t.Data.Color.SetGreen(f));
        LaserMissileDefenceStore.fnGetFloatLogicList.Add(t => t.Data.Color.Us.b);
        LaserMissileDefenceStore.fnSetFloatLogicList.Add((t, f) => t.Data.Color.SetBlue(f));
        ParticleCannonStore = new BlockStore<ParticleCannon>();
        ParticleCannonStore.fnGetFloatLogicList.Add(t => t.ParticleData.Color.Us.r);
        ParticleCannonStore.fnSetFloatLogicList.Add((t, f) => t.ParticleData.Color.SetRed(f));
        ParticleCannonStore.fnGetFloatLogicList.Add(t => t.ParticleData.Color.Us.g);
        ParticleCannonStore.fnSetFloatLogicList.Add((t, f) => t.ParticleData.Color.SetGreen(f));
        ParticleCannonStore.fnGetFloatLogicList.Add(t => t.ParticleData.Color.Us.b);
        ParticleCannonStore.fnSetFloatLogicList.Add((t, f) => t.ParticleData.Color.SetBlue(f));
        SimpleLaserStore = new BlockStore<Laser>();
        SimpleLaserStore.fnGetFloatLogicList.Add(t => t.LaserData.Color.Us.r);
        SimpleLaserStore.fnSetFloatLogicList.Add((t, f) => t.LaserData.Color.SetRed(f));
        SimpleLaserStore.fnGetFloatLogicList.Add(t => t.LaserData.Color.Us.g);
        SimpleLaserStore.fnSetFloatLogicList.Add((t, f) => t.LaserData.Color.SetGreen(f));
        SimpleLaserStore.fnGetFloatLogicList.Add(t => t.LaserData.Color.Us.b);
        SimpleLaserStore.fnSetFloatLogicList.Add((t, f) => t.LaserData.Color.SetBlue(f));
        MeleeWeaponsStore = new BlockStore<Block>();
        SignPostStore = new BlockStore<SignPost>();
        MissileWirelessReceiverStore = new BlockStore<MissileWirelessReceiver>();
        MissileWirelessTransmitterStore = new BlockStore<MissileWirelessTransmitter>();
    }

    /// <summary>
    /// Every property from here on has no initializer and is assigned once in the constructor.
    /// </summary>
    public BlockStore<RadarBuoyHolder> RadarBuoyHolders { get; private set; }

    public BlockStore<SonarBuoyHolder> SonarBuoyHolders { get; private set; }

    public BlockStore<AiDetectionComponent> DetectionComponents { get; private set; }

    public ClassWithList<IRetroReflectable> RetrorelectableParts { get; private set; }

    public ClassWithList<IRetroReflectable> Sonars { get; private set; }

    public ClassWithList<IRetroReflectable> Radars { get; private set; }

    public BlockStore<AISensorScrambler> SensorScramblers { get; private set; }

    public BlockStore<WarpDriveController> WarpControllerStore { get; private set; }

    public ClassWithList<IDetonatable> DetonatableStore { get; private set; }

    public BlockStore<RTG> RTGStore { get; private set; }

    public BlockStore<MissileControl> MissileControlStore { get; private set; }

    public BlockStore<ControlSurfacePivot> ControlSurfacePivotStore { get; private set; }

    public BlockStore<CannonFiringPiece> CRAMFiringPieceStore { get; private set; }

    public BlockStore<LaserMultipurpose> LaserMultipurposeStore { get; private set; }

    public BlockStore<AdvCannonFiringPiece> ApsFiringPieceStore { get; private set; }

    public BlockStore<JetController> JetControllers { get; private set; }

    public BlockStore<AiWeaponControlBlock> LocalWeaponControllerStore { get; private set; }

    public BlockStore<SmokeDispenser> SmokeDispenserStore { get; private set; }
    
    public BlockStore<EnemySimulator> EnemySimulatorStore { get; private set; }

    public BlockStore<LightFitting> LightFittingStore { get; private set; }

    public BlockStore<SpotLightFitting> SpotLightFittingStore { get; private set; }

    /// <summary>
    /// Maps an integer code to one of the value-bearing stores, returned through the IBlockStore
    /// interface. Codes 3 and 4 both give ResourceGathererStore, and codes 17 and 36 both give
    /// SteamBoilerControllerStore. A code without a case, such as 5, 16, a negative number or
    /// anything above 36, falls to default and gets a newly constructed BlockStore&lt;Block&gt;,
    /// not null.
    /// </summary>
    public IBlockStore GetBlockStore(int i)
    {
        IBlockStore blockStore = null;
        switch (i)
        {
            case 0:
                blockStore = BalloonStore;
                break;
            case 1:
                blockStore = DriveMaintainerStore;
                break;
            case 2:
                blockStore = AirPumpStore;
                break;
            case 3:
                blockStore = ResourceGathererStore;
                break;
            case 4:
                blockStore = ResourceGathererStore;
                break;
            case 6:
                blockStore = FuelRefineryStore;
                break;
            case 7:
                blockStore = TractorBeamStore;
                break;
            case 8:
                blockStore = HydrofoilStore;
                break;
            case 9:
                blockStore = PropulsionStore;
                break;
            case 10:
                blockStore = ShieldProjectorStore;
                break;
            case 11:
                blockStore = HeliumPumpStore;
                break;
            case 12:
                blockStore = SpotLightFittingStore;
                break;
            case 13:
                blockStore = AdvCannonLaserTargeterStore;
                break;
            case 14:
                blockStore = CramCannonLaserTargeterStore;
                break;
            case 15:
                blockStore = WarpControllerStore;
                break;
            case 17:
                blockStore = SteamBoilerControllerStore;
                break;
            case 18:
                blockStore = FuelEngineStore;
                break;
            case 19:
                blockStore = SailBlockStore;
                break;
            case 20:
                blockStore = AdvCannonAmmoIntakeStore;
                break;
            case 21:
                blockStore = AllAmmoControllersStore;
                break;
            case 22:
                blockStore = AiWirelessTransmitterStore;
                break;
            case 23:
                blockStore = AiWirelessReceiverStore;
                break;
            case 24:
                blockStore = AIAimPointStore;
                break;
            case 25:
                blockStore = DetectionComponents;
                break;
            case 26:
                blockStore = MainframeStore;
                break;
            case 27:
                blockStore = LaserColorerStore;
                break;
            case 28:
                blockStore = LaserMissileDefenceStore;
                break;
            case 29:
                blockStore = ParticleCannonStore;
                break;
            case 30:
                blockStore = LightFittingStore;
                break;
            case 31:
                blockStore = SimpleLaserStore;
                break;
            case 32:
                blockStore = SmokeGeneratorStore;
                break;
            case 33:
                blockStore = HologramProjectorStore;
                break;
            case 34:
                blockStore = PosterHolderStore;
                break;
            case 35:
                blockStore = ElectricEngineStore;
                break;
            case 36:
                blockStore = SteamBoilerControllerStore;
                break;
            default:
                // A new store is built on each call here, so two calls with an unknown code return
                // different objects.
                blockStore = new BlockStore<Block>();
                break;
        }
        return blockStore;
    }

    public BlockStore<BalloonDeployer> BalloonStore { get; private set; }

    public BlockStore<ResourceContainer> ResourceContainers { get; private set; }

    public BlockStore<EngineModelBlock> FuelEngineStore { get; private set; }

    public BlockStore<ShieldProjector> ShieldProjectorStore { get; private set; }

    public BlockModuleStore<IPropulsionModule> PropulsionStore { get; private set; }

    public BlockStore<Hydrofoil> HydrofoilStore { get; private set; }

    public BlockStore<PIDGP> GeneralPurposePidStore { get; private set; }

    public BlockStore<MissileBlockLuaTransceiver> MissileLuaTransceiverStore { get; private set; }

    public BlockStore<DriveMaintainer> DriveMaintainerStore { get; private set; }

    /// <summary>
    /// This property is get-only, so the constructor is the only place it can be assigned.
    /// </summary>
    public BlockStore<MissileWirelessTransmitter> MissileWirelessTransmitterStore { get; }

    public BlockStore<LaunchpadAbstract> MissileLaunchPadStore { get; private set; }

    public BlockStore<MissileBlockLaser> MissileLaserStore { get; private set; }

    public BlockStore<AirPump> AirPumpStore { get; private set; }

    public BlockStore<HeliumPump> HeliumPumpStore { get; private set; }

    public BlockStore<ResourceGathererAbstract> ResourceGathererStore { get; private set; }

    public BlockStore<TractorBeam> TractorBeamStore { get; private set; }

    public BlockStore<Spinners> SpinnersStore { get; private set; }

    public BlockStore<TelescopicPiston> PistonsStore { get; private set; }

    public BlockStore<FireControlComputer> FireControlComputerStore { get; private set; }

    public BlockStore<Chair> ChairStore { get; private set; }

    public BlockStore<SteamBoiler> SteamBoilerStore { get; private set; }

    public BlockStore<ConstructableController> ControllerStore { get; private set; }

    public BlockStore<AIMainframe> MainframeStore { get; private set; }

    public BlockStore<ElectricEngine> ElectricEngineStore { get; private set; }

    public BlockStore<AIAerialMovementCard> AerialAiStore { get; private set; }

    public BlockStore<SeltaVel.Blocks.BlueprintSpawner.Spawner> BlueprintSpawnerStore { get; private set; }

    public BlockStore<ControlBlock> AcbStore { get; private set; }

    public BlockStore<AIFlagPost> AIFlagPostStore { get; private set; }

    public BlockStore<AcbController> AcbControllerStore { get; private set; }

    public BlockStore<VideoController> VideoControllerStore { get; private set; }

    public BlockStore<AdvAmmoController> AllAmmoControllersStore { get; private set; }

    public BlockStore<WirelessCamera> WirelessCameraStore { get; private set; }

    public BlockStore<SignPost> SignPostStore { get; private set; }

    public BlockStore<SubvehicleSpawner> SubvehicleSpawnerStore { get; private set; }

    public BlockStore<HeartStone> HeartstoneStore { get; private set; }

    public BlockStore<Antenna> AntennaStore { get; private set; }

    public BlockStore<SpawnBeacon> AvatarRespawnerStore { get; private set; }

    public BlockStore<TeleportPad> AvatarTeleporterStore { get; private set; }

    public BlockStore<RepairOther> RepairOtherStore { get; private set; }

    public BlockStore<RepairSelf> RepairSelfStore { get; private set; }

    public BlockStore<FortressTurbine> FortressTurbinesStore { get; private set; }

    public BlockStore<SailWinch> WinchStore { get; private set; }

    public BlockStore<HeatDecoy> HeatDecoyStore { get; private set; }

    public BlockStore<SonarDecoy> SonarDecoyStore { get; private set; }

    public BlockStore<RadarDecoy> RadarDecoyStore { get; private set; }

    public BlockStore<PoweredDecoy> PoweredDecoyStore { get; private set; }

    public BlockStore<AIWirelessReciever> AiWirelessReceiverStore { get; private set; }

    public BlockStore<AIWirelessTransmitter> AiWirelessTransmitterStore { get; private set; }

    /// <summary>
    /// This property is get-only like MissileWirelessTransmitterStore and is assigned only in the
    /// constructor.
    /// </summary>
    public BlockStore<MissileWirelessReceiver> MissileWirelessReceiverStore { get; }

    public BlockStore<FuelRefineryStill> FuelRefineryStore { get; private set; }

    public BlockStore<HologramProjector> HologramProjectorStore { get; private set; }

    public BlockStore<VideoBlock> VideoScreenStore { get; private set; }

    public BlockStore<WorldWarCannon> SimpleCannonStore { get; private set; }

    public BlockStore<WorldWarCannonCustomShells> SimpleWeaponsWithApsShellsStore { get; private set; }

    public BlockStore<PosterHolder> PosterHolderStore { get; private set; }

    public BlockStore<AdvCannonLaserTargeter> AdvCannonLaserTargeterStore { get; private set; }

    public BlockStore<CannonLaserTargetter> CramCannonLaserTargeterStore { get; private set; }

    public BlockStore<SteamBoilerController> SteamBoilerControllerStore { get; private set; }

    public BlockStore<SteamCrankGearbox> SteamCrankGearboxStore { get; private set; }

    public BlockStore<SteamCrankTransmission> SteamCrankTransmissionGearStore { get; private set; }

    public BlockStore<SteamCrankMotor> SteamCrankMotorStore { get; private set; }

    public BlockStore<SailBlock> SailBlockStore { get; private set; }

    public BlockStore<AdvCannonAmmoIntake> AdvCannonAmmoIntakeStore { get; private set; }

    public BlockStore<AIAimPointSelection> AIAimPointStore { get; private set; }

    public BlockStore<LaserColorer> LaserColorerStore { get; private set; }

    public BlockStore<LaserMissileDefence> LaserMissileDefenceStore { get; private set; }

    public BlockStore<ParticleCannon> ParticleCannonStore { get; private set; }

    public BlockStore<Laser> SimpleLaserStore { get; private set; }

    public BlockStore<SmokeGenerator> SmokeGeneratorStore { get; private set; }

    public BlockStore<Block> MeleeWeaponsStore { get; private set; }

    /// <summary>
    /// Returns x as the summed antenna weight and y as the weight-averaged height of the antennas
    /// relative to the main hull's centre of mass. Example: one antenna with 2 dishes at height 4
    /// and one with no dishes at height -2 give weights 3 and 1, a total of 4, and a weighted sum
    /// of 12 - 2 = 10. The result is (4, 2.5).
    /// </summary>
    public Vector2 GetAntennaAbility()
    {
        float totalWeight = 0f;
        float averageHeight = 0f;
        foreach (Antenna block in AntennaStore.Blocks)
        {
            // Each antenna counts as 1 plus 1 per dish on its node, so even an antenna with no
            // dishes adds weight.
            float weight = (float) block.Node.dishes.Count + 1f;
            totalWeight += weight;
            // This builds the weighted sum of heights. It becomes a mean only after the division
            // below.
            averageHeight += (float) block.GetPositionRelativeToCentreOfMassOfMainHull().y*weight;
        }
        // Since every antenna weighs at least 1, totalWeight is zero only when there are no
        // antennas. The division is skipped then, and the result is (0, 0) rather than NaN from
        // 0/0.
        if ((double) totalWeight > 0.0)
            averageHeight /= totalWeight;
        else
            averageHeight = 0.0f;
        return new Vector2(totalWeight, averageHeight);
    }

    public override void LinkUpExternallyPriorToBlocksInitialising()
    {
        // Each call replaces any catalogue already held. EntireBlockCatalogue reads null until
        // this has run at least once.
        EntireBlockCatalogue = new BlockCatalogue();
    }

    protected override void CleanUp(CleanUpPhase phase)
    {
        // Any phase other than Full returns here, leaving the catalogue and every store untouched.
        if (phase != CleanUpPhase.Full)
            return;
        // The result of the catalogue's own CleanUp is stored back into the property, so whatever
        // object that call returns becomes the catalogue afterwards.
        EntireBlockCatalogue = EntireBlockCatalogue.CleanUp();
        ControlSurfaceBlocks.CleanUp();
        SoundBlocks.CleanUp();
        BalloonStore.CleanUp();
        ResourceContainers.CleanUp();
        FuelEngineStore.CleanUp();
        ShieldProjectorStore.CleanUp();
        PropulsionStore.CleanUp();
        HydrofoilStore.CleanUp();
        GeneralPurposePidStore.CleanUp();
        MissileLuaTransceiverStore.CleanUp();
        DriveMaintainerStore.CleanUp();
        MissileLaunchPadStore.CleanUp();
        MissileLaserStore.CleanUp();
        AirPumpStore.CleanUp();
        HeliumPumpStore.CleanUp();
        ResourceGathererStore.CleanUp();
        TractorBeamStore.CleanUp();
        SpinnersStore.CleanUp();
        PistonsStore.CleanUp();
        FireControlComputerStore.CleanUp();
        ChairStore.CleanUp();
        SteamBoilerStore.CleanUp();
        ControllerStore.CleanUp();
        MainframeStore.CleanUp();
        ElectricEngineStore.CleanUp();
        AerialAiStore.CleanUp();
        BlueprintSpawnerStore.CleanUp();
        AIFlagPostStore.CleanUp();
        AcbStore.CleanUp();
        AcbControllerStore.CleanUp();
        VideoControllerStore.CleanUp();
        AllAmmoControllersStore.CleanUp();
        WirelessCameraStore.CleanUp();
        SubvehicleSpawnerStore.CleanUp();
        HeartstoneStore.CleanUp();
        AntennaStore.CleanUp();
        AvatarRespawnerStore.CleanUp();
        AvatarTeleporterStore.CleanUp();
        RepairOtherStore.CleanUp();
        RepairSelfStore.CleanUp();
        FortressTurbinesStore.CleanUp();
        WinchStore.CleanUp();
        HeatDecoyStore.CleanUp();
        SonarDecoyStore.CleanUp();
        RadarDecoyStore.CleanUp();
        PoweredDecoyStore.CleanUp();
        AiWirelessReceiverStore.CleanUp();
        AiWirelessTransmitterStore.CleanUp();
        FuelRefineryStore.CleanUp();
        HologramProjectorStore.CleanUp();
        VideoScreenStore.CleanUp();
        SimpleWeaponsWithApsShellsStore.CleanUp();
        PosterHolderStore.CleanUp();
        AdvCannonLaserTargeterStore.CleanUp();
        CramCannonLaserTargeterStore.CleanUp();
        SteamBoilerControllerStore.CleanUp();
        SteamCrankGearboxStore.CleanUp();
        SteamCrankTransmissionGearStore.CleanUp();
        SteamCrankMotorStore.CleanUp();
        SailBlockStore.CleanUp();
        AdvCannonAmmoIntakeStore.CleanUp();
        AIAimPointStore.CleanUp();
        LaserColorerStore.CleanUp();
        LaserMissileDefenceStore.CleanUp();
        ParticleCannonStore.CleanUp();
        SimpleLaserStore.CleanUp();
        SmokeGeneratorStore.CleanUp();
        SignPostStore.CleanUp();
    }
}
