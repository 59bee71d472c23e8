/*
 * Holds the boiler controller's two player-set values: a target pressure slider from 0.1 to 10 in
 * steps of 0.1 that starts at 10, and a burn-rate fraction from 0 to 1 in steps of 0.01.
 */
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class SteamBoilerControllerData : PrototypeSystem
{

    [LocalSliderScraped(0u, "###Steam_Boiler_Controller.Attribute_TargetPressure", "Target pressure", "The pressure we want to reach", 0.1f, 10f, 0.1f)]
    public VarFloatClamp TargetPressure { get; set; } = new VarFloatClamp(10f, 0.1f, 10f);

    /// <summary>
    /// Starts at 1, the full fraction; 0.5 would ask for half of the maximum possible burn rate.
    /// </summary>
    [LocalSliderScraped(1u, "###Steam_Boiler_Controller.Attribute_BurnRate", "Burn rate", "What fraction of the maximum possible material burn rate to use", 0f, 1f, 0.01f)]
    public VarFloatClamp BurnRate { get; set; } = new VarFloatClamp(1f, 0f, 1f);

    public SteamBoilerControllerData(uint uniqueId) : base(uniqueId)
    {
    }
}
