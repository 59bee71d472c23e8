/*
 * Static helpers that reset, refill, clamp and copy the resource, repair and performance fields of
 * ConstructableSpecialInfo records, plus one that empties a Force's ZENLELIX material. Every
 * method changes the record it is given in place and holds no state of its own.
 * ClampAllResourcesToMax is the only method that returns a value: the overflow it trimmed,
 * measured in material. The two-record methods read one record and write the other; most write
 * their first argument, but DuplicateForce writes its second.
 */
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using UnityEngine;
using SeltaVel.Core.ConstructSpecialInfo;

public static class ZenlelixAmmender
{
    /// <summary>
    /// Only the material on the Force's ZENLELIX is cleared; energy and every other field keep
    /// their values.
    /// </summary>
    public static void SetRawResourceEmpty(Force f)
    {
        f.ZENLELIX.Material = 0;
    }

    public static void RemoveState(ConstructableSpecialInfo ZENLELIX)
    {
        // Damage and stored resources go to zero, but StateOfRepair is set to 1 rather than 0,
        // unlike MakeDead and RetrofitThisForce, which zero it.
        ZENLELIX.ExtraDamage = 0f;
        ZENLELIX.StateOfRepair = 1f;
        ZENLELIX.Material = 0f;
        ZENLELIX.Energy = 0f;
    }

    /// <summary>
    /// Any overflow is reported in material units. Example: Material 120 with MaterialCapacity 100
    /// adds 20 and leaves Material at 100. Energy 250 with EnergyCapacity 200 adds 50 divided by
    /// FuelConstants.EnergyPerMaterial and leaves Energy at 200. A value at or below its capacity
    /// adds 0 and is left unchanged.
    /// </summary>
    public static float ClampAllResourcesToMax(ConstructableSpecialInfo ZENLELIX)
    {
        float materialExcess = 0f;

        // Material
        materialExcess += System.Math.Max(0f, ZENLELIX.Material - ZENLELIX.MaterialCapacity);
        ZENLELIX.Material = Mathf.Min(ZENLELIX.Material, ZENLELIX.MaterialCapacity);

        // Energy, converted to material
        materialExcess += System.Math.Max(0f, ZENLELIX.Energy - ZENLELIX.EnergyCapacity) / FuelConstants.EnergyPerMaterial;
        ZENLELIX.Energy = Mathf.Min(ZENLELIX.Energy, ZENLELIX.EnergyCapacity);

        return materialExcess;
    }

    public static void SetResourceFull(ConstructableSpecialInfo ZENLELIX)
    {
        // Each stock is its capacity scaled by its procurement fraction. For example,
        // MaterialCapacity 200 with MaterialProcurement0to1 0.5 gives Material 100. The product is
        // not clamped to capacity.
        ZENLELIX.Material = ZENLELIX.MaterialCapacity * ZENLELIX.MaterialProcurement0to1;
        ZENLELIX.Energy = ZENLELIX.EnergyCapacity * ZENLELIX.EnergyProcurement0to1;
    }

    public static void SetToBuiltResources(ConstructableSpecialInfo ZENLELIX)
    {
        // Stocks are set by the same capacity-times-fraction formula that SetResourceFull uses.
        ZENLELIX.Material = ZENLELIX.MaterialCapacity * ZENLELIX.MaterialProcurement0to1;
        ZENLELIX.Energy = ZENLELIX.EnergyCapacity * ZENLELIX.EnergyProcurement0to1;
    }

    /// <summary>
    /// The five fields saved here belong to toTake. They are written back after CopyFrom, so
    /// whatever CopyFrom puts in them is replaced by toTake's own earlier values.
    /// </summary>
    public static void CopyOverNonStateStuff(ConstructableSpecialInfo toTake, ConstructableSpecialInfo toGive)
    {
        var material = toTake.Material;
        var energy = toTake.Energy;
        var repairMode = toTake.RepairMode;
        var extraDamage = toTake.ExtraDamage;
        var supplyType = toTake.SupplyType;

        // The source passed to CopyFrom is toGive's ZENLELIX member, not toGive itself.
        toTake.CopyFrom(toGive.ZENLELIX);

        toTake.Material = material;
        toTake.Energy = energy;
        toTake.RepairMode = repairMode;
        toTake.ExtraDamage = extraDamage;
        toTake.SupplyType = supplyType;
    }

