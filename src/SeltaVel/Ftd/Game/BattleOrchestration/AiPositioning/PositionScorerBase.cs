/*
 * Shared scoring maths for position scorers: collision-time weighting, closest approach of two
 * moving units, the angle between a unit and a friendly's line of fire, a proximity penalty curve,
 * relative range error and a per-target range factor. All helpers are static. The only shared
 * state is one closest-approach calculator. GetPoca reads that calculator's last computed time
 * straight after asking it for the distance, so those two calls must stay in that order.
 */
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public abstract class PositionScorerBase : IPositionScorer
    {
        static readonly PointsBetweenLines _intersectCalc = new PointsBetweenLines();

        public abstract void SetBaseline(PositioningData data, IAltitudeProbe probe);
        public abstract Score ScoreUnit(ToPosition unit, PositioningData data, IAltitudeProbe probe);


        /// <summary>
        /// Weight is 1 for an approach happening now and falls as (eta / 60)^2, reaching 0 at 60
        /// and beyond; eta 30 gives 0.75. Negative times count as now.
        /// </summary>
        public static double ScalingForCollisionTime(double eta)
        {
            eta = System.Math.Max(eta, 0);

            return System.Math.Max(0, 1 - System.Math.Pow(eta / 60.0, 2));
        }

        public static void GetPoca(BaseObject unit, BaseObject friendly, out double closestApproachDistance,
            out double closestApproachTime)
        {
            // Tracks are built from each unit's position and velocity converted to single
            // precision. The time read afterwards belongs to this same pair of tracks, and past
            // times are clamped to 0.
            closestApproachDistance =
                _intersectCalc.ClosestApproachDistanceOfTwoTracks(
                    new Track(unit.UniversalPosition.ToSingle(), unit.VelocityVector.ToSingle()),
                    new Track(friendly.UniversalPosition.ToSingle(), friendly.VelocityVector.ToSingle()));
            closestApproachTime = System.Math.Max(0, _intersectCalc.ClosestApproachTime);
        }


        public static double FiringAngle(BaseObject unit, ToPosition friendly, out double distanceFromFirer)
        {
            if (friendly.Target == null)
            {
                distanceFromFirer = 0;
                return 0;
            }

            var heading = unit.UniversalPosition - friendly.UniversalPosition;
            var rawTarget = friendly.Target.UniversalPosition - friendly.UniversalPosition;

            var firingAngle = Vector3d.Angle(heading, rawTarget).Deg;
            firingAngle = System.Math.Abs(firingAngle);

            // distanceFromFirer is set before the NaN check, so it holds a value on both returns.
            distanceFromFirer = heading.magnitude;

            if (double.IsNaN(firingAngle)) //force is on top of the enemy
            {
                return 0;
            }

            return firingAngle;
        }

        public static double ProximityMetric(double dimension1, double dimension2, double distance,
            double timeScaling = 1)
        {
            // Distance is measured in units of the geometric mean size of the two objects. The
            // penalty is (4 - ratio)^2 times timeScaling, which is 16 at contact and 0 from four
            // sizes apart. Example: dimensions 10 and 40 give size 20, so a distance of 40 gives
            // ratio 2 and penalty 4.
            var objectDistance = System.Math.Sqrt(dimension1 * dimension2);

            var metric = distance / objectDistance;

            return System.Math.Pow(System.Math.Max(0, 4.0 - metric), 2) * timeScaling;
        }

        public static double PercentageError(double actual, double desired)
        {
            // Relative error as a fraction of the desired value: actual 1300 against desired 1000
            // gives 0.3, and so does 700.
            double result = (actual - desired) / desired;
            return System.Math.Abs(result);
        }

        public static double CalculateDistanceFactor(ToTarget target, System.Collections.Generic.List<ToPosition> friendlies)
        {
            double sum = 0;
            double count = 0;
            // Each friendly on the same target with a desired range compares that range with the
            // band it can reach, its current range plus or minus its tether radius. A range inside
            // the band counts 1; outside, it counts desired divided by the nearer edge. Example:
            // range 1000, tether 200 and desired 600 give a low end of 800 and a ratio of 0.75.
            foreach (var friendly in friendlies)
            {
                if (friendly.Target == target && friendly.DesiredDistanceFromTarget != -1)
                {
                    var range = (friendly.Target.UniversalPosition - friendly.UniversalPosition).magnitude;
                    var lowEnd = range - friendly.MaxDistanceFromTeather;
                    var highEnd = range + friendly.MaxDistanceFromTeather;

                    var desired = friendly.DesiredDistanceFromTarget;

                    if (desired < lowEnd)
                    {
                        sum += (desired / lowEnd);
                    }
                    else if (desired > highEnd)
                    {
                        sum += (desired / highEnd);
                    }
                    else
                    {
                        sum += 1;
                    }

                    count++;
                }
            }

            // With one or no contributing friendlies the factor is 1, so the desired range is left
            // unchanged.
            if (count <= 1)
            {
                return 1;
            }

            var mean = sum / count;
            // The factor is the inverse of the mean ratio: ratios 0.75 and 1 give a mean of 0.875
            // and a factor of about 1.14.
            var factor = 1 / mean;

            return factor;
        }
    }
}
