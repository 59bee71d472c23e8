/*
 * Map editor contract: brushes are added to it, its palette is exposed and drawn into a given Rect
 * by set number, and it has separate GUI and regular update entry points. NotInUse is its own
 * call.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.World;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public interface IMapEdit
	{
		void AddBrush(EditBrush brush);

		EditorPalette Palette { get; }

		void Gui_Entry();

		void RegularUpdate_Entry();

		void DisplayPalette(Rect R, int set);

		void NotInUse();
	}
}
