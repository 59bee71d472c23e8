public class SteamConstants
{
    /// <summary>
    /// Converts material into steam. One unit of boiler material gives 1000 steam.
    /// </summary>
    public static float SteamPerMaterial => 1000;
    public static float BoilerHeatPerMat => 5;

    // Volumes are fixed across boiler types, but construct sizes are not, so the modifieres are applied elsewhere.
    public static float BaseTankVolume => 3;
    public static float BaseBoilerVolume => 1; // Boiler volume is used only in calculating storage increase.
    public static float BaseBoilerMatPerSec => 0.75f;

    public static float VentFactor => 0.1f; // Extra % of max pressure that can be reached via venting only (no pumping)

    public const float MaxPressure = 10; // Max pressure.
    /// <summary>
    /// Steam held per unit of volume at full pressure: 10 * 1000 = 10000.
    /// </summary>
    public static float CapacityPerVolumeUnit => MaxPressure * SteamPerMaterial;

    public static float BaseShaftRotationHz => 1f;
    public static float BaseShaftEnergy => 200;

    // Transmission conveys power to shafts/structures/etc. If transmission rate is higher, machines can be farther from the engine.
    public static float BaseTransmissionRate => 1000f;

    public static float BaseCrankMotorPower => 200;
    public static float CrankMotorEfficiency => 0.75f; // 75% of power goes into piston.

    public static float BaseKineticLoss => 0.01f; //How much crank output is lost each meter of crankshaft;

    public static float GearboxConstantLoss => 0.5f;
    public static float BaseGearboxPower => 10000f; // Max power transfer for a simple gearbox and max intake power for a compound gearbox.

    public static float BasePistonVolume => 0.5f;
    /// <summary>
    /// A small piston passes as much steam per second as a jet, 5000.
    /// </summary>
    public static float BasePistonSteamPerSec => JetSteamPerSec;

    public static float PistonWasteFactor => 0.6f;
    public static float MaxCrankOutputPerKinetic => 3;

    public static float BaseTurbineSteamPerSec => 500;
    public static float BaseTurbineMaxKinetic => 200;
    /// <summary>
    /// Tied to MaxPressure, so changing the max pressure also changes turbine friction.
    /// </summary>
    public static float BaseTurbineFrictionLoss => MaxPressure; //Offset by at least this per turbine part, this is like a min needed steam.
    public static float MinTurbineBladeFactor => 0.18f;
    public static float MaxTurbineBladeFactor => 0.32f;

    public static float BasePropEnergyPerSec => 20;
    public static float PropellerTopSpeed => 80f;
    public static float PropForceForEnergyPerSec => 30;

    /// <summary>
    /// This is const, unlike its neighbours, so it is compiled into any code that reads it.
    /// </summary>
    public const float JetSteamPerSec = 5000;
    public static float JetThrustPerSteam => 2f;

    public static float DrillAp => 100;
    public static float DrillDamagePerEnergy => 1;
    public static float BaseDrillEnergyPerSec => 20000;

    /// <summary>
    /// Vent output per second at which particle effects reach their maximum. Output above this is
    /// clamped.
    /// </summary>
    public static float ExhaustMaxSizeAt => 10000;

    public static int TooltipBarWidth => 750;
    public static int TooltipWidth => 500;
}
