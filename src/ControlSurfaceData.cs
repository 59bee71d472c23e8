/*
 * Saved settings of a control surface pivot: an axis offset clamped to -2..2 m (initial 0.5) and a
 * flag for showing the pivot (initially true). The pivot attaches change actions to both so its
 * pivot object follows them.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Tips;

public class ControlSurfaceData : PrototypeSystem
{
	public static ILocFile _locFile;

	/// <summary>
	/// The slider steps by 0.05 m. The offset also sets where the flap rotates in the pivot's
	/// visuals.
	/// </summary>
	[LocalSliderScraped(0u, "###ControlSurface_Data.Attribute_AxisOffset", "Axis offset {0}m", "Change the rotation axis of the control surface. Doesn't affect physics.", -2f, 2f, 0.05f, 0f)]
	public VarFloatClamp AxisOffset { get; set; } = new VarFloatClamp(0.5f, -2f, 2f, NoLimitMode.CapToMax);


	[LocalVariableScraped(1u, "###ControlSurface_Data.Attribute_ShowPivot", "Show pivot", "Show or hide the pivot of the control surface main block.")]
	public VarBool ShowPivot { get; set; } = new VarBool(initial: true);


	static ControlSurfaceData()
	{
		_locFile = Loc.GetFile("ControlSurface_Data");
	}

	public ControlSurfaceData(uint uniqueId)
		: base(uniqueId)
	{
	}
}
