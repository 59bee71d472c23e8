/*
 * Lets the player set spawn order by clicking the team's forces in turn. Update is called
 * repeatedly: it picks the nearest force not yet numbered, draws an arrow to it, and on a left
 * click sends it with the next slot. GUIEntry draws the cursor box and labels the numbered forces.
 * Both walk OrderedForces by position and share _currentIndex.
 */
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Drawing;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Displayer;
using UnityEngine;

public class SpawnOrderSetter
{
	SO_SpawnOrderSetter _s;

	/// <summary>
	/// Slots assigned so far; Update skips forces at list positions below it, and GUIEntry labels
	/// them.
	/// </summary>
	int _currentIndex = 0;

	public SpawnOrderSetter()
	{
		_s = LazyLoader.SpawnOrderSetter.Get();
	}

	public void GUIEntry(bool onMap)
	{
		Vector2 mouse = CameraManager.GetSingleton().MousePositionToGuiCoords_GuiOnly();

		GUI.Box(new Rect(mouse.x - 15, mouse.y - 15, 30, 30), "", _s.STYLE_WandMouse);

		int index = -1;

		foreach (IBattleForce force in BattleOrchestrator.Instance.BattleForceManager.PlayerTeam.OrderedForces)
		{
			// The index advances before the off-screen skip, so labels stay matched to list
			// positions.
			index++;

			Vector2 screenPoint = Vector2.zero;
			if (onMap)
			{
				bool onScreen;
				screenPoint = MapToWorld.GamePositionToGui(force.GetGamePositionOfForce(), out onScreen);
				if (!onScreen) continue;
			}
			else
			{
				bool onScreen;
				screenPoint = Constants.Get.CamData.CameraTransformer.GameToScreen(force.GetGamePositionOfForce(), out onScreen, true);
				if (!onScreen) continue;
			}

			if (index < _currentIndex) GUI.Label(new Rect(screenPoint.x - 15, screenPoint.y - 15, 30, 30), (index + 1).ToString(), _s.STYLE_NumberLabel);
		}
	}

	public bool Update(bool onMap)
	{
		// Over a GUI element it returns false, so clicks there assign nothing and the mode stays
		// active.
		if (GuiDisplayBase.MouseOverGuiElement == MouseOverGuiElementStatus.yes) return false;

		// Deselect all forces and fleets.
		FFSelection.data.SelectedFleets.Clear();
		FFSelection.data.SelectedForces.Clear();

		// Our current mouse position on screen, in screen coords.
		Vector2 mousePos = Input.mousePosition;

		float minDistance = float.PositiveInfinity;
		float distance;
		IBattleForce closestForce = null;
		Vector2 closestScreenSpacePos = Vector2.zero;
		int index = -1;

		// Find the closest force to our mouse.
		foreach (IBattleForce force in BattleOrchestrator.Instance.BattleForceManager.PlayerTeam.OrderedForces)
		{
			index++;
			if (index < _currentIndex) continue;

			Vector2 guiPosOfForce = Vector2.zero;

			if (onMap) guiPosOfForce = CameraManager.GetSingleton().GlobalToScreen(MapToWorld.GameToGameOnMap(force.GetGamePositionOfForce()));
			else guiPosOfForce = CameraManager.GetSingleton().GlobalToScreen(force.GetGamePositionOfForce());

			distance = (guiPosOfForce - mousePos).magnitude;

			if (distance < minDistance)
			{
				minDistance = distance;
				closestForce = force;
				closestScreenSpacePos = guiPosOfForce;
			}
		}

		// If no force remains past _currentIndex, closestForce stays null and Update returns true.
		if (closestForce != null)
		{
			// The post-increment gives this force the current slot, so the next click uses the
			// following one.
			if (Input.GetKeyDown(KeyCode.Mouse0)) BattleOrchestratorSync.Instance.SpawnOrderChange((Force)closestForce, _currentIndex++);


			VectorLines.i.VL2DScreen.Arrow(mousePos, closestScreenSpacePos, Color.cyan, 3f);
		}
		else return true;

		// A right click also returns true.
		if (Input.GetKeyDown(KeyCode.Mouse1))
		{
			return true;
		}

		return false;
	}
}
