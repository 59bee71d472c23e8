/*
 * Holds the saved settings of one channel of a video screen: the kind of source, an input string,
 * the block positions of a drone spawner and of a camera, and whether the picture is flipped
 * upside down. Each value sits in a Var so the prototype system can save and edit it, and the
 * first number of each attribute gives its order.
 */
using System;
using Newtonsoft.Json;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Core.Constants;


public class ChannelData : PrototypeSystem
{
	[LocalVariableScraped(0, "###Misc_VideoBlock.Attribute_Type", "Type", "Set the type of the channel")]
	public Var<ChannelType> Type { get; set; } = new Var<ChannelType>(ChannelType.Camera);
	[LocalVariableScraped(1, "###Misc_VideoBlock.Attribute_Input", "Input", "The input of the channel")]
	public VarString Input { get; set; } = new VarString("", 500);

	/// <summary>
	/// Both positions start as Vector4i.InvalidBlock, so a new channel points at no block.
	/// </summary>
	[LocalVariableScraped(2, "###Misc_VideoBlock.Attribute_DroneSpawnerPosition", "Drone spawner position", "The position of the drone spawner which is linked to the drone containing the selected camera")]
	public Var<Vector4i> Spawner { get; set; } = new Var<Vector4i>(Vector4i.InvalidBlock);
	[LocalVariableScraped(3, "###Misc_VideoBlock.Attribute_CameraPosition", "Camera position", "The position of the wireless camera (on the construct, or on the drone if any is selected)")]
	public Var<Vector4i> Camera { get; set; } = new Var<Vector4i>(Vector4i.InvalidBlock);

	[LocalVariableScraped(4, "###Misc_VideoBlock.Attribute_InvertImage", "Invert image", "Must we invert the image upside down?")]
	public Var<bool> IsInverted { get; set; } = new Var<bool>(false);
	/// <summary>
	/// VideoBlock builds eight of these with ids 2 to 9, next to its VideoData, which has id 1.
	/// </summary>
	public ChannelData(uint uniqueId) : base(uniqueId) { }
}