    /// <summary>
    /// Only these five fields move from toGive into toTake. Material, ExtraDamage and the capacity
    /// fields are left as toTake had them.
    /// </summary>
    public static void CopyOverOnlyTheStateStuffWhenRetrofittingForce(ConstructableSpecialInfo toTake, ConstructableSpecialInfo toGive)
    {
        toTake.Energy = toGive.Energy;
        toTake.RepairMode = toGive.RepairMode;
        toTake.SupplyType = toGive.SupplyType;
        toTake.SpeedSetting = toGive.SpeedSetting;
        toTake.FuelProductionOnOff = toGive.FuelProductionOnOff;
    }

    /// <summary>
    /// Speed, altitude, antenna height, engine, steam and Cje figures are taken from definition.
    /// Stocks, capacities, repair state and the player settings such as SpeedSetting and the
    /// priorities are not touched.
    /// </summary>
    public static void RetrofitToThisBlueprint(ConstructableSpecialInfo retrofitted, ConstructableSpecialInfo definition)
    {
        retrofitted.TopSpeed = definition.TopSpeed;
        retrofitted.CruiseSpeed = definition.CruiseSpeed;
        retrofitted.MaxAltitude = definition.MaxAltitude;

        retrofitted.PowerPerStepUsedToAchieveTopSpeed = definition.PowerPerStepUsedToAchieveTopSpeed;
        retrofitted.FuelPerStepUsedToAchieveTopSpeed = definition.FuelPerStepUsedToAchieveTopSpeed;
        retrofitted.MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets = definition.MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets;

        retrofitted.PowerPerStepUsedToAchieveCruiseSpeed = definition.PowerPerStepUsedToAchieveCruiseSpeed;
        retrofitted.FuelPerStepUsedToAchieveCruiseSpeed = definition.FuelPerStepUsedToAchieveCruiseSpeed;
        retrofitted.MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets = definition.MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets;

        retrofitted.AntennaHeight = definition.AntennaHeight;

        retrofitted.EngineFuelBurnPerPower = definition.EngineFuelBurnPerPower;
        retrofitted.EnginePower = definition.EnginePower;
        retrofitted.MaximumElectricEngineBatterySupply = definition.MaximumElectricEngineBatterySupply;

        retrofitted.SteamTurbinePower = definition.SteamTurbinePower;
        retrofitted.SteamPower = definition.SteamPower;
        retrofitted.AverageMaterialToSteamPower = definition.AverageMaterialToSteamPower;

        retrofitted.CjeGeneratorEnergyOutput = definition.CjeGeneratorEnergyOutput;
        retrofitted.CjeGeneratorEnergyOutputEfficiency = definition.CjeGeneratorEnergyOutputEfficiency;
        retrofitted.CjeGeneratorPowerOutput = definition.CjeGeneratorPowerOutput;
        retrofitted.CjeGeneratorPowerOutputEfficiency = definition.CjeGeneratorPowerOutputEfficiency;
    }

    /// <summary>
    /// This copies the same speed and per-step cost fields as RetrofitToThisBlueprint, but leaves
    /// out MaxAltitude, AntennaHeight and the engine, steam and Cje figures.
    /// </summary>
    public static void CopyOverTopSpeedAndCruiseSpeedInfo(ConstructableSpecialInfo retrofitted, ConstructableSpecialInfo definition)
    {
        retrofitted.TopSpeed = definition.TopSpeed;
        retrofitted.CruiseSpeed = definition.CruiseSpeed;

        retrofitted.PowerPerStepUsedToAchieveTopSpeed = definition.PowerPerStepUsedToAchieveTopSpeed;
        retrofitted.FuelPerStepUsedToAchieveTopSpeed = definition.FuelPerStepUsedToAchieveTopSpeed;
        retrofitted.MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets = definition.MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets;

        retrofitted.PowerPerStepUsedToAchieveCruiseSpeed = definition.PowerPerStepUsedToAchieveCruiseSpeed;
        retrofitted.FuelPerStepUsedToAchieveCruiseSpeed = definition.FuelPerStepUsedToAchieveCruiseSpeed;
        retrofitted.MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets = definition.MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets;
    }

