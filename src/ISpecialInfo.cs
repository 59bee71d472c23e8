/*
 * A settable summary of a construct's capabilities: speed and altitude limits, repair, resource
 * gathering, steam and engine power, antennas and spawners, material and energy with their
 * capacities, procurement, production, mass, travel restrictions and volumes, plus an integer
 * VERSION.
 */
using SeltaVel.Common;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;

public interface ISpecialInfo
{
	float TopSpeed { get; set; }

	float MaxAltitude { get; set; }

	int VERSION { get; set; }

	float RepairOther { get; set; }

	float RepairSelf { get; set; }

	float ResourceGatherers { get; set; }

	float AverageMaterialToSteamPower { get; set; }

	float SteamPower { get; set; }

	float SteamTurbinePower { get; set; }

	float EnginePower { get; set; }

	float EngineFuelBurnPerPower { get; set; }

	float Antennas { get; set; }

	float BlueprintSpawner { get; set; }

	float SpawnBeacon { get; set; }

	float Teleporter { get; set; }

	float Material { get; set; }

	float TotalFirepower { get; set; }

	RepairMode RepairMode { get; set; }

	float StateOfRepair { get; set; }

	float AntennaHeight { get; set; }

	float MaterialCapacity { get; set; }

	float HeartStones { get; set; }

	float Mass { get; set; }

	ResourceProcurement MaterialProcurement { get; set; }

	ResourceProcurement EnergyProcurement { get; set; }

	float CommodityProductionPerSecond { get; set; }

	float CommodityProductionEfficiency { get; set; }

	/// <summary>
	/// Three costs of reaching top speed: power per step, fuel per step, and material per second
	/// for steam, propellers and jets.
	/// </summary>
	float PowerPerStepUsedToAchieveTopSpeed { get; set; }

	float FuelPerStepUsedToAchieveTopSpeed { get; set; }

	float MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets { get; set; }

	float Energy { get; set; }

	float EnergyCapacity { get; set; }

	ForceTravelRestrictions TravelRestrictions { get; set; }

	float AliveVolume { get; set; }

	float RTGVolume { get; set; }
}
