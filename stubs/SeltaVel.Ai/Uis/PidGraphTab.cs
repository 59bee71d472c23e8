// Replacement for the framework's PidGraphTab, written from its callers: it draws no graph.
using SeltaVel.Core.Control;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ai.Uis
{
	/// <summary>
	/// The tab of a PID editor that graphs the controller over time. The editor fills its segments
	/// and drives it every frame and every fixed update; it keeps whether it is showing and how
	/// much game time it has followed. Nothing is drawn here.
	/// </summary>
	public class PidGraphTab : SuperScreen<VariableControllerMaster>
	{
		public PidGraphTab(ConsoleWindow window, VariableControllerMaster controller) : base(window, controller)
		{
			Name = new Content("Graph", "How the controller follows its set point");
		}

		public bool Showing { get; private set; }

		public float TimeFollowed { get; private set; }

		public void UpdateWhenActive(ITimeStep dt, bool isActiveTab)
		{
			Showing = isActiveTab;
		}

		public void FixedUpdateWhenActive(ITimeStep t)
		{
			TimeFollowed += t.DeltaTime;
		}
	}
}
