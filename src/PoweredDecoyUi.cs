/*
 * Builds a console window for a powered decoy with one slider that sets its target power use. The
 * window title and the slider tooltip are supplied by the caller, such as the radar and sonar
 * decoys.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

public class PoweredDecoyUi : ConsoleUi<PoweredDecoy>
{
	public string title;

	public string tooltip;

	public static ILocFile _locFile = Loc.GetFile("Misc_PoweredDecoyUI");

	public PoweredDecoyUi(PoweredDecoy focus, string title, string tooltip)
		: base(focus)
	{
		this.title = title;
		this.tooltip = tooltip;
	}

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{
		ConsoleWindow consoleWindow = NewWindow(0, title, new CentralRectangle(0.4f, 0.2f));
		// The window holds only the slider, so the text prompt is turned off.
		consoleWindow.DisplayTextPrompt = false;
		ScreenSegmentStandard segment = consoleWindow.Screen.CreateStandardSegment(InsertPosition.OnCursor);
		segment.SpaceAbove = 30f;
		// The slider runs from 0 to the decoy's maximum power use in its step size. It reads the
		// current target from TargetPower.PowerUse.Us and writes each change back through
		// SetPower.
		segment.AddInterpretter(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.SubjectiveFloatClampedWithBar<PoweredDecoy>.Quick(_focus, Rounding.R0(0f), _focus.TargetPower.PowerUse.Max, _focus.TargetPower.Step, SeltaVel.Ui.Consoles.Getters.M.m((PoweredDecoy x) => x.TargetPower.PowerUse.Us), _locFile.Get("Bar_UsePowerPer", "Use {0} power per second"), delegate (PoweredDecoy x, float val)
		{
			x.SetPower(val);
		}, new ToolTip(tooltip, 250f)));
		return consoleWindow;
	}
}
