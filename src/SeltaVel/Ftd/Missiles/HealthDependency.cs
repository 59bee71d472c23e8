/*
 * Selects how health feeds a missile value, such as damage or thrust.
 */
namespace SeltaVel.Ftd.Missiles
{
    public enum HealthDependency
    {
        RawFraction,
        Damage,
        Manoeuvre,
        Thrust,
        ReturnDamageNotHealth
    }
}
