/*
 * Draws the strategic map's overlays in two passes. GUIEntry runs the immediate-mode GUI pass:
 * resource-zone symbols, grid coordinates, area names, capture labels, the resource readout at the
 * mouse and the "how to capture" label. RegularUpdateEntry runs the vector-line pass: fleet hover
 * rings, pulsing blockade rings, fleet paths, capture rings and faction borders. The two passes
 * share the capture offset fields, so each label sits beside the ring the line pass drew. Hover is
 * detected by giving each label a tooltip key string and comparing it with GUI.tooltip after the
 * label is drawn. Faction border geometry is rebuilt only when a board section is captured or the
 * game starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SeltaVel.Core;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using SeltaVel.Core.StringGarbage;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Ftd.Modes.Campaign.AreaCapturing;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Areas;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Rz.Drawing;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.Localisation;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Styles;

namespace SeltaVel.FromTheDepths.Planets.Map
{
	public class StrategicMapControlPassiveGUI : I_StrategicMapControl_Active_To_Passive
	{
		/// <summary>
		/// Copied from MouseOverFleetTmp at the start of each RegularUpdateEntry, so one line pass
		/// uses a single fleet even if the setter changes mid-pass.
		/// </summary>
		private Fleet _mouseOverFleet;

		private SeltaVel.ScriptableObjects.SO_Map _SO;

		/// <summary>
		/// Builds the area tooltip keys from area names; _composerInt builds the capture keys and
		/// percentage texts from an integer.
		/// </summary>
		private SeltaVel.Core.StringGarbage.StringComposerMultiple<string> _composer = new SeltaVel.Core.StringGarbage.StringComposerMultiple<string>();

		private SeltaVel.Core.StringGarbage.StringComposerMultiple<int> _composerInt = new SeltaVel.Core.StringGarbage.StringComposerMultiple<int>();

		public MapGUISymbolDisplayer _symbolGUIDisplayer = new MapGUISymbolDisplayer();

		/// <summary>
		/// Recalculated on every GUIEntry for the mouse's game-world position; its material
		/// quantity is shown next to the team's total store.
		/// </summary>
		private readonly ResourceStoreGroup _resourceGroupForMousePosition = new ResourceStoreGroup();

		/// <summary>
		/// Unit diagonal, roughly (0.707, 0, 0.707); times a ring radius it gives the point on the
		/// ring where the leader line starts.
		/// </summary>
		private Vector3 _captureLabelUnity = new Vector3(1f, 0f, 1f).normalized;

		/// <summary>
		/// Label anchor along the same diagonal, at 1.2 times the defender distance; the line pass
		/// multiplies it by the map scale, the GUI pass adds it unscaled to a universal position.
		/// </summary>
		private Vector3 _captureLabelOffset = new Vector3(1f, 0f, 1f).normalized * CampaignConstants.AreaCapureDistanceFromGarrisonForDefenders * 1.2f;

		/// <summary>
		/// Horizontal underscore drawn after the leader line, also multiplied by the map scale when
		/// drawn.
		/// </summary>
		private Vector3 _captureLabelUnderscore = new Vector3(100f, 0f, 0f);

		private CircleOverlayer _circleOverlayer = new CircleOverlayer();

		public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

		public Fleet MouseOverFleetTmp { get; set; }

		/// <summary>
		/// True only when the current immediate-mode GUI event is a Repaint.
		/// </summary>
		private bool AllowMouseOver
		{
			get
			{
                return Event.current.type == EventType.Repaint;
			}
		}

		public SeltaVel.ScriptableObjects.SO_Map SO
		{
			get
			{
				return _SO;
			}
			// Keeps the symbol displayer on the same map asset, whose styles both this class and
			// the displayer read while drawing.
			set
			{
				_SO = value;
				_symbolGUIDisplayer.SO = value;
			}
		}

		public MapBoarderDrawer FactionDrawer { get; set; }

		/// <summary>
		/// Scale factor for blockaded fleets' rings; 1 until CalculateRingSizeModifier first runs.
		/// </summary>
		public static float _blockadeRingSizeModifier;

		/// <summary>
		/// Loads the localisation file once, because the static GUI_BoardSectionMarkers and every
		/// instance read their strings from it.
		/// </summary>
		static StrategicMapControlPassiveGUI()
		{
			_blockadeRingSizeModifier = 1f;
			_locFile = Loc.GetFile("Maps_Strategic_StrategicMapControlPassiveGUI");
		}

		public StrategicMapControlPassiveGUI()
		{
			// Sections are processed only if owned by a faction with Id >= 0, neighbours compare
			// as alike when they have the same owning faction reference, and each is coloured by
			// its owner's faction colour.
			FactionDrawer = new MapBoarderDrawer
			{
				Width = 2f,
				OkayToProcessFn = (MapBoardSection MBS) => MBS.FactionOwnedBy != null && MBS.FactionOwnedBy.Id >= 0,
				ComparisonFn = (MapBoardSection MBS1, MapBoardSection MBS2) => MBS1.FactionOwnedBy == MBS2.FactionOwnedBy,
				ColorFn = (MapBoardSection MBS) => FactionSpecifications.i.GetColor(MBS.FactionOwnedBy)
			};
			// Both events rebuild the borders: a capture changes ownership, and the start event
			// produces the first geometry.
			SeltaVel.Core.Timing.GameEvents.BoardSectionCaptured.RegWithEvent(new System.Action(this.OnTerritoryCaptured), regStatic: false);
			SeltaVel.Core.Timing.GameEvents.StartEvent.RegWithEvent(new System.Action(this.OnTerritoryCaptured), regStatic: false);
			// Registers TearDown to run in the AfterAll phase, which removes the two subscriptions
			// made above.
			TestTearDown.RegisterForSingletonTeardown(TeardownPhase.AfterAll, new System.Action(this.TearDown));
		}

		private void TearDown()
		{
			SeltaVel.Core.Timing.GameEvents.BoardSectionCaptured.UnregWithEvent(new System.Action(this.OnTerritoryCaptured));
			SeltaVel.Core.Timing.GameEvents.StartEvent.UnregWithEvent(new System.Action(this.OnTerritoryCaptured));
		}

		/// <summary>
		/// Rebuilds the border geometry; FactionDrawer.Render in RegularUpdateEntry draws it on
		/// each update.
		/// </summary>
		private void OnTerritoryCaptured()
		{
			FactionDrawer.Regenerate();
		}

		/// <summary>
		/// Later GUI calls draw over earlier ones, so the zone symbols sit at the bottom and the
		/// how-to-capture label on top.
		/// </summary>
		public void GUIEntry()
		{
			GUI_GoThroughEachResourceZoneAndDrawToGUI();
			GUI_CoordSystem();
			GUI_MapAreas();
			GUI_CaptureEvents();
			// The resource readout on the map follows the mouse, so it is recomputed on each GUI
			// call rather than on each update.
			_resourceGroupForMousePosition.CalculateForGameWorldPosition(GAME_STATE.MyTeam, MapCameraControl.GetGameWorldMousePosition(), true);
			Rect rect = ConsoleStyles.Instance.GetRect(RectPosition.TopRight, 40f, 160f);
			GUI_Resources.Instance.ShowOnMap(_resourceGroupForMousePosition.iMaterial.fQuantity, ResourceManager.GetResourceStore(GAME_STATE.MyTeam).Material.fQuantity);
			SupplyGroupDrawerAndUi.Instance.GuiEntry(true);
			Gui_HowToCapture();
		}

		public void RegularUpdateEntry()
		{
			// The snapshot is taken first so that Draw_UpdateMouseOverFleetLine below sees this
			// update's hovered fleet.
			_mouseOverFleet = MouseOverFleetTmp;
			// Must run before Draw_BlockadeLines, which reads the pulse factor it sets.
			CalculateRingSizeModifier();
			Draw_UpdateMouseOverFleetLine();
			SupplyGroupDrawerAndUi.Instance.DrawLinesInUpdate(true);
			// Blockade rings appear only in campaigns and only while the special resource view is
			// off.
			if (InstanceSpecification.i.Header.IsAnyCampaign && !ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().ViewSpecialResourceView)
			{
				Draw_BlockadeLines();
			}
			ForceResourceLevelDrawer.DrawAllFleetInUpdate(true);
			Draw_UpdatePathsLine();
			Draw_CaptureEvents();
			FactionDrawer.Render();
			Draw_HowToCapture();
		}

		/// <summary>
		/// Draws the capture or defence ring around the garrison of the section under the mouse
		/// while at least one fleet is selected. For a section the team owns the ring is cyan at
		/// defender distance; for a capturable section it is red at attacker distance; otherwise
		/// nothing is drawn. Each ring gets a leader line and an underscore pointing to the label
		/// that Gui_HowToCapture places.
		/// </summary>
		private void Draw_HowToCapture()
		{
			if (!InstanceSpecification.i.Header.IsAnyCampaign)
			{
				return;
			}
			if (FFSelection.data.SelectedFleetCount() == 0)
			{
				return;
			}
			Vector3d universeMousePosition = MapCameraControl.GetUniverseMousePosition();
			BoardCoord boardCoord = StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(universeMousePosition);
			if (!boardCoord.IsValid)
			{
				return;
			}
			int layer = 21;
			SeltaVel.Core.Drawing.IVectorLineWrapper current = VectorLines.i.Current;
			float mapScale = MapToWorld.ScaleGameToGameOnMap();
			MapBoardSection boardSection = boardCoord.BoardSection;
			Color red = Color.red;
			float ringRadius = mapScale * CampaignConstants.AreaCaptureDistanceFromGarrisonForAttackers;
			if (boardSection.FactionOwnedBy == GAME_STATE.MyTeam)
			{
				red = Color.cyan;
				ringRadius = mapScale * CampaignConstants.AreaCapureDistanceFromGarrisonForDefenders;
			}
			else if (!boardSection.CanBeCaptureBy(GAME_STATE.MyTeam, null))
			{
				return;
			}
			// Half transparency for whichever colour was chosen above.
			red.a = 0.5f;
			// Converts the garrison's position from board-section-local to universal, then to
			// map-space game coordinates.
			Vector3 garrisonPosition = MapToWorld.UniversalToGameOnMap(StaticCoordTransforms.BoardSectionPositionToUniversalPosition(boardSection.GarrisonLocation, boardSection.BoardSectionCoords));
			current.Circle(garrisonPosition, ringRadius, red, Vector3.up, 1f, layer);
			// The leader runs from the ring edge on the diagonal to 1.2·D·mapScale, where D is the
			// defender distance; on a defender ring of radius D·mapScale it therefore sticks out
			// by 0.2·D·mapScale.
			current.Line(garrisonPosition + _captureLabelUnity * ringRadius, garrisonPosition + _captureLabelOffset * mapScale, red, 1f, false);
			current.Line(garrisonPosition + _captureLabelOffset * mapScale, garrisonPosition + (_captureLabelOffset + _captureLabelUnderscore) * mapScale, red, 1f, false);
			// Sections with a land garrison get a second, identical ring, leader and underscore
			// around it.
			if (boardSection.LandGarrisonLocation.HasValue)
			{
				garrisonPosition = MapToWorld.UniversalToGameOnMap(StaticCoordTransforms.BoardSectionPositionToUniversalPosition(boardSection.LandGarrisonLocation.Value, boardSection.BoardSectionCoords));
				current.Circle(garrisonPosition, ringRadius, red, Vector3.up, 1f, layer);
				current.Line(garrisonPosition + _captureLabelUnity * ringRadius, garrisonPosition + _captureLabelOffset * mapScale, red, 1f, false);
				current.Line(garrisonPosition + _captureLabelOffset * mapScale, garrisonPosition + _captureLabelOffset * mapScale + _captureLabelUnderscore * mapScale, red, 1f, false);
			}
		}

		/// <summary>
		/// Uses the same early returns as Draw_HowToCapture, so the label shows only when that
		/// method can draw a ring. One difference: for a section that cannot be captured, no ring
		/// is drawn but a "Cannot capture" label still appears at the main garrison. The label text
		/// and the tooltip chosen on hover follow the same three cases: own section, cannot
		/// capture, capturable.
		/// </summary>
		private void Gui_HowToCapture()
		{
			if (!InstanceSpecification.i.Header.IsAnyCampaign)
			{
				return;
			}
			if (FFSelection.data.SelectedFleetCount() == 0)
			{
				return;
			}
			Vector3d universeMousePosition = MapCameraControl.GetUniverseMousePosition();
			BoardCoord boardCoord = StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(universeMousePosition);
			if (!boardCoord.IsValid)
			{
				return;
			}
			MapBoardSection boardSection = boardCoord.BoardSection;
			// The fixed tooltip key lets the hover check below find this label; both garrison
			// labels share it.
			GUIContent captureLabel = new GUIContent(_locFile.Get("Section_Capture", "Capture here"), "zzcaptureinstruct");
			bool cannotCapture = false;
			if (boardSection.FactionOwnedBy == GAME_STATE.MyTeam)
			{
				captureLabel.text = _locFile.Get("String_Defend", "Defend here");
			}
			else if (!boardSection.CanBeCaptureBy(GAME_STATE.MyTeam, null))
			{
				cannotCapture = true;
				captureLabel.text = _locFile.Get("String_CannotCapture", "Cannot capture");
			}
			bool onGui;
			// The rectangle is raised 40 px so its bottom edge sits at the converted anchor point.
			Vector2i labelPosition = MapToWorld.UniversePositionToGui(StaticCoordTransforms.BoardSectionPositionToUniversalPosition(boardSection.GarrisonLocation, boardSection.BoardSectionCoords) + _captureLabelOffset, out onGui);
			GUI.color = new Color(1f, 1f, 1f, 0.5f);
			GUI.Label(new Rect(labelPosition.x, labelPosition.y - 40, 300f, 40f), captureLabel, SO.STYLE_CaptureProcess);
			// The land-garrison label is left out when the section cannot be captured, matching
			// the single ring-less label above.
			if (boardSection.LandGarrisonLocation.HasValue && !cannotCapture)
			{
				labelPosition = MapToWorld.UniversePositionToGui(StaticCoordTransforms.BoardSectionPositionToUniversalPosition(boardSection.LandGarrisonLocation.Value, boardSection.BoardSectionCoords) + _captureLabelOffset, out onGui);
				GUI.Label(new Rect(labelPosition.x, labelPosition.y - 40, 300f, 40f), captureLabel, SO.STYLE_CaptureProcess);
			}
			// Restores the tint so later GUI calls are not drawn half transparent.
			GUI.color = Color.white;
			// GUI.tooltip holds the tooltip of the control under the mouse, so a match means one
			// of this method's labels is hovered.
			if (!(GUI.tooltip == "zzcaptureinstruct"))
			{
				return;
			}
			if (boardSection.FactionOwnedBy == GAME_STATE.MyTeam)
			{
				TipDisplayer.Instance.SetTip(new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_MoveUnitsToDefend", "Move units here to keep this location defended- if enemy units get too far inside this ring and it is undefended they will try and capture it."), 200f));
			}
			else if (cannotCapture)
			{
				TipDisplayer.Instance.SetTip(new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_OnlyCaptureEnemyBoardsAdjacent", "You can only capture <<enemy>> boards <<adjacent>> to your own territory."), 200f));
			}
			else
			{
				TipDisplayer.Instance.SetTip(new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_MoveUnitsToCapture", "Move units here to capture this location. Enemy units positioned close to this ring will defend the location."), 200f));
			}
		}

		/// <summary>
		/// Writes one status label per active area capture, with its completion percentage. The
		/// anchor is the sea garrison, or the midpoint of the sea and land garrisons when both
		/// exist. The anchor is pushed out along the diagonal by the attacker distance, then by (D,
		/// 0, D) with D the defender distance.
		/// </summary>
		private void GUI_CaptureEvents()
		{
			if (!InstanceSpecification.i.Header.IsAnyCampaign)
			{
				return;
			}
			if (InstanceSpecification.i.Progression.AreaCapture.CaptureCount <= 0)
			{
				return;
			}
			int captureIndex = 0;
			foreach (AreaCaptureCountdown enumerateCapture in InstanceSpecification.i.Progression.AreaCapture.EnumerateCaptures)
			{
				MapBoardSection boardSection = enumerateCapture.BoardSection.BoardSection;
				Vector3d labelAnchor = StaticCoordTransforms.BoardSectionPositionToUniversalPosition(boardSection.GarrisonLocation, boardSection.BoardSectionCoords);
				if (boardSection.LandGarrisonLocation.HasValue)
				{
					labelAnchor = (labelAnchor + StaticCoordTransforms.BoardSectionPositionToUniversalPosition(boardSection.LandGarrisonLocation.Value, boardSection.BoardSectionCoords)) / 2.0;
				}
				bool onGui;
				Vector2i labelPosition = MapToWorld.UniversePositionToGui(labelAnchor + new Vector3(1f, 0f, 1f).normalized * CampaignConstants.AreaCaptureDistanceFromGarrisonForAttackers + new Vector3(CampaignConstants.AreaCapureDistanceFromGarrisonForDefenders, 0f, CampaignConstants.AreaCapureDistanceFromGarrisonForDefenders), out onGui);
				Rect position = new Rect(labelPosition.x, labelPosition.y - 40, 300f, 40f);
				// "zzcapture" plus the running index gives each capture its own tooltip key, so
				// hovering one label shows only that capture's tip.
				string value = _composerInt.Make("zzcapture", captureIndex);
				// An in-progress capture shows its percentage; otherwise the capture is stalled,
				// and the same percentage is shown as "defended".
				if (enumerateCapture.InProgress)
				{
					string text = _composerInt.Make(_locFile.Get("String_CaptureInProgress%", "Capture in progress {0}%"), enumerateCapture.PercentageComplete);
					GUI.Label(position, new GUIContent(text, value), SO.STYLE_CaptureProcess);
				}
				else
				{
					string defendedText = _composerInt.Make(_locFile.Get("String_LocationDefended%", "Location defended ({0}%)"), enumerateCapture.PercentageComplete);
					GUI.Label(position, new GUIContent(defendedText, value), SO.STYLE_CaptureProcess);
				}
				if (value == GUI.tooltip)
				{
					string tipText = "";
					// Explains the red ring for a capture in progress and the blue ring for a
					// stalled one.
					tipText = ((!enumerateCapture.InProgress) ? _locFile.Get("String_BlueRing", "The capture of this board section has been stalled by defending units within the blue ring") : _locFile.Get("String_RedRing", "The capture of this board section is in progress (attacking units within the red ring). It can be defended by placing fleets within the blue ring."));
					TipDisplayer.Instance.SetTip(new SeltaVel.Ui.Tips.ToolTip(tipText, 200f));
				}
				captureIndex++;
			}
		}

		/// <summary>
		/// For every active capture, draws a red attacker ring (width 2) and a blue defender ring
		/// (width 1) around each garrison of the section. It then draws a red leader line out to
		/// the corner used by the label in GUI_CaptureEvents, plus a short horizontal tail.
		/// </summary>
		private void Draw_CaptureEvents()
		{
			if (!InstanceSpecification.i.Header.IsAnyCampaign)
			{
				return;
			}
			int layer = 21;
			if (InstanceSpecification.i.Progression.AreaCapture.CaptureCount > 0)
			{
				foreach (AreaCaptureCountdown enumerateCapture in InstanceSpecification.i.Progression.AreaCapture.EnumerateCaptures)
				{
					MapBoardSection boardSection = enumerateCapture.BoardSection.BoardSection;
					SeltaVel.Core.Drawing.IVectorLineWrapper current = VectorLines.i.Current;
					float mapScale = MapToWorld.ScaleGameToGameOnMap();
					Vector3d garrisonUniversal = StaticCoordTransforms.BoardSectionPositionToUniversalPosition(boardSection.GarrisonLocation, boardSection.BoardSectionCoords);
					Vector3 garrisonPosition = MapToWorld.UniversalToGameOnMap(garrisonUniversal);
					current.Circle(garrisonPosition, mapScale * CampaignConstants.AreaCaptureDistanceFromGarrisonForAttackers, Color.red, Vector3.up, 2f, layer);
					current.Circle(garrisonPosition, mapScale * CampaignConstants.AreaCapureDistanceFromGarrisonForDefenders, Color.blue, Vector3.up, 1f, layer);
					// Without a land garrison, the leader starts on the red ring at the diagonal.
					Vector3 leaderLineStart = garrisonPosition + new Vector3(1f, 0f, 1f).normalized * mapScale * CampaignConstants.AreaCaptureDistanceFromGarrisonForAttackers;
					if (boardSection.LandGarrisonLocation.HasValue)
					{
						Vector3d landGarrisonUniversal = StaticCoordTransforms.BoardSectionPositionToUniversalPosition(boardSection.LandGarrisonLocation.Value, boardSection.BoardSectionCoords);
						Vector3 landGarrisonPosition = MapToWorld.UniversalToGameOnMap(landGarrisonUniversal);
						// With a land garrison, the leader starts at the midpoint between the two
						// garrisons instead.
						leaderLineStart = (garrisonPosition + landGarrisonPosition) / 2f;
						current.Circle(landGarrisonPosition, mapScale * CampaignConstants.AreaCaptureDistanceFromGarrisonForAttackers, Color.red, Vector3.up, 2f, layer);
						current.Circle(landGarrisonPosition, mapScale * CampaignConstants.AreaCapureDistanceFromGarrisonForDefenders, Color.blue, Vector3.up, 1f, layer);
					}
					Vector3 leaderLineCorner = leaderLineStart + new Vector3(mapScale * CampaignConstants.AreaCapureDistanceFromGarrisonForDefenders, 0f, mapScale * CampaignConstants.AreaCapureDistanceFromGarrisonForDefenders);
					current.Line(leaderLineStart, leaderLineCorner, Color.red, 1f, false);
					// A 10-unit tail, not multiplied by the map scale.
					current.Line(leaderLineCorner, leaderLineCorner + new Vector3(10f, 0f, 0f), Color.red, 1f, false);
				}
			}
		}

		public void NotInUse()
		{
		}

		/// <summary>
		/// Gives a pulse of 1 + 0.05·sin(6t), ranging from 0.95 to 1.05 with a period of about 1.05
		/// s; for example, t = 0 gives 1.0 and t ≈ 0.26 gives 1.05.
		/// </summary>
		public static void CalculateRingSizeModifier()
		{
			_blockadeRingSizeModifier = 0.05f * Mathf.Sin(Time.time * 6f) + 1f;
		}

		/// <summary>
		/// Rebuilds the overlayer's circle list on each call, then hands it to Run to draw. Dead
		/// blueprint fleets and invisible fleets are skipped. The team's own fleets appear only
		/// while blockaded; other visible fleets always appear. Blockaded fleets' rings are scaled
		/// by the pulse factor, so they breathe by ±5%.
		/// </summary>
		private void Draw_BlockadeLines()
		{
			SeltaVel.Core.Drawing.IVectorLineWrapper current = VectorLines.i.Current;
			List<Fleet> fleets = FleetManager.Instance.fleets;
			_circleOverlayer.Circles.Clear();
			foreach (Fleet fleet in fleets)
			{
				if (fleet.IsDeadBlueprintFleet())
				{
					continue;
				}
				if (!fleet.Visible)
				{
					continue;
				}
				if (fleet.FactionId == GAME_STATE.MyTeam)
				{
					if (!fleet.BlockadeInfo.IsBlockaded)
					{
						continue;
					}
				}
				float ringSizeFactor = 1f;
				Color ringColor = Color.cyan;
				if (fleet.BlockadeInfo.IsBlockaded)
				{
					ringSizeFactor = _blockadeRingSizeModifier;
				}
				// The ring colour always ends up as the fleet's faction colour.
				ringColor = FactionSpecifications.i.GetColor(fleet.FactionId);
				float radius = MapToWorld.WorldScaleToGlobalScale(CampaignConstants.blockadeStartDistance * ringSizeFactor);
				Vector3 currentPosition = fleet.CurrentPosition;
				// Flattens the position to y = 0 before map conversion, so every ring lies in the
				// same plane.
				currentPosition.y = 0f;
				currentPosition = MapToWorld.GameToGameOnMap(currentPosition);
				// Each fleet's own Circ object is filled in and registered for UI feedback, which
				// also records its team and blockade tip type.
				Circ circle = fleet.Circle;
				circle.P = currentPosition;
				circle.R = radius;
				circle.Color = ringColor;
				circle.Team = fleet.FactionId.Id;
				circle.TipType = TipType.Blockade;
				_circleOverlayer.Circles.Add(circle);
				current.AddUiFeedbackForShape(circle);
			}
			_circleOverlayer.Run(current);
		}

		/// <summary>
		/// Rings each force of the hovered fleet. The ring radius is 50 world units, or 100 for the
		/// flagship, converted to map scale. The colour is blue for the team's forces and red for
		/// others. Blueprint forces get the dead-blueprint colour and width, and their position is
		/// jittered by up to ±5 on each axis on every call, so their rings shake.
		/// </summary>
		public void Draw_UpdateMouseOverFleetLine()
		{
			if (_mouseOverFleet == null)
			{
				return;
			}
			SeltaVel.Core.Drawing.IVectorLineWrapper current = VectorLines.i.Current;
			int forceCount = _mouseOverFleet.ForceCount;
			foreach (Force force in _mouseOverFleet.forces)
			{
				float radius = 50f;
				if (force.IsFlagship)
				{
					radius = 100f;
				}
				Color ringColor = Color.blue;
				float width = 1f;
				if (force.FactionId != GAME_STATE.MyTeam)
				{
					ringColor = Color.red;
				}
				Vector3 gamePositionOfForce = force.GetGamePositionOfForce();
				if (force.State == enumForceState.Blueprint)
				{
					ringColor = LineColors.DeadBlueprintForce(ringColor);
					width = LineColors.DeadBlueprintForceWidth;
					gamePositionOfForce += new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f));
				}
				gamePositionOfForce = MapToWorld.GameToGameOnMap(gamePositionOfForce);
				// Drawn on layer 15, unlike the capture rings on layer 21.
				current.Circle(gamePositionOfForce, MapToWorld.WorldScaleToGlobalScale(radius), ringColor, Vector3.up, width, 15);
			}
		}

		/// <summary>
		/// Writes each non-empty area's name, in its colour, at the area's centre of mass, and sets
		/// a tooltip with the name and description on hover. Areas with no board sections are
		/// skipped, as are labels whose converted position is off the GUI.
		/// </summary>
		private void GUI_MapAreas()
		{
			foreach (MapArea area in WorldSpecification.i.Areas.Areas)
			{
				if (area.BoardSectionCount <= 0)
				{
					continue;
				}
				Vector2 centreOfMass = area.CentreOfMass;
				// The tooltip key is "zz" plus the area name, so it is the name that ties a hover
				// to its area.
				string tooltipKey = _composer.Make("zz", area.Name.ToString());
				bool onGui;
				Vector2i labelPosition = MapToWorld.UniversePositionToGui(StaticCoordTransforms.BoardSectionToUniversalPosition(centreOfMass.x, centreOfMass.y), out onGui);
				if (onGui)
				{
					GuiCommon.DisplayCenteredMap(new GUIContent(area.Name.ToString().ColorThisString(area.Color), tooltipKey), LazyLoader.Map.Get().STYLE_AreaNames, (Vector2)labelPosition, MapCameraControl.Instance.GetHeight());
					if (GUI.tooltip == tooltipKey)
					{
						TipDisplayer.Instance.SetTip(string.Format("{0}\n{1}", area.Name.ToString().ColorThisString(area.Color), area.Description));
					}
				}
			}
		}

		/// <summary>
		/// Resource zones are drawn only when visible and worth displaying; resource dumps are
		/// drawn unconditionally.
		/// </summary>
		private void GUI_GoThroughEachResourceZoneAndDrawToGUI()
		{
			foreach (MapResourceZone zone in InstanceSpecification.i.ResourceZones.Zones)
			{
				if (zone.Visible && zone.WorthDisplaying())
				{
					_symbolGUIDisplayer.GUIDisplay_ResourceZone(zone, false);
				}
			}
			foreach (WorldResourceDump dump in InstanceSpecification.i.ResourceZones.Dumps)
			{
				_symbolGUIDisplayer.GUIDisplay_ResourceDumps(dump, true);
			}
		}

		/// <summary>
		/// Writes grid coordinate labels one section outside the board on every side. Column labels
		/// go at rows -1 and NS, row labels at columns -1 and EW. For a 4×3 board, "[0,?]".."[3,?]"
		/// go at rows -1 and 3, and "[?,0]".."[?,2]" at columns -1 and 4. Each 80×30 box is centred
		/// on its point, shifted by the map's CoordOffset.
		/// </summary>
		public static void GUI_CoordSystem()
		{
			SeltaVel.ScriptableObjects.SO_Map map = LazyLoader.Map.Get();
			float x = map.CoordOffset.x;
			float y = map.CoordOffset.y;
			int eastWestBoardSectionCount = WorldSpecification.i.BoardLayout.EastWestBoardSectionCount;
			int northSouthBoardSectionCount = WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount;
			for (int i = 0; i < eastWestBoardSectionCount; i++)
			{
				Vector3d labelUniversal = StaticCoordTransforms.BoardSectionToUniversalPosition(i, -1);
				Vector3 labelPosition = PlanetList.MainFrame.UniversalPositionToFramePosition(labelUniversal);
				bool onScreen;
				Vector2i guiPosition = MapToWorld.GamePositionToGui(labelPosition, out onScreen);
				if (onScreen)
				{
					GUI.Box(new Rect((float)guiPosition.x - x - 40f, (float)guiPosition.y - y - 15f, 80f, 30f), "[" + i + ",?]", map.STYLE_Coords);
				}
				labelUniversal = StaticCoordTransforms.BoardSectionToUniversalPosition(i, northSouthBoardSectionCount);
				labelPosition = PlanetList.MainFrame.UniversalPositionToFramePosition(labelUniversal);
				guiPosition = MapToWorld.GamePositionToGui(labelPosition, out onScreen);
				if (onScreen)
				{
					GUI.Box(new Rect((float)guiPosition.x - x - 40f, (float)guiPosition.y - y - 15f, 80f, 30f), "[" + i + ",?]", map.STYLE_Coords);
				}
			}
			for (int j = 0; j < northSouthBoardSectionCount; j++)
			{
				Vector3d labelUniversal = StaticCoordTransforms.BoardSectionToUniversalPosition(-1, j);
				Vector3 labelPosition = PlanetList.MainFrame.UniversalPositionToFramePosition(labelUniversal);
				bool onScreen;
				Vector2i guiPosition = MapToWorld.GamePositionToGui(labelPosition, out onScreen);
				if (onScreen)
				{
					GUI.Box(new Rect((float)guiPosition.x - x - 40f, (float)guiPosition.y - y - 15f, 80f, 30f), "[?," + j + "]", map.STYLE_Coords);
				}
				labelUniversal = StaticCoordTransforms.BoardSectionToUniversalPosition(eastWestBoardSectionCount, j);
				labelPosition = PlanetList.MainFrame.UniversalPositionToFramePosition(labelUniversal);
				guiPosition = MapToWorld.GamePositionToGui(labelPosition, out onScreen);
				if (onScreen)
				{
					GUI.Box(new Rect((float)guiPosition.x - x - 40f, (float)guiPosition.y - y - 15f, 80f, 30f), "[?," + j + "]", map.STYLE_Coords);
				}
			}
		}

		/// <summary>
		/// Static marker pass over every section of the grid. Sections that pass fnSelect and are
		/// on screen get a box centred on their garrison: 2·size wide and size high, so size 20
		/// gives a 40×20 box. The box uses the owner's faction colour for the background and its
		/// contrasting colour for the text. With tooltips on, the key is "i j". On hover, the tip
		/// lists the current owner, the historical owner if one appears valid, and the relationship
		/// if the owner is not the player's team.
		/// </summary>
		public static void GUI_BoardSectionMarkers(Func<MapBoardSection, bool> fnSelect, bool useTooltips = true)
		{
			SeltaVel.ScriptableObjects.SO_Map map = LazyLoader.Map.Get();
			int boardMarkerSize = map.BoardMarkerSize;
			int halfMarkerSize = boardMarkerSize / 2;
			int eastWestBoardSectionCount = WorldSpecification.i.BoardLayout.EastWestBoardSectionCount;
			int northSouthBoardSectionCount = WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount;
			for (int i = 0; i < eastWestBoardSectionCount; i++)
			{
				for (int j = 0; j < northSouthBoardSectionCount; j++)
				{
					MapBoardSection boardSection = StaticWorld.GetBoardSection(i, j);
					if (fnSelect(boardSection))
					{
						bool onGui;
						Vector2i markerPosition = MapToWorld.UniversePositionToGui(StaticCoordTransforms.BoardSectionPositionToUniversalPosition(boardSection.GarrisonLocation, boardSection.BoardSectionCoords), out onGui);
						if (onGui)
						{
							GUI.backgroundColor = FactionSpecifications.i.GetColor(boardSection.FactionOwnedBy);
							GUI.contentColor = FactionSpecifications.i.GetContrastingColor(boardSection.FactionOwnedBy);
							string text = "";
							if (useTooltips)
							{
								GUI.Box(new Rect((float)markerPosition.x - (float)boardMarkerSize * 1f, markerPosition.y - halfMarkerSize, (float)boardMarkerSize * 2f * 1f, boardMarkerSize), new GUIContent(text, null, i + " " + j), map.STYLE_Ownership);
							}
							else
							{
								GUI.Box(new Rect((float)markerPosition.x - (float)boardMarkerSize * 1f, markerPosition.y - halfMarkerSize, (float)boardMarkerSize * 2f * 1f, boardMarkerSize), text, map.STYLE_Ownership);
							}
						}
					}
					if (!(GUI.tooltip == i + " " + j))
					{
						continue;
					}
					StringBuilder stringBuilder = new StringBuilder();
					string name = FactionSpecifications.i.GetName(boardSection.FactionOwnedBy);
					stringBuilder.Append(_locFile.Format("String_TheseLands", "These lands are now owned by the {0}", name)).AppendLine();
					if (boardSection.FactionHistoricallyOwnedBy.AppearsValid)
					{
						stringBuilder.Append(_locFile.Format("String_HistoricallyThese", "<i>    Historically these are the lands of the {0}</i>", FactionSpecifications.i.GetName(boardSection.FactionHistoricallyOwnedBy)));
					}
					if (boardSection.FactionOwnedBy != GAME_STATE.MyTeam)
					{
						stringBuilder.Append(_locFile.Format("String_Relationship", "Your relationship with {0} is {1}", name, InstanceSpecification.i.Factions.Relationships.GetRelationshipString(GAME_STATE.MyTeam, boardSection.FactionOwnedBy)));
					}
					TipDisplayer.Instance.SetTip(new SeltaVel.Ui.Tips.ToolTip(stringBuilder.ToString(), 200f)
					{
						TipWidth = new ScaledSizing(360f)
					});
				}
			}
			// GUI.backgroundColor and GUI.contentColor are set per marker, so they are reset here
			// for later GUI calls.
			GUI.backgroundColor = Color.white;
			GUI.contentColor = Color.white;
		}

		/// <summary>
		/// Joins the nodes of every drawable fleet into one flat list. Each fleet's run starts at
		/// its current position, followed by the map coordinates from every order in its full chain
		/// that carries an AuxPacket, and ends with a default-constructed node. A segment is drawn
		/// only when both its ends have draw set, using the later node's team colour and width.
		/// Fleets of other factions are included only in a debug build where Net.NotClient holds.
		/// </summary>
		public void Draw_UpdatePathsLine()
		{
			SeltaVel.Core.Drawing.IVectorLineWrapper current = VectorLines.i.Current;
			int numberOfFleets = FleetManager.Instance.GetNumberOfFleets();
			List<MapPathDisplayNode> pathNodes = new List<MapPathDisplayNode>();
			List<Order<IUniversalTransformReturn, UniversalTransform, AuxPacket>> orders = new List<Order<IUniversalTransformReturn, UniversalTransform, AuxPacket>>();
			for (int i = 0; i < numberOfFleets; i++)
			{
				Fleet fleet = FleetManager.Instance.GetFleet(i);
				if (!fleet.Visible)
				{
					continue;
				}
				if (fleet.FactionId != GAME_STATE.MyTeam)
				{
					if (!Aux.IsDebugBuild() || !Net.NotClient)
					{
						continue;
					}
				}
				// The orders list is reused across fleets, so it is cleared before each chain is
				// collected.
				orders.Clear();
				fleet.Get_I_fleetOrders().Orders.GetFullChainOfOrders(orders);
				pathNodes.Add(new MapPathDisplayNode(MapToWorld.GameToGameOnMap(fleet.CurrentPosition)));
				foreach (Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> order in orders.Where((Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> t) => t.AuxPacket != null))
				{
					// Locks the node manager while copying its nodes, so the copy cannot
					// interleave with other code that locks the same object.
					lock (order.AuxPacket.NodeManager)
					{
						order.AuxPacket.NodeManager.GetAsMapCoords(pathNodes, fleet.FactionId);
					}
				}
				pathNodes.Add(new MapPathDisplayNode());
			}
			for (int j = 1; j < pathNodes.Count; j++)
			{
				if (!pathNodes[j - 1].draw)
				{
					continue;
				}
				if (pathNodes[j].draw)
				{
					Color color = FactionSpecifications.i.GetColor(pathNodes[j].team);
					current.Line(pathNodes[j - 1].mapGlobalPosition, pathNodes[j].mapGlobalPosition, color, pathNodes[j].width, lighting: true);
				}
			}
		}
	}
}
