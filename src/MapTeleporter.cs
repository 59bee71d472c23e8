/*
 * Runs a two-step warp from the world map. A button primes the teleporter. The next left click on
 * the map, away from GUI elements, moves the player, or the root of the player's hierarchy when
 * seated in a chair. The target is the clicked spot raised 100 above the terrain, or set to 100
 * over low ground. A single lazily created instance registers for per-frame updates in game and
 * for scene change resets, and clears itself on lesson teardown.
 */
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class MapTeleporter
{
	public static ILocFile _locFile = Loc.GetFile("Maps_MapTeleporter");

	/// <summary>
	/// Holds the time of the last button or map click. Every click handler requires more than 0.1
	/// seconds since then, so the click that primes the warp is not also taken as the warp target.
	/// </summary>
	private SeltaVel.Core.Widgets.RealTime _guiInteractionTime = new RealTime();

	/// <summary>
	/// Public stamp set after each completed warp and unset on scene change.
	/// </summary>
	public GameTime TeleportTime = new GameTime();

	private static MapTeleporter _instance = null;

	private MapTeleporter()
	{
		TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Lesson, TearDown);
		if (Constants.Get.IsInGame)
		{
			GameEvents.UpdateEvent.RegWithEvent(Update);
		}
		GameEvents.SceneChange.RegWithEvent(Reset, false);
	}

	private void Reset()
	{
		TeleportTime.Unset();
	}

	private void TearDown()
	{
		_instance = null;
		if (Constants.Get.IsInGame)
		{
			GameEvents.UpdateEvent.UnregWithEvent(Update);
		}
		GameEvents.SceneChange.UnregWithEvent(Reset);
	}

	/// <summary>
	/// Created on first access; TearDown nulls it, so the next access builds and registers a fresh
	/// instance.
	/// </summary>
	public static MapTeleporter Instance => _instance ?? (_instance = new MapTeleporter());

	public bool Primed { get; private set; }

	public void DisplayIcon(Rect r)
	{
		if (!Primed)
		{
			if (FtdUiDefs.WARP_TO_FORCE.DisplayButton(new ToolTip(_locFile.Get("Button_WarpToForce_Tip", "Click here and then anywhere on the map to warp your character to that location. If you are in a chair you will warp the vehicle you are in as well", true), 200f), r) == InputType.Clicked && _guiInteractionTime.Since > 0.1f)
			{
				Primed = true;
				_guiInteractionTime.Now();
				GUISoundManager.GetSingleton().PlayBeep();
			}
		}
		else
		{
			// The button definition is a shared static, so red is applied only for this draw and
			// reset to white straight after.
			FtdUiDefs.WARP_TO_FORCE.ForegroundTint = Color.red;
			InputType input = FtdUiDefs.WARP_TO_FORCE.DisplayButton(new ToolTip(_locFile.Get("Button_CancelWarpToForce_Tip", "Click here to cancel the warp.", true), 200f), r);
			FtdUiDefs.WARP_TO_FORCE.ForegroundTint = Color.white;
			if (input == InputType.Clicked && _guiInteractionTime.Since > 0.1f)
			{
				Primed = false;
				_guiInteractionTime.Now();
				GUISoundManager.GetSingleton().PlayBeep();
			}
		}
	}

	private void Update(ITimeStep t)
	{
		// While primed, a left click over the GUI cancels and a left click elsewhere warps. A
		// right click or closing the map also cancels.
		if (Primed)
		{
			if (WorldMap.Instance.MenuActive)
			{
				if (Input.GetMouseButtonDown(0) && _guiInteractionTime.Since > 0.1f)
				{
					_guiInteractionTime.Now();
					if (GuiDisplayBase.MouseOverGuiElement == MouseOverGuiElementStatus.Over)
					{
						Primed = false;
					}
					else
					{
						Warp();
					}
				}
				if (Input.GetMouseButtonDown(1))
				{
					Primed = false;
				}
			}
			else
			{
				Primed = false;
			}
		}
	}

	private void Warp()
	{
		Vector3 gameWorldMousePosition = MapCameraControl.GetGameWorldMousePosition();
		WorldMap.Instance.DeactivateGui(GuiDeactivateType.GuiDeactivation);
		I_All_cInterface clientInterface = ClientInterface.GetInterface();
		if (clientInterface != null)
		{
			// An altitude at or below 0 puts the target at 100; higher ground adds 100, so terrain
			// at 250 gives 350.
			gameWorldMousePosition.y = StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(gameWorldMousePosition);
			if (gameWorldMousePosition.y <= 0f)
			{
				gameWorldMousePosition.y = 100f;
			}
			else
			{
				gameWorldMousePosition.y += 100f;
			}
			I_world_cMovement movement = clientInterface.Get_I_world_cMovement();
			if (!movement.IsInChair() && !movement.IsInForce())
			{
				clientInterface.Get_I_All_Movement().GetRootTransform().position = gameWorldMousePosition;
			}
			else if (movement.IsInChair())
			{
				// When seated, the whole root hierarchy is moved rather than just the player, and
				// the chair's construct is then notified through TransformShifted.
				clientInterface.Get_I_All_Movement().GetRootTransform().root.position = gameWorldMousePosition;
				(movement.TheChair().MainConstruct as MainConstruct).TransformShifted();
			}
			else if (movement.IsInForce())
			{
				// When in a force but not in a chair, the player exits it first and only the
				// character is moved.
				movement.ExitForce(null);
				clientInterface.Get_I_All_Movement().GetRootTransform().position = gameWorldMousePosition;
			}
			// Stamped only when a client interface existed and a warp was performed.
			TeleportTime.Now();
		}
	}
}
