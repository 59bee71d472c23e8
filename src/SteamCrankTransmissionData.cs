/*
 * Holds a steam crank reduction gear's ratio as a clamped slider from 0.25 to 2 in steps of 0.01,
 * default 1. The ratio relates the output shaft's maximum rotation speed to the input shaft's. The
 * "Steam_Crank_ReductionGear" localisation file is loaded once by the static constructor.
 */
using SeltaVel.Core.Serialisation.AsDouble;

using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class SteamCrankTransmissionData : PrototypeSystem
{
    public static ILocFile _locFile;
    static SteamCrankTransmissionData()
    {
        _locFile = Loc.GetFile("Steam_Crank_ReductionGear");
    }




    [LocalSliderScrapedAttribute(0u, "###Steam_Crank_ReductionGear.Attribute_GearRatio", "Gear ratio {0}",
        "Determines the maximum rotation speed of the output shaft, relative to the maximum rotation speed of the input shaft",
        0.25f, 2f, 0.01f)]
    public VarFloatClamp GearRatio { get; set; } = new VarFloatClamp(1, 0.25f, 2f);

    public SteamCrankTransmissionData(uint uniqueId) : base(uniqueId)
    { }
}
