/*
 * Holds per-weapon settings as a prototype system: idle azimuth and elevation, clamped to
 * -180..180 and -89..89 with 0.5 slider steps, plus a loaded-shell count. Save copies the live
 * count from the linked cannon into LoadedShellCount before the base class writes the variables.
 */
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Localisation;

public class SimpleWeaponData : PrototypeSystem
{
    public static ILocFile _locFile;

    static SimpleWeaponData()
    {
        _locFile = Loc.GetFile("ACGuns_SimpleWeaponData");
    }

    /// <summary>
    /// When this is null, Save writes 0 as the loaded-shell count instead of the cannon's value.
    /// </summary>
    public WorldWarCannonBase Cannon;


    [LocalSliderScraped(1u, "###ACGuns_SimpleWeaponData.Attribute_IdleAzimuth", "Idle azimuth {0}°", "The resting azimuth of the turret", -180f, 180f, 0.5f)]
    public VarFloatClamp IdleAzimuth { get; set; } = new VarFloatClamp(0f, -180f, 180f);

    [LocalSliderScraped(2u, "###ACGuns_SimpleWeaponData.Attribute_IdleElevation", "Idle elevation {0}°", "The resting elevation of the turret", -89f, 89f, 0.5f, SkipClampedRangeTests = true)]
    public VarFloatClamp IdleElevation { get; set; } = new VarFloatClamp(0f, -89f, 89f);

    /// <summary>
    /// Not shown on a slider; its value is refreshed only in Save.
    /// </summary>
    [Variable(3u)]
    public Var<int> LoadedShellCount { get; set; } = new Var<int>(0);

    public SimpleWeaponData(uint uniqueId)
        : base(uniqueId)
    {
    }


    public override void Save(SuperSaverBytesWithId s, SaveCriteria criteria)
    {
        if (Cannon != null)
        {
            LoadedShellCount.Us = Cannon.LoadedShellCount;
        }
        else
        {
            LoadedShellCount.Us = 0;
        }

        base.Save(s, criteria);

    }
}
