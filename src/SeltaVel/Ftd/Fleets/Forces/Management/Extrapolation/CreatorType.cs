/*
 * Kinds of power creator used in force resource extrapolation.
 */
namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
    public enum CreatorType
    {
        Fuel,
        Steam,
        Electric,
        CjeGenerator
    }
}
