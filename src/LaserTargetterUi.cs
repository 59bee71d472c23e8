/*
 * Builds the laser targeter settings window over a LaserTargetterModule. It opens a window 0.4 by
 * 0.25 of the screen with the text prompt hidden and puts three sliders in one segment: offset
 * time and offset altitude as bars from the middle, since both ranges run either side of zero, and
 * the safety distance as a nub slider. Each slider is picked by the module property name its
 * lambda returns, so renaming a property means changing the string here.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;

public class LaserTargetterUi : ConsoleUi<LaserTargetterModule>
{
	public static ILocFile _locFile;

	static LaserTargetterUi()
	{
		_locFile = Loc.GetFile("APS_LaserTargetterUi");
	}

	public LaserTargetterUi(LaserTargetterModule focus)
		: base(focus)
	{
	}

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{
		ConsoleWindow consoleWindow = NewWindow(0, _locFile.Get("WindowTitle", "Laser targetter"), new CentralRectangle(0.4f, 0.25f));
		consoleWindow.DisplayTextPrompt = false;
		ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment();
		screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<global::SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>>>(_focus.SliderFromMiddle((LaserTargetterModule x) => "OffsetTime"));
		screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<global::SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>>>(_focus.SliderFromMiddle((LaserTargetterModule x) => "OffsetAltitude"));
		screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithNub<global::SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>>>(_focus.SliderNub((LaserTargetterModule x) => "AltOffsetForFuseSetting"));
		return consoleWindow;
	}
}
