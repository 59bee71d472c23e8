/*
 * Serializable enums describing constructables: the kinds of special info a constructable reports,
 * and its state, type and initialisation stage.
 */
using System;

/// <summary>
/// Members take implicit values from 0 in declaration order, so RepairOther is 0, RepairSelf is 1
/// and SpareParts is 2; appending a member keeps existing values, while inserting one shifts every
/// later value.
/// </summary>
[Serializable]
public enum enumConstructableSpecialInfo
{
	RepairOther,
	RepairSelf,
	SpareParts,
	ResourceGatherers,
	OilDrills,
	SteamPower,
	SupplyChainIndex,
	EnginePower,
	EngineFuelBurnPerPower,
	Antennas,
	BlueprintSpawner,
	SpawnBeacon,
	Teleporter,
	Natural,
    TotalFirepower,
    RepairMode,
    FuelProductionOnOff,
    ExtraDamage,
    StateOfRepair,
    TopSpeed,
    MaxAltitude,
    QUAL_DamageAndAccuracyUnderFire,
    AntennaHeight,
    MaterialCapacity,
    SteamEnginePriority,
    ElectricEnginePriority,
    MaximumElectricEngineBatterySupply,
    SpeedSetting,
    ApsPower,
    HeartStones,
    Mass,
    MaterialProcurement,
    FuelEngineBatteryChargeFactor,
    SteamEngineBatteryChargeFactor,
    SteamTurbineBatteryChargeFactor,
    FuelEnginePriority,
    SupplyGroup,
    Ammo,
    CramPower,
    Fuel,
    LaserPower,
    CruiseSpeed,
    DumpPickupOnOff,
    MissilePower,
    FuelProcurement,
    CommodityProductionPerSecond,
    CommodityProductionEfficiency,
    PowerPerStepUsedToAchieveTopSpeed,
    Energy,
    EnergyCapacity,
    EnergyProcurement,
    MaterialsAsFuelPerMinute,
    TravelRestrictions,
    AliveVolume,
    MaterialsAsAmmoPerMinute,
    FuelPerStepUsedToAchieveTopSpeed,
    RTGVolume,
    SteamTurbinePower,
    AverageMaterialToSteamPower,
    MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets,
    VERSION,
    MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets,
    PowerPerStepUsedToAchieveCruiseSpeed,
    FuelPerStepUsedToAchieveCruiseSpeed,
    EffectiveHealthPerMaterialCost,
    PacPower,
    SimpleCannonPower,
    SimpleLaserPower,
    MeleePower,
    ArmorCostPercent,
    CjeGeneratorPowerOutput,
    CjeGeneratorPowerOutputEfficiency,
    CjeGeneratorEnergyOutput,
    CjeGeneratorEnergyOutputEfficiency,
    CjeGeneratorBatteryChargeFactor,
    CjeGeneratorPriority
}

/// <summary>
/// Lifecycle states of a constructable; normal is 0, the value of an unset field.
/// </summary>
public enum enumConstructableState
{
	normal,
	scrapping,
	dead,
	frozen,
	building
}

/// <summary>
/// Kinds of constructable; unknown is 0, so an unassigned field reads as unknown.
/// </summary>
public enum enumConstructableTypes
{
	unknown,
	vehicle,
	structure,
	fortress,
    subconstructable//only used when in placing mode
}

/// <summary>
/// Initialisation stages in ascending value; uninitialised is 0, so a new field starts there.
/// </summary>
public enum enumConstrutableInitialisationState
{
	uninitialised,
	stage1,
	initialised
}