    /// <summary>
    /// The direction is from toDupe into dupe. The first parameter is only read.
    /// </summary>
    public static void DuplicateForce(ConstructableSpecialInfo toDupe, ConstructableSpecialInfo dupe)
    {
        dupe.TopSpeed = toDupe.TopSpeed;
        dupe.CruiseSpeed = toDupe.CruiseSpeed;
        dupe.MaxAltitude = toDupe.MaxAltitude;
        dupe.AntennaHeight = toDupe.AntennaHeight;
        // Repair, alive volume and extra damage are reset on the copy instead of being copied.
        // Material, Energy and their capacities are not written here, so dupe keeps whatever it
        // already held.
        dupe.StateOfRepair = 0;
        dupe.AliveVolume = 0;
        dupe.ExtraDamage = 0;

        dupe.PowerPerStepUsedToAchieveTopSpeed = toDupe.PowerPerStepUsedToAchieveTopSpeed;
        dupe.FuelPerStepUsedToAchieveTopSpeed = toDupe.FuelPerStepUsedToAchieveTopSpeed;
        dupe.MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets = toDupe.MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets;

        dupe.PowerPerStepUsedToAchieveCruiseSpeed = toDupe.PowerPerStepUsedToAchieveCruiseSpeed;
        dupe.FuelPerStepUsedToAchieveCruiseSpeed = toDupe.FuelPerStepUsedToAchieveCruiseSpeed;
        dupe.MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets = toDupe.MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets;

        dupe.EngineFuelBurnPerPower = toDupe.EngineFuelBurnPerPower;
        dupe.EnginePower = toDupe.EnginePower;
        dupe.MaximumElectricEngineBatterySupply = toDupe.MaximumElectricEngineBatterySupply;

        dupe.AverageMaterialToSteamPower = toDupe.AverageMaterialToSteamPower;
        dupe.SteamPower = toDupe.SteamPower;
        dupe.SteamTurbinePower = toDupe.SteamTurbinePower;

        dupe.CjeGeneratorEnergyOutput = toDupe.CjeGeneratorEnergyOutput;
        dupe.CjeGeneratorEnergyOutputEfficiency = toDupe.CjeGeneratorEnergyOutputEfficiency;
        dupe.CjeGeneratorPowerOutput = toDupe.CjeGeneratorPowerOutput;
        dupe.CjeGeneratorPowerOutputEfficiency = toDupe.CjeGeneratorPowerOutputEfficiency;

        // These are MaterialProcurement and EnergyProcurement, not the ...Procurement0to1 fields
        // that SetResourceFull reads.
        dupe.MaterialProcurement = toDupe.MaterialProcurement;
        dupe.EnergyProcurement = toDupe.EnergyProcurement;
        dupe.SpeedSetting = toDupe.SpeedSetting;

        dupe.ElectricEnginePriority = toDupe.ElectricEnginePriority;
        dupe.FuelEnginePriority = toDupe.FuelEnginePriority;
        dupe.SteamEnginePriority = toDupe.SteamEnginePriority;

        dupe.FuelEngineBatteryChargeFactor = toDupe.FuelEngineBatteryChargeFactor;
        dupe.SteamEngineBatteryChargeFactor = toDupe.SteamEngineBatteryChargeFactor;
        dupe.SteamTurbineBatteryChargeFactor = toDupe.SteamTurbineBatteryChargeFactor;
    }

    /// <summary>
    /// Every count, stock, capacity and Mass is zeroed. Unlike RetrofitThisForce, this also clears
    /// BlueprintSpawner, SpawnBeacon and Mass.
    /// </summary>
    public static void MakeDead(ConstructableSpecialInfo dead)
    {
        dead.StateOfRepair = 0;
        dead.AliveVolume = 0;
        dead.ExtraDamage = 0;
        dead.Material = 0;
        dead.Energy = 0;
        dead.MaterialCapacity = 0;
        dead.EnergyCapacity = 0;
        dead.Antennas = 0;
        dead.BlueprintSpawner = 0;
        dead.HeartStones = 0;
        dead.Mass = 0;
        dead.RepairOther = 0;
        dead.RepairSelf = 0;
        dead.ResourceGatherers = 0;
        dead.SpawnBeacon = 0;
        dead.Teleporter = 0;
        dead.RTGVolume = 0;
    }

    /// <summary>
    /// This zeroes the same repair, component-count and resource fields as MakeDead. It leaves
    /// BlueprintSpawner, SpawnBeacon, Mass and all speed and engine figures unchanged.
    /// </summary>
    public static void RetrofitThisForce(ConstructableSpecialInfo toRetrofit)
    {
        toRetrofit.AliveVolume = 0;
        toRetrofit.StateOfRepair = 0;
        toRetrofit.ResourceGatherers = 0;
        toRetrofit.RepairSelf = 0;
        toRetrofit.RepairOther = 0;
        toRetrofit.Teleporter = 0;
        toRetrofit.Antennas = 0;
        toRetrofit.HeartStones = 0;
        toRetrofit.RTGVolume = 0;

        // Clearing the capacities along with the stocks leaves the record with nothing stored and
        // no room to store anything.
        toRetrofit.Energy = 0;
        toRetrofit.Material = 0;
        toRetrofit.EnergyCapacity = 0;
        toRetrofit.MaterialCapacity = 0;
        toRetrofit.ExtraDamage = 0;
    }
}
