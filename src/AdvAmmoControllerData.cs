/*
 * Holds two UI slider values for the ammo controller's inspection panel, each clamped to the same
 * range as its slider.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Displayer.Types;

public class AdvAmmoControllerData : PrototypeSystem
{
    /// <summary>
    /// Default inspection diameter is 60 mm, clamped to 18–500, the slider's own bounds.
    /// </summary>
    [LocalSliderScraped(0u, "###APS_AmmoController.InpectionDiameter", "Shell Diam. {0}mm", "The diameter of the shell affects the stats. Use this slider to view the stats of the shell for all possible shell diameters.", 18f, 500f, 1f)]
    public Var<float> InspectionDiameter { get; set; } = new VarFloatClamp(60f, 18f, 500f);
    /// <summary>
    /// Starts at zero and is clamped to 0–200000, matching its slider.
    /// </summary>
    [LocalSliderScraped(1u, "###APS_AmmoController.RailDraw", "Rail draw: {0}", "The railgun draw in units of railgun charge.", 0f, 200000f, 1f)]
    public Var<float> RailgunDraw { get; set; } = new VarFloatClamp(0f, 0, 200000f);

    /// <summary>
    /// The controller creates this with id 0u.
    /// </summary>
    public AdvAmmoControllerData(uint uniqueId)
        : base(uniqueId)
    {
    }
}
