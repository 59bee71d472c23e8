/*
 * Stores the turbine generator's cap on energy creation as a slider from 0 to 500000 in whole
 * steps, starting at the maximum, and fetches its localisation file when the type initialises.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class SteamTurbineGeneratorData : PrototypeSystem
{
    public static ILocFile _locFile = Loc.GetFile("Steam_Turbine_Generator");
    
    [LocalSliderScraped(0u, "###Steam_Turbine_Generator.Attribute_MaximumEnergyCreation", "Maximum energy creation {0}", "Limit the maximum energy the turbine produces", 0f, 500000f, 1f)]
    public VarFloatClamp EnergyLimit { get; set; } = new VarFloatClamp(500000f, 0f, 500000f);

    public SteamTurbineGeneratorData(uint uniqueId) : base(uniqueId)
    {
    }
}
