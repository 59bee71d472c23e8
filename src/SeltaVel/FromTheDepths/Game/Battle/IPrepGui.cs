/*
 * Hooks for the battle preparation GUI: a constant update, drawing on or off the map, and a notice
 * when another faction begins a fight.
 */
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.Battle
{
	public interface IPrepGui
	{
		void ConstantUpdate();

		void GUIEntry(bool onMap);

		void OnOtherFactionBeginsFight(Vector3 gp);
	}
}
