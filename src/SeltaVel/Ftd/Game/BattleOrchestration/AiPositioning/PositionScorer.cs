/*
 * Scores a candidate position for a friendly unit as a set of penalties collected in a Score.
 * ScoreUnit fills each penalty from a separate check: crowding and predicted collisions with
 * friendlies, blocking friendlies' lines of fire, distance from the unit's tether, closeness to
 * enemy targets, unsuitable terrain under a surface unit, and error from the desired engagement
 * range. SetBaseline stores a fresh score on every friendly, and PositionSelector compares trial
 * positions against that stored score. The shared maths comes from PositionScorerBase.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public class PositionScorer : PositionScorerBase
    {
        public override void SetBaseline(PositioningData data, IAltitudeProbe probe)
        {
            ScoreFormation(data, probe);
        }

        public override Score ScoreUnit(ToPosition unit, PositioningData data, IAltitudeProbe probe)
        {
            // A new Score starts every penalty at zero. Any check that returns early, such as
            // having no target, leaves its penalty at zero.
            var penaltyPoints = new Score();

            PenaliseProximityAndPredictedCollisions(unit, data.OurUnits, ref penaltyPoints);
            PenaliseObstructionOfFiringArcs(unit, data.OurUnits, ref penaltyPoints);
            PenaliseDistanceFromTether(unit, ref penaltyPoints);
            PenaliseDistanceFromEnemyUnits(unit, data.OurTargets, ref penaltyPoints);
            PenaliseLandAndOceanDepth(unit, probe, ref penaltyPoints);
            ScoreDistanceToTarget(unit, data.OurUnits, ref penaltyPoints);

            return penaltyPoints;
        }

        private void PenaliseLandAndOceanDepth(ToPosition unit, IAltitudeProbe probe, ref Score score)
        {
            // Surface units are penalised by a clamped two-point interpolation scaled by 50: land
            // units on how high the land stands above water, water units on ocean depth. Any other
            // restriction, including the default Air, gets no terrain penalty.
            if (unit.TravelRestrictions == ForceTravelRestrictions.Land)
            {
                var heightOfLandAboveWater = probe.HeightOfLandAboveWater(unit.UniversalPosition);
                score.LandAndOceanDepthPenalty = Interp.TwoPointsClamped(0, 5, 1, 0, heightOfLandAboveWater) * 50;
            }
            else if (unit.TravelRestrictions == ForceTravelRestrictions.Water)
            {
                var depthOfOcean = probe.DepthOfOcean(unit.UniversalPosition);
                score.LandAndOceanDepthPenalty = Interp.TwoPointsClamped(20, 5, 0, 1, depthOfOcean) * 50;
            }
            else
            {
                score.LandAndOceanDepthPenalty = 0;
            }
        }

        private void ScoreDistanceToTarget(ToPosition unit, System.Collections.Generic.List<ToPosition> friendlies,
            ref Score score)
        {
            // With no target, or a DesiredDistanceFromTarget of -1 (the default), the unit has no
            // range preference and no engagement penalty is set.
            if (unit.Target == null)
            {
                return;
            }

            if (unit.DesiredDistanceFromTarget == -1)
            {
                return;
            }

            // The desired range is scaled by one factor shared by all friendlies aiming at the
            // same target, taken from CalculateDistanceFactor.
            var distanceFactor = CalculateDistanceFactor(unit.Target, friendlies);

            var adjustedDesiredRange = unit.DesiredDistanceFromTarget * distanceFactor;

            var distance = (unit.Target.UniversalPosition - unit.UniversalPosition).magnitude;

            var metricError = PercentageError(distance, adjustedDesiredRange);
            // below 20% error it carries no penalty, beyond that it is a penalty
            const double acceptabilityMargin = 0.2;

            // Example: adjusted desired range 1000 and actual 1300 give an error of 0.3 and a
            // penalty of (0.3 - 0.2) * 10 = 1.
            if (metricError > acceptabilityMargin)
            {
                score.EngagementRangePenalty = (metricError - acceptabilityMargin) * 10;
            }
        }

        private void PenaliseDistanceFromEnemyUnits(ToPosition unit, System.Collections.Generic.List<ToTarget> targets,
            ref Score score)
        {
            // We use this number to determine the distance in the score (exactly equal to it is a score of 1, less than it is >1)
            var maxPenaltyDistance = 0.9f;

            foreach (var target in targets)
            {
                var distance = (unit.UniversalPosition - target.UniversalPosition).magnitude;

                // Ratio of the minimum allowed enemy distance to the actual distance: 1 at exactly
                // the minimum, above 1 when closer.
                var scoreForThisTarget = CampaignConstants.MinDistanceFromEnemyForceInBattleSetup / distance;

                // Only the worst target counts, because Max keeps the largest value of (ratio -
                // 0.9) * 1000; a ratio of 1.1 gives 200.
                if (scoreForThisTarget > maxPenaltyDistance)
                {
                    score.PenaltyProximityToEnemies = System.Math.Max(score.PenaltyProximityToEnemies,
                        (scoreForThisTarget - maxPenaltyDistance) * 1000.0);
                }
            }
        }

        private void PenaliseDistanceFromTether(ToPosition unit, ref Score score)
        {
            // We use this number to determine the distance in the score (exactly equal to it is a score of 1, less than it is >1)
            var maxPenaltyDistance = 0.9f;

            // Ratio of the distance from the tether to the allowed radius. Beyond 0.9 of the
            // radius the penalty is (ratio - 0.9) * 100, so a ratio of 1.2 gives 30.
            var distance = (unit.UniversalPosition - unit.UniversalTeatherLocation).magnitude;
            var scoreForThisUnit = distance / unit.MaxDistanceFromTeather;

            if (scoreForThisUnit > maxPenaltyDistance)
            {
                score.TetherDistancePenalty = (scoreForThisUnit - maxPenaltyDistance) * 100;
            }
        }

        public void ScoreFormation(PositioningData data, IAltitudeProbe probe)
        {
            // Replaces each friendly's stored Score with a score for its current position.
            foreach (var friendly in data.OurUnits)
            {
                friendly.Score = ScoreUnit(friendly, data, probe);
            }
        }


        /// <summary>
        /// Penalises unit for being too close to any friendly (or any object).
        /// </summary>
        private void PenaliseProximityAndPredictedCollisions(ToPosition unit,
            System.Collections.Generic.List<ToPosition> allUnits, ref Score penaltyPoints)
        {
            foreach (var friendly in allUnits)
            {
                // Reference comparison skips the unit itself.
                if (friendly == unit)
                {
                    continue;
                }

                var heading = unit.UniversalPosition - friendly.UniversalPosition;
                var distance = heading.magnitude;

                double distanceAtClosestApproach, timeToClosestApproach;
                // CrashPenalty uses the predicted closest-approach distance, weighted by how soon
                // that approach happens. DistancePenalty uses the present distance at full weight.
                // Both add up over all friendlies.
                GetPoca(unit, friendly, out distanceAtClosestApproach, out timeToClosestApproach);

                var timeScaling = ScalingForCollisionTime(timeToClosestApproach);

                penaltyPoints.CrashPenalty +=
                    ProximityMetric(friendly.Dimension, unit.Dimension, distanceAtClosestApproach, timeScaling);
                penaltyPoints.DistancePenalty += ProximityMetric(friendly.Dimension, unit.Dimension, distance);
            }
        }

        private void PenaliseObstructionOfFiringArcs(ToPosition unit,
            System.Collections.Generic.List<ToPosition> allUnits, ref Score penaltyPoints)
        {
            foreach (var friendly in allUnits)
            {
                // A friendly with no target has no line of fire to block.
                if (friendly == unit) //Dont need to check shooting arc if its the same friendly
                {
                    continue;
                }

                if (friendly.Target == null)
                {
                    continue;
                }

                double distanceFromFiringUnit;
                // firingAngle is measured at the friendly, between the direction to its target and
                // the direction to this unit. Small angles mean this unit is near the friendly's
                // line of fire.
                var firingAngle = FiringAngle(unit, friendly, out distanceFromFiringUnit);

                // The tolerated angle shrinks with distance: 25 degrees at contact, about 20.2 at
                // distance 100, and never below 1, which is reached at about 2477. The penalty is
                // how far the angle falls inside that tolerance, so at distance 100 and angle 10
                // it adds about 10.2.
                var penalty = System.Math.Max(1, 25 - System.Math.Sqrt(distanceFromFiringUnit / 4.3));
                //For small distances the penalty is the maximum, for reasonable values it is in the range of 25-1

                penaltyPoints.FiringArcPenalty += System.Math.Max(penalty - firingAngle, 0);
            }
        }
    }
}
