/// <summary>
/// Fixed warp drive tuning and tooltip layout values, each a static getter returning a literal, so
/// every read yields the same number. WarpSharedUiHelper divides by DistancePerEnergy when
/// estimating charge time, shows MaxStabilizationTime as the base stabilization time, scales
/// StabilizationTimeDiff by stabilizer coverage for each axis's reduction, and uses TooltipBarWidth
/// and TooltipWidth as bar and text segment widths.
/// </summary>
public class WarpDriveConstants
{
    public static float DistancePerEnergy
    {
        get { return 200; }
    }
    public static float RodCapacity
    {
        get { return 10000; }
    }
    public static float RodEnergyPerSec
    {
        get { return 400; }
    }
    public static float DetectionPerWarpEnergy
    {
        get { return 0.02f; }
    }
    public static float ForcePerMassAndDistance
    {
        get { return 0.05f; }
    }
    public static float MaxStabilizationTime
    {
        get { return 40; }
    }

    public static float StabilizationTimeDiff
    {
        get { return 15; }
    }

    public static float TerrainSafetyDistance
    {
        get { return 20; }
    }

    public static float VehicleSafetyDistance
    {
        get => 0.2f;
    }

    public static float MinVehicleSafetyDistance
    {
        get { return 200; }
    }

    public static float VehicleSafetyStep
    {
        get { return 50; }
    }

    public static float HoldFireSecsAfterWarp
    {
        get => 1;
    }

    public static float GlobalWarpCooldown
    {
        get => 1.5f;
    }
    public static int TooltipBarWidth
    {
        get { return 600; }
    }
    public static int TooltipWidth
    {
        get { return 500; }
    }
}
