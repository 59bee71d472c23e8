/*
 * Declares typed block registries in which each property returns a container holding blocks of one
 * kind, so code can reach, for example, every antenna or every sail block by type. Most are
 * BlockStore over a block class; interface-keyed sets use ClassWithList, and propulsion uses
 * BlockModuleStore. GetBlockStore gives an untyped IBlockStore view chosen by integer index. A
 * second, narrower interface declares a few more stores and repeats the catalogue property, and
 * both derive from the restricted module interface.
 */
using UnityEngine;
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Blocks.BlueprintSpawner;
using SeltaVel.Blocks.Decorative;
using SeltaVel.Blocks.Feet;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Blocks.SoundBlocks;
using SeltaVel.Blocks.Tutorials;
using SeltaVel.Blocks.Weapons;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.ResourceGatherer;
using SeltaVel.Blocks;
using SeltaVel.Blocks.StatesAndTriggers;
using SeltaVel.Blocks.SubvehicleSpawning;
using SeltaVel.Ftd.Blocks_AI;
using SeltaVel.Ftd.Detection.Datas;
using SeltaVel.Ftd.Factories;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Common.Controls;

public interface IBlockToConstructBlockTypeStorage : SeltaVel.Modding.IRestrictedModuleInterface
{
    /// <summary>
    /// The whole block catalogue, declared here and again on the Specific interface so that either
    /// view can reach it.
    /// </summary>
    IBlockCatalgoue EntireBlockCatalogue { get; }

    Vector2 GetAntennaAbility();


    /// <summary>
    /// Returns the store at an integer index as IBlockStore, so the logic values and positions of
    /// its elements can be read and set without naming the block class.
    /// </summary>
    IBlockStore GetBlockStore(int i);


    /// <summary>
    /// Each BlockStore property holds blocks of its type argument, and that argument may be a base
    /// class shared by several block classes.
    /// </summary>
    BlockStore<TextBlock> TextBlocks { get; }
    //Feet Stores
    BlockStore<StickyFoot> StickyFeet { get; }
    //Motion Control Blocks
    BlockStore<WarpDriveController> WarpControllerStore { get; }
    BlockStore<JetController> JetControllers { get; }
    /// <summary>
    /// The element type is EngineModelBlock, so entries are of that class or of a class derived
    /// from it.
    /// </summary>
    BlockStore<EngineModelBlock> FuelEngineStore { get; }
    //IO Blocks
    BlockStore<LightFitting> LightFittingStore { get; }
    BlockStore<SpotLightFitting> SpotLightFittingStore { get; }
    BlockStore<LaserMultipurpose> LaserMultipurposeStore { get; }
    BlockStore<SmokeDispenser> SmokeDispenserStore { get; }
    BlockStore<EnemySimulator> EnemySimulatorStore { get; }
    BlockStore<Hydrofoil> HydrofoilStore { get; }
    BlockStore<DriveMaintainer> DriveMaintainerStore { get; }
    BlockStore<PIDGP> GeneralPurposePidStore { get; }
    BlockStore<FireControlComputer> FireControlComputerStore { get; }
    BlockStore<BalloonDeployer> BalloonStore { get; }
    BlockStore<Chair> ChairStore { get; }
    BlockStore<ConstructableController> ControllerStore { get; }
    BlockStore<AIMainframe> MainframeStore { get; }


