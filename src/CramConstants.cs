using SeltaVel.Ftd.Game.Pools;

public class CramConstants
{
    #region Gauging constants
    /// <summary>
    /// The minimum gauge size.
    /// </summary>
    public static float MinGauge => 1f;

    /// <summary>
    /// The maxmum gauge size.
    /// </summary>
    public static float MaxGauge => 2f;

    /// <summary>
    /// The step sizes between gauge sizes.
    /// </summary>
    public static float GaugeIncrement => 0.05f;
    #endregion

    #region Barrel constants
    /// <summary>
    /// The time, in seconds, before this barrel is ready to fire again at minimum gauge.
    /// </summary>
    public static float MinGaugePackDelay => 3f;

    /// <summary>
    /// The time, in seconds, before this barrel is ready to fire again at maximum gauge.
    /// </summary>
    public static float MaxGaugePackDelay => 6f;

    /// <summary>
    /// The amount of time packed per physics timestep.
    /// </summary>
    public static float PackTimeStep => 0.2f;

    /// <summary>
    /// The amount of capacity at minimum gauge.
    /// </summary>
    public static float MinGaugeBaseCapacity => 250f;

    /// <summary>
    /// The amount of capacity at maximum gauge.
    /// </summary>
    public static float MaxGaugeBaseCapacity => 1000f;

    /// <summary>
    /// The amount of capacity provided by a full box of missiles as a percentage of the maximum
    /// capacity of the CRAM.
    /// </summary>
    public static float BoxCapacityFactor => 0.05f;
    #endregion

    #region Payload constants
    /// <summary>
    /// The amount of ammo taken up by each unit of payload.
    /// </summary>
    public static float AmmoPerPayload => 0.25f;

    /// <summary>
    /// The power taken up by each unit of payload.
    /// </summary>
    public static float ShellPowerPerPayload => 0.18f;

    /// <summary>
    /// The amount of structural health provided by each unit of payload.
    /// </summary>
    public static float HealthPerPayload => 3f;

    /// <summary>
    /// The amount of kinetic protection provided by each unit of payload.
    /// </summary>
    public static float KineticPerPayload => 4f;

    /// <summary>
    /// The maximum amount of armour a CramShell can provide
    /// </summary>
    public static float KineticMaxAp => 40f;

    /// <summary>
    /// The amount of health a shell loses per fuse
    /// </summary>
    public static float FuseHealthPenalty => 0.1f;

    /// <summary>
    /// The amount of structural health provided by each unit of payload when in composite mode.
    /// </summary>
    public static float HardenerHealthPerPayload => 12f;

    /// <summary>
    /// The amount of kinetic protection provided by each unit of payload when in composite mode.
    /// </summary>
    public static float HardenerKineticPerPayload => 10f;

    /// <summary>
    /// The minimum damage taken when hitting an interceptor missile, as a proportion of total shell health.
    /// </summary>
    public static float MinInterceptorDamageTaken => 0.4f;

    /// <summary>
    /// The maximum damage taken when hitting an interceptor missile, as a proportion of total shell health.
    /// </summary>
    public static float MaxInterceptorDamageTaken => 0.8f;
    #endregion

    #region Firing constants
    /// <summary>
    /// The recoil provided by each unit of payload in a fired shell.
    /// </summary>
    public static float RecoilPerPayload => 2f;

    /// <summary>
    /// The base muzzle velocity for this CRAM.
    /// </summary>
    public static float BaseVelocity => 200f;

    /// <summary>
    /// The speed that barrels rotate in.
    /// </summary>
    public static float BaseBarrelSpeed => 20f;

    /// <summary>
    /// How heavy the CRAMs steering motors are.
    /// </summary>
    public static float BaseBarrelMass => 0.8f;
    #endregion

    #region Aiming constants
    /// <summary>
    /// The default amount of azimuth coverage of the barrel.
    /// </summary>
    public static float BaseAzimuth => 35f;
    /// <summary>
    /// The deault amount of elevation coverage of the barrel.
    /// </summary>
    public static float BaseElevation => 35f;
    /// <summary>
    /// The minimum amount of azimuth coverage for the barrel.
    /// </summary>
    public static float MinAzimuth => 5f;
    /// <summary>
    /// The maximum amount of elevation coverage for the barrel.
    /// </summary>
    public static float MaxElevation => 75f;
    #endregion

    #region Static methods
    /// <summary>
    /// Calculates the inaccuracy from the gauge and the effective barrel length
    /// </summary>
    /// <param name="diameter"></param>
    /// <param name="effectiveBarrelLength"></param>
    /// <returns></returns>
    public static float Inaccuracy(float diameter, float effectiveBarrelLength)
    {
        // A zero length returns a fixed 4°, which avoids dividing by zero below.
        if (effectiveBarrelLength == 0f)
        {
            return 4f;
        }
        // Length is scaled by 2/(diameter+1), so at gauge 1 it stays the same and at gauge 2 it
        // becomes two thirds.
        effectiveBarrelLength = effectiveBarrelLength * 2f / (diameter + 1f);
        // Falls toward 0.2 as the barrel grows longer: a scaled length of 5 gives 0.4, and 20
        // gives 0.25.
        return 0.2f * (effectiveBarrelLength + 5f) / effectiveBarrelLength;
    }

    /// <summary>
    /// Calculates the recoil from the weight of computed shells
    /// </summary>
    /// <param name="payloadPacked"></param>
    /// <returns></returns>
    public static float Recoil(float payloadPacked)
    {
        // Two units of recoil per payload unit, so a payload of 10 gives 20.
        return payloadPacked * RecoilPerPayload;
    }

    /// <summary>
    /// Returns the radar signature in metres of a certain gauge
    /// </summary>
    /// <param name="diameter"></param>
    /// <returns></returns>
    public static float DetectionRange(float diameter)
    {
        return ProjectileCalcs.DetectableRangeCalculation(diameter);
    }
    #endregion
}
