/*
 * Breaks a unit's position score into separate penalty terms whose sum is PenaltyPoints. Overall
 * is the negative of that sum, so higher is better and a position with no penalties scores 0. A
 * default Score has every term at zero.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    /// <summary>
    /// Holds the overall desired and actual score of a position of a unit.
    /// </summary>
    public struct Score
    {
        /// <summary>
        /// Overall score before correction
        /// </summary>
        public double PenaltyPoints => FiringArcPenalty + DistancePenalty + CrashPenalty + TetherDistancePenalty +
                                       PenaltyProximityToEnemies + EngagementRangePenalty +
                                       LandAndOceanDepthPenalty;

        /// <summary>
        /// Overall score including correction
        /// </summary>
        public double Overall => -(PenaltyPoints);

        /// <summary>
        /// Each term is set or added to by the scorer's checks. None of them is bounded here.
        /// </summary>
        public double FiringArcPenalty { get; set; }

        public double DistancePenalty { get; set; }

        public double CrashPenalty { get; set; }

        public double TetherDistancePenalty { get; set; }

        public double PenaltyProximityToEnemies { get; set; }

        public double EngagementRangePenalty { get; set; }

        public double LandAndOceanDepthPenalty { get; set; }

        /// <summary>
        /// Lists every penalty term in one line, in the same order as the fields.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "Firing arc: {0}, distance: {1}, crash: {2}, tether {3}, enemy prox {4}, engage rage {5}, land/ocean {6}.",
                FiringArcPenalty, DistancePenalty, CrashPenalty, TetherDistancePenalty,
                PenaltyProximityToEnemies, EngagementRangePenalty, LandAndOceanDepthPenalty);
        }
    }
}
