/*
 * Builds the settings console for a sensor scrambler: one centred window holding a single slider
 * over the scrambler's data.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Tips;

public class SignalJammerUi : ConsoleUi<AISensorScrambler>
{
	public SignalJammerUi(AISensorScrambler focus) : base(focus)
	{
	}

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{
		var consoleWindow = NewWindow(0, _locFile.Get("WindowTitle", "Sensor scrambler ECM settings"), new CentralRectangle(0.4f, 0.1f));
		// With the text prompt turned off, the slider is the window's only input.
		consoleWindow.DisplayTextPrompt = false;
		var screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment();
		// The lambda ignores its argument and returns the fixed string "TargetPower", which names
		// the SensorScramblerData member the slider works on.
		screenSegmentStandard.AddInterpretter(Quick.SliderNub<SensorScramblerData>(_focus.Data, x => "TargetPower", null));
		return consoleWindow;
	}

	public static ILocFile _locFile = Loc.GetFile("AI_SensorScramblerUI");
}
