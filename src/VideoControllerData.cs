/*
 * Stores the saved position of the video screen that a controller drives. It starts as
 * Vector4i.InvalidBlock, so a new controller is linked to no screen.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;

public class VideoControllerData : PrototypeSystem
{
	[LocalVariableScraped(2, "###Blocks_VideoControllerUI.Attribute_VideoScreen", "Video screen", "The associated video screen coordinates")]
	public Var<Vector4i> VideoScreen { get; set; } = new Var<Vector4i>(Vector4i.InvalidBlock);

	public VideoControllerData(uint uniqueId) : base(uniqueId) { }
}
