/*
 * Holds the saved settings of a hologram projector as a PrototypeSystem. Each property is a typed
 * variable wrapper with a default value. Its attribute gives a numeric slot, a localisation key, a
 * fallback label (sometimes with a {0} placeholder) and a tooltip. Each slider attribute repeats
 * the bounds that its clamp wrapper receives, so the editor range and the stored range agree.
 * HologramTab edits the URL directly and reaches some toggles and sliders by property name.
 */
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using UnityEngine;

public class HoloData : PrototypeSystem
{
	/// <summary>
	/// Runs once before HoloData is first used, so the localisation file is fetched a single time
	/// for the whole type.
	/// </summary>
	static HoloData()
	{
		_locFile = Loc.GetFile("Decor_HologramProjector_Data");
	}

	/// <summary>
	/// Passes the identifier to the PrototypeSystem base unchanged; the property initialisers below
	/// run before the base constructor, so every default is already set.
	/// </summary>
	public HoloData(uint uniqueId) : base(uniqueId)
	{
	}

	/// <summary>
	/// The first attribute argument is the slot number; across this class the slots run 0 through
	/// 22 in declaration order, each used once.
	/// </summary>
	[LocalVariableScraped(0U, "###Decor_HologramProjector_Data.Attribute_Activate", "Activate", "Is the projector activated?")]
	public Var<bool> IsOn { get; set; } = new Var<bool>(true);

	[LocalVariableScraped(1U, "###Decor_HologramProjector_Data.Attribute_Mirror", "Mirror?", "Is the projector mirrored?")]
	public Var<bool> IsMirrored { get; set; } = new Var<bool>(false);

	/// <summary>
	/// Default 1 sits inside the clamp of -0.5 to 50, whose lower bound is below zero; the
	/// attribute repeats the same -0.5 and 50 bounds.
	/// </summary>
	[LocalSliderScraped(2U, "###Decor_HologramProjector_Data.Attribute_ProjectionRange", "Projection range {0}m", "How far away will we project the image?", -0.5f, 50f, 0.01f)]
	public VarFloatClamp Range { get; set; } = new VarFloatClamp(1f, -0.5f, 50f, NoLimitMode.None);

	/// <summary>
	/// Both shifts start at 0 inside a symmetric -10 to 10 range.
	/// </summary>
	[LocalSliderScraped(3U, "###Decor_HologramProjector_Data.Attribute_Right/LeftShift", "Right/Left shift {0}m", "Move the image right or left", -10f, 10f, 0.01f)]
	public VarFloatClamp RightShift { get; set; } = new VarFloatClamp(0f, -10f, 10f, NoLimitMode.None);

	[LocalSliderScraped(4U, "###Decor_HologramProjector_Data.Attribute_Up/DownShift", "Up/down shift {0}m", "Move the image up or down", -10f, 10f, 0.01f)]
	public VarFloatClamp UpShift { get; set; } = new VarFloatClamp(0f, -10f, 10f, NoLimitMode.None);

	/// <summary>
	/// Width and Height share bounds of 0.1 to 100 with a default of 1, so neither can be set to
	/// zero; 0.1 is the smallest allowed size.
	/// </summary>
	[LocalSliderScraped(5U, "###Decor_HologramProjector_Data.Attribute_Width", "Width {0}m", "Width of the projection", 0.1f, 100f, 0.01f)]
	public VarFloatClamp Width { get; set; } = new VarFloatClamp(1f, 0.1f, 100f, NoLimitMode.None);

	[LocalSliderScraped(6U, "###Decor_HologramProjector_Data.Attribute_Height", "Height {0}m", "Height of the projection", 0.1f, 100f, 0.01f)]
	public VarFloatClamp Height { get; set; } = new VarFloatClamp(1f, 0.1f, 100f, NoLimitMode.None);

	/// <summary>
	/// Azimuth, Elevation and Rotation each default to 0 and are bounded to -90 through 90 degrees.
	/// </summary>
	[LocalSliderScraped(7U, "###Decor_HologramProjector_Data.Attribute_Azimuth°", "Azimuth {0}°", "Change the azimuth angle of the projection", -90f, 90f, 0.01f)]
	public VarFloatClamp Azimuth { get; set; } = new VarFloatClamp(0f, -90f, 90f, NoLimitMode.None);

	[LocalSliderScraped(8U, "###Decor_HologramProjector_Data.Attribute_Elevation", "Elevation {0}°", "Change the elevation angle of the projection", -90f, 90f, 0.01f)]
	public VarFloatClamp Elevation { get; set; } = new VarFloatClamp(0f, -90f, 90f, NoLimitMode.None);

