using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Localisation.Widgets;

/// <summary>
/// Stores data for warp drive.
/// </summary>
public class WarpDriveData : PrototypeSystem
{
    /// <summary>
    /// Localisation file for this data's texts.
    /// </summary>
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("WarpDrives_Data");
    /// <summary>
    /// A WarpDriveController we're assigned to
    /// </summary>
    public WarpDriveController Controller;

    /// <summary>
    /// What fraction of the maximum possible rod energy charge rate to use
    /// </summary>
    [LocalSliderScraped(0, "###WarpDrives_Data.Attribute_EnergyUse",
        "Rod energy use", "What fraction of the maximum possible rod energy charge rate to use", 0, 1f, 0.01f)]
    public VarFloatClamp ChargeRate { get; set; } = new VarFloatClamp(1.0f, 0, 1.0f);

    /// <summary>
    /// The distance warp drive will try to jump by
    /// </summary>
    [LocalSliderScraped(1, "###WarpDrives_Data.Attribute_TargetDistance",
        "Target warp distance", "Warp drive will jump this far, if there is enough energy available", 1, 5000, 1)]
    public VarFloatClamp TargetDistance { get; set; } = new VarFloatClamp(5000, 1, 5000);

    /// <summary>
    /// Warpdrive won't trigger if warp was triggered in less than this time ago
    /// </summary>
    [LocalSliderScraped(2, "###WarpDrives_Data.Attribute_DelayAfterWarp", "Min delay after another warp",
        "Warpdrive won't trigger for at least this amount of time after another warp", 0, 100f, 0.1f)]
    public VarFloatClamp MinWarpDelay { get; set; } = new VarFloatClamp(0, 0, 100f);

    /// <summary>
    /// Not an actual parameter, we're using it to read and write controller's energy
    /// </summary>
    [VariableAttribute(3, "", "")]
    public Var<float> SavedWarpEnergy { get; set; } = new Var<float>(0.0f);

    /// <summary>
    /// Constructor
    /// </summary>
    public WarpDriveData(uint uniqueId) : base(uniqueId)
    {
    }

    /// <summary>
    /// Saves this data
    /// </summary>
    public override void Save(SuperSaverBytesWithId s, SaveCriteria criteria)
    {
        // Energy is copied in only when writing. On load the loaded value stays in
        // SavedWarpEnergy, where the controller can read it.
        if (s.Writing)
            // Write controller energy to a variable
            SavedWarpEnergy.Us = (Block)Controller == (Block)null ? 0 : Controller.Energy;
        // The copy has to come before base.Save, or the value stored would be the stale one from
        // the previous save.
        base.Save(s, criteria);
    }
}
