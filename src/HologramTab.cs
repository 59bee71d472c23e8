/*
 * Builds the Hologram tab of a console window for one HologramProjector, editing that projector's
 * HoloData. Build runs the base build first, then adds segments in order. A URL text input comes
 * first, then a table segment with two toggles. A last segment holds size and lighting sliders,
 * RGB colour controls and a colour preview. Every segment added here is shown only while
 * HoloData.IsOn is true, and each localised text comes with an English fallback.
 */
using System;
using SeltaVel.Core.Constants;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class HologramTab : SuperScreen<HologramProjector>
{
	static HologramTab()
	{
		_locFile = Loc.GetFile("Decor_HologramProjector_HoloTab");
	}

	public HologramTab(ConsoleWindow window, HologramProjector focus) : base(window, focus)
	{
	}

	/// <summary>
	/// Built anew on each read, so the title and tooltip reflect the localisation file at that
	/// moment.
	/// </summary>
	public override Content Name
	{
		get
		{
			return new Content(_locFile.Get("WindowTitle", "Hologram", true), _locFile.Get("WindowTitle_Tip", "Hologram configuration", true));
		}
	}

	public override void Build()
	{
		// Called before any segment is created, so whatever the base builds comes ahead of the
		// segments added here.
		base.Build();
		ScreenSegmentAbstract screenSegmentAbstract = CreateStandardSegment(InsertPosition.ZeroCursor);
		// The condition belongs to this one segment, which is why every later segment sets the
		// same IsOn check again.
		screenSegmentAbstract.SetConditionalDisplay(() => _focus.HoloData.IsOn);
		// Reads and writes Url.Us directly. The tooltip's {0} is filled with the player imagery
		// folder path, and the string converter returns the input unchanged.
		screenSegmentAbstract.AddInterpretter(new TextInput<HologramProjector>(_focus, M.m<HologramProjector>((HologramProjector I) => I.HoloData.Url.Us), M.m<HologramProjector>((HologramProjector I) => _locFile.Get("Input_Url", "URL", true)), M.m<HologramProjector>(new ToolTip(string.Format(_locFile.Get("Input_Url_Tip", "Use an URL or #hashtag. If you have a file with the same hashtag (in its filename) in {0} then it will be used. Similarly modded textures CAN also support the hashtag functionality. Use the '#' symbol, i.e. write #shark in here and put a file called #shark.jpg in the folder. After adding a file to the folder you may need to restart the game for it to be found.", true), Get.PermanentPaths.PlayerImageryDir().ToString()), 200f)), delegate(HologramProjector I, string s)
		{
			I.HoloData.Url.Us = s;
		}, null, (string s) => s, (HologramProjector I, string s) => null, Array.Empty<string>()));
		screenSegmentAbstract.AddInterpretter(new Blank(10f));
		// Reassigning the variable starts a new segment; the earlier segment keeps the
		// interpretters already added to it.
		screenSegmentAbstract = base.CreateTableSegment(2, 1);
		screenSegmentAbstract.SetConditionalDisplay(() => _focus.HoloData.IsOn);
		// The lambda returns the property name as a string, so it must match the HoloData property
		// exactly; renaming the property without updating this string breaks the link.
		screenSegmentAbstract.AddInterpretter(Quick.Toggle<HoloData>(_focus.HoloData, (HoloData I) => "IsMirrored"));
		screenSegmentAbstract.AddInterpretter(Quick.Toggle<HoloData>(_focus.HoloData, (HoloData I) => "IsRatioLockedToImage"));
		screenSegmentAbstract = CreateStandardSegment(InsertPosition.ZeroCursor);
		screenSegmentAbstract.SetConditionalDisplay(() => _focus.HoloData.IsOn);
		screenSegmentAbstract.AddInterpretter(new Blank(10f));
		screenSegmentAbstract.AddInterpretter(Quick.Slider<HoloData>(_focus.HoloData, (HoloData I) => "Width", null));
		screenSegmentAbstract.AddInterpretter(Quick.Slider<HoloData>(_focus.HoloData, (HoloData I) => "Height", null));
		screenSegmentAbstract.AddInterpretter(new Blank(10f));
		screenSegmentAbstract.AddInterpretter(Quick.Slider<HoloData>(_focus.HoloData, (HoloData I) => "ImageLightEffect", null));
		screenSegmentAbstract.AddInterpretter(new Blank(10f));
		ColorBuilder colorBuilder = new ColorBuilder(screenSegmentAbstract);
		// Adds colour adjustment controls for HologramColor into the current segment, after the
		// lighting slider.
		colorBuilder.RgbAdjust(_focus.HoloData.HologramColor, false);
		// The preview reads HologramColor through a cast to Color each time it is evaluated, so it
		// follows edits made with the controls above; its height is fixed at 60 pixels.
		screenSegmentAbstract.AddInterpretter(new SubjectiveColorDisplay<HologramProjector>(_focus, M.m<HologramProjector>(_locFile.Get("Popup_ColorPreview", "Color preview", true)), M.m<HologramProjector>(new ToolTip(_locFile.Get("Popup_ColorPreview_Tip", "The color of the hologram", true), 200f)), M.m<HologramProjector>((HologramProjector I) => (Color)I.HoloData.HologramColor))
		{
			PrescribedHeight = new PixelSizing(60f, Dimension.Height)
		});
	}

	/// <summary>
	/// Shared by all HologramTab instances and set once by the static constructor.
	/// </summary>
	public static ILocFile _locFile;
}
