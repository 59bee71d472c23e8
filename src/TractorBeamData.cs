/*
 * Holds the saved, player-editable settings of a tractor beam block, as a PrototypeSystem keyed by
 * a unique id. Each property is a Var with a default and, where clamped, limits. Its attribute
 * supplies a fixed index from 0 to 9, a localisation key, a label and a tooltip. Slider attributes
 * also give a range, a step and a default that match the Var. The tooltips describe the docking
 * rule: outside the safe-approach angles the vehicle is held at Safe Distance, and inside them it
 * closes to Hold Distance.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using UnityEngine;
using SeltaVel.Blocks.SubvehicleSpawning;

public class TractorBeamData : PrototypeSystem
{

    public static ILocFile _locFile = Loc.GetFile("Misc_TractorBeam_Data");

	public TractorBeamData(uint uniqueId) : base(uniqueId) { }

    #region Vars
    /// <summary>
    /// The indices in the attributes order the settings; Target, at 7, sits among the sliders but
    /// has no label or tooltip.
    /// </summary>
    [LocalVariableScraped(0, "###Misc_TractorBeam_Data.Attribute_On/Off", "On/Off", "On Off Switch")]
    public Var<bool> Mode { get; } = new Var<bool>(false);

	/// <summary>
	/// The clamp keeps the value between 5 and 100 metres, matching the slider, with 25 as the
	/// default.
	/// </summary>
	[LocalSliderScraped(1, "###Misc_TractorBeam_Data.Attribute_HoldDistance", "Hold Distance {0}m", "The distance (from us) to dock the vehicle at", 5f, 100f, 1, 25f)]
	public VarFloatClamp HoldDistance { get; } = new VarFloatClamp(25f, 5f, 100f);

	/// <summary>
	/// Both the slider and the full-circle angle limit allow -180 to 180 degrees.
	/// </summary>
	[LocalSliderScraped(2, "###Misc_TractorBeam_Data.Attribute_HoldAzimuth", "Hold Azimuth {0}°", "The azimuth angle to dock the vehicle at", -180f,180f, 1f, 0f)]
	public VarFloatAngle HoldAzimuth { get; } = new VarFloatAngle(0f, VarFloatAngle.LimitType.UseFullCircleDouble);

	[LocalSliderScraped(3, "###Misc_TractorBeam_Data.Attribute_HoldElevation", "Hold Elevation {0}°", "The elevation angle to dock the vehicle at", -180f, 180f, 1f, 0f)]
	public VarFloatAngle HoldElevation { get; } = new VarFloatAngle(0f, VarFloatAngle.LimitType.UseFullCircleDouble);

	/// <summary>
	/// The slider only offers -90 to 90 degrees, with a default of 5; elevation defaults to 30.
	/// </summary>
	[LocalSliderScraped(4, "###Misc_TractorBeam_Data.Attribute_SafeApproachAzimuth", "Safe Approach Azimuth {0}°", "Above this angle the docked vehicle will be kept at 'Safe Distance'. Below this angle it will close in to 'Hold Distance'.", -90f, 90f, 1f, 5f)]
	public VarFloatAngle ApproachAzimuthAngle { get; } = new VarFloatAngle(5f, VarFloatAngle.LimitType.UseFullCircleDouble);

	[LocalSliderScraped(5, "###Misc_TractorBeam_Data.Attribute_SafeApproachElevation", "Safe Approach Elevation {0}°", "Above this angle the docked vehicle will be kept at 'Safe Distance'. Below this angle it will close in to 'Hold Distance'.", -90f, 90f, 1f, 30f)]
	public VarFloatAngle ApproachElevationAngle { get; } = new VarFloatAngle(30f, VarFloatAngle.LimitType.UseFullCircleDouble);

	/// <summary>
	/// The clamp keeps the value between 25 and 300 metres with a default of 100, so it can sit
	/// above any hold distance.
	/// </summary>
	[LocalSliderScraped(6, "###Misc_TractorBeam_Data.Attribute_SafeDistance", "Safe Distance {0}m","The distance to maintain until the docked vehicle is within the approach angle (and thus able to approach and dock).", 25f, 300f, 1, 100f)]
	public VarFloatClamp SafeDistance { get; } = new VarFloatClamp(100f, 25f, 300f);

	/// <summary>
	/// Starts at -1; the empty strings give this variable no label or tooltip.
	/// </summary>
	[Variable(7, "", "")]
	public VarForceId Target { get; } = new VarForceId(-1);

	[LocalSliderScraped(8, "###Misc_TractorBeam_Data.Attribute_HoldRoll", "Hold Roll {0}°", "The roll angle to dock the vehicle at", -180f, 180f, 1f, 0f)]
	public VarFloatAngle HoldRoll { get; } = new VarFloatAngle(0f, VarFloatAngle.LimitType.UseFullCircleDouble);

    [LocalVariableScraped(9, "###Misc_TractorBeam_Data.Attribute_DisplayVisualEffects", "Display visual effects", "Toggle the visual effects on or off")]
	public VarBool EnabledEffects { get; } = new VarBool(false);
	#endregion
}
