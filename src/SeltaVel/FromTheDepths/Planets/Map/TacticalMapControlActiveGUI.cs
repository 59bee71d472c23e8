/*
 * Draws the interactive layer of the tactical map and reacts to clicks on it. RegularUpdateEntry
 * clears the symbol drawer and rebuilds markers, waypoints and order routes for every visible
 * force, then renders them. During battle setup it adds red exclusion circles around enemy forces
 * and green range circles around player fleets; during an active battle it loads the battle forces
 * into the selection. GUIEntry draws the resource-view toggle, clears MouseOverForce, runs the
 * symbol drawer's GUI pass and rebuilds the force button panel from the selection. The callbacks
 * registered in Draw_ShowForces set MouseOverForce during that GUI pass, and the next update reads
 * it to enlarge the hovered marker and draw its fleet links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd;
using SeltaVel.Ftd.Maps;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.PlayerProfiles;
using SeltaVel.PlayerProfiles.BuildingBarStuff;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Game.FactionInfoUi;
using UnityEngine;
namespace SeltaVel.FromTheDepths.Planets.Map
{
    
    public class TacticalMapControlActiveGUI
    {

        /// <summary>
        /// Static, so every instance shares one localisation file.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Maps_Tactical_TacticalMapControlActiveGUI");
        /// <summary>
        /// The drawer gets three conversions: universal position to frame position, game position
        /// to map position, and game scale to map scale. It is cleared and refilled on every
        /// update.
        /// </summary>
        private readonly SymbolDrawer    _symbol          = new SymbolDrawer(PlanetList.MainFrame.UniversalPositionToFramePosition, MapToWorld.GameToGameOnMap, MapToWorld.ScaleGameToGameOnMap);
        /// <summary>
        /// Built only outside unit tests, yet GUIEntry uses it in the battle setup phase.
        /// </summary>
        private readonly SizeRequiredFinder _panelSizer;
        private readonly ForceButtonPanel _forceButtonPanel = new ForceButtonPanel();
        private MGraphicOptions_Ftd _graphics;
        public Fleet MouseOverFleet { get; set; }
        /// <summary>
        /// Set by MouseIsOverForce through marker callbacks during GUIEntry, and cleared at the
        /// start of each GUIEntry. Draw_ShowForces reads it to enlarge markers and to choose which
        /// fleet links to draw.
        /// </summary>
        public Force MouseOverForce { get; set; }

        #region unity functions
        /// <summary>
        /// True when no battle is active. It gates fleet move drawing and the fleet-to-force lines.
        /// </summary>
        private bool BattleCheck => !BattleOrchestrator.Active;
        /// <summary>
        /// Enemy exclusion circles and ally range circles are kept in separate overlayers, and each
        /// is run on its own list.
        /// </summary>
        private CircleOverlayer _circleOverlayer1 = new CircleOverlayer();
        private CircleOverlayer _circleOverlayer2 = new CircleOverlayer();
        private readonly ForceDisplayPanel _forceDisplayPanel = new ForceDisplayPanel();
        public TacticalMapControlActiveGUI()
        {
            if (!Core.Constants.Get.IsUnitTesting)
            {
                // Measures a sample force-name line in the force list style. GUIEntry uses the
                // measured width and row height to size the setup force list.
                _panelSizer = new SizeRequiredFinder(LazyLoader.ForceList.Get().STYLE_ForceName, new GUIContent(_locFile.Get("GUI_ShipName", "[Flagship] the ship name here and some buttons", true)));
            }
            // The graphics module holds the special resource view flag that the icon button
            // toggles.
            _graphics = ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>();
        }

        /// <summary>
        /// The regular update for the map
        /// </summary>
        public void RegularUpdateEntry()
        {
            // Lines are cleared before the rebuild so that the previous update's markers and
            // routes do not stay on screen.
            _symbol.ClearLines();
            
            Draw_ShowForces();
            // Rendering comes after Draw_ShowForces so that this update's requests are included.
            // The setup circles go through the vector line instead.
            _symbol.Render();
            if (BattleOrchestrator.SetupPhase)
            {
                DrawAroundEnemyForces();
            }

            if (BattleOrchestrator.Active)
            {
                // Runs on every update while a battle is active.
                FFSelection.LoadUpBattleForces();
            }

        }

        private void DrawAroundEnemyForces()
        {
            // Both overlayers and the UI feedback use the current vector line.
            IVectorLineWrapper _vectorLine = VectorLines.i.Current;
            // Enemies are all battle forces whose faction differs from the player's team, whether
            // hostile or not.
            List<IBattleForce> enemyforces = BattleOrchestrator.Instance.BattleForceManager.AllForces().Where(t => t.FactionId != GAME_STATE.MyTeam).ToList();
            // Cleared on each call; without this, circles would pile up every update.
            _circleOverlayer1.Circles.Clear();
            for (var i = 0; i < enemyforces.Count; i++)
            {
                Vector3 pos = enemyforces[i].GetGamePositionOfForce();
                // y is zeroed so that the circle lies on the map plane whatever the force's
                // height.
                pos.y = 0;
                // Each battle force's own Circle object is reused, and its fields are overwritten
                // on every call.
                var c = enemyforces[i].Circle;
                c.Team = -1;
                c.P = MapToWorld.GameToGameOnMap(pos);
                // The minimum setup distance is converted from world scale to global scale to give
                // the circle radius.
                c.R = MapToWorld.WorldScaleToGlobalScale(CampaignConstants.MinDistanceFromEnemyForceInBattleSetup);
                c.TipType = TipType.standard_warning;
                c.Color = Color.red;
                _circleOverlayer1.Circles.Add(c);
                _vectorLine.AddUiFeedbackForShape(c);
            }
            _circleOverlayer1.Run(_vectorLine);
            // Green circles mark the maximum distance allowed from each of the player's fleets
            // during setup.
            List<IBattleFleet> allyForces = BattleOrchestrator.Instance.BattleForceManager.PlayerTeam.Fleets;
            _circleOverlayer2.Circles.Clear();
            for (var i = 0; i < allyForces.Count; i++)
            {
                Vector3 pos = allyForces[i].CurrentPosition;
                pos.y = 0;
                var c = allyForces[i].Circle;
                c.Team = -1;
                c.P = MapToWorld.GameToGameOnMap(pos);
                c.R = MapToWorld.WorldScaleToGlobalScale(CampaignConstants.MaxDistanceFromFleetInBattleSetup);
                c.TipType = TipType.steady_harmless;
                c.Color = Color.green;
                _circleOverlayer2.Circles.Add(c);
                _vectorLine.AddUiFeedbackForShape(c);
            }
            _circleOverlayer2.Run(_vectorLine);
        }

        /// <summary>
        /// The gui entry point
        /// </summary>
        public void GUIEntry()
        {
            // The resource icon is hidden in the tutorial.
            if (GAME_STATE.GetGameType() != enumGameType.tutorial)
            {
                GUI_ShowIcons();
            }
            
            //clear stuff.
            MouseOverFleet = null;
            MouseOverForce = null;

            // MouseOverForce was cleared just above, so it stays null unless a marker callback
            // fires during this GUI pass.
            _symbol.GUIEntry();

            //Force Buttons
            _forceButtonPanel.ClearForces();
            // The button panel is rebuilt from the current selection on every GUI pass.
            foreach (Force f in FFSelection.data.SelectedForces)
            {
                _forceButtonPanel.AddForce(f);
            }

            if (BattleOrchestrator.SetupPhase)
            {
                _panelSizer.FindSizes(out float siwidth, out float siheight);
                // The list height is the lesser of 20 sample rows and half the screen. For
                // example, a 24 px row gives 480, and on a 1080 px screen half is 540, so 480 is
                // used.
                Rect forceList = ConsoleStyles.Instance.GetRect(RectPosition.left, siwidth, Mathf.Min(siheight * 20f, Screen.height * 0.5f));
                _forceDisplayPanel.DisplayForces(forceList);
                // The button panel sits just to the right of the force list, level with its top.
                _forceButtonPanel.DisplayPanel(forceList.x + forceList.width, forceList.y);
            }
            else
            {
                // Outside setup, the panel goes at the top-left corner, inset by the rim plus
                // border pixels.
                float pos = ConsoleStyles.Instance.RimPlusBorderPixels;
                _forceButtonPanel.DisplayPanel(pos, pos);
            }
        }

        private void GUI_ShowIcons()
        {
            // A right-aligned area 40% of the screen wide and high is shifted left by the
            // favourites bar width so the two do not overlap.
            Rect topRightCoords = ConsoleStyles.Instance.GetRect(RectPosition.right, Screen.width * 0.4f, Screen.height * 0.4f);
            //you may want to grab the favourites gui if you want to put items closer to the left also.
            float width = FavouritesBarGui.Instance.GetWidth();
            topRightCoords.x -= width;
            GUILayout.BeginArea(topRightCoords);

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            // The button shows the current flag as its selected state. Any input other than Null
            // flips the flag.
            if (FtdUiDefs.COMMODITIES.SetSelected(_graphics.ViewSpecialResourceView).DisplayButton() != InputType.Null)
            {
                _graphics.ViewSpecialResourceView = !_graphics.ViewSpecialResourceView;
            }

            GUILayout.EndHorizontal();
            // The flexible space after the row pushes the icons to the top of the area.
            GUILayout.FlexibleSpace();
            GUILayout.EndArea();
        }

        #endregion
        public void NotInUse()
        {
            // Only the symbol drawer is told; the overlayers and panels keep their state.
            _symbol.NotInUse();
        }
        
        void Draw_ShowForces()
        {
            //draw on map the position of all forces

            for (int i = 0; i < ForceManager.Instance.GetNumberOfForces(); i++)
            {
                Force force = ForceManager.Instance.GetForce(i);

                // Hidden forces are skipped entirely, including their waypoints.
                if (!force.Visible) continue;

                if (!force.BattleInfo.VisibleOnMap())
                    continue;
                
                //Color Determine
                Color color = Color.green;
                // Own forces are green; other forces are red when AttackLogic(their faction, our
                // team) is true, and cyan otherwise.
                if (force.FactionId != GAME_STATE.MyTeam)
                {
                    if (GAME_STATE.AttackLogic(force.FactionId, GAME_STATE.MyTeam))
                        color = Color.red;
                    else
                        color = Color.cyan;
                }
                
                //Position Determine
                Vector3 pos = force.GetGamePositionOfForce();
                // Only the marker block depends on this 400 margin check; the waypoint drawing
                // below runs for off-screen forces too.
                if (MapToWorld.IsGamePositionOnGui(pos, 400))
                {
                    //show selected forces
                    SymbolDrawerExtraMarkings extra = SymbolDrawerExtraMarkings.None;
                    // The default size is 2. A force not in play is dimmed to 70% RGB at alpha 0.5
                    // with size 1, and hovering adds 1. For example, a hovered green force that is
                    // not in play gets colour (0, 0.7, 0, 0.5) and size 2.
                    float size = 2f;
                    if (FFSelection.data.SelectedForces.Contains(force))
                    {
                        extra = SymbolDrawerExtraMarkings.SelectionMarks;
                    }
                    if (!force.IsInPlay)
                    {
                        float factor = 0.7f;
                        color.r *= factor;
                        color.g *= factor;
                        color.b *= factor;
                        color.a = 0.5f;
                        size = 1f;
                    }

                    if (force == MouseOverForce)
                    {
                        size += 1f;
                    }

                    //Force Shape Determine
                    ForceMarkerType marker = ForceMarkerType.Triangle;

                    //change depending on mode
                    if (force.ZENLELIX.TravelRestrictions == ForceTravelRestrictions.Air)
                    {
                        // Travel restriction picks the base shape; any restriction other than Air,
                        // AllTerrain or Land keeps Triangle.
                        marker = ForceMarkerType.Plane;
                    }
                    else if (force.ZENLELIX.TravelRestrictions == ForceTravelRestrictions.AllTerrain)
                    {
                        marker = ForceMarkerType.AllTerrain;
                    }
                    else if (force.ZENLELIX.TravelRestrictions == ForceTravelRestrictions.Land)
                    {
                        marker = ForceMarkerType.Rock;
                    }

                    //change depending on force being structure/fortress
                    if (force.GetConstructableType() == enumConstructableTypes.structure)
                    {
                        // The constructable type checks run after the travel checks, so a
                        // structure or fortress shows its own shape whatever its travel
                        // restriction.
                        marker = ForceMarkerType.Structure;
                    }

                    if (force.GetConstructableType() == enumConstructableTypes.fortress)
                    {
                        marker = ForceMarkerType.Fortress;
                    }

                    if (force.State == enumForceState.Blueprint)
                    {
                        // Blueprint is checked last and overrides every other shape. It has no
                        // marked variant, so the flagship step leaves it unchanged.
                        marker = ForceMarkerType.Blueprint;
                    }
                    //if its the flagship add more detail
                    if (force.IsFlagship)
                    {
                        // A flagship gets the marked version of its base shape.
                        if (marker == ForceMarkerType.Triangle) marker = ForceMarkerType.TriangleMarked;
                        else if (marker == ForceMarkerType.Plane) marker = ForceMarkerType.PlaneMarked;
                        else if (marker == ForceMarkerType.Structure) marker = ForceMarkerType.StructureMarked;
                        else if (marker == ForceMarkerType.Fortress) marker = ForceMarkerType.FortressMarked;
                        else if (marker == ForceMarkerType.AllTerrain) marker = ForceMarkerType.AllTerrainMarked;
                        else if (marker == ForceMarkerType.Rock) marker = ForceMarkerType.RockMarked;

                    }
                    
                    if (force.State == enumForceState.Blueprint)
                    {   
                        // The blueprint colour is derived after any not-in-play dimming, so it
                        // starts from the dimmed value.
                        color = LineColors.DeadBlueprintForce(color);
                    }

                    SymbolRequest r = _symbol.AddForceMarker(pos, force.GetGameRotationOfForce(), marker, color, force.GetSize(), extra, size);

                    // The lambdas capture this loop's force, so each marker's hover and click act
                    // on its own force.
                    r.OnGUICallback = () => {MouseIsOverForce(force);};
                    r.ButtonPressedCallback = () => { ButtonPressedOnForce(force); };
                    // The tooltip key includes the force Id, so each marker has its own key.
                    r.ToolTipStringToUse = "zzf" + force.Id;
                    
                    //ground stand
                    _symbol.AddVerticalStand(pos, color);

                    //is being targetted?
                    if (FFSelection.data.IsForceBeingTargettedBySelectedForces(force) || (MouseOverForce != null && MouseOverForce.AreYouTargettingThisForce(force)))
                    {
                        // The red circle shows forces targeted by the selection or by the hovered
                        // force.
                        _symbol.AddTargettingCircle(pos, Color.red);
                    }
                }



                //Draw Waypoints if they are ours.
                if (force.FactionId == GAME_STATE.MyTeam)
                {
                    // A flagship in FleetMove draws its fleet's whole route; another force in
                    // FleetMove draws an arrow to its ideal position; both happen only outside
                    // battle. Patrol waypoints are drawn even during battle.
                    ForceWaypointSystem mode = force.GetWaypointSystem();
                    if (force.IsFlagship && mode == ForceWaypointSystem.FleetMove && BattleCheck)
                    {
                        //Draw Fleet Orders.
                        DrawFleetOrders(force.Fleet);
                    }
                    //Only Non-Fleets.
                    else if (mode == ForceWaypointSystem.FleetMove && BattleCheck)
                    {
                        _symbol.AddArrow(pos, force.GetGameIdealPositionOfForce(), color, 2f);
                        _symbol.AddVerticalStand(force.GetGameIdealPositionOfForce(), color);
                    }
                    else if (mode == ForceWaypointSystem.Patrol)
                    {
                        DrawForcePatrolWaypoints(force);
                    }

                    //Line from force to fleet
                    if (MouseOverForce == force)
                    {
                        if (BattleCheck)
                        {
                            // While a force is hovered outside battle, lines run from its fleet's
                            // position to each member force.
                            DrawFleetToForceConnectionLines(force.Fleet);
                        }
                    }
                }
            }
        }
        void DrawForcePatrolWaypoints(Force f)
        {
            // Nothing is drawn unless the AI is in patrol mode and its orders exist and hold an
            // order.
            AiNode node = f.GetAIInPatrolMode();
            if (node != null)
            {
                UniversalOrders<AiAuxPacket> auxpackets = f.C.Orders;
                if(auxpackets != null)
                {
                    if (auxpackets.HasOrder)
                    {
                        foreach (Pack<UniversalTransform> pack in auxpackets.EnumeratePoints())
                        {
                            // Each pack is a segment from Last to Next. The final segment is drawn
                            // as an arrow and the rest as plain lines, with a stand at each end
                            // point.
                            Vector3 startPos = PlanetList.MainFrame.UniversalPositionToFramePosition(pack.Last.UniversalPosition);
                            Vector3 endPos = PlanetList.MainFrame.UniversalPositionToFramePosition(pack.Next.UniversalPosition);
                            if (pack.IsLast)
                            {
                                _symbol.AddArrow(startPos, endPos, Color.magenta, 1f);
                            }
                            else
                            {
                                _symbol.AddLine(startPos, endPos, Color.magenta);
                            }

                            _symbol.AddVerticalStand(endPos, Color.magenta);
                        }
                    }
                }   
            }

        }
        void DrawFleetToForceConnectionLines(Fleet F)
        {
            foreach (var force in F.forces)
            {
                _symbol.AddLine(F.CurrentPosition, force.GetGamePositionOfForce(), Color.white);
            }
        }
        
        void DrawFleetOrders(Fleet F)
        {
            UniversalOrders<AuxPacket> auxpackets = F.Get_I_fleetOrders().Orders;
            // With no order, neither the markers nor the route lines are drawn.
            if (!auxpackets.HasOrder) return;
            
            int loopIndex = F.Get_I_fleetOrders().LoopIndex();
            foreach (Pack<UniversalTransform> pack in auxpackets.EnumeratePoints())
            {
                Vector3d endPos = pack.Next.UniversalPosition;
                
                _symbol.AddVerticalStand(endPos, OrderDrawingHelper.SemitransparentColor, OrderDrawingHelper.LineWidth);
                // Points inside the loop from LoopIndex get circles; the others get crosses.
                if (OrderDrawingHelper.IsInTheLoop(loopIndex, pack.Index))
                {
                    _symbol.AddCircle(endPos, Quaternion.identity, OrderDrawingHelper.MarkerSize,
                        OrderDrawingHelper.CircleSegments, OrderDrawingHelper.OrderColor,
                        OrderDrawingHelper.MarkerWidth);
                }
                else
                {
                    _symbol.AddCross(endPos, OrderDrawingHelper.MarkerSize, OrderDrawingHelper.OrderColor,
                        OrderDrawingHelper.MarkerWidth);
                }

                // If current nav point is looping point, draw circle around other nav points, that fall into this range. Suggesting that if you click on such point, you will set infinite loop.
                if (FFSelection.data.IsSelected(F) && OrderDrawingHelper.ShouldShowLoopConnectionRadius(loopIndex, pack.IsLast))
                {
                    // y is zeroed so that the loop radius circle lies on the map plane.
                    Vector3d zeroedEndPos = endPos;
                    zeroedEndPos.y = 0;
                    SymbolRequest loopRequest = _symbol.AddCircle(zeroedEndPos, Quaternion.identity, OrderDrawingHelper.MakeLoopDistance,
                                       OrderDrawingHelper.CircleSegments, OrderDrawingHelper.SemitransparentColor,
                                       OrderDrawingHelper.LineWidth);
                    loopRequest.ToolTipStringToUse = "zzMakeLoop";
                    loopRequest.OnGUICallback = () => TipDisplayer.Instance.SetTip(OrderDrawingHelper.ToolTipForMakingLoops);
                }
            }


            // The second pass draws the route lines, starting from the fleet's current universal
            // position. These points are converted to frame positions here, while the markers
            // above pass universal positions directly.
            foreach (Pack<Vector3d> pack in auxpackets.GetEnumeratorForAllMapPoints(F.Get_I_fleetCurrentPosition().GetUniversalPosition()))
            {
                _symbol.AddLine(PlanetList.MainFrame.UniversalPositionToFramePosition(pack.Last), PlanetList.MainFrame.UniversalPositionToFramePosition(pack.Next), OrderDrawingHelper.OrderColor, OrderDrawingHelper.LineWidth);
            }   
        }
        
        public void MouseIsOverForce(Force f)
        {
            MouseOverForce = f;
            // Both the local field and FFSelection's field are set, and the tooltip shows this
            // force's info.
            TipDisplayer.Instance.SetTip(f.GetToolTip());
            FFSelection.data.MouseOverForce = f;
        }
        
        public static void ButtonPressedOnForce(Force f)
        {
            // A double click is checked first and opens the info UI for the force's fleet whatever
            // its faction. A single click selects an own force. On a force we may attack, it
            // assigns the target to each selected force, and does nothing when none are selected.
            if (Core.Widgets.DoubleClicker.Clicked(f))
            {
                var ui = new ForceFleetFactionInfoUi(new ForceFleetFaction(f.Fleet));
                
                ui.ActivateGui(GuiActivateType.StackSameEngineVersion);
                GUISoundManager.GetSingleton().PlayBeep();
            }
            else if (f.FactionId == GAME_STATE.MyTeam)
            {
                GUISoundManager.GetSingleton().PlayBeep();
                FFSelection.data.ForceClickedMasterLogic(f);
            }
            else if(GAME_STATE.AttackLogic(GAME_STATE.MyTeam, f.FactionId))
            {
                if (FFSelection.data.SelectedForces.Count > 0)
                {
                    GUISoundManager.GetSingleton().PlayBeep();
                    foreach (Force force in FFSelection.data.SelectedForces)
                    {
                        force.AssignTargetToAI(f);
                    }
                }
            }
        }

    }
    
}
