/*
 * A damage test: a time limit in TestTime, a start time, the Uut, and the damagers aimed at it.
 */
using SeltaVel.Core.Widgets;

namespace SeltaVel.Ftd.DamageTesting
{
    public abstract class DamageTestCase
    {
        public abstract float TestTime { get; }

        public GameTime StartTime { get; } = new GameTime();
        public Uut Uut { get; } = new Uut();
        public Damagers Damagers { get; } = new Damagers();
    }
}