    BlockStore<ElectricEngine> ElectricEngineStore { get; }
    BlockStore<AIAerialMovementCard> AerialAiStore { get; }
    BlockStore<ShieldProjector> ShieldProjectorStore { get; }
    BlockStore<TractorBeam> TractorBeamStore { get; }
    BlockStore<AirPump> AirPumpStore { get; }
    BlockStore<HeliumPump> HeliumPumpStore { get; }
    BlockStore<Spinners> SpinnersStore { get; }
    BlockStore<TelescopicPiston> PistonsStore { get; }
    BlockStore<AIFlagPost> AIFlagPostStore { get; }
    BlockStore<ControlBlock> AcbStore { get; }
    BlockStore<AcbController> AcbControllerStore { get; }
    BlockStore<VideoController> VideoControllerStore { get; }
    /// <summary>
    /// Same element type as AmmoControllerStore on the Specific interface.
    /// </summary>
    BlockStore<AdvAmmoController> AllAmmoControllersStore { get; }
    BlockStore<WirelessCamera> WirelessCameraStore { get; }
    BlockStore<SignPost> SignPostStore { get; }
    BlockStore<SubvehicleSpawner> SubvehicleSpawnerStore { get; }
    BlockStore<SeltaVel.Blocks.Heartstones.HeartStone> HeartstoneStore { get; }
    BlockStore<HeatDecoy> HeatDecoyStore { get; }
    BlockStore<SonarDecoy> SonarDecoyStore { get; }
    BlockStore<RadarDecoy> RadarDecoyStore { get; }
    BlockStore<PoweredDecoy> PoweredDecoyStore { get; }
    BlockStore<Antenna> AntennaStore { get; }
    BlockStore<AdvCannonFiringPiece> ApsFiringPieceStore { get; }
    /// <summary>
    /// Typed to an abstract class, so every entry is some concrete subclass of
    /// ResourceGathererAbstract. The launch pad store further down works the same way with
    /// LaunchpadAbstract.
    /// </summary>
    BlockStore<ResourceGathererAbstract> ResourceGathererStore { get; }
    BlockStore<SpawnBeacon> AvatarRespawnerStore { get; }
    BlockStore<TeleportPad> AvatarTeleporterStore { get; }
    BlockStore<Spawner> BlueprintSpawnerStore { get; }
    BlockStore<RepairOther> RepairOtherStore { get; }
    BlockStore<RepairSelf> RepairSelfStore { get; }
    BlockStore<SailWinch> WinchStore { get; }
    BlockStore<MissileBlockLaser> MissileLaserStore { get; }
    BlockStore<FortressTurbine> FortressTurbinesStore { get; }
    /// <summary>
    /// Unlike the stores around it, this is a BlockModuleStore over the IPropulsionModule
    /// interface, so it holds modules rather than blocks of one class.
    /// </summary>
    BlockModuleStore<SeltaVel.Common.Controls.IPropulsionModule> PropulsionStore { get; }

    BlockStore<AIWirelessReciever> AiWirelessReceiverStore { get; }
    BlockStore<AIWirelessTransmitter> AiWirelessTransmitterStore { get; }
    BlockStore<MissileWirelessReceiver> MissileWirelessReceiverStore { get; }
    BlockStore<MissileWirelessTransmitter> MissileWirelessTransmitterStore { get; }
    BlockStore<LaunchpadAbstract> MissileLaunchPadStore { get; }

    BlockStore<MissileBlockLuaTransceiver> MissileLuaTransceiverStore { get; }

    BlockStore<FuelRefineryStill> FuelRefineryStore { get; }
    BlockStore<ResourceContainer> ResourceContainers { get; }
    BlockStore<AiWeaponControlBlock> LocalWeaponControllerStore { get; }
    BlockStore<ControlSurfacePivot> ControlSurfacePivotStore { get; }
    BlockStore<CannonFiringPiece> CRAMFiringPieceStore { get; }
    BlockStore<MissileControl> MissileControlStore { get; }
    BlockStore<RTG> RTGStore { get; }

    /// <summary>
    /// ClassWithList sets are keyed by an interface, so blocks of unrelated classes can share one
    /// set as long as they implement it.
    /// </summary>
    ClassWithList<IDetonatable> DetonatableStore { get; }
    /// <summary>
    /// Typed to the base Block class, so the element type does not tell which blocks belong here.
    /// MeleeWeaponsStore and HelibladeStore are typed the same way.
    /// </summary>
    BlockStore<Block> RendersWhenHudExtended { get; }

