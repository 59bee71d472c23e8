/*
 * Holds the spinner's two saved slider settings, pitch and roll angle, each defaulting to 0 and
 * clamped to −15…15. HelicopterSpinner turns changes to these into the rotations that tilt its
 * thrust and its mesh.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;

public class HelicopterSpinnerData : PrototypeSystem
{
    [LocalSliderScraped(1U, "###Water_Propeller.Attribute_PitchAngle", "Pitch angle", "Adding a pitch angle to a propulsion unit with adjust the direction of the thrust which can be useful for stabilising your vehicle's pitch to stop it flipping or nose diving", -15f, 15f, 1f)]
    public VarFloatClamp PitchAngle { get; set; } = new VarFloatClamp(0f, -15f, 15f, NoLimitMode.Clamp);

    [LocalSliderScraped(3U, "###Water_Propeller.Attribute_RollAngle", "Roll angle", "Adding a roll angle to a propulsion unit with adjust the direction of the thrust which can be useful to have active direction change", -15f, 15f, 1f)]
    public VarFloatClamp RollAngle { get; set; } = new VarFloatClamp(0f, -15f, 15f, NoLimitMode.Clamp);

    public HelicopterSpinnerData(uint uniqueId) : base(uniqueId)
    {
    }
}
