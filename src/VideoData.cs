/*
 * Holds the screen-wide settings of a video block: power, shown channel, width, volume and the
 * distance up to which the volume stays full. VideoBlock hooks a change action onto each of these,
 * so editing a value here drives playback, scaling and audio.
 */
using Newtonsoft.Json;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;
public class VideoData : PrototypeSystem
{
	[LocalVariableScraped(0, "###Misc_VideoBlock.Attribute_Activate", "Activate", "Is the video displayed?")]
	public Var<bool> IsOn { get; set; } = new Var<bool>(false);
	[LocalVariableScraped(2, "###Misc_VideoBlock.Attribute_Channel", "Channel", "Set the channel to display")]
	public Var<VideoChannel> Channel { get; set; } = new Var<VideoChannel>(VideoChannel.Ch1);
	[LocalSliderScraped(1, "###Misc_VideoBlock.Attribute_Width", "Width {0}m", "Width of the screen", 1f, 100f, 0.1f)]
	public VarFloatClamp Width { get; set; } = new VarFloatClamp(1f, 1f, 100f);
	[LocalSliderScraped(3, "###Misc_VideoBlock.Attribute_Volume", "Volume: {0}", "The volume of the video", 0.0f, 1.0f, 0.05f)]
	public VarFloatClamp Volume { get; set; } = new VarFloatClamp(1f, 0.0f, 1.0f);
	[LocalSliderScraped(4, "###Misc_VideoBlock.Attribute_FullVolumeUp", "Full volume up to {0}m", "Distance under which the volume is at maximum", 5f, 500f, 1.0f)]
	public VarFloatClamp MaxVolumeDistance { get; set; } = new VarFloatClamp(50f, 5f, 500f);
	public VideoData(uint uniqueId) : base(uniqueId) { }
}
