/*
 * Stores the crank generator's one setting, a cap on battery energy created per second, as a
 * slider from 0 to 500000 in whole steps that starts at the maximum.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class SteamCrankGeneratorData : PrototypeSystem
{
    [LocalSliderScraped(0u, "###Steam_Crank_Generator_Data.Attribute_MaximumEnergyCreation",
        "Maximum battery energy created/s {0}", "Limit the maximum battery energy the generator produces", 0f,
        500000f, 1f)]
    public VarFloatClamp EnergyLimit { get; set; } = new VarFloatClamp(500000f, 0f, 500000f);

    public SteamCrankGeneratorData(uint uniqueId) : base(uniqueId)
    {
    }

    /// <summary>
    /// Localisation file for this data, fetched once when the type initialises.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("Steam_Crank_Generator_Data");
}
