/*
 * Adds a laser settings tab to the combiner's weapon window. Build lays out a hold-fire energy
 * slider, a beam width slider, RGB colour controls with a preview cell, and two notices. One
 * notice shows when the colour is pure black. The other shows when the node has a colorer.
 */
using SeltaVel.Blocks.Lasers.Weaponry;
using SeltaVel.Blocks.Weapons.Uis;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using SeltaVel.Ftd.Factories;

namespace SeltaVel.Blocks.Lasers.Weaponry.Ui
{
	public class LaserCombinerUi : WeaponUi<LaserCombiner>
	{
		public LaserCombinerUi(LaserCombiner weapon)
			: base(weapon)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.BuildInterface(suggestedName);
			consoleWindow.AllScreens.Add(new LaserCombinerTab(consoleWindow, _focus));
			return consoleWindow;
		}
	}
	public class LaserCombinerTab : SuperScreen<LaserCombiner>
	{
		public static ILocFile _locFile = Loc.GetFile("Laser_CombinerUI");

		public override Content Name => new Content(_locFile.Get("WindowTitle", "Laser Settings"), new ToolTip(_locFile.Get("WindowTitle_Tip", "Special settings for the laser combiner are here"), 200f), "laser");

		public LaserCombinerTab(ConsoleWindow window, LaserCombiner focus)
			: base(window, focus)
		{
		}

		public override void Build()
		{
			CreateHeader(_locFile.Get("Header_CustomiseLaser", "Laser configuration"), null);
			// The lambda returns the name of the property to bind, "HoldFireEnergyPercentage",
			// rather than its value.
			CreateStandardSegment().AddInterpretter(Quick.Slider(_focus.Data, (ConventionalLaserData t) => "HoldFireEnergyPercentage"));
			CreateSpace(30);
			CreateHeader(_locFile.Get("Header_CustomiseBeamSize", "Beam size adjustment"), null);
			CreateStandardSegment().AddInterpretter(Quick.Slider(_focus.ColorData, (LaserColorData x) => "WidthFactor"));
			CreateSpace(30);
			CreateHeader(_locFile.Get("Header_CustomiseColors", "Customise laser beam color"), null);
			// Alpha is reset to 1 on each build, before the RGB controls are made.
			_focus.ColorData.Color.SetAlpha(1f);
			ScreenSegmentTable screenSegmentTable = CreateTableSegment(1, 6);
			ColorBuilder colorBuilder;
			colorBuilder = new ColorBuilder(screenSegmentTable);
			screenSegmentTable.SqueezeTable = false;
			colorBuilder.RgbAdjust(_focus.ColorData.Color);
			// An empty cell comes before the colour preview in the table.
			screenSegmentTable.AddInterpretter(new Empty());
			// The preview reads the combiner's colour through the lambda.
			screenSegmentTable.AddInterpretter(new SubjectiveColorDisplay<LaserCombiner>(_focus, M.m<LaserCombiner>(_locFile.Get("Popup_ColorPreview", "Color preview")), M.m<LaserCombiner>(new ToolTip(_locFile.Get("Popup_ColorPreview_Tip", "The color of the laser beam"), 200f)), M.m<LaserCombiner>((LaserCombiner I) => I.ColorData.Color.Us))
			{
				PrescribedHeight = new PixelSizing(60f, Dimension.Height)
			});
			CreateSpace(30);
			ScreenSegmentStandard screenSegmentStandard = CreateStandardSegment();
			StringDisplay stringDisplay = StringDisplay.Quick(_locFile.Get("Display_AllComponentsSet", "All components set to 0, laser will use the default colors for pulsed/continuous mode"));
			StringDisplay item = StringDisplay.Quick(_locFile.Get("Display_SettingsOnThisPage", "<!The laser combiner has a colorer attached to it, settings on this page are overriden!>"));
			// Shown only on an exact match with black, meaning all three components are 0.
			stringDisplay.SetConditionalDisplayFunction(() => _focus.ColorData.Color.Us == UnityEngine.Color.black);
			// Shown whenever the node has a colorer attached.
			item.SetConditionalDisplayFunction(() => _focus.Node.colorer != null);
			screenSegmentStandard.AddInterpretter(stringDisplay);
			screenSegmentStandard.AddInterpretter(item);
		}
	}
}
