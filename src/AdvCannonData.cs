/*
 * Holds the adjustable settings of an APS firing piece as a prototype system. Each property pairs
 * a clamped Var holding its default value with an attribute that gives the scraped UI control. The
 * attribute supplies a serial index, a loc key, a label format, a tooltip and, for sliders, a min,
 * max and step. The indices run 0u to 15u with none repeated. Defaults are chosen so that nothing
 * limits the gun until a player changes them, e.g. gauge and fire rate start at their maximums.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class AdvCannonData : PrototypeSystem
{
    /// <summary>
    /// The unique id is passed to the base unchanged.
    /// </summary>
    public AdvCannonData(uint uniqueId) : base(uniqueId)
    {
    }

    /// <summary>
    /// The default equals the maximum, 0.5, so the gauge is not limited until lowered toward 0.018.
    /// </summary>
    [LocalSliderScraped(0u, "###APS_CannonFiringPiece.Attribute_DesiredGauge", "Desired gauge {0} mm", "The gauge you want. Use this to limit the gun to a specific guage smaller than it can theoretically handle", 0.018f, 0.5f, 0.01f)]
    public Var<float> DesiredGauge { get; set; } = new VarFloatClamp(0.5f, 0.018f, 0.5f);

    /// <summary>
    /// Whole numbers from 1 to 6, starting at a single barrel.
    /// </summary>
    [LocalIntSliderScraped(1u, "###APS_CannonFiringPiece.BarrelCount", "Barrel count {0}", "The number of barrels.", 1, 6, 1)]
    public Var<int> BarrelCount { get; set; } = new VarIntClamp(1, 1, 6);

    /// <summary>
    /// The default of 1 multiplies magnets, chargers and energy draw by 1, so it leaves them
    /// unchanged; the range is 0.1 to 10.
    /// </summary>
    [LocalSliderScraped(2u, "###APS_CannonFiringPiece.Attribute_ChargerOverclock", "Charger overclock {0} [-]", "Over clock your rail system.Multiplies the effective number of rail magnets and rail chargers by this number - but also multiplies energy draw by this number.Setting this high leads to railguns that are inefficiency in terms of energy usage but contain fewer components.It has an upper limit for each rail system beyond which performance starts to degrade.", 0.1f, 10f, 0.1f)]
    public Var<float> ChargerOverclock { get; set; } = new VarFloatClamp(1f, 0.1f, 10f);

    [LocalSliderScraped(3u, "###APS_CannonFiringPiece.Attribute_EnergyUsed", "{0}% of energy used for accuracy buff", "The percentage of the energy used to improve accuracy. This energy will not be used to increase speed. Railgun casing shell modules help to deliver more accuracy using this method.", 0f, 1f, 0.01f)]
    public Var<float> FractionForAccuracy { get; set; } = new Var01(0f);

    /// <summary>
    /// The value is in seconds, from 0 to 4; the default of 0 allows no early firing.
    /// </summary>
    [LocalSliderScraped(4u, "###APS_CannonFiringPiece.Attribute_Overclocking", "Overclocking {0} seconds", "The overclocking time allows firing before the cool down period is finished. Firing before properly cooled down gives an accuracy decrease and a recoil increase", 0f, 4f, 0.1f)]
    public Var<float> CooldownOverClock { get; set; } = new VarFloatClamp(0f, 0f, 4f);

    [LocalSliderScraped(5u, "###APS_CannonFiringPiece.Attribute_DontFireUntil", "Don't fire until battery {0}% full", "The gun will refuse to fire until the battery is this full.", 0f, 1f, 0.01f)]
    public Var<float> DontFireBelow { get; set; } = new VarFloatClamp(0f, 0f, 1f);

    [LocalSliderScraped(6u, "###APS_CannonFiringPiece.Attribute_Reserve", "Untouchable energy reserve {0}%", "This percentage of your vehicle's energy will never be touched by the railgun.", 0f, 1f, 0.01f)]
    public Var<float> UntouchableReserve { get; set; } = new Var01(0f);

    /// <summary>
    /// The slider's lower bound is 0, while the clamp's is 1.01. This is the only attribute here
    /// with SkipClampedRangeTests set. The default is 1000.
    /// </summary>
    [LocalSliderScraped(7u, "###APS_CannonFiringPiece.Attribute_MaxEnergy", "Maximum energy per shot: {0}", "Use this much energy for each shot, or the maximum possible for the loaded shell(whichever is lower)", 0f, 200000f, 1f, SkipClampedRangeTests = true)]
    public Var<float> EnergyToUse { get; set; } = new VarFloatClamp(1000.0f, 1.01f, 200000f);

    /// <summary>
    /// The global:: qualifier is needed because the property has the same name as the enum, and the
    /// bare name would resolve to the property.
    /// </summary>
    [LocalVariableScraped(8u, "###APS_CannonFiringPiece.Attribute_ArcType", "Aiming arc type", "type of the aiming arc")]
    public Var<AimingArcType> AimingArcType { get; set; } = new Var<AimingArcType>(global::AimingArcType.OnlyLow);

    [LocalVariableScraped(9u, "###APS_CannonFiringPiece.Attribute_FireWhenPartiallyCharged", "Allow railgun to fire when partially charged", "When unchecked, the gun will only fire when it is done charging.")]
    public Var<bool> AllowSemiChargedRailFiring { get; set; } = new Var<bool>(false);

    [LocalVariableScraped(10u, "###APS_CannonFiringPiece.Attribute_CanMagnetsSpin", "Allow railgun magnets to spin", "enable the visual spinning of the railgun")]
    public Var<bool> AllowRailgunSpin { get; set; } = new Var<bool>(true);

    [LocalVariableScraped(11u, "###APS_CannonFiringPiece.Attribute_CanBarrelsSpin", "Allow gun barrels to spin", "enable the visual spinning of the barrel")]
    public Var<bool> AllowBarrelSpin { get; set; } = new Var<bool>(false);

    /// <summary>
    /// The value is in degrees and clamped to ±89; the default of 0 rests level.
    /// </summary>
    [LocalSliderScraped(12u, "###APS_CannonFiringPiece.Attribute_IdleElevation", "Idle elevation {0} degrees", "Set the resting elevation angle of the weapon, in degrees", -89f, 89f, 0.1f)]
    public Var<float> IdleElevation { get; set; } = new VarFloatClamp(0f, -89f, 89f);

    /// <summary>
    /// The default equals the maximum of 2400, so the rate is uncapped until lowered.
    /// </summary>
    [LocalSliderScraped(13u, "###APS_CannonFiringPiece.Attribute_MaxRPM", "Max fire rate {0} per minute", "Set the maximum shot count per minute. This also effects the spinning rate of the barrels when they are toggled to allow to spin.", 1f, 2400f, 1f)]
    public Var<float> MaxFireRatePerMinute { get; set; } = new VarFloatClamp(2400f, 1f, 2400f);

    /// <summary>
    /// The default of 0.5 is the widest spacing; 0 puts barrels as close as possible.
    /// </summary>
    [LocalSliderScraped(14u, "###APS_CannonFiringPiece.Attribute_BarrelSpacing", "Barrel spacing {0}m", "You can reduce the barrel spacing for multi-barrel weapons by reducing this number. Set to zero and they'll be as close together as possible, set to 0.5m and they'll be as far apart as they can be. For anything else, experiment!", 0f, 0.5f, 0.01f)]
    public VarFloatClamp BarrelSpacing { get; set; } = new VarFloatClamp(0.5f, 0f, 0.5f);

    /// <summary>
    /// Off by default, so the gun may use a smaller gauge than DesiredGauge.
    /// </summary>
    [LocalVariableScraped(15u, "###APS_CannonFiringPiece.Attribute_ForceGauge", "Force desired gauge", "Always use the desired gauge set on the slider. Won't clear clips and won't fire if there are not enough gauge increases available")]
    public Var<bool> ForceDesiredGauge { get; set; } = new Var<bool>(false);
}
