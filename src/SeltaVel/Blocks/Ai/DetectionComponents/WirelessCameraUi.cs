/*
 * Builds the configuration window for a wireless camera. One standard segment holds two sliders
 * bound to the camera's Data through the ZoomLevel and StabilisationLevel names. The window text
 * comes from a localisation file that the static constructor loads once for all instances.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Blocks.Ai.DetectionComponents
{
	public class WirelessCameraUi : ConsoleUi<WirelessCamera>
	{
		static WirelessCameraUi()
		{
			WirelessCameraUi._locFile = Loc.GetFile("Detection_WirelessCameraUI");
		}

		public WirelessCameraUi(WirelessCamera focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// The title is read from the WindowTitle key, with the English text passed as its
			// default.
			ConsoleWindow consoleWindow = base.NewWindow(0, WirelessCameraUi._locFile.Get("WindowTitle", "Wireless camera", true),  new CentralRectangle(0.4f, 0.2f));
			consoleWindow.DisplayTextPrompt = false;
			// The slider segment is appended at the end of the screen, with 30 of space above it.
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(InsertPosition.EndOfDocument);
			screenSegmentStandard.SpaceAbove = 30f;
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<WirelessCamData>(this._focus.Data, (WirelessCamData x) => "ZoomLevel", null));
			screenSegmentStandard.AddInterpretter(Quick.SliderNub<WirelessCamData>(this._focus.Data, (WirelessCamData x) => "StabilisationLevel", null));
			return consoleWindow;
		}

		public static ILocFile _locFile;
	}
}
