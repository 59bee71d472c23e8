/*
 * Holds the two player-set limits of a steam crank gearbox as clamped sliders: maximum power
 * creation (0 to 200000, default 200000) and an RPM limit (0.1 to 1, default 1, steps of 0.001).
 * The static constructor loads the "Steam_Crank_Gearbox" localisation file once, before the type
 * is first used.
 */
using SeltaVel.Core.Serialisation.AsDouble;

using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class SteamCrankGearboxData : PrototypeSystem
{
    public static ILocFile _locFile;
    static SteamCrankGearboxData()
    {
        _locFile = Loc.GetFile("Steam_Crank_Gearbox");
    }



    /// <summary>
    /// The first argument (0u, 1u) gives each slider its own variable id, so each property needs a
    /// distinct one.
    /// </summary>
    [LocalSliderScrapedAttribute(0u, "###Steam_Crank_Gearbox.Attribute_MaximumPowerCreation", "Maximum power creation {0}",
        "Limit the maximum power the gearbox produces", 0f, 200000f, 1f)]
    public VarFloatClamp PowerLimit { get; set; } = new VarFloatClamp(200000, 0, 200000);

    [LocalSliderScrapedAttribute(1u, "###Steam_Crank_Gearbox.Attribute_RpmLimit", "Maximum RPM {0}",
        "Limit the maximum rotation speed of the crank", 0.1f, 1f, 0.001f)]
    public VarFloatClamp RpmLimit { get; set; } = new VarFloatClamp(1f, 0.1f, 1f);

    public SteamCrankGearboxData(uint uniqueId) : base(uniqueId)
    { }
}
