/*
 * Converts campaign fleet data into the travel modes and worker types Strategic Ai works with.
 * Travel modes are built either from lock flags or from each force's travel restrictions. Worker
 * types come from a fleet's HQ status and its structures or fortresses, from a fleet type, or from
 * a constructable type. Water is detected by terrain altitude. The methods hold no state and do
 * not depend on one another.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.StrategicAi;
using SeltaVel.StrategicAi.AIWorld;
using SeltaVel.StrategicAi.AIWorld.Storage;
using SeltaVel.StrategicAi.Teams;
using SeltaVel.StrategicAi.Tiles;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.Ftd.Game.Progression.AiInterface
{

    /// <summary>Static helper methods used when converting between campaign objects and those specific to Strategic Ai (ie, AiInterface).</summary>
    public static class StaticHelpers
    {
        /// <summary>
        /// Each lock flag adds one mode, and Air is added only when the ground lock is off. All
        /// three flags false gives Air alone, while landLocked together with groundLocked gives
        /// Land alone.
        /// </summary>
        public static TravelModes LockedToTravelMode(bool landLocked, bool waterLocked, bool groundLocked)
        {
            TravelModes travelMode = TravelModes.None;
            if (landLocked)
                travelMode |= TravelModes.Land;
            if (waterLocked)
                travelMode |= TravelModes.Water;
            if (!groundLocked)
                travelMode |= TravelModes.Air;
            return travelMode;
        }

        /// <summary>
        /// Fleets with structures or fortresses report Air without their forces being checked.
        /// Otherwise the result starts at Air and is intersected with each force's mode, so only
        /// bits that every force allows survive. A fleet with no forces stays Air.
        /// </summary>
        public static TravelModes FleetToTravelModes(Fleet fleet)
        {
            if (fleet.HasStructuresOrFortresses())
            {
                return TravelModes.Air;
            }

            var retVal = TravelModes.Air;
            foreach (var force in fleet.forces)
            {
                retVal &= TravelResctrictionsToTravelModes(force.ZENLELIX.TravelRestrictions);
            }
            return retVal;
        }

        /// <summary>
        /// AllTerrain maps to Air, the same as Air itself; any restriction not listed here yields
        /// None.
        /// </summary>
        public static TravelModes TravelResctrictionsToTravelModes(ForceTravelRestrictions restrictions)
        {
            if (restrictions == ForceTravelRestrictions.Air)
            {
                return TravelModes.Air;
            }
            else if (restrictions == ForceTravelRestrictions.Land)
            {
                return TravelModes.Land;
            }
            else if (restrictions == ForceTravelRestrictions.Water)
            {
                return TravelModes.Water;
            }
            else if (restrictions == ForceTravelRestrictions.AllTerrain)
            {
                return TravelModes.Air;
            }
            return TravelModes.None;
        }

        /// <summary>
        /// A primary HQ counts as Hq, and so does any fleet holding structures or fortresses. An HQ
        /// that is not primary and has neither counts as Fleet.
        /// </summary>
        public static WorkerType FleetToWorkerType(Fleet fleet)
        {
            if (fleet.IsHq && fleet.HQ.IsPrimaryHq)
            {
                return WorkerType.Hq;
            }
            else if (fleet.HasStructuresOrFortresses())
            {
                return WorkerType.Hq;
            }
            else
            {
                return WorkerType.Fleet;
            }
        }

        public static bool IsOnWater(Vector3d position)
        {
            float altitude = StaticTerrainAltitude.AltitudeForUniversalPosition(position);
            // Altitude at or below zero, including exactly 0, counts as water.
            if (altitude <= 0)
            {
                return true;
            }
            return false;
        }

        public static WorkerType FleetTypeToWorkerType(enumFleetType fleetType)
        {
            switch (fleetType)
            {
                case enumFleetType.moving:
                    return WorkerType.Fleet;
                case enumFleetType.stationary:
                    return WorkerType.Hq;
            }

            // Fleet types other than moving and stationary map to None.
            return WorkerType.None;
        }

        public static WorkerType WorkerTypeFromConstructableType(enumConstructableTypes constructableType)
        {
            switch (constructableType)
            {
                case enumConstructableTypes.vehicle:
                    return WorkerType.Fleet;
                case enumConstructableTypes.fortress:
                case enumConstructableTypes.structure:
                    return WorkerType.Hq;
            }
            // Vehicles map to Fleet, fortresses and structures map to Hq, and every other
            // constructable type maps to None.
            return WorkerType.None;
        }
    }
}
