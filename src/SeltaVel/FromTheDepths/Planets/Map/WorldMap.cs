/*
 * Drives the world map screen as a lazily created singleton GUI that switches between the
 * strategic view, the tactical view and the world editor. In the world editor game type the editor
 * is shown; otherwise camera height against _stratTactThreshold, together with any active battle,
 * picks strategic or tactical. On each late update the shown controller gets its update and the
 * others get NotInUse.
 */
using System;
using SeltaVel.FromTheDepths.Planets.Map.Editors;
using SeltaVel.Core;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.Ftd.Avatar;

using SeltaVel.Ftd.Maps;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Fow;
using SeltaVel.PlayerProfiles.BuildingBarStuff;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Ui.Special.PopUps;
using UnityEngine;
using SeltaVel.Core.Id;

namespace SeltaVel.FromTheDepths.Planets.Map
{
	public class WorldMap : SingletonGui
	{
		public static WorldMap Instance
		{
			get
			{
				// Created on first access; TearDown clears the field so the next access builds a
				// new instance.
				return WorldMap._instance ?? (WorldMap._instance = new WorldMap());
			}
		}

		/// <summary>
		/// The strategic control and the map editor are only created outside unit testing. The map
		/// singleton starts disabled until OnActivateGui.
		/// </summary>
		private WorldMap() : base()
		{
			base.RegisterWithEvents();
			
			this.iCamera = MapCameraControl.Instance;
			this._tacticalControl = new TacticalMapControl {iCamera = iCamera};
			if (!Core.Constants.Get.IsUnitTesting)
			{
				this._strategicControl = new StrategicMapControl() {SO = LazyLoader.Map.Get(), iCamera = iCamera};
				this._mapEditor = new MapEditor(R_Ui.SO_MapEditor.Get(), iCamera);
			}

			MapSingleton.GetSingleton().Disable();
		}

		protected override void TearDown()
		{
			base.TearDown();
			WorldMap._instance = null;
		}


		public override void SetGuiSettings()
		{
			base.GuiSettings.SwapSet = enumGUISwapSets.construction;
			base.GuiSettings.DisallowMouseControl = true;
			base.GuiSettings.Use1280by800 = false;
			base.GuiSettings.AllowChat = true;
		}

		public override void OnGui()
		{
			if (Net.IsDisconnected)
			{
				PlayerMarking.LabelLocalPlayer(true);
			}
			else
			{
				PlayerMarking.LabelMultiplayerPlayers(true);
			}

            FFSelection.data.Sanitise();
			OutOfPlayRepairManager.Instance.GuiEntry(true);
			ShowStrategicOrTactical(
				() => _strategicControl.GUIEntry(),
				() => _tacticalControl.GUIEntry(),
				() => _mapEditor.GUIEntry()
			);
			
			iCamera.GUI_EdgeScrollMap();
			
			// Default top-right icon rect. Outside the world editor on a non-client, it is
			// replaced by the time manager's rect, squared and shifted left by its new width, so a
			// returned rect at x 1800 sized 120 by 40 becomes 40 by 40 at x 1760.
			Rect r = ConsoleStyles.Instance.GetRect(RectPosition.topRight, 40f, 40f);

			if (GAME_STATE.GetGameType() != enumGameType.worldeditor)
			{
				if (!Net.IsClient)
				{
					r = MapTimeManager.Instance.GUIEntry();
					r.width = r.height;
					r.x -= r.width;
				}

				if (!(BattleOrchestrator.Active) && (GAME_STATE.GetGameType() != enumGameType.tutorial))
				{
					FavouritesBarGui.Instance.OnGui();
				}

			}

			if (InstanceSpecification.i.Header.IsSinglePlayerDesigner)
			{
				MapTeleporter.Instance.DisplayIcon(r);
			}

			// The info panel sits at the rim-plus-border offset on x and 35% down the screen,
			// which is 378 pixels on a screen 1080 pixels high.
			InfoStore.DisplayInfo((float) ConsoleStyles.Instance.RimPlusBorderPixels, (float) Screen.height*0.35f);
		}

