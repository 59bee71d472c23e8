/*
 * Draws the interactive layer of the strategic map. In OnGUI it draws clickable fleet icons, the
 * selected-fleet panel with its force buttons, and the diplomacy or mission and commodity buttons.
 * In the regular update it draws world-space rings, waypoint markers and battle arrows. Selection
 * state lives in FFSelection.data, which StrategicMapControl also changes. The hovered fleet is
 * passed to the passive GUI through iPassive, which must be set before GUIEntry runs. GUIEntry
 * clears that hover value first, and only a matching icon tooltip in GUI_Fleets sets it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.Widgets;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.Battle;
using static SeltaVel.Ftd.FtdUiDefs;
using SeltaVel.Ftd.Game.FactionInfoUi;
using SeltaVel.Ftd.Maps;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.PlayerProfiles.BuildingBarStuff;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using UnityEngine;
using UnityEngine.EventSystems;
using Mathf = UnityEngine.Mathf;
using Types = SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Types;

namespace SeltaVel.FromTheDepths.Planets.Map {
    public class StrategicMapControlActiveGUI {
        public static ILocFile _locFile = Localisation.Loc.GetFile("Maps_Strategic_StrategicMapControlActiveGUI");

        public SymbolDrawer _symbolDrawer;

        public I_StrategicMapControl_Active_To_Passive iPassive { get; set; }

        private ScriptableObjects.SO_Map SO;

        private readonly ForceDisplayPanel _displayPanel;

        private MGraphicOptions_Ftd _graphics;

        private SizeRequiredFinder _sizeFinder;

        private ForceButtonPanel _forceButtons;

        public StrategicMapControlActiveGUI() {
            _symbolDrawer = new SymbolDrawer(Core.UniverseRepresentation.PlanetList.MainFrame.UniversalPositionToFramePosition,
                MapToWorld.GameToGameOnMap, MapToWorld.ScaleGameToGameOnMap);
            _displayPanel = new ForceDisplayPanel();
            _forceButtons = null;
            _toolTipStrings = new List<string>();
            _graphics = ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>();
            SO = LazyLoader.Map.Get();
            _forceButtons = new ForceButtonPanel();
            // The panel size is measured from the fleet-name style and this sample label, so the
            // panel width follows the style and the localised text.
            _sizeFinder =
                new SizeRequiredFinder(LazyLoader.ForceList.Get().STYLE_FleetName,
                    new GUIContent(_locFile.Get("GUI_NameOf", "[Flagbumf] The name of the fleet [+1]", true)));
        }

        public void GUIEntry() {
            // This is reset on every GUI pass, so if no fleet icon is hovered this pass it stays
            // null.
            iPassive.MouseOverFleetTmp = null;

            GUI_Fleets();
            PanelAndForceButtons();
            // The tutorial hides the bottom-right info and commodity buttons.
            if (GAME_STATE.GetGameType() != enumGameType.tutorial) {
                GUI_ShowIcons();
            }
        }

        private void GUI_ShowIcons() {
            // The area takes 40% of the screen in each direction at the bottom right, then moves
            // left by the favourites bar width so the two do not overlap.
            var rect = ConsoleStyles.Instance.GetRect(RectPosition.BottomRightHand, Screen.width * 0.4f,
                Screen.height * 0.4f);

            var favBarWidth = FavouritesBarGui.Instance.GetWidth();
            rect.x -= favBarWidth;

            GUILayout.BeginArea(rect);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            // Campaigns show the diplomacy button and single-player missions the mission button;
            // both open the same faction info window, and other game types show neither.
            if (InstanceSpecification.i.Header.IsAnyCampaign) {
                if (DiplomacyInfo.DisplayButton() == Ui.Elements.InputType.Lmb) {
                    new ForceFleetFactionInfoUi(new ForceFleetFaction()).ActivateGui();
                }
            } else if (InstanceSpecification.i.Header.IsSinglePlayerMission) {
                if (MissionInfo.DisplayButton() == Ui.Elements.InputType.Lmb) {
                    new ForceFleetFactionInfoUi(new ForceFleetFaction()).ActivateGui();
                }
            }

            // Any input other than None flips the special-resource view, so any kind of click
            // toggles it.
            if (COMMODITIES.SetSelected(_graphics.ViewSpecialResourceView).DisplayButton() != Ui.Elements.InputType
                    .None) {
                _graphics.ViewSpecialResourceView = !_graphics.ViewSpecialResourceView;
            }

            GUILayout.EndHorizontal();

            // The flexible space after the row keeps the buttons at the top of the area.
            GUILayout.FlexibleSpace();

            GUILayout.EndArea();
        }

        public void RegularUpdateEntry() {
            Draw_UpdateSelectedFleetLine();
            DrawBattleLines();
        }

        public void NotInUse() {
        }


        private void Draw_UpdateSelectedFleetLine() {
            // The y value is the top of the map volume. Altitude sticks and loop-radius circles
            // are drawn against this plane.
            var y = MapConstants.mapCentre.y + MapConstants.mapHeight * 0.5f;
            var worldWidth = MapToWorld.WorldScaleToGlobalScale(2);
            var width = MapToWorld.WorldScaleToGlobalScale(OrderDrawingHelper.MarkerSize);

            foreach (var fleet in FFSelection.data.SelectedFleets) {
                foreach (var force in fleet.forces) {
                    // Flagships get a 100-unit ring and other forces a 50-unit ring. The colour
                    // starts blue, turns green when in play, and turns red for any other faction.
                    // Blueprint forces then pass that colour through DeadBlueprintForce and take
                    // its line width.
                    var ringRadius = 50f;
                    if (force.IsFlagship)
                        ringRadius = 100f;

                    var color = Color.blue;
                    if (force.State == enumForceState.InPlay)
                        color = Color.green;
                    if (force.FactionId != GAME_STATE.MyTeam)
                        color = Color.red;

                    var forcePosition = force.GetGamePositionOfForce();
                    var lineWidth = 2f;
                    if (force.State == enumForceState.Blueprint) {
                        color = LineColors.DeadBlueprintForce(color);
                        lineWidth = LineColors.DeadBlueprintForceWidth;
                    }

                    VectorLines.i.Current.Circle(MapToWorld.GameToGameOnMap(forcePosition),
                        MapToWorld.WorldScaleToGlobalScale(ringRadius), color, Vector3.up, lineWidth);
                }


                // Waypoints inside the fleet's loop are drawn as circles, all others as crosses,
                // and each one gets an altitude stick up to the y plane.
                var loopIndex = fleet.Get_I_fleetOrders().LoopIndex();
                var orders = fleet.Get_I_fleetOrders().Orders;
                foreach (var point in orders.EnumeratePoints()) {
                    // The marker position is taken from point.Next.
                    var waypointPosition = MapToWorld.UniversalToGameOnMap(point.Next.UniversalPosition);
                    if (OrderDrawingHelper.IsInTheLoop(loopIndex, point.Index)) {
                        VectorLines.i.Current.Circle(waypointPosition, width, OrderDrawingHelper.OrderColor, Vector3.up,
                            OrderDrawingHelper.MarkerWidth, OrderDrawingHelper.CircleSegments);
                    } else {
                        VectorLines.i.Current.Cross(waypointPosition, Quaternion.identity, width, OrderDrawingHelper.OrderColor,
                            OrderDrawingHelper.MarkerWidth);
                    }

                    VectorLines.i.Current.AltitudeStick(waypointPosition, OrderDrawingHelper.SemitransparentColor,
                        OrderDrawingHelper.LineWidth, worldWidth, y);
                    // The loop-making radius is drawn on the y plane, and a "zzLoop" tooltip is
                    // attached to it.
                    if (OrderDrawingHelper.ShouldShowLoopConnectionRadius(loopIndex, point.IsLast)) {
                        var plotRawPositionForLines = waypointPosition;
                        plotRawPositionForLines.y = y;
                        VectorLines.i.Current.Circle(plotRawPositionForLines,
                            MapToWorld.WorldScaleToGlobalScale(OrderDrawingHelper.MakeLoopDistance),
                            OrderDrawingHelper.SemitransparentColor, Vector3.up, OrderDrawingHelper.LineWidth,
                            OrderDrawingHelper.CircleSegments);
                        VectorLines.i.Current.AddUiFeedbackForTheLastPlot("zzLoop", toolTip: OrderDrawingHelper.ToolTipForMakingLoops, position: plotRawPositionForLines);
                    }
                }
            }
        }

        private void GUI_Fleets() {
            if (Profiling.P.Active)
                MapProfiling.Instance.StrategicMap_FleetMarkers.Start();

            // Icons are drawn through the camera-based rotator and turned by each fleet's heading
            // plus 180 degrees.
            using (var rotatedUi = new RotatedUi(CameraManager.GetSingleton().CameraTransformer)) {
                for (var ii = 0; ii < FleetManager.Instance.GetNumberOfFleets(); ++ii) {
                    // The list grows lazily, with one tag per fleet index, so fleet 3 gets "zzF3".
                    // Matching GUI.tooltip against this tag later finds the hovered fleet.
                    if (_toolTipStrings.Count <= ii)
                        _toolTipStrings.Add("zzF" + ii);

                    var f = FleetManager.Instance.GetFleet(ii);

                    // Enemy fleets are skipped while not visible, but the player's own fleets are
                    // always drawn.
                    if (f.FactionId != GAME_STATE.MyTeam) {
                        if (!f.Visible)
                            continue;
                    }

                    Vector2i guiPosition;
                    bool inBounds;

                    // Fleets whose position falls outside the GUI bounds are not drawn and cannot
                    // be clicked.
                    guiPosition = MapToWorld.GamePositionToGui(f.CurrentPosition, out inBounds);

                    if (inBounds) {
                        var fleetBrandData = FactionSpecifications.i.GetFaction(f.FactionId);
                        GUI.backgroundColor = fleetBrandData.Color;

                        float width;
                        // HQ icons are 60 px, selected fleets 50 px and others 40 px, centred on
                        // the GUI point. For example, 50 px at (200,100) gives the rect
                        // (175,75,50,50).
                        if (f.IsHq) {
                            width = 60f;
                        } else if (FFSelection.data.SelectedFleets.Contains(f)) {
                            width = 50f;
                        } else {
                            width = 40;
                        }

                        var rect = new Rect(guiPosition.x - width / 2, guiPosition.y - width / 2,
                            width,
                            width);


                        var result = false;
                        // Stationary fleets get a second button 4 px larger on each side, in the
                        // faction's contrasting colour, behind the main icon; a click on it counts
                        // as a click on the fleet.
                        if (f.GetFleetType() == enumFleetType.stationary) {
                            var selectedBackgroundIncrease = 4;
                            var backgroundRect = rect;
                            backgroundRect.x -= selectedBackgroundIncrease;
                            backgroundRect.y -= selectedBackgroundIncrease;
                            backgroundRect.width += selectedBackgroundIncrease * 2;
                            backgroundRect.height += selectedBackgroundIncrease * 2;
                            GUI.backgroundColor = fleetBrandData.ContrastingColor;
                            GUI.contentColor = fleetBrandData.ContrastingColor;
                            result = rotatedUi.RotateGuiElement(backgroundRect, f.CurrentRotation.eulerAngles.y + 180,
                                () => {
                                    return GUI.Button(backgroundRect, new GUIContent("",
                                            (f.IsHq
                                                ? fleetBrandData.Art.OverridenEmblemLarge
                                                : fleetBrandData.Art.OverridenEmblemSmall),
                                            _toolTipStrings[ii]),
                                        SO.STYLE_FleetIcons);
                                });

                            GUI.backgroundColor = Color.white;
                            GUI.contentColor = Color.white;
                        }

                        // Dead blueprint fleets are tinted grey for the main icon only.
                        if (f.IsDeadBlueprintFleet()) {
                            GUI.backgroundColor = Color.grey;
                            GUI.contentColor = Color.grey;
                        }

                        // Because || short-circuits, the main icon is not drawn on a pass where
                        // the background button already reported a click.
                        result = result || rotatedUi.RotateGuiElement(rect, f.CurrentRotation.eulerAngles.y + 180, () => {
                            return GUI.Button(rect,
                                new GUIContent("",
                                    (f.IsHq
                                        ? fleetBrandData.Art.OverridenEmblemLarge
                                        : fleetBrandData.Art.OverridenEmblemSmall), _toolTipStrings[ii]),
                                SO.STYLE_FleetIcons);
                        });
                        GUI.backgroundColor = Color.white;
                        GUI.contentColor = Color.white;
                        // Clicks are ignored while the mouse is over other GUI. A double click
                        // opens that fleet's info window for any faction, and a single click
                        // selects only the player's own fleets.
                        if (result && GuiDisplayBase.MouseOverGuiElement != MouseOverGuiElementStatus.MouseOverGui) {
                            if (DoubleClicker.Clicked(f)) {
                                new ForceFleetFactionInfoUi(new ForceFleetFaction(f)).
                                    ActivateGui();
                                GUISoundManager.GetSingleton().PlayBeep();
                            } else {
                                if (f.FactionId == GAME_STATE.MyTeam) {
                                    FFSelection.data.FleetClickedMasterLogic(f);
                                }
                            }
                        }

                        GUI.backgroundColor = Color.white;

                        // GUI.tooltip holds the hovered control's tag, which is how hover finds
                        // the right fleet.
                        if (GUI.tooltip == _toolTipStrings[ii]) {
                            iPassive.MouseOverFleetTmp = f;
                            FFSelection.data.MouseOverFleet = f;
                            TipDisplayer.Instance.SetTip(f.GetToolTip());
                        }
                    }
                }
            }

            if (Profiling.P.Active)
                MapProfiling.Instance.StrategicMap_FleetMarkers.Finish(-1f);
        }

        private void DrawBattleLines() {
            // The arrows are cleared and rebuilt each update, one red arrow per pair of selected
            // and target fleets, so 2 of ours and 3 targets give 6 arrows.
            _symbolDrawer.ClearLines();

            foreach (var ourSelection in BattleOrchestrator.Instance.PreSetup.BattleSelection
                         .OurSelectedFleetsAtTheTime) {
                foreach (var theirSelection in
                         BattleOrchestrator.Instance.PreSetup.BattleSelection.Fleets)
                    _symbolDrawer.AddArrow(ourSelection.CurrentPosition, theirSelection.CurrentPosition, Color.red);
            }

            _symbolDrawer.Render();
        }

        private void PanelAndForceButtons() {
            // The height is capped at eight name rows or half the screen. For example, a 30 px row
            // on a 1080 px screen gives min(240, 540) = 240.
            _sizeFinder.FindSizes(out var width, out var height);
            var rect = ConsoleStyles.Instance.GetRect(RectPosition.TopLeft, width,
                Mathf.Min(height * 8, Screen.height * 0.5f));

            // With no fleet selected no panel is drawn, but the force buttons are still cleared
            // and rebuilt below.
            if (FFSelection.data.SelectedFleetCount() == 1) {
                GUI_DisplaySelectedFleetPanel(rect, FFSelection.data.GetFirstSelectedFleet());
            } else if (FFSelection.data.SelectedFleetCount() > 1) {
                GUI_DisplayMultipleFleets(rect);
            }

            _forceButtons.ClearForces();
            // Selected forces take priority; otherwise every force of every selected fleet gets a
            // button, placed to the right of the panel.
            if (FFSelection.data.SelectedForces.Count > 0) {
                FFSelection.data.SelectedForces.ForEach(f => _forceButtons.AddForce(f));
            } else {
                FFSelection.data.SelectedFleets.ForEach(F => F.forces.ForEach(f => _forceButtons.AddForce(f)));
            }

            _forceButtons.DisplayPanel(rect.x + rect.width, rect.y);
        }

        private void GUI_DisplaySelectedFleetPanel(Rect rect, Fleet F) {
            // The full fleet and force lists are rebuilt and stale selections pruned before
            // drawing, so the panel never shows forces that no longer exist.
            FFSelection.data.CreateAllFleetsFromList(FFSelection.data.SelectedFleets);
            FFSelection.data.CreateAllForcesFromFleet(F);
            FFSelection.data.RemoveAnyFromSelectedThatAreNotInAll();
            _displayPanel.StrategicMapViewWithForces(rect, F);
        }

        private void GUI_DisplayMultipleFleets(Rect rect) {
            GUILayout.BeginArea(rect, new GUIContent(""));
            _displayPanel.DisplayMultiFleetsForMap(FFSelection.data);
            GUILayout.EndArea();
        }

        /// <summary>
        /// One tooltip tag per fleet index, filled by GUI_Fleets and never shrunk.
        /// </summary>
        private List<string> _toolTipStrings;
    }
}
