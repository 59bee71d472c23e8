// Replacement for the framework's PidGraphTab, written from its callers: it draws no graph.
using SeltaVel.Core.Control;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Ai.Uis
{
	/// <summary>
	/// The tab of a PID editor that graphs the controller over time. The editor fills its segments
	/// and drives it every frame and every fixed update; it keeps whether it is showing and how
	/// much game time it has followed. No graph is drawn here; the controller's gains are set on it.
	/// </summary>
	public class PidGraphTab : SuperScreen<VariableControllerMaster>
	{
		public PidGraphTab(ConsoleWindow window, VariableControllerMaster controller) : base(window, controller)
		{
			Name = new Content("Graph", "How the controller follows its set point");
		}

		public bool Showing { get; private set; }

		public override void Build()
		{
			ScreenSegmentStandard segment = CreateStandardSegment();
			segment.AddInterpretter(SubjectiveFloatClampedWithBar<VariableControllerMaster>.Quick(_focus, 0f, 10f, 0.01f, M.m((VariableControllerMaster I) => I.Pid.kP.Us), "Gain {0}", (I, f) => I.Pid.kP.Us = f));
			segment.AddInterpretter(SubjectiveFloatClampedWithBar<VariableControllerMaster>.Quick(_focus, 0f, 10f, 0.01f, M.m((VariableControllerMaster I) => I.Pid.kI.Us), "Integral {0}", (I, f) => I.Pid.kI.Us = f));
			segment.AddInterpretter(SubjectiveFloatClampedWithBar<VariableControllerMaster>.Quick(_focus, 0f, 10f, 0.1f, M.m((VariableControllerMaster I) => I.Pid.kD.Us), "Derivative time {0}s", (I, f) => I.Pid.kD.Us = f));
		}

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
