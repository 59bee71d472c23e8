/*
 * Kinds of power user: a test user, harvesting, and movement from power.
 */
namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
    public enum UserType
    {
        TestUser,

        Harvesting,

        MovementFromPower
    }
}
