/*
 * Holds the saved, slider-bound settings for a missile winch: a power limit, a release time
 * measured from impact, a range below which winching stops, and whether the cable breaks at
 * maximum length. Each numeric value is clamped to the same range its slider offers.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;

public class WinchData : PrototypeSystem
{

    [LocalSliderScraped(0U, "###Missile_Winch.Attribute_PowerUsed", "Power used by the winch", "Maximum power used by the winch", 0f, 5000f, 1f)]
    public VarFloatClamp Power { get; set; } = new VarFloatClamp(5000f, 0f, 5000f, NoLimitMode.Prohibited);

    [LocalSliderScraped(1U, "###Missile_Winch.Attribute_ReleaseAfterTime", "Release after time [s]", "The time after which the harpoon will be released. Measured from the time the missile impacts it's target.", 0f, 100f, 0.1f)]
    public VarFloatClamp ReleaseTime { get; set; } = new VarFloatClamp(100f, 0f, 100f, NoLimitMode.Prohibited);

    [LocalSliderScraped(2U, "###Missile_Winch.Attribute_DesiredRange", "Desired range [m]", "The range below which the winch will stop winching", 0f, 1000f, 1f)]
    public VarFloatClamp WinchToRange { get; set; } = new VarFloatClamp(500f, 0f, 1000f, NoLimitMode.Prohibited);

    [LocalVariableScraped(3U, "###Missile_Winch.Attribute_BreakAtMaxLength", "Break cable at max length", "The cable will always break at max length instead of pulling on the missile")]
    public VarBool BreakAtMaxCableLength { get; set; } = new VarBool(true);

    public WinchData(uint uniqueId) : base(uniqueId)
    {
    }
}
