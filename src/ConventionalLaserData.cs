using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Core.Widgets;

/// <summary>
/// Data about a conventional laser.
/// </summary>
public class ConventionalLaserData : PrototypeSystem
{
    /// <summary>
    /// Is the weapon firing?
    /// </summary>
    [VariableModifier(SaveModifier.Changed, false, true)]
    [LocalVariableScraped(0, "###Laser_Conventional.Attribute_Firing", "Firing", "")]
    public Var<bool> IsFiring { get; set; } = new Var<bool>(false);

    /// <summary>
    /// The percentage of energy we will consider requires to fire.
    /// </summary>
    [LocalSliderScraped(1, "###Laser_Conventional.Attribute_HoldFireBelow", "Hold fire below energy %", "Won't fire if the multipurpose laser's total cavity energy is below this number", 0, 100, 0.1f)]
    public VarFloatClamp HoldFireEnergyPercentage { get; set; } = new VarFloatClamp(0, 0, 100);

    /// <summary>
    /// The unique id is passed to the prototype system base.
    /// </summary>
    public ConventionalLaserData(uint uniqueId) : base(uniqueId)
    {
    }
}
