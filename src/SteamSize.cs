/// <summary>
/// Defines three fixed size presets, S, M and L, whose stats are SteamConstants base values
/// multiplied by per-size factors. It also provides lookups that map a diameter or an item
/// parameter to a preset. The static constructor builds all three before any access, and the
/// setters are private, so the presets cannot be changed from outside. The preset lookups fall back
/// to L for any unlisted input, while PropEnergyUsedPerHz falls back to 0.
/// </summary>
public class SteamSize
{
    public static SteamSize S { get; }
    public static SteamSize M { get; }
    public static SteamSize L { get; }

    static SteamSize()
    {
        // CapacityPerVolumeUnit is 10 × 1000 = 10000, so S gets a boiler capacity of 10000, a tank
        // capacity of 30000 and a piston capacity of 5000.
        S = new SteamSize
        {
            Scale = 1,
            BoilerMatPerSec = 1 * SteamConstants.BaseBoilerMatPerSec,
            BoilerCapacity = 1 * SteamConstants.BaseBoilerVolume * SteamConstants.CapacityPerVolumeUnit,
            TankCapacity = 1 * SteamConstants.BaseTankVolume * SteamConstants.CapacityPerVolumeUnit,
            MaxShaftRotationHz = 3 * SteamConstants.BaseShaftRotationHz,
            MaxComponentEnergy = 1 * SteamConstants.BaseShaftEnergy,
            TransmissionRate = 1 * SteamConstants.BaseTransmissionRate,
            MaxMotorPower = 1 * SteamConstants.BaseCrankMotorPower,
            DrillEnergyPerSec = 1 * SteamConstants.BaseDrillEnergyPerSec,
            MaxGearboxPower = 5 * SteamConstants.BaseGearboxPower,
            PistonCapacity = 1 * SteamConstants.BasePistonVolume * SteamConstants.CapacityPerVolumeUnit,
            PistonThroughput = 1 * SteamConstants.BasePistonSteamPerSec,
            TurbineMaxSteamPerSec = 1 * SteamConstants.BaseTurbineSteamPerSec,
            TurbineMaxKinetic = 1 * SteamConstants.BaseTurbineMaxKinetic,
            TurbineFrictionPerPart = 2.4f * SteamConstants.BaseTurbineFrictionLoss,
            TurbineBladeCount = 2,
        };

        // M scales boiler and tank by 10, to 100000 and 300000, but keeps the S piston values, and
        // its shaft limit drops to 2.5 Hz.
        M = new SteamSize
        {
            Scale = 3,
            BoilerMatPerSec = 10 * SteamConstants.BaseBoilerMatPerSec,
            BoilerCapacity = 10 * SteamConstants.BaseBoilerVolume * SteamConstants.CapacityPerVolumeUnit,
            TankCapacity = 10 * SteamConstants.BaseTankVolume * SteamConstants.CapacityPerVolumeUnit,
            MaxShaftRotationHz = 2.5f * SteamConstants.BaseShaftRotationHz,
            MaxComponentEnergy = 1.5f * SteamConstants.BaseShaftEnergy,
            TransmissionRate = 5 * SteamConstants.BaseTransmissionRate,
            MaxMotorPower = 5 * SteamConstants.BaseCrankMotorPower,
            DrillEnergyPerSec = 5 * SteamConstants.BaseDrillEnergyPerSec,
            MaxGearboxPower = 10 * SteamConstants.BaseGearboxPower,
            PistonCapacity = 1 * SteamConstants.BasePistonVolume * SteamConstants.CapacityPerVolumeUnit,
            PistonThroughput = 1 * SteamConstants.BasePistonSteamPerSec,
            TurbineMaxSteamPerSec = 10 * SteamConstants.BaseTurbineSteamPerSec,
            TurbineMaxKinetic = 10 * SteamConstants.BaseTurbineMaxKinetic,
            TurbineFrictionPerPart = 7f * SteamConstants.BaseTurbineFrictionLoss,
            TurbineBladeCount = 1,
        };

        // L multiplies piston capacity and throughput by 8, so throughput is 8 × 5000 = 40000, and
        // its turbine friction per part is 42 × 10 = 420.
        L = new SteamSize
        {
            Scale = 5,
            BoilerMatPerSec = 30 * SteamConstants.BaseBoilerMatPerSec,
            BoilerCapacity = 30 * SteamConstants.BaseBoilerVolume * SteamConstants.CapacityPerVolumeUnit,
            TankCapacity = 30 * SteamConstants.BaseTankVolume * SteamConstants.CapacityPerVolumeUnit,
            MaxShaftRotationHz = 2f * SteamConstants.BaseShaftRotationHz,
            MaxComponentEnergy = 20 * SteamConstants.BaseShaftEnergy,
            TransmissionRate = 20 * SteamConstants.BaseTransmissionRate,
            MaxMotorPower = 20 * SteamConstants.BaseCrankMotorPower,
            DrillEnergyPerSec = 20 * SteamConstants.BaseDrillEnergyPerSec,
            MaxGearboxPower = 20 * SteamConstants.BaseGearboxPower,
            PistonCapacity = 8 * SteamConstants.BasePistonVolume * SteamConstants.CapacityPerVolumeUnit,
            PistonThroughput = 8 * SteamConstants.BasePistonSteamPerSec,
            TurbineMaxSteamPerSec = 60 * SteamConstants.BaseTurbineSteamPerSec,
            TurbineMaxKinetic = 60 * SteamConstants.BaseTurbineMaxKinetic,
            TurbineFrictionPerPart = 42f * SteamConstants.BaseTurbineFrictionLoss,
            TurbineBladeCount = 1,
        };

        // Crank friction is set after the initializers because it reads each preset's
        // PistonThroughput: S gives 5000 × 0.01 × 2.8 = 140, M gives 80 and L gives 40000 × 0.01 ×
        // 1.5 = 600.
        S.CrankFrictionPerPart = S.PistonThroughput * SteamConstants.BaseKineticLoss * 2.8f;

        M.CrankFrictionPerPart = M.PistonThroughput * SteamConstants.BaseKineticLoss * 1.6f;

        L.CrankFrictionPerPart = L.PistonThroughput * SteamConstants.BaseKineticLoss * 1.5f;
    }

