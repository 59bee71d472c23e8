/*
 * Chooses whether extrapolated movement uses top speed or cruise speed.
 */
namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
    public enum SpeedSetting
    {
        TopSpeed,
        CruiseSpeed
    }
}
