/*
 * Fills a ConstructableSpecialInfo record with summary figures for a MainConstruct, read from its
 * block stores, node sets and power system. UpdateSpecialInfo refreshes the broad set: power from
 * fuel engines, steam, jet generators and electric engines, material used as ammo and fuel,
 * effective health, counts of special blocks, mass and refining output.
 * UpdateTimeCriticalSpecialInfo refreshes repair state, alive volume, firepower and armour cost
 * share. A figure skipped in a call keeps the value the record already held. Firepower also reads
 * each latched drone's own record, so drone figures lag until the drone's own update has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Units;
using SeltaVel.Ftd.Constructs.Modules.All.
PartPhysics;
using SeltaVel.Ftd.Constructs.Modules.Main.Power;
using SeltaVel.Ftd.Constructs.Modules.Main.Weapons;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Rz.Blueprints;
using SeltaVel.ResourceGatherer;
using UnityEngine;
using SeltaVel.Core.ConstructSpecialInfo;
using SeltaVel.Blocks.SteamEngines;

namespace SeltaVel.Ftd.Constructs
{
    public static class ZenlelixUpdate
    {
        /// <summary>
        /// Calls UpdateToLatestVersion before any field is written. In a campaign, a construct with
        /// under 95% of its blocks alive skips the fuel engine, steam, jet, refining and electric
        /// engine updates, so those fields keep their earlier values. Every other figure here is
        /// refreshed on every call.
        /// </summary>
        public static void UpdateSpecialInfo(ConstructableSpecialInfo zenlelix, MainConstruct construct)
        {
            
            zenlelix.UpdateToLatestVersion();
        
            bool calcPostDeathPowerGen = !CheckIfIgnoreCertainCalcsDueToBeingDeadSpawn(construct);
        
            // Ammo and fuel rates, and fuel engine power, wait until SpawnTime.Since exceeds 2;
            // before that, those fields are left as they were.
            if(construct.SpawnTime.Since > 2)
            {
                if (calcPostDeathPowerGen)
                {
                    FuelEngineUpdate(zenlelix, construct);
                }
                CalculateAmmoAndFuelEquivalentUsage(zenlelix, construct);
            }
        
            CalculateTotalEffectiveHealth(zenlelix, construct);
        
            if(calcPostDeathPowerGen)
            {
                SteamPowerAndTurbineUpdate(zenlelix, construct);
            }

            if(calcPostDeathPowerGen)
            {
                JetGeneratorUpdate(zenlelix, construct);
            }

            // The x part of the returned vector is stored as Antennas and the y part as
            // AntennaHeight.
            var antennas = construct.iBlockTypeStorage.GetAntennaAbility();

            zenlelix.Antennas = antennas.x;    
            zenlelix.AntennaHeight = antennas.y;   

            zenlelix.SpawnBeacon = construct.iBlockTypeStorage.AvatarRespawnerStore.Count;
            zenlelix.Teleporter = construct.iBlockTypeStorage.AvatarTeleporterStore.Count;
            zenlelix.BlueprintSpawner = construct.iBlockTypeStorage.BlueprintSpawnerStore.Count;

            HarvestingStats(zenlelix, construct);

            zenlelix.Mass = (float) construct.PartPhysics.TotalMassInterface.TotalMass.UnitySimulationMass;
        
            zenlelix.RepairOther = construct.iBlockTypeStorage.RepairOtherStore.Count;
            zenlelix.RepairSelf = construct.iBlockTypeStorage.RepairSelfStore.Count;
        
            if (construct.iBlockTypeStorage.HeartstoneStore.Count > 0)
            {
                // Counts the extensions of the first stored heartstone's node plus one, so a
                // heartstone with 3 extensions gives 4; further heartstones in the store are not
                // read.
                zenlelix.HeartStones = construct.iBlockTypeStorage.HeartstoneStore.Blocks[0].Node.extensions.Count + 1;
            }
            else
            {
                zenlelix.HeartStones = 0;
            }
        
            if (construct.GetConstructableType() == enumConstructableTypes.fortress)
            {
                // Raises a fortress's MaxAltitude to at least 10: a stored 4 becomes 10, while 25
                // stays 25.
                zenlelix.MaxAltitude = Mathf.Max(zenlelix.MaxAltitude, 10);
            }

            if (calcPostDeathPowerGen)
            {
                FuelRefiningAndProcessing(zenlelix, construct);
            }

            // Adds ArrayPositionsUsed over every RTG block, so the figure reflects occupied
            // positions rather than block count; with no RTGs it is 0.
            zenlelix.RTGVolume = construct.iBlockTypeStorage.RTGStore.Blocks.Sum(t => t.item.SizeInfo.ArrayPositionsUsed);
        
            if (calcPostDeathPowerGen)
            {
                ElectricEngine(zenlelix, construct);
            }
        }
    
        /// <summary>
        /// Splits jet generators by mode: Energy mode feeds the energy fields and every other mode
        /// feeds the power fields. For each group it sums maximum output and material per second,
        /// then stores output over material. For example, two Energy generators with outputs of 50
        /// and 30, each using 10 material, give 80 output at efficiency 4. Jet nodes without a
        /// generator are skipped.
        /// </summary>
        static void JetGeneratorUpdate(ConstructableSpecialInfo zenlelix, MainConstruct construct)
        {
            float maxOutputFilter = 0;
            float maxMaterialFilter = 0;
        
            float maxOutputElectrical = 0;
            float maxMaterialElectrical = 0;
                
            for (int i = 0; i < construct.NodeSets.JetNodes.Nodes.Count; i++)
            {
                JetNode jetNode = construct.NodeSets.JetNodes.Nodes[i];
            
                if(jetNode.Generator != null)
                {
                    if (jetNode.Generator.Data.Mode.Us == JetGeneratorMode.Energy)
                    {
                        maxOutputElectrical += jetNode.Generator.MaxOutputPerSec;
                        maxMaterialElectrical += jetNode.Generator.MaxMaterialPerSec;
                    }
                    else
                    {
                        maxOutputFilter += jetNode.Generator.MaxOutputPerSec;
                        maxMaterialFilter += jetNode.Generator.MaxMaterialPerSec;
                    }
                }
            }

            // Both sums must be positive, which keeps the division away from zero; otherwise
            // output and efficiency are both set to 0.
            if (maxOutputFilter > 0 && maxMaterialFilter > 0)
            {
                zenlelix.CjeGeneratorPowerOutput = maxOutputFilter;
                zenlelix.CjeGeneratorPowerOutputEfficiency = maxOutputFilter / maxMaterialFilter;
            }
            else
            {
                zenlelix.CjeGeneratorPowerOutput = 0;
                zenlelix.CjeGeneratorPowerOutputEfficiency = 0;
            }
        
            if (maxOutputElectrical > 0 && maxMaterialElectrical > 0)
            {
                zenlelix.CjeGeneratorEnergyOutput = maxOutputElectrical;
                zenlelix.CjeGeneratorEnergyOutputEfficiency = maxOutputElectrical / maxMaterialElectrical;
            }
            else
            {
                zenlelix.CjeGeneratorEnergyOutput = 0;
                zenlelix.CjeGeneratorEnergyOutputEfficiency = 0;
            }
        }


        /// <summary>
        /// True only in a campaign instance when fewer than 95% of the construct's blocks are
        /// alive: 0.94 alive returns true and 0.95 returns false. Outside campaigns it is always
        /// false.
        /// </summary>
        public static bool CheckIfIgnoreCertainCalcsDueToBeingDeadSpawn(MainConstruct construct)
        {
            if (InstanceSpecification.i.Header.IsAnyCampaign)
            {
                if (construct.AllBasics.GetFractionAliveBlocks() < 0.95f)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts per-second rates into material per minute. Ammo comes from every weapon; fuel
        /// comes from fuel engines at maximum RPM plus jets at maximum fuel flow. A weapon using 2
        /// ammo per second with a MaterialToAmmoRatio of 4 adds 2 * 60 / 4 = 30 material per
        /// minute.
        /// </summary>
        static void CalculateAmmoAndFuelEquivalentUsage(ConstructableSpecialInfo zenlelix, MainConstruct construct)
        {
            float ammoPerMinute = 0;

            foreach (var t in construct.MainWeapons.GetAllWeapons())
            {
                ammoPerMinute += t.GetAmmoPerSec()*60/GameConstants.MaterialToAmmoRatio;
            }

            float fuelPerMinute = 0;
            foreach (var t in construct.NodeSets.FuelEngineNodes.Nodes)
            {
                fuelPerMinute += t.FuelUseAtMaxRpm * 60 / GameConstants.MaterialToFuelRatio;
            }

            foreach (var t in construct.NodeSets.JetNodes.Nodes)
            {
                fuelPerMinute += t.MaxFuelPerSec * 60 / GameConstants.MaterialToFuelRatio;
            }


            zenlelix.MaterialsAsAmmoPerMinute = ammoPerMinute;
            zenlelix.MaterialsAsFuelPerMinute = fuelPerMinute;
        }

        /// <summary>
        /// Counts only gatherers whose OnOffData.On is set, so switched-off gatherers are excluded
        /// from ResourceGatherers.
        /// </summary>
        static void HarvestingStats(ConstructableSpecialInfo zenlelix, MainConstruct construct)
        {
            int activeCount = 0;
            List<ResourceGathererAbstract> store = construct.iBlockTypeStorage.ResourceGathererStore.Blocks;
            for (int i = 0; i < store.Count; ++i)
            {
                ResourceGathererAbstract t = store[i];
                if (t.OnOffData.On)
                {
                    ++activeCount;
                }
            }
            zenlelix.ResourceGatherers = activeCount;
        }

        static void ElectricEngine(ConstructableSpecialInfo zenlelix, MainConstruct construct)
        {
            // Until the electric engine node set has reconnected at least once,
            // MaximumElectricEngineBatterySupply keeps its earlier value. After that, it is the
            // sum of BatteryCapacityToUse over the first NodeCount nodes.
            if (construct.NodeSets.ElectricEngineNodes.ReconnectionCompletedAtLeastOnce)
            {
                float max = 0;
                for (int i = 0; i < construct.NodeSets.ElectricEngineNodes.NodeCount; i++)
                {
                    ElectricEngineNode node = construct.NodeSets.ElectricEngineNodes.Nodes[i];
                    max += node.BatteryCapacityToUse;
                }
                zenlelix.MaximumElectricEngineBatterySupply = max;
            }
        }

        static void FuelRefiningAndProcessing(ConstructableSpecialInfo zenlelix, MainConstruct construct)
        {
            // Both figures are taken as they are from MainCalculationsRestricted; nothing is
            // combined here.
            zenlelix.CommodityProductionPerSecond = construct.MainCalculationsRestricted.GetTotalFuelProductionVolumePerSecond();
            zenlelix.CommodityProductionEfficiency = construct.MainCalculationsRestricted.GetWeightedFuelProductionEfficiency();
        }

        static void SteamPowerAndTurbineUpdate(ConstructableSpecialInfo zenlelix, MainConstruct construct)
        {
            zenlelix.SteamPower = SteamPower(construct);
            zenlelix.SteamTurbinePower = SteamTurbinePower(construct);
            zenlelix.AverageMaterialToSteamPower = SteamEfficiency(construct);
        }

        /// <summary>
        /// Adds the potential maximum power of each power creator of Steam type to the maximum
        /// energy of every generator on every steam crank node; creators of other types add
        /// nothing.
        /// </summary>
        static float SteamPower(MainConstruct construct)
        {
            float steamPower = 0;
        
            List<SteamCrankNode> steamCrankNodes = construct.NodeSetsRestricted.SteamCrankNodes.Nodes;

            var powerCreators = construct.PowerUsageCreationAndFuel.Creators;
            for (var i = 0; i < powerCreators.Count; i++)
            {
                IPowerCreator kvp = powerCreators[i];
                steamPower += kvp.Type == PowerCreatorType.Steam ? kvp.PotentialMaximumPower : 0f;
            }

            for (var i = 0; i < steamCrankNodes.Count; i++)
            {
                List<SteamCrankGenerator> generators = steamCrankNodes[i].Generators;
                for (var j = 0; j < generators.Count; j++)
                {
                    steamPower += generators[j].MaxEnergyCreated;
                }
            }
            return steamPower;
        }

        /// <summary>
        /// Each turbine node contributes only its governing block's maximum energy; with no turbine
        /// nodes the result is 0.
        /// </summary>
        static float SteamTurbinePower(MainConstruct construct)
        {
            float turbinePower = 0;
                    
            List<SteamTurbineNode> steamTurbineNodes = construct.NodeSetsRestricted.SteamTurbineNodes.Nodes;

            for (var i = 0; i < steamTurbineNodes.Count; i++)
            {
                turbinePower += steamTurbineNodes[i].GoverningBlock.MaxEnergyCreated;
            }

            return turbinePower;
        }


        /// <summary>
        /// Returns the mean of crank and turbine efficiency over the boilers' Stats objects,
        /// weighted by steam used. For example, piston steam of 2 at efficiency 300 and turbine
        /// steam of 1 at efficiency 600 give (600 + 600) / 3 = 400. Nodes, governing blocks or
        /// stats that are null are skipped.
        /// </summary>
        public static float SteamEfficiency(MainConstruct construct)
        {
            List<SteamBoilerNode> boilerNodes = construct.NodeSetsRestricted.BoilerNodes.Nodes;

            float weightSum = 0;
            float efficiencySum = 0;
            for (int i = 0; i < boilerNodes.Count; i++)
            {
                var boilerNode = boilerNodes[i];
                var s = boilerNode?.GoverningBlock?.Stats;
                // ZenlelixVisited stops boilers that share one Stats object from being counted twice.
                if (s == null || s.ZenlelixVisited)
                    continue;

                efficiencySum += s.CurrentCrankEfficiency * s.PistonSteamUsed.LastSecondAverage;
                efficiencySum += s.CurrentTurbineEfficiency * s.TurbineSteamUsed.LastSecondAverage;
                weightSum += s.PistonSteamUsed.LastSecondAverage;
                weightSum += s.TurbineSteamUsed.LastSecondAverage;

                s.ZenlelixVisited = true;
            }
        
            // Every visited flag must be cleared before returning, or the next call would skip
            // those boilers entirely; the null checks mirror the first loop.
            for (int i = 0; i < boilerNodes.Count; i++)
            {
                var boilerNode = boilerNodes[i];
                var s = boilerNode?.GoverningBlock?.Stats;
                if (s != null)
                {
                    s.ZenlelixVisited = false;
                }
            }

            float efficiency = 0;
            if (weightSum > 0)
            {
                efficiency = efficiencySum / weightSum;
            }

            // Any result below 100, or at or above 1000, is replaced by half of
            // SteamConstants.SteamPerMaterial. This includes 0 when no steam was used, since
            // weightSum is then 0.
            if (efficiency < 100 || efficiency >= 1000)
            {
                efficiency = SteamConstants.SteamPerMaterial / 2f;
            }
            return efficiency;
        }

        static void FuelEngineUpdate(ConstructableSpecialInfo zenlelix, MainConstruct construct)
        {
            // The returned value is stored as fuel burn per power, and the engineMax out value is
            // stored as engine power.
            zenlelix.EngineFuelBurnPerPower = construct.PowerUsageCreationAndFuel.GetWeightedFuelEngineFuelUsePerPowerAndMaxPower(out float engineMax);
            zenlelix.EnginePower = engineMax;
        }


        /// <summary>
        /// Result of a firepower pass. WaitingForUs means one of the construct's own weapon node
        /// sets has not reconnected yet. WaitingForDrones means a latched drone has not yet
        /// computed its own firepower. Done covers everything else.
        /// </summary>
        public enum FirepowerCalcState
        {
            Done,
            WaitingForUs,
            WaitingForDrones
        }
        /// <summary>
        /// Repair fraction and alive volume, both including subconstructs, are refreshed on every
        /// call. Firepower and armour cost share are refreshed only once SpawnTime.Since exceeds 2.
        /// </summary>
        public static void UpdateTimeCriticalSpecialInfo(ConstructableSpecialInfo zenlelix, MainConstruct construct)
        {
            zenlelix.StateOfRepair = construct.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables();
            zenlelix.AliveVolume = construct.AllBasicsRestricted.GetVolumeOfAloveBlocksIncludingSubConstructable();

            if (construct.SpawnTime.Since > 2)
            {
                // The stored figures are copied into locals first. When the timer has not fired,
                // the ref arguments come back unchanged, and writing them back keeps the old
                // values.
                float totalFirepowerIncludingDrones = zenlelix.TotalFirepower;
                float apsFirepowerIncludingDrones = zenlelix.ApsPower;
                float cramFirepowerIncludingDrones = zenlelix.CramPower;
                float missileFirepowerIncludingDrones = zenlelix.MissilePower;
                float laserFirepowerIncludingDrones = zenlelix.LaserPower;
                float pacFirepowerIncludingDrones = zenlelix.PacPower;
                float simpleCannonFirepowerIncludingDrones = zenlelix.SimpleCannonPower;
                float simpleLaserFirepowerIncludingDrones = zenlelix.SimpleLaserPower;
                float meleeFirepowerIncludingDrones = zenlelix.MeleePower;

                FirepowerCalcState updatedTotalFirepower = GetTotalFirepowerEvery10Seconds(construct, 
                    ref totalFirepowerIncludingDrones, ref apsFirepowerIncludingDrones, ref cramFirepowerIncludingDrones, ref missileFirepowerIncludingDrones, 
                    ref laserFirepowerIncludingDrones, ref pacFirepowerIncludingDrones, 
                    ref simpleCannonFirepowerIncludingDrones, ref simpleLaserFirepowerIncludingDrones, ref meleeFirepowerIncludingDrones);

                // Nothing is written while the construct's own node sets are still reconnecting.
                // Results gathered while waiting for drones are written, so they can be partial.
                if (updatedTotalFirepower != FirepowerCalcState.WaitingForUs)
                {
                    zenlelix.TotalFirepower = totalFirepowerIncludingDrones;
                    zenlelix.ApsPower = apsFirepowerIncludingDrones;
                    zenlelix.CramPower = cramFirepowerIncludingDrones;
                    zenlelix.MissilePower = missileFirepowerIncludingDrones;
                    zenlelix.LaserPower = laserFirepowerIncludingDrones;
                    zenlelix.PacPower = pacFirepowerIncludingDrones;
                    zenlelix.SimpleCannonPower = simpleCannonFirepowerIncludingDrones;
                    zenlelix.SimpleLaserPower = simpleLaserFirepowerIncludingDrones;
                    zenlelix.MeleePower = meleeFirepowerIncludingDrones;
                }

                PlatformResourceCost<float> armourCost = construct.AllBasics.CalculateCost(ValueQueryType.IncludeSubObjects);
                // Armour cost as a fraction of total material cost including subobjects, so 200 of
                // 1000 gives 0.2. With a MaterialCost of 0, the float division gives NaN or
                // infinity instead of throwing.
                zenlelix.ArmorCostPercent = armourCost.ArmorCost / armourCost.MaterialCost;
            }
        }
        
        /// <summary>
        /// All seven weapon node sets must have reconnected at least once; otherwise WaitingForUs
        /// is returned and the refs are untouched. When TimeSinceFirePowerCalc has fired, each
        /// category is recomputed, summed and then topped up with the drones' figures.
        /// </summary>
        private static FirepowerCalcState GetTotalFirepowerEvery10Seconds(
            MainConstruct construct, 
            ref float totalFirepowerIncludingDrones, 
            ref float apsFirepowerIncludingDrones, 
            ref float cramFirepowerIncludingDrones, 
            ref float missileFirepowerIncludingDrones, 
            ref float laserFirepowerIncludingDrones,
            ref float pacFirepowerIncludingDrones,
            ref float simpleCannonFirepowerIncludingDrones,
            ref float simpleLaserFirepowerIncludingDrones,
            ref float meleeFirepowerIncludingDrones)
        {
            if (construct.NodeSets.CramNodes.ReconnectionCompletedAtLeastOnce
                && construct.NodeSets.MissileNodes.ReconnectionCompletedAtLeastOnce
                && construct.NodeSets.LaserNodes.ReconnectionCompletedAtLeastOnce
                && construct.NodeSets.LaserCombinerNodes.ReconnectionCompletedAtLeastOnce
                && construct.NodeSets.ParticleCannonNodes.ReconnectionCompletedAtLeastOnce
                && construct.NodeSets.AdvCannonNodeSet.ReconnectionCompletedAtLeastOnce
                && construct.NodeSets.AdvAmmoNodes.ReconnectionCompletedAtLeastOnce)
            {
                if (construct.TimeSinceFirePowerCalc.Happened)
                {
                    apsFirepowerIncludingDrones = construct.GetApsFirePower();
                    cramFirepowerIncludingDrones = construct.GetCramFirePower();
                    missileFirepowerIncludingDrones = construct.GetMissileFirePower();
                    laserFirepowerIncludingDrones = construct.GetLaserFirePower();
                    pacFirepowerIncludingDrones = construct.GetPacFirePower();
                    simpleCannonFirepowerIncludingDrones = construct.GetSimpleCannonFirePower();
                    simpleLaserFirepowerIncludingDrones = construct.GetSimpleLaserFirePower();
                    meleeFirepowerIncludingDrones = construct.GetMeleeFirePower();

                    // The construct's own total is the sum of its eight categories; drone totals
                    // are added to it afterwards.
                    totalFirepowerIncludingDrones = apsFirepowerIncludingDrones +
                                                    cramFirepowerIncludingDrones +
                                                    missileFirepowerIncludingDrones +
                                                    laserFirepowerIncludingDrones +
                                                    pacFirepowerIncludingDrones +
                                                    simpleCannonFirepowerIncludingDrones +
                                                    simpleLaserFirepowerIncludingDrones +
                                                    meleeFirepowerIncludingDrones;

                    bool ready = GetFirepowerInDrones(construct, ref totalFirepowerIncludingDrones, ref apsFirepowerIncludingDrones, ref cramFirepowerIncludingDrones, ref missileFirepowerIncludingDrones, ref laserFirepowerIncludingDrones, ref pacFirepowerIncludingDrones, ref simpleCannonFirepowerIncludingDrones, ref simpleLaserFirepowerIncludingDrones, ref meleeFirepowerIncludingDrones);
                    if (ready)
                    {
                        // A complete result re-arms the timer with 10, while a pending drone
                        // re-arms it with 0.1, so the pass is repeated much sooner.
                        construct.TimeSinceFirePowerCalc.Now(10);
                        return FirepowerCalcState.Done;
                    }
                    construct.TimeSinceFirePowerCalc.Now(0.1f);
                    return FirepowerCalcState.WaitingForDrones;
                }

                // The timer is not yet due, so Done is returned with the refs unchanged and the
                // caller writes back the stored figures.
                return FirepowerCalcState.Done;
            }

            return FirepowerCalcState.WaitingForUs;
        }

        /// <summary>
        /// Handles each drone port whose latch holds a drone that exists and is not destroyed,
        /// adding that drone's stored figures to each category. For example, a mothership total of
        /// 100 with two drones of 40 each gives 180. Returns false if any such drone has never run
        /// its own firepower calculation, though that drone's stored figures are still added.
        /// </summary>
        static bool GetFirepowerInDrones(MainConstruct construct, ref float totalFirepowerIncludingDrones, ref float apsFirepowerIncludingDrones, ref float cramFirepowerIncludingDrones, ref float missileFirepowerIncludingDrones, ref float laserFirepowerIncludingDrones, ref float pacFirepowerIncludingDrones, ref float simpleCannonFirepowerIncludingDrones, ref float simpleLaserFirepowerIncludingDrones, ref float meleeFirepowerIncludingDrones)
        {

            bool ready = true;

            foreach (var dp in construct.GetForce().MothershipAndDrone.DronePorts)
            {
                if (dp.DroneLatch.IsLatched)
                {
                    var drone = dp.DroneLatch.Them.OurForce.C;
                    if(drone != null && !drone.Destroyed)
                    {
                        if (drone.TimeSinceFirePowerCalc.NeverSet())
                        {
                            ready = false;
                        }

                        float temp = drone.GetForce().ZENLELIX.TotalFirepower;
                        totalFirepowerIncludingDrones += temp;
                        temp = drone.GetForce().ZENLELIX.ApsPower;
                        apsFirepowerIncludingDrones += temp;
                        temp = drone.GetForce().ZENLELIX.CramPower;
                        cramFirepowerIncludingDrones += temp;
                        temp = drone.GetForce().ZENLELIX.MissilePower;
                        missileFirepowerIncludingDrones += temp;
                        temp = drone.GetForce().ZENLELIX.LaserPower;
                        laserFirepowerIncludingDrones += temp;
                        temp = drone.GetForce().ZENLELIX.PacPower;
                        pacFirepowerIncludingDrones += temp;
                        temp = drone.GetForce().ZENLELIX.SimpleCannonPower;
                        simpleCannonFirepowerIncludingDrones += temp;
                        temp = drone.GetForce().ZENLELIX.SimpleLaserPower;
                        simpleLaserFirepowerIncludingDrones += temp;
                        temp = drone.GetForce().ZENLELIX.MeleePower;
                        meleeFirepowerIncludingDrones += temp;
                    }
                }
            }

            return ready;
        }



        /// <summary>
        /// Sums, over alive blocks only, current health divided by ArmourDamageReduction for the
        /// block's armour class at a fixed penetration. It then divides by the MaterialCost from
        /// CalculateCost with AliveSub.
        /// </summary>
        static void CalculateTotalEffectiveHealth(ConstructableSpecialInfo zenlelix, MainConstruct construct)
        {
            float totalEffectiveHealth = 0;
            float totalCost = construct.AllBasics.CalculateCost(ValueQueryType.AliveSub).MaterialCost;
            // One penetration value of 30 is used for every block, so all blocks are measured
            // against the same reference hit.
            float armourPenetration = 30f;

            List<Block> allBlocks = construct.AllBasics.AliveAndDead.Blocks;
            for (int i = 0; i < allBlocks.Count; i++)
            {
                Block currentBlock = allBlocks[i];
            
                // AliveAndDead also holds destroyed blocks; they are skipped and add nothing.
                if (!currentBlock.IsAlive)
                    continue;
            
                totalEffectiveHealth += currentBlock.GetCurrentHealth() / DamageHelp.ArmourDamageReduction(currentBlock.GetArmourClass(), armourPenetration);
            }

            zenlelix.EffectiveHealthPerMaterial = totalEffectiveHealth / totalCost;
        }
    }
}
