/*
 * Strategic map camera control: Activate, Maintain and the two Deactivate calls, placement
 * updates, a bool reaction to controls, axis nudges and edge scrolling. One centring call takes a
 * Vector3d universe position and the other a UnityEngine.Vector3 game-world position.
 */
using SeltaVel.Core.Constants;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using UnityEngine;
using Vectrosity;

namespace SeltaVel.FromTheDepths.Planets.Map
{
	public interface I_MapCameraControl
	{
		void Activate();

		void Maintain();

		void Deactivate();

		void DeactivateToViewportGUI();

		void UpdateCameraPlacement();

		bool ReactToControls();

		void CentreOnUs();

		void ChangeX(float n);

		void ChangeY(float n);

		void CentreOnUniversePosition(global::SeltaVel.Core.Types.Vector3d p);

		void CentreOnGameWorldPosition(global::UnityEngine.Vector3 p);

		float GetHeight();

		void GUI_EdgeScrollMap();
	}
}
