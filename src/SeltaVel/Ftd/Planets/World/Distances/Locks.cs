using SeltaVel.StrategicAi.AIWorld;

namespace SeltaVel.Ftd.Planets.World.Distances
{
    /// <summary>
    /// Data for locks for pathfinding for AI calculations
    /// </summary>
    public class Locks : ILocks
    {
        /// <summary>
        /// Filled by DistanceCalculator with one of land, water or altitude limits, plus the
        /// strategic AI flag.
        /// </summary>
        public bool IsStratAiControlled { get; set; }
        public float MaximumAltitude { get; set; }
        public bool GroundLocked { get; set; }
        public bool LandLocked { get; set; }
        public bool WaterLocked { get; set; }
    }
}
