/*
 * How a seeker searches for an aim point: hot, camera, sonar, random or radar.
 */
namespace SeltaVel.Ftd.Missiles.Components
{
    public enum MissileSeekerAimPointSearchType
    {
        Hot,
        HotAndCamera,
        Sonar,
        Random,
        Radar
    }
}
