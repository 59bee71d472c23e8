/*
 * Gives restricted access to a collection of node sets, with one strongly typed property per
 * system, such as AI, steam boilers, pipes and valves, missiles, engines, lasers, sails, warp
 * drives and ring shields. DictionaryOfAllSets returns a DictionaryOfTypesWithConstructor
 * parameterised by MainConstruct alongside the named sets.
 */
using SeltaVel.Blocks.Heartstones;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Blocks.RingShields;
using SeltaVel.Core.Collections;
using SeltaVel.Modding;
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Ftd.BasicResources.Resources;

public interface IConstructHeadlessSetRestricted : IRestrictedModuleInterface
{
    DictionaryOfTypesWithConstructor<MainConstruct> DictionaryOfAllSets { get; }
    AiNodeSet AiNodes { get; }
    SteamBoilerNodeSet BoilerNodes { get; }
    SteamPipeNodeSet SteamPipeNodes { get; }
    MissileNodeSet MissileNodes { get; }
    FuelEngineNodeSet FuelEngineNodes { get; }
    ExhaustNodeSet ExhaustNodes { get; }
    DrillNodeSet DrillNodes { get; }
    ElectricEngineNodeSet ElectricEngineNodes { get; }
    HeartStoneNodeSet HeartStoneNodes { get; }
    FuelRefineryNodeSet FuelRefineryNodes { get; }
    JetNodeSet JetNodes { get; }
    ControlSurfaceNodeSet ControlSurfaceNodes { get; }
    CramNodeSet CramNodes { get; }
    /// <summary>
    /// This property shares its name with its type, which C# allows. Inside an implementing class,
    /// a bare AdvCannonNodeSet is resolved by context as either the property or the type.
    /// </summary>
    AdvCannonNodeSet AdvCannonNodeSet { get; }
    LaserCombinerNodeSet LaserCombinerNodes { get; }
    LaserNodeSet LaserNodes { get; }
    AdvAmmoNodeSet AdvAmmoNodes { get; }
    AntennaNodeSet AntennaNodes { get; }
    HeliSpinnerNodeSet HeliSpinnerNodes { get; }
    SteamTurbineNodeSet SteamTurbineNodes { get; }
    SteamCrankNodeSet SteamCrankNodes { get; }
    SteamValveNodeSet SteamValveNodes { get; }
    SailNodeSet SailNodes { get; }
    ParticleCannonNodeSet ParticleCannonNodes { get; }
    WarpDriveNodeSet WarpDriveNodes { get; }
    RingShieldNodeSet RingShieldNodes { get; }
}
