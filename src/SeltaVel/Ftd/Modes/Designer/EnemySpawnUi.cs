/*
 * Runs the enemy spawn console over a focused EnemySpawn. Each late update draws the spawn markers
 * and a faction-coloured cursor, pauses play based on the spawn press, tints and titles the window
 * for the current team, and turns the camera from the border drawer's shifts. BuildInterface
 * creates one tab per faction and chooses which tab opens. Activation may detach the camera.
 * Deactivation reverses that, saves the fleet-spawn profile data, releases the focus and stores
 * the open faction for the next build.
 */
using System.Collections.Generic;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Layouts;
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Ftd.Modes.Designer
{
	public class EnemySpawnUi : ConsoleUi<EnemySpawn>
	{
		static EnemySpawnUi()
		{
			EnemySpawnUi._locFile = Loc.GetFile("Designer_EnemySpawnUI");
		}

		public EnemySpawnUi(EnemySpawn focus) : base(focus)
		{
		}

		/// <summary>
		/// True only for the multiplayer designer and full designer options; any other option
		/// disables this console.
		/// </summary>
		public static bool EnabledInThisMode(InstanceHeader m)
		{
			return m.CommonSettings.DesignerOptions == DesignerOptions.MultiplayerDesigner || m.CommonSettings.DesignerOptions == DesignerOptions.FullDesigner;
		}

		public override void LateUpdateWhenActive()
		{
			this._focus.DrawSpawns();
			GuiSettings guiSettings = base.GuiSettings;
			EnemySpawn focus = this._focus;
			bool pausesPlay;
			// With no focus, play stays unpaused; otherwise play pauses only while
			// SpawnPressed.Since is above 1.
			if (focus == null)
			{
				pausesPlay = false;
			}
			else
			{
				pausesPlay = (focus.SpawnPressed.Since > 1);
			}
			guiSettings.PausesPlay = pausesPlay;
			this.DrawCursor();
			// Tint and title change only when EnemySpawn.Team resolves to a faction; otherwise the
			// earlier tint and title remain.
			FactionSpecificationFaction factionSpecificationFaction = Extensions.FactionSpec(EnemySpawn.Team);
			if (factionSpecificationFaction != null)
			{
				this._window.HeaderTint = factionSpecificationFaction.ContrastingColor;
				this._window.Name = EnemySpawnUi._locFile.Format("String_Spawning", "Spawning for faction: {0}", factionSpecificationFaction.Name).ColorThisString(factionSpecificationFaction.Color);
			}
			I_world_cCameraControl i_world_cCameraControl = ClientInterface.GetInterface().Get_I_world_cCameraControl();
			// Both turns scale by the fixed starting delta time rather than frame time, and the
			// pitch is halved, so a vertical shift turns the camera at half the horizontal rate.
			i_world_cCameraControl.RotateCameraY(this._boarderDrawer.XCamShift * GameSpeedManager.StartingFixedDeltaTime);
			i_world_cCameraControl.RotateCameraX(this._boarderDrawer.YCamShift * GameSpeedManager.StartingFixedDeltaTime / 2f);
		}

		private void DisplayArt()
		{
			FactionSpecificationFaction factionSpecificationFaction = Extensions.FactionSpec(EnemySpawn.Team);
			if (factionSpecificationFaction != null && factionSpecificationFaction.Art.EmblemLarge != null)
			{
				// The emblem is square with a side of a quarter of the smaller screen dimension,
				// for example 1920x1080 gives min(480, 270) = 270 pixels, drawn in the middle.
				int emblemSize = Mathf.Min(Screen.width / 4, Screen.height / 4);
				GUI.DrawTexture(ConsoleStyles.Instance.GetRect(RectPosition.Middle, (float)emblemSize, (float)emblemSize), factionSpecificationFaction.Art.EmblemLarge);
			}
		}

		public override void OnGui()
		{
			base.OnGui();
			this._boarderDrawer.Draw();
			this.DisplayArt();
		}

		private void DrawCursor()
		{
			IVectorLineWrapper current = VectorLines.i.Current;
			Vector3 position;
			Vector3 markerPosition = this._focus.GetPosition(out position);
			// The marker is raised to height 50 for the altitude stick, then reset to height 0 so
			// the radius-20 ring is drawn at zero height.
			markerPosition.y = 50f;
			FactionSpecificationFaction factionSpecificationFaction = Extensions.FactionSpec(EnemySpawn.Team);
			if (factionSpecificationFaction != null)
			{
				current.AltitudeStick(markerPosition, factionSpecificationFaction.Color, 3f, 20f, 0f);
				markerPosition.y = 0f;
				current.Circle(markerPosition, 20f, factionSpecificationFaction.ContrastingColor, Vector3.up, 3f, 40);
			}
		}

		public override void OnActivateGui()
		{
			base.OnActivateGui();
			// The camera is detached only when no build mode is active. _camChanged keeps the
			// call's result so that OnDeactivateGui restores the camera only in that case.
			if (cBuild.GetSingleton() == null || cBuild.GetSingleton().IsInactive())
			{
				this._camChanged = ClientInterface.GetInterface().Get_I_world_cCameraControl().DetachCameraCompletely();
				Transform transformToMove = CameraManager.GetSingleton().TransformToMove;
				if (transformToMove != null)
				{
					Vector3 position = transformToMove.position;
					// Sets a minimum camera height of 20, so y 5 becomes 20 while y 80 stays.
					if (position.y < 20f)
					{
						position.y = 20f;
					}
					transformToMove.position = position;
				}
			}
		}

		public override void OnDeactivateGui()
		{
			base.OnDeactivateGui();
			if (this._camChanged)
			{
				ClientInterface.GetInterface().Get_I_world_cCameraControl().ReturnToPreviousLoggedCameraState();
			}
			// Only profile modules of the fleet-spawn type are saved.
			ProfileManager.Instance.Save((IProfileModule t) => t.ModuleTypeSpecific == ModuleTypeSpecific.FleetSpawn);
			this._focus.FinishedWith();
			// The stored faction id lets the next BuildInterface reopen the same tab.
			EnemySpawnUi._lastFactionTab = (this._window.Screen as FactionTab).FactionId;
		}

		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// The window is created once and reused, but its tabs are rebuilt on every call.
			if (this._window == null)
			{
				this._window = base.NewWindow(0, EnemySpawnUi._locFile.Get("WindowTitle", "Enemy spawn", true), WindowSizing.GetLhs());
			}
			this._window.DisplayTextPrompt = false;
			this._window.DisplayStoreForLaterButton = true;
			FactionTab factionTab = null;
			List<FactionTab> tabs = new List<FactionTab>();
			foreach (FactionSpecificationFaction factionSpecificationFaction in FactionSpecifications.i.Factions)
			{
				FactionTab newTab = new FactionTab(this._window, new EnemySpawnFaction(this._focus, factionSpecificationFaction));
				// The default tab is the first faction that is not the player's team; a faction
				// matching the stored tab id replaces that default.
				if (factionTab == null && factionSpecificationFaction.Id != GAME_STATE.MyTeam)
				{
					factionTab = newTab;
				}
				if (EnemySpawnUi._lastFactionTab == factionSpecificationFaction.Id)
				{
					factionTab = newTab;
				}
				tabs.Add(newTab);
			}
			this._window.SetMultipleTabs(tabs.ToArray());
			if (factionTab != null)
			{
				this._window.Screen = factionTab;
				// An invalid team is replaced by the selected tab's faction, so spawning has a
				// team.
				if (!EnemySpawn.Team.AppearsValid)
				{
					EnemySpawn.Team = factionTab.FactionId;
				}
			}
			return this._window;
		}

		public static ILocFile _locFile;

		/// <summary>
		/// Stays NoLinkage until a window closes, so the first build uses the default tab.
		/// </summary>
		private static ObjectId _lastFactionTab = ObjectId.NoLinkage;

		private ConsoleWindow _window;

		/// <summary>
		/// Draws the border in OnGui and supplies the camera shifts read in each late update.
		/// </summary>
		private BoarderDrawer _boarderDrawer = new BoarderDrawer();

		private bool _camChanged = false;
	}
}
