/*
 * Builds the text tab of a hologram projector's console window. The constructor pairs three
 * localised horizontal names and three vertical names with alignment enum values in declared
 * order. Build lays out segments for the text, the style toggles, font size, both alignment
 * choices and an RGB colour editor with a preview. Each segment is shown only while the
 * projector's hologram is on, and every control reads and writes fields of the projector's
 * HoloData.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class TextTab : SuperScreen<HologramProjector>
{
	public TextTab(ConsoleWindow window, HologramProjector focus) : base(window, focus)
	{
		string[] horizontalNames = new string[]
		{
			TextTab._locFile.Get("horNames_Left", "Left", true),
			TextTab._locFile.Get("horNames_Center", "Center", true),
			TextTab._locFile.Get("horNames_Right", "Right", true)
		};
		string[] verticalNames = new string[]
		{
			TextTab._locFile.Get("verNames_Top", "Top", true),
			TextTab._locFile.Get("verNames_Center", "Center", true),
			TextTab._locFile.Get("verNames_Bottom", "Bottom", true)
		};
		// Names are matched to enum values by position, so each enum needs at least three values,
		// and its first three get the labels.
		TextAlignment[] horizontalValues = (TextAlignment[])Enum.GetValues(typeof(TextAlignment));
		VerticalTextAlignment[] verticalValues = (VerticalTextAlignment[])Enum.GetValues(typeof(VerticalTextAlignment));
		// Cleared before filling. Add rejects a repeated key, so the localised labels within each
		// group must differ from one another.
		this._horAlignToggles.Clear();
		for (int i = 0; i < horizontalNames.Length; i++)
		{
			this._horAlignToggles.Add(horizontalNames[i], horizontalValues[i]);
		}
		this._verAlignToggles.Clear();
		for (int j = 0; j < verticalNames.Length; j++)
		{
			this._verAlignToggles.Add(verticalNames[j], verticalValues[j]);
		}
	}

	public override Content Name
	{
		get
		{
			return new Content(TextTab._locFile.Get("WindowTitle", "Text", true), TextTab._locFile.Get("WindowTitle_Tip", "Text configuration", true));
		}
	}

	public override void Build()
	{
		base.Build();
		ScreenSegmentAbstract screenSegmentAbstract = base.CreateStandardSegment(InsertPosition.OnCursor);
		// Hides the segment while the projector is off; each segment below sets the same
		// condition.
		screenSegmentAbstract.SetConditionalDisplay(() => this._focus.HoloData.IsOn);
		// Reads and writes HoloData.TextToDisplay, passes the typed text through unchanged and
		// returns no validation message.
		TextInput<HologramProjector> textInput = screenSegmentAbstract.AddInterpretter<TextInput<HologramProjector>>(new TextInput<HologramProjector>(this._focus, M.m<HologramProjector>((HologramProjector I) => I.HoloData.TextToDisplay.Us), M.m<HologramProjector>((HologramProjector I) => TextTab._locFile.Get("Input_Text", "Text to display", true)), M.m<HologramProjector>(new ToolTip(TextTab._locFile.Get("Input_Text_Tip", "The text to display", true), 200f)), delegate(HologramProjector I, string s)
		{
			I.HoloData.TextToDisplay.Us = s;
		}, null, (string s) => s, (HologramProjector I, string s) => null, Array.Empty<string>()));
		// Shows a multi-line text area instead of a single-line field.
		textInput.UseTextArea = true;
		screenSegmentAbstract = base.CreateTableSegment(4, 1);
		screenSegmentAbstract.SetConditionalDisplay(() => this._focus.HoloData.IsOn);
		// Mirror, bold and italic toggles each name their HoloData field by a string.
		screenSegmentAbstract.AddInterpretter<SubjectiveToggle<Var<bool>>>(Quick.Toggle<HoloData>(this._focus.HoloData, (HoloData I) => "IsTextMirrored"));
		screenSegmentAbstract.AddInterpretter<SubjectiveToggle<Var<bool>>>(Quick.Toggle<HoloData>(this._focus.HoloData, (HoloData I) => "IsBold"));
		screenSegmentAbstract.AddInterpretter<SubjectiveToggle<Var<bool>>>(Quick.Toggle<HoloData>(this._focus.HoloData, (HoloData I) => "IsItalic"));
		screenSegmentAbstract = base.CreateStandardSegment(InsertPosition.OnCursor);
		screenSegmentAbstract.SetConditionalDisplay(() => this._focus.HoloData.IsOn);
		screenSegmentAbstract.AddInterpretter<SubjectiveFloatClampedWithBar<Var<int>>>(Quick.SliderInt<HoloData>(this._focus.HoloData, (HoloData I) => "FontSize", null));
		// Lists the dictionary labels, writes the picked value to TextHorizontalAlignment, marks
		// the choice equal to the stored value and describes each option by its enum name.
		screenSegmentAbstract.AddInterpretter<MultipleChoice<HologramProjector, TextAlignment>>(new MultipleChoice<HologramProjector, TextAlignment>(this._focus, M.m<HologramProjector>(TextTab._locFile.Get("Choice_HorizontalAlignment", "Horizontal alignment:", true)), M.m<HologramProjector>(new ToolTip(TextTab._locFile.Get("Choice_HorizontalAlignment_Tip", "Select the horizontal alignment", true), 200f)), this._horAlignToggles, delegate(HologramProjector I, TextAlignment t)
		{
			I.HoloData.TextHorizontalAlignment.Us = t;
		}, (HologramProjector I, TextAlignment t) => TextTab._locFile.Format("Choice_HorizontalAlignment_Desc", "Use {0} alignment", new object[]
		{
			t
		}), (HologramProjector I) => I.HoloData.TextHorizontalAlignment.Us, (TextAlignment t1, TextAlignment t2) => t1 == t2, Array.Empty<string>()));
		// Works the same way for TextVerticalAlignment.
		screenSegmentAbstract.AddInterpretter<MultipleChoice<HologramProjector, VerticalTextAlignment>>(new MultipleChoice<HologramProjector, VerticalTextAlignment>(this._focus, M.m<HologramProjector>(TextTab._locFile.Get("Choice_VerticalAlignment", "Vertical alignment:", true)), M.m<HologramProjector>(new ToolTip(TextTab._locFile.Get("Choice_VerticalAlignment_Tip", "Select the vertical alignment", true), 200f)), this._verAlignToggles, delegate(HologramProjector I, VerticalTextAlignment t)
		{
			I.HoloData.TextVerticalAlignment.Us = t;
		}, (HologramProjector I, VerticalTextAlignment t) => TextTab._locFile.Format("Choice_VerticalAlignment_Desc", "Use {0} alignment", new object[]
		{
			t
		}), (HologramProjector I) => I.HoloData.TextVerticalAlignment.Us, (VerticalTextAlignment t1, VerticalTextAlignment t2) => t1 == t2, Array.Empty<string>()));
		// Spacer that separates the colour controls.
		screenSegmentAbstract.AddInterpretter<Blank>(new Blank(10f));
		ColorBuilder colorBuilder = new ColorBuilder(screenSegmentAbstract);
		// The RGB sliders edit TextColor directly, and the preview below reads the same field as a
		// Color at a 60 pixel height.
		colorBuilder.RgbAdjust(this._focus.HoloData.TextColor, false);
		screenSegmentAbstract.AddInterpretter<SubjectiveColorDisplay<HologramProjector>>(new SubjectiveColorDisplay<HologramProjector>(this._focus, M.m<HologramProjector>(TextTab._locFile.Get("Popup_ColorPreview", "Color preview", true)), M.m<HologramProjector>(new ToolTip(TextTab._locFile.Get("Popup_ColorPreview_Tip", "The color of the text", true), 200f)), M.m<HologramProjector>((HologramProjector I) => (Color)I.HoloData.TextColor))
		{
			PrescribedHeight = new PixelSizing(60f, Dimension.Height)
		});
	}

	/// <summary>
	/// Localisation file that supplies all the labels and tips of this tab.
	/// </summary>
	public static ILocFile _locFile = Loc.GetFile("Decor_HologramProjector_TextTab");

	private Dictionary<string, TextAlignment> _horAlignToggles = new Dictionary<string, TextAlignment>();

	private Dictionary<string, VerticalTextAlignment> _verAlignToggles = new Dictionary<string, VerticalTextAlignment>();
}