		public override void LateUpdateWhenActive()
		{
			base.LateUpdateWhenActive();
			
			this.iCamera.Maintain();

			// Controllers, camera placement and fog of war update only on frames where
			// ReactToControls returns false; supply lines are drawn on every frame.
			if (!iCamera.ReactToControls())
			{
			    this.iCamera.UpdateCameraPlacement();
				MapSingleton.GetSingleton().SetPeripherals();

				ShowStrategicOrTactical(
					() => _strategicControl.RegularUpdateEntry(),
					() => _tacticalControl.RegularUpdateEntry(),
					() => _mapEditor.RegularUpdateEnty()
				);

				NotInUseStrategicOrTactical(
					() => _strategicControl.NotInUse(),
					() => _tacticalControl.NotInUse(),
					() => _mapEditor.NotInUse()
				);

				FoWManager.Instance.UpdateMapPosition(MapConstants.mapCentre, 1000);
			}
			
			SupplyGroupDrawerAndUi.Instance.DrawLinesInUpdate(true);
		}

		/// <summary>
		/// The exact complement of ShowStrategicOrTactical. With a threshold of 2.4, a height of
		/// 3.0 and no battle, strategic is shown and tactical gets NotInUse; at a height of 2.0, or
		/// during a battle, it is the other way round.
		/// </summary>
		private void NotInUseStrategicOrTactical(Action strategic, Action tactical, Action editor)
		{
			if (GAME_STATE.GetGameType() == enumGameType.worldeditor)
			{
				strategic();
				tactical();
			}
			else
			{
				editor();
				if (this.iCamera.GetHeight() < this._stratTactThreshold || BattleOrchestrator.Active)
				{
					strategic();
				}
				else
				{
					tactical();
				}
			}
		}

		private void ShowStrategicOrTactical(Action strategic, Action tactical, Action editor)
		{
			if (GAME_STATE.GetGameType() == enumGameType.worldeditor)
			{
				editor();
			}
			else
			{
				if (this.iCamera.GetHeight() >= this._stratTactThreshold && !BattleOrchestrator.Active)
				{
					strategic();
				}
				else
				{
					tactical();
				}
			}
		}
		
		/// <summary>
		/// Tests height alone, without the battle check that is used to pick the view.
		/// </summary>
		public bool IsTactical()
		{
			return this.iCamera.GetHeight() < this._stratTactThreshold;
		}

		public override void OnActivateGui()
		{
			MapSingleton.GetSingleton().Enable();
			MapSingleton.GetSingleton().EnableWater();
			MapSingleton.GetSingleton().EnableTerrain();
			MapConstants.UpdatePosition();
			this.iCamera.CentreOnUs();

			// The camera is activated only above a relative height of 0.2; Maintain and
			// UpdateCameraPlacement run either way.
			if (MapCameraControl.Instance.relativeHeight > 0.2f)
			{
				iCamera.Activate();
			}
			this.iCamera.Maintain();
			this.iCamera.UpdateCameraPlacement();
			
		}

		public override void OnDeactivateGui()
		{
			MapSingleton.GetSingleton().Disable();
			this._mapEditor.NotInUse();
			this._strategicControl.NotInUse();
			this._tacticalControl.NotInUse();
			// At a relative height of 0.2 or above the camera is deactivated; below that it
			// returns to the viewport GUI.
			if (MapCameraControl.Instance.relativeHeight >= 0.2f)
			{
				iCamera.Deactivate();
			}
			else
			{
				iCamera.DeactivateToViewportGUI();
			}
		}

		/// <summary>
		/// Setting Tab first runs the faction sync if the editor was already on faction setup; then
		/// the faction panel shows the design.
		/// </summary>
		public void ShowDesign(FactionObjectId Id)
		{
			_mapEditor.Tab = MapGuiTab.FactionSetup;
			_mapEditor._factionSetup.ShowDesign(Id);
		}
        
		private static WorldMap _instance = null;

		I_MapCameraControl iCamera;

		private TacticalMapControl _tacticalControl = null;
		private StrategicMapControl _strategicControl = null;
		private MapEditor _mapEditor = null;
		public float _stratTactThreshold = 2.4f;

	
	}

}
