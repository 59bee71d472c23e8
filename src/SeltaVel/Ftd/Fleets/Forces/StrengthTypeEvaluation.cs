/*
 * Rates fleets, forces and designs in two strength bands, slow-and-low and fast-and-high, held in
 * StrengthMetrics. Fleet totals add the per-force metrics using the struct's + operator. A force
 * with a valid design id is scored from its design's adjusted firepower scaled by the force's
 * state of repair; otherwise its own total firepower is used. Defensive scores split firepower by
 * how fast and high the unit is. Offensive scores use the design's firepower against each band, or
 * an even split when there is no design.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Factions.Designs;
using UnityEngine;

namespace SeltaVel.Ftd.Fleets.Forces
{
    public static class StrengthTypeEvaluation
    {
        public static void GetFleetDefensiveStrength(Fleet F, out StrengthMetrics fleetMetrics)
        {
            // Starts at zero, so an empty fleet scores (0, 0).
            fleetMetrics = new StrengthMetrics(0, 0);

            foreach (Force force in F.forces)
            {
                GetForceDefensiveStrength(force, out StrengthMetrics metrics);

                fleetMetrics += metrics;
            }
        }

        public static void GetForceDefensiveStrength(Force f, out StrengthMetrics metrics)
        {
            float totalPoints;
            // The design path uses the design's adjusted firepower times the force's repair state.
            // The fallback uses the force's own total firepower with no repair scaling.
            if (f.Source.DesignIdValid)
            {
                FactionObjectId constructableId = f.Source.DesignId;
                WorldSpecificationFactionDesign design = WorldSpecificationFactionDesigns.GetDesignOfFaction(constructableId);

                GetDesignDefensiveStrength(design, f.ZENLELIX.StateOfRepairAccountingForExtraDamage, out metrics);
            }
            else
            {
                totalPoints = f.ZENLELIX.TotalFirepower;

                metrics = CalcStrengthWeightings(totalPoints, f.ZENLELIX.TopSpeed, f.ZENLELIX.MaxAltitude);
            }
        }

        public static void GetDesignDefensiveStrength(WorldSpecificationFactionDesign design, float stateOfRepair, out StrengthMetrics metrics)
        {
            float totalPoints = (design.TotalAdjustedFirepower * stateOfRepair);

            metrics = CalcStrengthWeightings(totalPoints, design.ZENLELIX.TopSpeed, design.ZENLELIX.MaxAltitude);
        }

        public static void GetFleetOffensiveStrength(Fleet F, out StrengthMetrics fleetMetrics)
        {
            fleetMetrics = new StrengthMetrics(0f, 0f);
            foreach (Force force in F.forces)
            {
                GetForceOffensiveStrength(force, out StrengthMetrics metrics);

                fleetMetrics += metrics;
            }
        }

        public static void GetForceOffensiveStrength(Force f, out StrengthMetrics metrics)
        {
            if (f.Source.DesignIdValid)
            {
                WorldSpecificationFactionDesign design = WorldSpecificationFactionDesigns.GetDesignOfFaction(f.Source.DesignId);

                GetDesignOffensiveStrength(design, f.ZENLELIX.StateOfRepairAccountingForExtraDamage,
                    out metrics);
            }
            else
            {
                float points = f.ZENLELIX.TotalFirepower;

                // Without a design, firepower is split evenly: 40 points gives (20, 20).
                metrics = new StrengthMetrics(points * 0.5f, points * 0.5f);
            }
        }

        public static void GetDesignOffensiveStrength(WorldSpecificationFactionDesign design, float stateOfRepair, out StrengthMetrics metrics)
        {
            // Repair state is clamped to 0..1, so the band values stay between zero and the
            // design's full firepower.
            stateOfRepair = Clamping.Clamp01(stateOfRepair);
            metrics = new StrengthMetrics(design.TotalAdjustedFirepowerVsLowAndSlow * stateOfRepair, design.TotalAdjustedFirepowerVsFastOrAir * stateOfRepair);
        }

        public static StrengthMetrics CalcStrengthWeightings(float totalPoints, float speed, float maxAltitude)
        {
            float sharedWeight = ProportionFastCalculation(speed, maxAltitude);

            // The fast share of the points goes to FastAndHigh and the rest to SlowAndLow: 100
            // points with weight 0.3 gives (70, 30).
            return new StrengthMetrics(totalPoints * (1 - sharedWeight), totalPoints * sharedWeight);
        }

        /// <summary>
        /// Quantifies how fast and high an object is on a 0 to 1 scale, i.e. how air-like it is
        /// </summary>
        public static float ProportionFastCalculation(float speed, float maxAltitude)
        {
            // Speeds up to 15 add nothing. Above that, the weight is ((speed - 15) / 100) raised
            // to 1.1, so speed 115 gives 1 and speed 65 gives about 0.47.
            var speedWeight = Mathf.Pow(Mathf.Max(speed - 15, 0) / 100f, 1.1f);
            // Altitude adds sqrt(maxAltitude / 1000): 250 gives 0.5 and 1000 gives 1.
            var altitudeWeight = Mathf.Sqrt(maxAltitude / 1000f);

            var sharedWeight = speedWeight + altitudeWeight;
            // The sum is clamped to 0..1. Example: speed 65 with altitude 250 gives about 0.47 +
            // 0.5 = 0.97, while speed 115 with any positive altitude is capped at 1.
            sharedWeight = Clamping.Clamp01(sharedWeight);
            return sharedWeight;
        }
    }

    /// <summary>
    /// Pair of strength values, one per band. Adding two metrics adds each band separately.
    /// </summary>
    public struct StrengthMetrics
    {
        /// <summary>
        /// A conversion factor to make these offensive scores comparable to resource stocks (e.g. thousands of minerals)
        /// </summary>
        public static float OffensiveScoreToMaterial = 10;

        public float SlowAndLow { get; set; }

        /// <summary>
        /// Material equivalents use the static OffensiveScoreToMaterial factor, which starts at 10
        /// and is shared by every metric, so changing it rescales all of them.
        /// </summary>
        public float SlowAndLowMaterial => SlowAndLow * OffensiveScoreToMaterial;

        public float FastAndHigh { get; set; }

        public float FastAndHighMaterial => FastAndHigh * OffensiveScoreToMaterial;

        /// <summary>
        /// Total of both bands, ignoring which band the strength is in.
        /// </summary>
        public float Both => SlowAndLow + FastAndHigh;

        public StrengthMetrics(float slowAndLow, float fastAndHigh)
        {
            SlowAndLow = slowAndLow;
            FastAndHigh = fastAndHigh;
        }

        public static StrengthMetrics operator +(StrengthMetrics a, StrengthMetrics b)
        {
            return new StrengthMetrics(a.SlowAndLow + b.SlowAndLow, a.FastAndHigh + b.FastAndHigh);
        }
    }
}
