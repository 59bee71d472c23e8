using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;



/// <summary>
/// Per-block settings: an effects switch and pitch and yaw trim, each keyed by the fixed id in its
/// attribute.
/// </summary>
public class EffectToggle : PrototypeSystem
{
    public EffectToggle(uint uniqueId) : base(uniqueId)
    {
    }

    /// <summary>
    /// We use "###" to mark that it will be displayed ONLY within the GUI and replaced inside the dll automatically
    /// Don't write it into a custom designer. You should generalise the id (unique ID) instead like "Propulsion_PAE"
    /// </summary> 
    [LocalVariableScraped(0u, "###Water_Propeller.Attribute_AllowParticleEffects", "Allow visual particle effects", "Disable effects to increase the framerate performance or hide distracting visuals")]
    public Var<bool> AllowEfects { get; set; } = new Var<bool>(true);

    /// <summary>
    /// The slider allows -15 to 15 in steps of 1. The value clamps to the same range, with no-limit
    /// mode on.
    /// </summary>
    [LocalSliderScraped(1u, "###Water_Propeller.Attribute_PitchAngle", "Pitch angle", "Adding a pitch angle to a propulsion unit with adjust the direction of the thrust which can be useful for stabilising your vehicle's pitch to stop it flipping or nose diving", -15f, 15f, 1f)]
    public VarFloatClamp PitchAngle { get; set; } = new VarFloatClamp(0, -15, 15, NoLimitMode.On);

    [LocalSliderScraped(2u, "###Water_Propeller.Attribute_YawAngle", "Yaw angle", "Adding a yaw angle to a propulsion unit with adjust the direction of the thrust which can be useful to have active direction change", -15f, 15f, 1f)]
    public VarFloatClamp YawAngle { get; set; } = new VarFloatClamp(0, -15, 15, NoLimitMode.On);
}
