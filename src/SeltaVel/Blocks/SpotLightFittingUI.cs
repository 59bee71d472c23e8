/*
 * Extends the light-fitting settings window for spot lights. BuildInterface reuses the window
 * built by the base class and adds height. It then appends a header and one segment of three
 * sliders for the cone, azimuth and elevation angles of the fitting's SpotLightData.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks
{
	public class SpotLightFittingUI : LightFittingUI<SpotLightFitting>
	{
		public static ILocFile _locFile;

		public SpotLightFittingUI(SpotLightFitting focus) : base(focus)
		{
		}

		static SpotLightFittingUI()
		{
			SpotLightFittingUI._locFile = Loc.GetFile("Decor_SpotLightFittingUI");
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.BuildInterface(suggestedName);
			// Adds 200 pixels of height to the inherited window before the header and slider
			// segment are appended.
			consoleWindow.AddSize(new PixelSizing(200f, Dimension.Height), 1f);
			consoleWindow.Screen.CreateHeader(SpotLightFittingUI._locFile.Get("WindowTitle", "Spot settings", true), new ToolTip(SpotLightFittingUI._locFile.Get("WindowTitle_Tip", "Configure the spot parameters", true), 200f), default(InsertPosition));
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(default(InsertPosition));
			// Each lambda only returns a member name of SpotLightData; its parameter is unused.
			screenSegmentStandard.AddInterpretter(Quick.SliderFromMiddle<SpotLightData>(this._focus.SpotLightData, (SpotLightData t) => "ConeAngle", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderFromMiddle<SpotLightData>(this._focus.SpotLightData, (SpotLightData t) => "AzimuthAngle", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderFromMiddle<SpotLightData>(this._focus.SpotLightData, (SpotLightData t) => "ElevationAngle", null));
			return consoleWindow;
		}
	}
}
