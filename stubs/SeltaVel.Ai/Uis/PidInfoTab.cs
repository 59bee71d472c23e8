// Replacement for the framework's PidInfoTab, written from its callers.
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Ai.Uis
{
	/// <summary>
	/// The tab of a PID editor that explains what the gains do. The number picks the page shown.
	/// </summary>
	public class PidInfoTab : SuperScreen<int>
	{
		public PidInfoTab(ConsoleWindow window, int page) : base(window, page)
		{
			Name = new Content("Info", "What the gains of a PID controller do");
		}

		public override void Build()
		{
			CreateHeader("PID controller");
			ScreenSegmentStandard segment = CreateStandardSegment();
			segment.AddInterpretter(StringDisplay.Quick("The proportional gain pushes against the error between the set point and the measurement."));
			segment.AddInterpretter(StringDisplay.Quick("The integral gain pushes against the error summed over time, removing a steady offset."));
			segment.AddInterpretter(StringDisplay.Quick("The derivative gain pushes against how fast the error changes, damping overshoot."));
		}
	}
}
