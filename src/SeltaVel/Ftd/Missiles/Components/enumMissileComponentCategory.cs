/*
 * Categories that group missile components, such as warheads, thrusters and noses.
 */
namespace SeltaVel.Ftd.Missiles.Components
{
    public enum enumMissileComponentCategory
    {
        FuelAndControl,
        Warhead,
        Utility,
        Thruster,
        Nose,
        SecondaryThruster
    }
}
