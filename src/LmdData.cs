using UnityEngine;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

/// <summary>
/// Handles data.  
/// </summary>
public class LmdData : PrototypeSystem
{
    /// <summary>
    /// The attribute keys below begin with this file's name, so renaming the file needs the keys
    /// changed too.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("Laser_MissileDefence_Data");

    /// <summary>
    /// What colour should we make the beams.
    /// </summary>
    [LocalVariableScraped(0, "###Laser_MissileDefence_Data.Attribute_Color", "Color", "The colour of the beam")]
    public VarColor Color { get; set; } = new VarColor(UnityEngine.Color.blue);

    /// <summary>
    /// Should we fire with smoke affected.
    /// </summary>
    [LocalVariableScraped(1, "###Laser_MissileDefence_Data.Attribute_FireWithinSmoke", "Fire within smoke", "Should we fire through smoke?")]
    public Var<bool> FireUnderSmoke { get; set; } = new VarBool(false);

    /// <summary>
    /// The size of the smallest projectile to engage.
    /// </summary>
    [LocalSliderScraped(2, "###Laser_MissileDefence_Data.Attribute_MinDiameterToEngage", "Minimum diameter to engage {0} mm", "The minimum diameter of projectile to engage", 0, 10000, 1)]
    public VarFloatClamp MinDiameterToEngage { get; set; } = new VarFloatClamp(0, 0, 10000, NoLimitMode.NoAssumptionWhatIsMaximum);

    /// <summary>
    /// The size of the largest projectile to engage.
    /// </summary>
    [LocalSliderScraped(3, "###Laser_MissileDefence_Data.Attribute_MaxDiameterToEngage", "Maximum diameter to engage {0} mm", "The maximum diameter of projectile to engage", 0, 10000, 1)]
    public VarFloatClamp MaxDiameterToEngage { get; set; } = new VarFloatClamp(10000, 0, 10000, NoLimitMode.NoAssumptionWhatIsMaximum);

    /// <summary>
    /// The altitude flag - determine's the laser's ability to use overhead projectiles.
    /// </summary>
    [LocalVariableScraped(4, "###Laser_MissileDefence_Data.Attribute_AltitudeFlag", "Altitude flag", "")]
    public Var<int> AltitudeFlag { get; set; } = new Var<int>(1);

    /// <summary>
    /// The target flag - determine's the laser's ability to use side on/upside down projectiles.
    /// </summary>
    [LocalVariableScraped(5, "###Laser_MissileDefence_Data.Attribute_TargetFlag", "Target flag", "")]
    public Var<int> TargetFlag { get; set; } = new Var<int>(0);

    /// <summary>
    /// The range at which beams will engage targets.
    /// </summary>
    [LocalSliderScraped(6, "###Laser_MissileDefence_Data.Attribute_EngageBelowRange", "Range below which to engage {0}m", "Beyond this range we will not engage", 0, 1000, 1)]
    public VarFloatClamp RangeToEngage { get; set; } = new VarFloatClamp(500, 0, 1000, NoLimitMode.NoAssumptionWhatIsMaximum);

    /// <summary>
    /// The angle at which beams will engage targets.
    /// </summary>
    [LocalSliderScraped(7, "###Laser_MissileDefence_Data.Attribute_EngageBelowAngle", "Angle below which to engage {0}°", "The angle beyond which we will not engage. 90 covers a full hemisphere.", 0f, 90f, 1)]
    public VarFloatClamp AngleToEngage { get; set; } = new VarFloatClamp(90, 0, 90, NoLimitMode.NoAssumptionWhatIsMaximum);

    /// <summary>
    /// A multiplier for diameter.  If >1, larger shells will have their diameter adjusted up.
    /// If <1, larger shells will have their diameter adjusted down.
    /// </summary>
    [LocalSliderScraped(8, "###Laser_MissileDefence_Data.Attribute_DiameterMultiplier", "Diameter priority multiplier {0}x", "Value >1 means large CRAM shells and large missiles are given higher priority. Value <1 means small missiles and small APS shells are given higher priority.", 0.1f, 10f, 0.1f, 1f)]
    public VarFloatClamp DiameterMultiplier { get; set; } = new VarFloatClamp(1, 0.1f, 10f, NoLimitMode.NoAssumptionWhatIsMaximum);

    /// <summary>
    /// The unique id is passed straight to the prototype system base.
    /// </summary>
    public LmdData(uint uniqueId) : base(uniqueId)
    {
    }
}
