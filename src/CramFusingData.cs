/*
 * Holds a CRAM shell's fuse settings as six pairs, each made of an on/off toggle and the value
 * that fuse uses: low altitude, high altitude, time from launch, inertial angle, penetration depth
 * and time from first surface. Toggles take the even save ids and their values the following odd
 * ids. FuseCount counts the enabled toggles, and FuseHealthFactor turns that count into a health
 * multiplier using the per-fuse penalty from CramConstants.
 */
using System.Linq;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class CramFusingData : PrototypeSystem
{
    public static ILocFile _locFile;

    static CramFusingData()
    {
        _locFile = Loc.GetFile("CRAM_FusingData");
    }

    public CramFusingData(uint uniqueId) : base(uniqueId)
    {
    }

    public int FuseCount => (UseLowAltitude.Us ? 1 : 0) + (UseHighAltitude.Us ? 1 : 0) + (UseTimed.Us ? 1 : 0) + (UseInertial.Us ? 1 : 0) + (UsePenetration.Us ? 1 : 0) + (UseTimeFromSurface.Us ? 1 : 0);
    /// <summary>
    /// Each enabled fuse subtracts FuseHealthPenalty (0.1), so no fuses gives 1, three gives 0.7
    /// and all six give 0.4.
    /// </summary>
    public float FuseHealthFactor => 1f - FuseCount * CramConstants.FuseHealthPenalty;

    [LocalVariableScraped(0u, "###CRAM_FusingData.Attribute_ExplodeBeneath", "Low Altitude (explode beneath)", "Altitude")]
    public Var<bool> UseLowAltitude { get; set; } = new Var<bool>(false);
    /// <summary>
    /// The value can be set from -10000 to 10000 m in 0.5 m steps and starts at 500, the same
    /// default as the high-altitude value.
    /// </summary>
    [LocalSliderScraped(1u, "###CRAM_FusingData.Attribute_ExplodeBeneathM", "Low altitude {0}m (explode beneath {0}m)", "The altitude to explode below using the low altitude fuse", -10000f, 10000f, 0.5f)]
    public VarFloatClamp LowAltitude { get; set; } = new VarFloatClamp(500, -10000, 10000f);

    [LocalVariableScraped(2u, "###CRAM_FusingData.Attribute_ExplodeAbove", "High Altitude (explode above)", "Altitude")]
    public Var<bool> UseHighAltitude { get; set; } = new Var<bool>(false);
    [LocalSliderScraped(3u, "###CRAM_FusingData.Attribute_ExplodeAboveM", "High altitude {0}m (explode above {0}m)", "The altitude to explode above using the high altitude fuse", -10000f, 10000f, 0.5f)]
    public VarFloatClamp HighAltitude { get; set; } = new VarFloatClamp(500, -10000, 10000f);

    [LocalVariableScraped(4u, "###CRAM_FusingData.Attribute_TimeFromLaunch", "Time from launch", "Timed")]
    public Var<bool> UseTimed { get; set; } = new Var<bool>(false);
    /// <summary>
    /// The delay's lower bound of 0.05 s keeps it above zero, and its upper bound is 120 s.
    /// </summary>
    [LocalSliderScraped(5u, "###CRAM_FusingData.Attribute_TimeToExplode", "Time to explode {0}s", "Set the time at which to explode", 0.05f, 120f, 0.01f)]
    public VarFloatClamp TimeDelay { get; set; } = new VarFloatClamp(10, 0.05f, 120f);

    [LocalVariableScraped(6u, "###CRAM_FusingData.Attribute_ExplodeOnAngle", "Inertial (explode on angle change)", "Inertial")]
    public Var<bool> UseInertial { get; set; } = new Var<bool>(false);
    /// <summary>
    /// This is an angle from 0° to 180° in 0.25° steps, defaulting to 10°.
    /// </summary>
    [LocalSliderScraped(7u, "###CRAM_FusingData.Attribute_AngleToExplode", "Angle to explode {0}°", "Set the angle of reflection we can sustain before we explode", 0f, 180f, 0.25f)]
    public VarFloatClamp InertialAngle { get; set; } = new VarFloatClamp(10, 0f, 180f);

    [LocalVariableScraped(8u, "###CRAM_FusingData.Attribute_PenDepth", "Penetration Depth", "Penetration")]
    public Var<bool> UsePenetration { get; set; } = new Var<bool>(false);
    /// <summary>
    /// This is a depth from 0 to 30 m, defaulting to 2 m.
    /// </summary>
    [LocalSliderScraped(9u, "###CRAM_FusingData.Attribute_PenDepthM", "Penetration depth {0}m", "Set the depth of material we travel through before we explode", 0f, 30f, 0.01f)]
    public VarFloatClamp PenetrationDepth { get; set; } = new VarFloatClamp(2f, 0f, 30f);

    [LocalVariableScraped(10u, "###CRAM_FusingData.Attribute_TimeFromFirst", "Time From First Impact", "Time From Surface")]
    public Var<bool> UseTimeFromSurface { get; set; } = new Var<bool>(false);
    /// <summary>
    /// This is a delay from 0 to 60 s after the first surface, defaulting to 0.3 s.
    /// </summary>
    [LocalSliderScraped(11u, "###CRAM_FusingData.Attribute_TimeSinceFirstS", "Time since first surface {0}s", "Set the time after hitting the first surface before we explode", 0f, 60f, 0.01f)]
    public VarFloatClamp FirstSurfaceTime { get; set; } = new VarFloatClamp(0.3f, 0f, 60f);
}
