/*
 * Gives a shield projector a tab for picking its shield colour and copying that colour to the
 * other shields on its vehicle. The constructor sets the tab's title and tooltip. Build stacks
 * three things: RGB sliders bound to the focused projector's ShieldData.Color, a preview swatch,
 * and a button. The swatch and the button share a horizontal row. Every text comes from the static
 * "Shields_ColorTab" localisation file, with the English fallbacks given inline.
 */
namespace SeltaVel.Blocks.Shields.Ui
{
	using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Consoles.Builders;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
    using SeltaVel.Ui.Consoles.Segments;
    using SeltaVel.Ui.Consoles.Getters;
    using SeltaVel.Ui.Tips;
    using SeltaVel.Core;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;

	public class ShieldColorTab : SuperScreen<ShieldProjector>
	{

		public ShieldColorTab(ConsoleWindow window, ShieldProjector focus) : base(window, focus)
		{
			// The third Content argument is an identifier string, separate from the localised
			// title and tooltip text.
			this.Name = new Content(_locFile.Get("Section_ShieldColorSettings", "Shield color settings"), new ToolTip(_locFile.Get("Section_ShieldColorSettings_Tip", "Adjust the shield color settings"), 200f), "shieldcolorz");
		}


		public override void Build()
		{
			base.CreateHeader(_locFile.Get("Header_CustomiseShieldColours", "Customise shield color"), new ToolTip(_locFile.Get("Header_CustomiseShieldColours_Tip", "Customise shield color using the three sliders below."), 200f), InsertPosition.Top);
			ScreenSegmentStandard segment = base.CreateStandardSegment(InsertPosition.Top);
			// The sliders edit the focused projector's colour directly, so the preview and the
			// apply button always read the same value.
			new ColorBuilder(segment).RgbAdjust(this._focus.ShieldData.Color, true);
			ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = base.CreateStandardHorizontalSegment();
			// The preview's getter reads Color from the ShieldData it is given, so it follows
			// slider changes without extra wiring.
			screenSegmentStandardHorizontal.AddInterpretter(new SubjectiveColorDisplay<ShieldData>(this._focus.ShieldData, M.m<ShieldData>(_locFile.Get("Popup_ColorPreview", "Color preview")), M.m<ShieldData>(new ToolTip(_locFile.Get("Popup_ColorPreview_Tip", "The color of the shield"), 200f)), M.m<ShieldData>((ShieldData I) => I.Color))
			{
				PrescribedHeight = new PixelSizing(60f, Dimension.Y)
			});
			// The click handler walks every projector in the construct's ShieldProjectorStore and
			// assigns the clicked projector's colour to each one. The focused projector is in that
			// store too, so it simply gets its own colour back.
			SubjectiveButton<ShieldProjector> subjectiveButton = screenSegmentStandardHorizontal.AddInterpretter(SubjectiveButton<ShieldProjector>.Quick(this._focus, _locFile.Get("Button_ApplyColor", "Apply color to all"), new ToolTip(_locFile.Get("Button_ApplyColorToShields", "Apply this color to all shields on the vehicle"), 200f), delegate(ShieldProjector I)
			{
				foreach (ShieldProjector shieldProjector in I.MainConstruct.iBlockTypeStorage.ShieldProjectorStore.Blocks)
				{
					shieldProjector.ShieldData.Color.Us = I.ShieldData.Color;
				}
			}));
			// Both items in the row get a 60-pixel height, so the swatch and the button line up.
			subjectiveButton.PrescribedHeight = new PixelSizing(60f, Dimension.Y);
		}


		/// <summary>
		/// Static initialisation runs before the first instance is built, so the constructor can
		/// already use this file.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Shields_ColorTab");
	}
}
