// Replacement for the framework's LoreTab, written from its callers.
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Common.Lore
{
	/// <summary>
	/// The tab of a construct's information window that lists the construct's lore entries, with a
	/// button to show or hide them.
	/// </summary>
	public class LoreTab : SuperScreen<ILore>
	{
		public LoreTab(ConsoleWindow window, ILore lore) : base(window, lore)
		{
			Name = new Content("Lore", "The notes placed on this construct");
		}

		public override void Build()
		{
			CreateHeader("Lore");
			ScreenSegmentStandard segment = CreateStandardSegment();
			if (_focus == null)
			{
				return;
			}
			segment.AddInterpretter(StringDisplay.Quick(string.Format("{0} lore entries", _focus.Lore.Packages.Count)));
			foreach (Lore lore in _focus.Lore.Packages)
			{
				segment.AddInterpretter(StringDisplay.Quick(string.Format("({0:0.#}, {1:0.#}, {2:0.#})", lore.X.Us, lore.Y.Us, lore.Z.Us)));
			}
		}
	}
}
