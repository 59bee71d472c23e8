using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    /// <summary>
    /// Defaults are speed 5 and size 50 until the real values are filled in.
    /// </summary>
    public abstract class BaseObject
    {
        public int Id { get; }
        public Vector3d UniversalPosition { get; set; }
        public Core.Maths.Quaterniond UniversalRotation { get; set; }
        public bool Updated { get; set; } = false;
        /// <summary>
        /// Velocity is treated as speed along the local +Z axis, turned by the current rotation.
        /// </summary>
        public Vector3d VelocityVector => UniversalRotation * new Vector3d(0,0,Velocity);
        public bool Deleted { get; set; } = false;
        public double Velocity { get; set; } = 5;
        public double Dimension { get; set; } = 50;

        protected BaseObject(int id)
        {
            Id = id;
        }

        /// <summary>
        /// Whether the target is in the first wave, and the subsequent waves are effectively reinforcements.
        /// </summary>
        public bool IsInFirstWave { get; set; }
    }
}
