/*
 * Stores the vent's one setting, the pressure above which it vents, as a 0 to 1 slider in 0.01
 * steps that starts at 0; SteamVent multiplies it by 10 wherever it uses it.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class SteamVentData : PrototypeSystem
{
    public const float PRESSURE_STEP = 0.01f;
    public static ILocFile _locFile = Loc.GetFile("Steam_Vent_Data");

    [LocalSliderScraped(0u, "###Steam_Vent_Data.VentAbovePressure", "Vent above {0} pressure", "Vent opens when pressure reaches at least this value", 0f, 1f, PRESSURE_STEP)]
    public VarFloatClamp VentAbovePressure { get; set; } = new VarFloatClamp(0f, 0f, 1f);

    public SteamVentData(uint uniqueId) : base(uniqueId)
    {
    }
}
