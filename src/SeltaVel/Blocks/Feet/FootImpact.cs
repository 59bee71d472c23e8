/*
 * Records where a foot struck the world and the Unity game time when it happened; ElapsedTime
 * returns the seconds since then.
 */
using UnityEngine;

namespace SeltaVel.Blocks.Feet
{
    public class FootImpact
    {
        public Vector3 GameWorldPoint { get; }
        public float Time { get; }

        public float ElapsedTime => UnityEngine.Time.time - this.Time;

        public FootImpact(Vector3 gameWorldPoint)
        {
            this.GameWorldPoint = gameWorldPoint;
            this.Time = UnityEngine.Time.time;
        }
    }
}
