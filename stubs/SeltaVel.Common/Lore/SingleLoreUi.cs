// Replacement for the framework's SingleLoreUi, written from its callers.
using SeltaVel.Core.Types;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Common.Lore
{
	/// <summary>
	/// The window that edits one lore entry of a construct, its position kept inside the
	/// construct's bounds.
	/// </summary>
	public class SingleLoreUi : ConsoleUi<Lore>
	{
		private readonly Vector3i _min;
		private readonly Vector3i _max;

		public SingleLoreUi(Lore lore, Vector3i min, Vector3i max) : base(lore)
		{
			_min = min;
			_max = max;
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, "Lore", WindowSizing.GetCentralNarrowTall());
			window.Screen = new SingleLoreTab(window, _focus, _min, _max);
			return window;
		}
	}
}
