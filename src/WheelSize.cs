/// <summary>
/// Fixed presets of wheel scaling factors: S, M and L have radii 1, 1.5 and 2.5. Thrust and mass
/// grow as 1, 9 and 25, while steering falls from 1 to 0.5 and scan resolution rises from 1 to 7.
/// </summary>
public class WheelSize
{
    public static readonly WheelSize S = new WheelSize
    {
        ThrustMultiplier = 1,
        TopSpeedMultiplier = 1,
        SteeringMultiplier = 1,
        Radius = 1,
        Mass = 1,
        ForwardScanResolution = 1
    };

    public static readonly WheelSize M = new WheelSize
    {
        ThrustMultiplier = 9,
        TopSpeedMultiplier = 1,
        SteeringMultiplier = 0.75f,
        Radius = 1.5f,
        Mass = 9,
        ForwardScanResolution = 5
    };

    public static readonly WheelSize L = new WheelSize
    {
        ThrustMultiplier = 25,
        TopSpeedMultiplier = 1,
        SteeringMultiplier = 0.5f,
        Radius = 2.5f,
        Mass = 25,
        ForwardScanResolution = 7
    };

    public float ThrustMultiplier { get; private set; }

    public float TopSpeedMultiplier { get; private set; }

    public float SteeringMultiplier { get; private set; }

    /// <summary>
    /// Derived from a shared base speed, so an L wheel steers at half the base speed and an M wheel
    /// at three quarters.
    /// </summary>
    public float SteeringSpeed { get { return PropulsionConstants.BaseWheelSteeringSpeed * SteeringMultiplier; } }

    public float Radius { get; private set; }

    public float Mass { get; private set; }

    public int ForwardScanResolution { get; private set; }
}