    /// <summary>
    /// RetrorelectableParts, Sonars and Radars all hold IRetroReflectable, so only the property
    /// used, not the element type, separates the three sets.
    /// </summary>
    ClassWithList<IRetroReflectable> RetrorelectableParts { get; }

    ClassWithList<IRetroReflectable> Sonars { get; }

    ClassWithList<IRetroReflectable> Radars { get; }

    BlockStore<AiDetectionComponent> DetectionComponents { get; }

    BlockStore<RadarBuoyHolder> RadarBuoyHolders { get; }
    BlockStore<SonarBuoyHolder> SonarBuoyHolders { get; }


    BlockStore<AISensorScrambler> SensorScramblers { get; }

    ClassWithList<ISoundBlock> SoundBlocks { get; }

    ClassWithList<IControlSurface> ControlSurfaceBlocks { get; }

    BlockStore<HologramProjector> HologramProjectorStore { get; }

    BlockStore<VideoBlock> VideoScreenStore { get; }

    BlockStore<WorldWarCannon> SimpleCannonStore { get; }
    BlockStore<WorldWarCannonCustomShells> SimpleWeaponsWithApsShellsStore { get; }

    BlockStore<PosterHolder> PosterHolderStore { get; }
    BlockStore<AdvCannonLaserTargeter> AdvCannonLaserTargeterStore { get; }
    BlockStore<CannonLaserTargetter> CramCannonLaserTargeterStore { get; }

    BlockStore<SteamBoilerController> SteamBoilerControllerStore { get; }
    BlockStore<SteamCrankGearbox> SteamCrankGearboxStore { get; }
    BlockStore<SteamCrankTransmission> SteamCrankTransmissionGearStore { get; }
    BlockStore<SteamCrankMotor> SteamCrankMotorStore { get; }
    /// <summary>
    /// SailBlock is also the element type of SailStore on the Specific interface.
    /// </summary>
    BlockStore<SailBlock> SailBlockStore { get; }

    BlockStore<AdvCannonAmmoIntake> AdvCannonAmmoIntakeStore { get; }
    //AIAimPointSelection
    BlockStore<AIAimPointSelection> AIAimPointStore { get; }

    BlockStore<LaserColorer> LaserColorerStore { get; }
    BlockStore<LaserMissileDefence> LaserMissileDefenceStore { get; }
    BlockStore<ParticleCannon> ParticleCannonStore { get; }
    BlockStore<Laser> SimpleLaserStore { get; }
    BlockStore<SmokeGenerator> SmokeGeneratorStore { get; }
    BlockStore<Block> MeleeWeaponsStore { get; }
    BlockStore<DriveWheel> DriveWheelStore { get; }
    BlockStore<TurnWheel> TurnWheelStore { get; }
    BlockStore<SeltaVel.Blocks.Decorative.Mimic> MimicStore { get; }
}
/// <summary>
/// Companion interface with a paint-and-size list keyed by I_blockNeedingPaintAndSize and a few
/// further stores, also derived from the restricted module interface.
/// </summary>
public interface IBlockToConstructBlockTypeStorageSpecific : SeltaVel.Modding.IRestrictedModuleInterface
{
    ClassWithList<I_blockNeedingPaintAndSize> BlocksNeedingPaintingAndSizing{get;}

    BlockStore<Block> HelibladeStore{get;}
    BlockStore<SailBlock> SailStore{get;}

    BlockStore<LaserTransceiver> LaserTransceiverStore{get;}
    BlockStore<AdvAmmoController> AmmoControllerStore{get;}
    BlockStore<BigRudder> RudderSegments{get;}


    /// <summary>
    /// Same name and type as on the main interface, so a class implementing both can satisfy the
    /// two with a single public property.
    /// </summary>
    IBlockCatalgoue EntireBlockCatalogue { get; }

}
