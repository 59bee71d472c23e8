/*
 * Prototype settings for turning wheels, holding a maximum steering angle.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;

public class TurnWheelSet : PrototypeSystem
{
    /// <summary>
    /// Defaults to 30 within 0 to 50, with a checkbox to drop the limit; the slider covers the same
    /// range in steps of 1.
    /// </summary>
    [LocalSliderScraped(iWeight: 0, label: "###Wheels_Settings.Attribute_MaxSteeringAngle", name: "Max steering angle {0}", description: "The maximum steering angle", min: 0f, max: 50f, incrementalChange: 1f)]
    public VarFloatClamp MaxSteeringAngle { get; set; } = new VarFloatClamp(30f, 0f, 50f, NoLimitMode.AddNoLimitCheckBox);
    
    public TurnWheelSet(uint localId)
         : base(localId)
    {
    }
}
