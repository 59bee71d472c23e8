using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    /// <summary>
    /// One greedy step per call for every movable unit; callers repeat it until no unit moves.
    /// </summary>
    public class PositionSelector : IPositionSelector
    {
        public Activity Run(PositioningData data, IPositionScorer scorer, IAltitudeProbe altitudeProbe)
        {
            const double shiftMagnitude = 2;
            var done = Activity.None;

            // What this routine does is it tests for the effect of positive steps in the X and Z directions on force
            // placement, then steps one time in the direction of maximum improvement (or no improvement at all).
            // The current idea is that over multiple iterations small improvements will accumulate.

            foreach (var unit in data.OurUnits)
            {
                if (unit.IsStatic)
                {
                    continue;
                }

                var original = unit.UniversalPosition;
                var unitScore = unit.Score;

                // Probes a 5 step on X, then Z, and compares against the stored baseline score.
                unit.UniversalPosition = original + new Vector3d(5, 0, 0);
                var scoreX = scorer.ScoreUnit(unit, data, altitudeProbe);
                var changeX = scoreX.Overall - unitScore.Overall;

                unit.UniversalPosition = original + new Vector3d(0, 0, 5);
                var scoreZ = scorer.ScoreUnit(unit, data, altitudeProbe);
                var changeZ = scoreZ.Overall - unitScore.Overall;

                // Normalising by the sum of absolute changes makes the step length at most
                // shiftMagnitude along each axis combined.
                var magnitude = System.Math.Abs(changeX) + System.Math.Abs(changeZ);

                // Only positive probe steps are tried, but a negative change moves the unit in the
                // opposite direction.
                if (magnitude > 0)
                {
                    changeX /= magnitude;
                    changeZ /= magnitude;

                    var shift = (Vector3d.Right * changeX + Vector3d.Forward * changeZ) * shiftMagnitude;
                    unit.UniversalPosition = original + shift;
                    // Shift also sets the height from terrain, which the probe positions above
                    // never did.
                    unit.Shift(original, shift, altitudeProbe);
                    done |= Activity.UnitsMoved;
                }
                else
                {
                    // Restores the position the probes overwrote.
                    unit.Reset(original);
                }

                // Faces the unit at its target in the horizontal plane only.
                if (unit.Target != null)
                {
                    var lookRotation = unit.Target.UniversalPosition - unit.UniversalPosition;
                    lookRotation.y = 0;

                    // Skips the rotation when the target is directly above or below, where no
                    // direction exists.
                    if (lookRotation.magnitude > 0)
                    {
                        unit.UniversalRotation = Quaterniond.LookRotation(lookRotation, Vector3d.Up);
                    }
                }
            }

            return done;
        }
    }
}
