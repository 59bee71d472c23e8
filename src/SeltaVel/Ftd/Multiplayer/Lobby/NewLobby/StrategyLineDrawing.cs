/*
 * Draws the strategy lobby's map overlay for the local player's faction and turns map orders into
 * fleet moves. DrawAll rebuilds fleet and force markers and spawn-point rings in a SymbolDrawer,
 * draws the selected fleet's spawn constraints, then reads a placement order from the
 * FrameOrderDrawer. OnGui draws the order text, the teammate labels and the drawer's GUI pass. All
 * of it reads faction data from ui.Data and the current selection from ui.Selections, and clicking
 * a force marker writes back into that selection.
 */
using System;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Control;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Maps;
using SeltaVel.Ftd.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.Ftd.Planets.Instances.SpawnPositionConstraints;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
	public class StrategyLineDrawing
	{
		static StrategyLineDrawing ()
		{
			StrategyLineDrawing._locFile = Loc.GetFile ("Multiplayer_StrategyLineDrawing");
		}

		public StrategyLineDrawing ()
		{
			// The drawer is given converters from universe to frame positions, from game to map
			// positions, and a game-to-map scale, so markers can be added in universe coordinates.
			this._drawer = new SymbolDrawer (
											 new Func<Vector3d, Vector3> (PlanetList.MainFrame.UniversalPositionToFramePosition),
											 new Func<Vector3, Vector3> (
																		 SeltaVel.FromTheDepths.Planets.Map.MapToWorld
																		 .
																		 GameToGameOnMap),
											 new Func<float> (
															  SeltaVel.FromTheDepths.Planets.Map.MapToWorld
															  .
															  ScaleGameToGameOnMap)
											);
			// Orders are read in the map reference frame, and Shift does not add extra waypoints.
			this._order =
				new FrameOrderDrawer (new FromTheDepths.Planets.Map.MapReferenceFrame ())
				{ ShiftAddsAdditionalWaypoint = false };
		}

		/// <summary>
		/// Markers are built before the move check, so a fleet moved by an order here shows its new
		/// place only on the next call.
		/// </summary>
		public void DrawAll (StrategyLobby ui)
		{
			this.Draw_FleetsAndForces (ui);
			this.Draw_SelectedFleetConstraints (ui);
			this.MoveSelectedFleet (ui);
		}

		public void OnGui (StrategyLobby ui)
		{
			this._order.GUI_DrawOrderText ();
			this.Gui_MarkTeam (ui);
			this._drawer.GUIEntry ();
		}

		/// <summary>
		/// Labels the local player as "me" and teammates with the same faction id by display name,
		/// at their chosen spawn points. Players in other factions are skipped. Spawn points are
		/// looked up in the local faction's own players list.
		/// </summary>
		private void Gui_MarkTeam (StrategyLobby ui)
		{
			ObjectId myFactionId = ui.Data.MyFactionId;
			InstanceFactionPlayers players = ui.Data.MyInstanceFaction.Players;
			int labelIndex = 0;
			foreach (ClientData clientData in MultiplayerManager.Instance.Players.ClientData)
			{
				if (clientData != null)
				{
					string label;
					if (clientData.IsMe)
					{
						label = StrategyLineDrawing._locFile.Get ("Label_Me", "me");
					}
					else
					{
						if (!(clientData.TeamInfo.FactionId == myFactionId))
						{
							continue;
						}
						label = clientData.DisplayName;
					}
					InstanceSpawnPoint spawnPoint = players.GetSpawnPoint (clientData.Preferences.SpawnPointId, true);
					if (spawnPoint != null)
					{
						Vector3d spawnPosition = Vector3d.Zero;
						bool hasPosition =
							spawnPoint.GetUniversePosition (MultiplayerManager.Instance.GameDetails.Instance,
															ref spawnPosition);
						if (hasPosition)
						{
							// The offset grows by 20 per label actually drawn, e.g. me then one
							// teammate gives 0 and 20. Skipped clients, or clients without a
							// placed spawn point, do not advance it.
							SeltaVel.Ftd.Maps.PlayerMarking.LabelUniversePosition (spawnPosition, label, true,
																						 20 * labelIndex++);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only a selected fleet with at least one spawn constraint can be moved here. An order is
		/// applied only if the constraints accept its universe position; otherwise the failure
		/// sound plays and no move is sent.
		/// </summary>
		private void MoveSelectedFleet (StrategyLobby ui)
		{
			WorldStateFleet selectedFleet = ui.Selections.SelectedFleet;
			if (selectedFleet == null)
			{
				return;
			}
			if (selectedFleet.SpawnConstaints == null || selectedFleet.SpawnConstaints.ConstraintCount == 0)
			{
				return;
			}
			// The altitude cap is the lower of the constraint limit and the fleet's own, e.g. 500
			// and 300 give 300.
			float maxValue = selectedFleet.SpawnConstaints.MaxAltitude;
			maxValue = Mathf.Min (maxValue, selectedFleet.GetMaxAltitude ());
			OrderPositionAndRotation orderPositionAndRotation = this._order.CheckForOrder (new FromTheDepths.Planets.Map.
																						   MapReferenceFrame (),
																						   maxValue,
																						   PlanetList
																									  .
																									  MainFrame
																									  .
																									  UniversalPositionToFramePosition
																										  (selectedFleet
																												  .
																												  Position),
																						   false);
			if (orderPositionAndRotation != null)
			{
				if (selectedFleet.SpawnConstaints.Check (orderPositionAndRotation.UniversePosition,
														 InstanceSpecification.i.Header.CommonSettings.ReferenceFrame))
				{
					ui.Lobby.Commands.MoveFleet (selectedFleet, orderPositionAndRotation.UniversePosition,
												 orderPositionAndRotation.Rotation);
					return;
				}
				GUISoundManager.GetSingleton ().PlayFailure ();
			}
		}

		private void Draw_SelectedFleetConstraints (StrategyLobby ui)
		{
			WorldStateFleet selectedFleet = ui.Selections.SelectedFleet;
			// The null-conditional covers both having no selected fleet and a fleet without
			// constraints.
			if (selectedFleet?.SpawnConstaints == null || selectedFleet.SpawnConstaints.ConstraintCount == 0)
			{
				return;
			}
			IVectorLineWrapper current = VectorLines.i.Current;
			foreach (SpawnPointConstraint spawnPointConstraint in selectedFleet.SpawnConstaints.Constraints)
			{
				spawnPointConstraint.ViewConstraint (current,
													 InstanceSpecification.i.Header.CommonSettings.ReferenceFrame);
			}
		}

		private void Draw_FleetsAndForces (StrategyLobby ui)
		{
			// Markers are cleared and rebuilt on every call, so fleets that were removed or moved
			// leave nothing behind.
			this._drawer.ClearLines ();
			for (int i = 0; i < ui.Data.MyInstanceFaction.Fleets.Fleets.Count; i++)
			{
				WorldStateFleet worldStateFleet = ui.Data.MyInstanceFaction.Fleets.Fleets[i];
				bool fleetSelected = ui.Selections.SelectedFleet == worldStateFleet;
				Vector3d position = worldStateFleet.Position;
				// The fleet marker is green when any force has a blueprint or a valid-looking
				// design id. It is grey when none does, including a fleet with no forces.
				this._drawer.AddFleetMarker (position, worldStateFleet.Rotation,
											 worldStateFleet.Forces.Any (
																		 t =>
																			 t.BlueprintAssigned != null ||
																			 t.DesignId.AppearsValid)
												 ? Color.green
												 : Color.grey, 0.2f,
											 fleetSelected
												 ? SymbolDrawerExtraMarkings.LabelIdIfInMouseStealingMode
												 : SymbolDrawerExtraMarkings.None, 2f);
				for (int j = 0; j < worldStateFleet.Forces.Count; j++)
				{
					WorldStateForce worldStateForce = worldStateFleet.Forces[j];
					bool forceSelected = worldStateForce == ui.Selections.SelectedForce;
					// Force position and rotation are stored relative to the fleet, so they are
					// turned into global values using the fleet's position and rotation.
					Vector3d forcePosition = Transforms.LocalToGlobal (worldStateForce.PositionInFleet, position,
														   worldStateFleet.Rotation);
					Quaternion forceRotation = Transforms.LocalRotationToGlobalRotation (worldStateForce.RotationInFleet,
																			 worldStateFleet.Rotation);
					ForceMarkerType forceMarkerType = ForceMarkerType.NoExtraInformation;
					// The marker type combines two flags. A height above 20 gives Elevated, and a
					// flagship becomes IndicatesFlagship, or FlagshipAndElevated if also elevated.
					// For example, a flagship at y = 25 gets FlagshipAndElevated.
					if (forcePosition.y > 20.0)
					{
						forceMarkerType = ForceMarkerType.Elevated;
					}
					if (worldStateForce.IsFlagship)
					{
						forceMarkerType = ((forceMarkerType == ForceMarkerType.NoExtraInformation)
											   ? ForceMarkerType.IndicatesFlagship
											   : ForceMarkerType.FlagshipAndElevated);
					}
					Color color = Color.green;
					if (worldStateForce.BlueprintAssigned == null && !worldStateForce.DesignId.AppearsValid)
					{
						color = Color.gray;
					}
					SymbolRequest symbolRequest = this._drawer.AddForceMarker (forcePosition, forceRotation, forceMarkerType, color,
																				(Vector3)(worldStateForce.MaximumDimensions -
																				worldStateForce.MinimumDimensions),
																				forceSelected
																					? SymbolDrawerExtraMarkings
																						  .LabelIdIfInMouseStealingMode
																					: SymbolDrawerExtraMarkings.None,
																				2f);
					symbolRequest.ToolTipStringToUse = worldStateForce.Id.Id.ToString ();
					symbolRequest.OnGUICallback = delegate ()
					{
						TipDisplayer.Instance.SetTip (worldStateForce.Name + "\n-" + worldStateForce.Description);
					};
					// The fleet must be set before the force, because setting a new fleet resets
					// the force to its flagship or first force, which the next line then
					// overrides. Clicking a force in the fleet that is already selected makes the
					// fleet setter centre the camera instead.
					symbolRequest.ButtonPressedCallback = delegate ()
					{
						GUISoundManager.GetSingleton ().PlayBeep ();
						ui.Selections.SelectedFleet = worldStateFleet;
						ui.Selections.SelectedForce = worldStateForce;
					};
					this._drawer.AddVerticalStand (forcePosition, color, 1f);
				}
			}
			// Rings around each spawn point step out by 40 units. There is one blue ring per other
			// player there, then a thicker green ring if the local player chose it, or a single
			// grey ring if nobody did. For example, two others plus me gives blue rings at 40 and
			// 80 and green at 120.
			float ringSpacing = 40f;
			foreach (InstanceSpawnPoint instanceSpawnPoint in ui.Data.MyInstanceFaction.Players.SpawnPoints)
			{
				Vector3d center = Vector3d.Zero;
				bool hasPosition =
					instanceSpawnPoint.GetUniversePosition (MultiplayerManager.Instance.GameDetails.Instance,
															ref center);
				if (hasPosition)
				{
					// Counts every other non-null client that chose this spawn point id, with no
					// faction filter.
					int otherPlayerCount =
						MultiplayerManager.Instance.Players.ClientData.Count (
																			  (ClientData t) =>
																				  t != null &&
																				  t !=
																				  ui.Data.MyClientData &&
																				  t.Preferences
																				   .SpawnPointId ==
																				  instanceSpawnPoint.Id);
					int ringIndex = 1;
					for (int k = 0; k < otherPlayerCount; k++)
					{
						this._drawer.AddCircle (center, Quaternion.identity, ringSpacing * (float)(ringIndex++), 10, Color.blue, 2f);
					}
					if (ui.Data.MyClientData.Preferences.SpawnPointId == instanceSpawnPoint.Id)
					{
						this._drawer.AddCircle (center, Quaternion.identity, ringSpacing * (float)(ringIndex++), 10, Color.green, 3f);
					}
					else
					{
						if (otherPlayerCount == 0)
						{
							this._drawer.AddCircle (center, Quaternion.identity, ringSpacing * (float)(ringIndex++), 10, Color.grey, 2f);
						}
					}
				}
			}
			// Render runs once, after all markers and rings have been added.
			this._drawer.Render ();
		}

		public static ILocFile _locFile;

		private SymbolDrawer _drawer;

		private FrameOrderDrawer _order;
	}
}
