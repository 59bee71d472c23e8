// Replacement for the framework's BaseRoutineUi, written from its callers.
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ai.Modules
{
	/// <summary>
	/// The settings window of an AI routine.
	/// </summary>
	public abstract class BaseRoutineUi<T> : ConsoleUi<T>
	{
		protected BaseRoutineUi(T focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			return NewWindow(0, suggestedName, WindowSizing.GetCentralLarge());
		}
	}
}
