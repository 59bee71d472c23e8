/*
 * Decides whether a team scores a critical of a given type, first checking whether the current
 * instance's lucky mechanic setting is off.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;

/// <summary>
/// How to get a crit check.
/// </summary>
public static class CriticalCalculator
{
    public static bool IsCriticalScored(ObjectId team, CriticalType type)
    {
        if (InstanceSpecification.i.Header.CommonSettings.LuckyMechanic == LuckyMechanic.Off)
            return false;

        return false;
    }
}
