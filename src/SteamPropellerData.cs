/*
 * Holds the propeller's one setting, a vertical offset for where its force is applied, from -0.5
 * to 0.5 in steps of 0.01, starting at 0.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class SteamPropellerData : PrototypeSystem
{
    [LocalSliderScraped(0u, "###Steam_Crank_Propeller_Data.Attribute_AppliedForceHeightOffset", "Applied force height offset", "Move the position of the applied force up and down a bit to help balance your vehicle", -0.5f, 0.5f, 0.01f)]
    public VarFloatClamp AppliedForceHeightOffset { get; set; } = new VarFloatClamp(0f, -0.5f, 0.5f);

    public SteamPropellerData(uint localId) : base(localId)
    {
    }

    /// <summary>
    /// Localisation file for this data, fetched once when the type initialises.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("Steam_Crank_Propeller_Data");
}