	/// <summary>
	/// The localisation key ends in Roll while the property and its fallback label say Rotation.
	/// </summary>
	[LocalSliderScraped(9U, "###Decor_HologramProjector_Data.Attribute_Roll", "Rotation {0}°", "Change the rotation angle of the projection", -90f, 90f, 0.01f)]
	public VarFloatClamp Rotation { get; set; } = new VarFloatClamp(0f, -90f, 90f, NoLimitMode.None);

	/// <summary>
	/// Starts empty; HologramTab reads and writes this value through Url.Us. The second constructor
	/// argument is 500 here and 5000 for TextToDisplay.
	/// </summary>
	[LocalVariableScraped(10U, "###Decor_HologramProjector_Data.Attribute_Url", "URL", "The URL of the image")]
	public VarString Url { get; set; } = new VarString("", 500);

	[LocalVariableScraped(11U, "###Decor_HologramProjector_Data.Attribute_BoldFont", "Bold font", "Is the font bold?")]
	public Var<bool> IsBold { get; set; } = new Var<bool>(false);

	[LocalVariableScraped(12U, "###Decor_HologramProjector_Data.Attribute_Text", "Text to display: {0}", "The text to display over the hologram")]
	public VarString TextToDisplay { get; set; } = new VarString("", 5000);

	[LocalVariableScraped(13U, "###Decor_HologramProjector_Data.Attribute_HorizontalTextAlignment", "Horizontal text alignment: {0}", "The horizontal text alignment")]
	public Var<TextAlignment> TextHorizontalAlignment { get; set; } = new Var<TextAlignment>(TextAlignment.Center);

	[LocalVariableScraped(14U, "###Decor_HologramProjector_Data.Attribute_VerticalTextAlignment", "Vertical text alignment: {0}", "The vertical text alignment")]
	public Var<VerticalTextAlignment> TextVerticalAlignment { get; set; } = new Var<VerticalTextAlignment>(VerticalTextAlignment.Center);

	/// <summary>
	/// The integer slider's last argument, 80, matches the wrapper's default of 80 within the 10 to
	/// 10000 bounds.
	/// </summary>
	[LocalIntSliderScraped(15U, "###Decor_HologramProjector_Data.Attribute_FontSize", "Font size: {0}", "The text font size", 10, 10000, 1, 80)]
	public VarIntClamp FontSize { get; set; } = new VarIntClamp(80, 10, 10000, NoLimitMode.None);

	[LocalVariableScraped(16U, "###Decor_HologramProjector_Data.Attribute_ItalicFont", "Italic font", "Is the font italic?")]
	public Var<bool> IsItalic { get; set; } = new Var<bool>(false);

	[LocalVariableScraped(17U, "###Decor_HologramProjector_Data.Attribute_MirrorText", "Mirror text", "Is the text mirrored?")]
	public Var<bool> IsTextMirrored { get; set; } = new Var<bool>(false);

	[LocalVariableScraped(18U, "###Decor_HologramProjector_Data.Attribute_ImageRatio", "Force to image ratio", "Must we force the projection ratio to the image ratio?")]
	public Var<bool> IsRatioLockedToImage { get; set; } = new Var<bool>(false);

	[LocalVariableScraped(19U, "###Decor_HologramProjector_Data.Attribute_HologramColor", "The hologram color", "The color of the hologram")]
	public VarColor HologramColor { get; set; } = new VarColor(Color.white);

	[LocalVariableScraped(20U, "###Decor_HologramProjector_Data.Attribute_TextColor", "The text color", "The color of the text")]
	public VarColor TextColor { get; set; } = new VarColor(Color.white);

	/// <summary>
	/// Uses VarBool, while the other flags in this class use Var&lt;bool&gt;.
	/// </summary>
	[LocalVariableScraped(21U, "###Decor_HologramProjector_Data.Attribute_ProjectorBlock", "Display the projector block", "Allows to display/hide the projector block itself")]
	public VarBool IsBlockDisplayed { get; set; } = new VarBool(true);

	/// <summary>
	/// The label treats the value as a percentage, bounded 0 to 100 with a default of 50.
	/// </summary>
	[LocalSliderScraped(22U, "###Decor_HologramProjector_Data.Attribute_LightingApplied", "Lighting applied at {0}% on the image", "Set how much light has an effect on the image", 0f, 100f, 1f)]
	public VarFloatClamp ImageLightEffect { get; set; } = new VarFloatClamp(50f, 0f, 100f, NoLimitMode.None);

	/// <summary>
	/// Assigned only by the static constructor and shared by every HoloData instance.
	/// </summary>
	public static ILocFile _locFile;
}
