// Replacement for the framework's SingleLoreTab, written from its callers.
using SeltaVel.Core.Types;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using UnityEngine;

namespace SeltaVel.Common.Lore
{
	/// <summary>
	/// The screen about one lore entry: where it is and how it is shown. Its position is kept
	/// inside the construct's bounds (min to max, in the construct's local blocks).
	/// </summary>
	public class SingleLoreTab : SuperScreen<Lore>
	{
		private readonly Vector3i _min;
		private readonly Vector3i _max;

		public SingleLoreTab(ConsoleWindow window, Lore lore, Vector3i min, Vector3i max) : base(window, lore)
		{
			_min = min;
			_max = max;
			Name = new Content("Lore");
		}

		public override void Build()
		{
			CreateHeader("Lore entry");
			ScreenSegmentStandard segment = CreateStandardSegment();
			if (_focus == null)
			{
				return;
			}
			_focus.X.Us = Mathf.Clamp(_focus.X.Us, _min.x, _max.x);
			_focus.Y.Us = Mathf.Clamp(_focus.Y.Us, _min.y, _max.y);
			_focus.Z.Us = Mathf.Clamp(_focus.Z.Us, _min.z, _max.z);
			segment.AddInterpretter(StringDisplay.Quick(string.Format("Position ({0:0.#}, {1:0.#}, {2:0.#})", _focus.X.Us, _focus.Y.Us, _focus.Z.Us)));
			segment.AddInterpretter(StringDisplay.Quick("Shown: " + _focus.VisibilityOptions.Us));
			segment.AddInterpretter(StringDisplay.Quick("Hidden when: " + _focus.DisablingMode.Us));
		}
	}
}
