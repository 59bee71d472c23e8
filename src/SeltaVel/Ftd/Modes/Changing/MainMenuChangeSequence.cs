/*
 * Switches the game into main-menu mode in three stages. PriorToChange marks the game type as main
 * menu. AwakeFromChange checks that the planet, its file and its header exist, places the main
 * coordinate frame at the header's default world position, and sets up a default planet instance.
 * StartFromChange builds the main menu and, when needed, the player-selection screen, then moves
 * the demo camera. Each stage is timed with BootProfiler sections that are opened with Add,
 * advanced with Next and closed with StopLast.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Modes.MainMenu.Ui;
using SeltaVel.Ftd.Planets;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Profiling;
using SeltaVel.Ui.Displayer;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Changing
{
	public class MainMenuChangeSequence : ModeChangeSequence
	{
		public override void PriorToChange()
		{
			BootProfiler.Add("Prior to Change");
			GAME_STATE.SetGameType(enumGameType.mainmenu);
			BootProfiler.StopLast();
		}

		public override void AwakeFromChange()
		{
			BootProfiler.Add("Awake from change");
			// Each missing link fails with its own message, and all three checks run before any
			// coordinate or instance setup touches the planet.
			if (Planet.i == null)
			{
				throw new System.Exception("Planet was null");
			}
			if (Planet.i.File == null)
			{
				throw new System.Exception("Planet File was null");
			}
			if (Planet.i.File.Header == null)
			{
				throw new System.Exception("Planet Header was null");
			}

			SeltaVel.Game.CoordFrameController.Instance.SetMainFrameUniverseCoords(Planet.i.File?.Header?.GetDefaultWorldPosition() ?? Vector3d.Zero, false);
			// This runs after the coordinate frame has been placed at the header's default
			// position.
			Planet.i.SetupADefaultInstance();
			BootProfiler.StopLast();
		}

		public override void StartFromChange()
		{
			BootProfiler.Add("new Player selection");
			PlayerSelection playerSelection = new PlayerSelection(true, "");
			BootProfiler.Next("new main menu");
			MainMenu.Ui.MainMenu mainMenu = new MainMenu.Ui.MainMenu();
			BootProfiler.Next("new main menu Ui");
			MainMenuUi mainMenuUi = new MainMenuUi(mainMenu);
			BootProfiler.Next("Check for default");
			// When CheckForDefault returns false, the player-selection screen is opened on top of
			// the main menu. Otherwise only the main menu is shown.
			if (!playerSelection.CheckForDefault())
			{
				BootProfiler.Next("active main menu gui");
				mainMenuUi.ActivateGui(GuiActivateType.Standard);
				BootProfiler.Next("new player selection ui");
				PlayerSelectionUi playerSelectionUi = new PlayerSelectionUi(playerSelection);
				BootProfiler.Next("activate player selection ui");
				playerSelectionUi.ActivateGui(GuiActivateType.Standard);
			}
			else
			{
				BootProfiler.Next("active main menu gui");
				mainMenuUi.ActivateGui(GuiActivateType.Standard);
			}

			BootProfiler.Next("Demo camera");
			// The demo camera move is skipped while unit testing.
			if (!Constants.Get.IsUnitTesting)
			{
				MoveDemoCamTransform();
			}
			BootProfiler.StopLast();
		}

		private void MoveDemoCamTransform()
		{
			// This does nothing when no DemoCamera singleton exists. Otherwise it places the
			// camera 50 units up, above the origin.
			if (DemoCamera.Singleton != null)
			{
				DemoCamera.Singleton.transform.position = new Vector3(0f, 50f, 0f);
			}
		}
	}
}
