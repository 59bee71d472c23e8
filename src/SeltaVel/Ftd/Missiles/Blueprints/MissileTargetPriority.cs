/*
 * Missile target priorities. Zero aliases Nothing and Direct aliases PriorityManoeuvre.
 */
namespace SeltaVel.Ftd.Missiles.Blueprints
{
    public enum MissileTargetPriority
    {
        Nothing,

        DefaultManeuver,

        OneTurn,

        PriorityManoeuvre,

        LaserPoint,

        SeekerProvided,

        GuidancePoint,
        Zero = Nothing,
        Direct = PriorityManoeuvre
    }
}
