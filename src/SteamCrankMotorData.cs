/*
 * Holds a steam crank motor's two player-set sliders: the output shaft's maximum RPM factor (0.25
 * to 2, default 1) and a power use limit (0 to 50000, default 50000). The "Steam_Crank_Motor"
 * localisation file is loaded once by the static constructor. Each slider is told apart by its id,
 * 0u or 1u.
 */
using SeltaVel.Core.Serialisation.AsDouble;

using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class SteamCrankMotorData : PrototypeSystem
{
    public static ILocFile _locFile;
    static SteamCrankMotorData()
    {
        _locFile = Loc.GetFile("Steam_Crank_Motor");
    }


    [LocalSliderScrapedAttribute(0u, "###Steam_Crank_Motor.RpmRatio", "Max RPM factor {0}",
        "Determines the maximum rotation speed of the output shaft", 0.25f, 2f, 0.01f)]
    public VarFloatClamp RpmRatio { get; set; } = new VarFloatClamp(1, 0.25f, 2f);

    [LocalSliderScrapedAttribute(1u, "###Steam_Crank_Motor.Attribute_MaximumPowerUse", "Maximum power use {0}",
        "Limit the maximum power the motor uses", 0f, 50000f, 1f)]
    public VarFloatClamp PowerLimit { get; set; } = new VarFloatClamp(50000, 0, 50000);

    public SteamCrankMotorData(uint uniqueId) : base(uniqueId)
    { }
}
