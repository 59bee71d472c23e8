/*
 * Static helpers that estimate out-of-play movement costs and gathering rates for forces, fleets
 * and designs. Movement cost is measured by simulation. A shared scratch store is filled with a
 * known amount of material. The process engine then runs movement costs for the time needed to
 * travel one meter at top speed, and the drop in material is the cost. The fleet and design
 * overloads both route to the ConstructableSpecialInfo overload, so they share the same store and
 * engine. Gathering rates are worked out directly from harvesting capacity, damaged engine power
 * and stored energy.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation;
using SeltaVel.Ftd.Planets.Factions.Designs;
using UnityEngine;
using SeltaVel.Core.ConstructSpecialInfo;

namespace SeltaVel.Ftd.Fleets.Forces
{
    public static class StaticCalcs
    {
        /// <summary>
        /// Scratch store shared by every movement-cost call and linked to no team. Its material is
        /// reset before each run, so earlier runs do not carry over.
        /// </summary>
        private static IResourceStore _store = new ForceResourceWrapper(ObjectId.NoLinkage, new ConstructableSpecialInfo());

        private static ProcessEngine _processEngine = new ProcessEngine();

        /// <summary>
        /// total material cost
        /// </summary>
        public static void OutOfPlayMovementCostPerMeter(
            ConstructableSpecialInfo ZENLELIX,
            out float materialCost)
        {
            // Maximum and quantity are both 10,000, so the store starts full. The cost is read
            // back as the amount removed from this known start.
            const int materialMaximumAvailable = 10000;
            const int materialQuantityAvailable = 10_000;
            _store.iMaterial.Maximum = materialMaximumAvailable;
            _store.iMaterial.Quantity = materialQuantityAvailable;

            // Seconds needed to cover one meter at top speed; at a TopSpeed of 20 this is 0.05.
            var oneMeterInSeconds = 1/ZENLELIX.TopSpeed;
            
            ProcessEngineWrapper.ProcessForceMovingCostsOnly(_processEngine, _store, ZENLELIX, oneMeterInSeconds, false, 1.0, ZENLELIX.TopSpeed);
            // Example: if the run leaves 9,998.5 material, the cost per meter is 1.5.
            materialCost = materialQuantityAvailable - _store.iMaterial.fQuantity;
        }

        public static void OutOfPlayMovementCostPerMeter(Fleet fleet, out float materialCost)
        {
            materialCost = 0f;
            // Fleet cost is the sum of each force's per-meter cost, so an empty fleet gives 0.
            foreach (var force in fleet.forces)
            {
                OutOfPlayMovementCostPerMeter(force.ZENLELIX, out var mineralsCostPerMeter);
                materialCost += mineralsCostPerMeter;
            }
        }

        public static void OutOfPlayMovementCostPerMeter(
            WorldSpecificationFactionDesign design,
            out float materialCost)
        {
            OutOfPlayMovementCostPerMeter(design.ZENLELIX, out materialCost);
        }

        public static GatheringAndProcessingRates GetMaterialGatheringRates(ConstructableSpecialInfo ZENLELIX,
            float timeOfInterest, float gatherRateModifier)
        {
            var harvestingCapacity = ZENLELIX.HarvestingCapacityWithDamage;

            // Power needed to run every harvester at its damaged capacity.
            var requiredPower = harvestingCapacity *
                                SeltaVel.ResourceGatherer.ResourceGathererAbstract.PowerUsePerFixedUpdate;

            var enginePowerWithDamage = ZENLELIX.EnginePowerWithDamage;

            // Energy per second is the required power scaled by 40 and divided by the game's
            // energy-to-power constant.
            var energyUsedPerSecond = requiredPower * 40 / GameConstants.EnergyToPowerConversion;

            // If the engines cannot supply the power but stored energy covers the whole
            // timeOfInterest, gathering runs at full rate on energy and no fuel use is reported.
            if (enginePowerWithDamage < requiredPower && ZENLELIX.Energy > energyUsedPerSecond * timeOfInterest)
            {
                var taskFractionComplete = 1f;

                var rate = harvestingCapacity * GameConstants.MaterialGathererMaterialsPerSec * taskFractionComplete * gatherRateModifier;

                return new GatheringAndProcessingRates
                {
                    ResourceRateFactor = rate,
                    EnergyUsedPerSecond = energyUsedPerSecond,
                    PowerBeingUsed = requiredPower
                };
            }

            // Otherwise the engines supply part of the power. With no required power the fraction
            // stays 0.
            var fractionForResourceGathering = 0f;

            if (requiredPower > 0)
            {
                // Example: engine power 30 against 60 required gives 0.5. Engine power at or above
                // the requirement gives 1.
                fractionForResourceGathering = Mathf.Clamp01((enginePowerWithDamage) / (requiredPower));
            }

            // Fuel use and gathering rate both scale with the same fraction of required power the
            // engines can cover.
            var fuelUsedPerSecond = fractionForResourceGathering * ZENLELIX.EngineFuelBurnPerPower * requiredPower;

            var withFuelDeficitRate = harvestingCapacity * GameConstants.MaterialGathererMaterialsPerSec * fractionForResourceGathering * gatherRateModifier;

            return new GatheringAndProcessingRates
            {
                ResourceRateFactor = withFuelDeficitRate,
                FuelUsedPerSecond = fuelUsedPerSecond,
                PowerBeingUsed = requiredPower
            };
        }
    }
}