    /// <summary>
    /// Only square arrays with a side of 1, 3, 5 or 7 have a cost; a 9-part array returns 12 × 20 =
    /// 240, and any other count returns 0.
    /// </summary>
    public static float PropEnergyUsedPerHz(int propArraySize) => propArraySize switch
    {
        1 => 1 * SteamConstants.BasePropEnergyPerSec,
        9 => 12 * SteamConstants.BasePropEnergyPerSec,
        25 => 30 * SteamConstants.BasePropEnergyPerSec,
        49 => 75 * SteamConstants.BasePropEnergyPerSec,
        _ => 0,
    };
    /// <summary>
    /// Diameters 1 and 3 match S and M; every other value, including 0, 2 or 7, yields L. Each
    /// preset's Scale equals a diameter that selects it.
    /// </summary>
    public static SteamSize GetByDiameter(int diameter) => diameter switch
    {
        1 => S,
        3 => M,
        _ => L,
    };
    /// <summary>
    /// Parameters 0 and 1 select S and M; any other value, negative ones included, selects L.
    /// </summary>
    public static SteamSize GetByItemParameter(int sizeParameter) => sizeParameter switch
    {
        0 => S,
        1 => M,
        _ => L,
    };

    public int Scale { get; private set; }

    public float BoilerMatPerSec { get; private set; }
    public float BoilerCapacity { get; private set; }

    public float TankCapacity { get; private set; }

    public float MaxShaftRotationHz { get; private set; }

    public float MaxComponentEnergy { get; private set; }
    public float TransmissionRate { get; private set; }
    public float MaxMotorPower { get; private set; }
    public float DrillEnergyPerSec { get; private set; }
    public float CrankFrictionPerPart { get; private set; }
    /// <summary>
    /// Derived on each read from MaxMotorPower: S gives 200 / 10 = 20, M gives 100 and L gives 400.
    /// </summary>
    public float TransmissionFriction => MaxMotorPower / 10;
    public float MaxGearboxPower { get; private set; }

    public float PistonCapacity { get; private set; }
    public float PistonThroughput { get; private set; }

    public float TurbineMaxSteamPerSec { get; private set; }
    public float TurbineMaxKinetic { get; private set; }
    public float TurbineFrictionPerPart { get; private set; }
    public int TurbineBladeCount { get; private set; }
}
