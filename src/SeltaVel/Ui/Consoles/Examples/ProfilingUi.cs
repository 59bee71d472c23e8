using SeltaVel.Profiling;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Examples
{
	/// <summary>
	/// The window that shows the profiler's timings for a collection of profiles (toggled from the
	/// keyboard while playing).
	/// </summary>
	public class ProfilingUi : ConsoleUi<ProfileCollection>
	{
		public ProfilingUi(ProfileCollection profiles) : base(profiles)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, "Profiling", WindowSizing.GetRhs());
			window.DisplayTextPrompt = false;
			window.Screen.CreateHeader("Profiles", new ToolTip("Time taken by each profiled part of the game"));
			return window;
		}
	}
}
