/*
 * Turns the player's current selection of forces and fleets into move orders on the strategic map.
 * HandleMoveOrders looks at the battle phase (setup, active or neither), how many live forces and
 * fleets are selected and which waypoint systems they use. It returns an OrderInfo that carries
 * either an error text or an fnGiveOrder closure that calls one of the movement methods below with
 * a FrameOrderDrawer. Each movement method asks the drawer for a target position and rotation
 * through CheckForOrder. It then issues fleet move, loop, follow, patrol or in-fleet position
 * orders through AIWaypointControl, and a held shift key usually appends an order rather than
 * replacing the route. The formation methods share the static _multiOrderTransformation, so each
 * one resets it, fills it in list order and reads PRsOut back by the same index within one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.Types;
using SeltaVel.Core.Help;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Unity;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using SeltaVel.Ftd.Pathfinding;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Ui.Displayer;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.World.Layouts;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    /// <summary>
    /// Every member is static, so there is one shared GroupOrderTransformations for all formation
    /// orders; each method that uses it resets it, fills it and reads its output within a single
    /// call, so no state from a previous order carries over.
    /// </summary>
    public static class StrategicAndTacticalActions
    {

        /// <summary>
        /// Local LocTbx reference
        /// </summary>
        public static ILocFile _locFile;

        /// <summary>
        /// Disn't allow tasks for a certain time
        /// </summary>
        public static RealTime ControlDisbleTime = new RealTime();

        /// <summary>
        /// Object for multiple force order alterations
        /// </summary>
        static GroupOrderTransformations _multiOrderTransformation = new GroupOrderTransformations();

        /// <summary>
        /// Called at the start of the game
        /// 
        /// Sets up the loc tbx object
        /// </summary>
        static StrategicAndTacticalActions()
        {
            // Runs once, the first time the class is touched, so _locFile is set before any order
            // text is built; every Get and Format call below passes a key plus an English fallback
            // text.
            _locFile = SeltaVel.Localisation.Loc.GetFile("Maps_Orders_StrategicAndTacticalActions");
        }

        /// <summary>
        /// Trigger build mode on this force
        /// </summary>
        public static void BuildOnThisForce(Force force)
        {
            // Every open UI is closed before build mode is requested, so the build view does not
            // open underneath other windows.
            GuiDisplayer.GetSingleton().CloseAllUis();

            // Try and build on the force normally
            if (force.C != null)
            {
                // The force already has a C, so build mode can be requested on it straight away.
                cBuild.GetSingleton().RemoteCallToStartBuildOnThisConstructable(force.C);
            }
            else
            {
                // If that struct does not have a cack then force it out of the sky and try and build on it again
                ForcePlayingAndPulling.PlayForce(force, PlayPullRequestSource.Player);
                // PlayForce is asked to bring the force into play, and C is checked again because
                // the call may still leave it null; in that case the method ends without starting
                // build mode.
                if (force.C != null)
                {
                    cBuild.GetSingleton().RemoteCallToStartBuildOnThisConstructable(force.C);
                }
            }
        }


        /// <summary>
        /// Move orders
        /// </summary>
        public static OrderInfo HandleMoveOrders()
        {

            // If the user if using the cursor for an alternative purpose
            if (GuiDisplayBase.MouseOverGuiElement == MouseOverGuiElementStatus.On)
            {
                // The cursor is over a GUI element, so a failure with route Nothing is returned
                // and no fnGiveOrder is set, so no order can be given from this click.
                return new OrderInfo() { eOutcome = OrderOutcome.Failure_UsingUiForSomethingElse, eRoute = OrderRoute.Nothing, ErrorString = "" };
            }

            // O -- Forces and Fleets
            List<Force> fs = FFSelection.data.SelectedForces;
            List<Fleet> Fs = FFSelection.data.SelectedFleets;
            // Deleted forces are left out of the count and out of only_force, so a selection of
            // one live force and one deleted force counts as a single force; fleets are counted as
            // they are, with no such filter.
            int forceCount = fs.Count(t => !t.Deleted);
            int fleetCount = Fs.Count;

            // Special code
            Force only_force = fs.FirstOrDefault(t => !t.Deleted);

            // If the battle is in the set up stage...
            if (BattleOrchestrator.SetupPhase)
            {

                // Only one force
                if (forceCount == 1)
                {
                    // During battle setup a single structure cannot be placed; any other
                    // constructable type is moved through BattleSetup, which repositions it within
                    // its fleet.
                    if (only_force.GetConstructableType() == enumConstructableTypes.structure)
                        return new OrderInfo() { eOutcome = OrderOutcome.Failure_Force_Structure, eRoute = OrderRoute.SingleForce, ErrorString = _locFile.Get("Info_CannotMoveStructure", "You cannot give move orders to a structure") };
                    else return new OrderInfo() { eOutcome = OrderOutcome.Force_Single, eRoute = OrderRoute.SingleForce, fnGiveOrder = (o) => BattleSetup(fs, o), DescriptionString = _locFile.Get("Info_MoveForceAsPartOfBattleSetup", "Move this force as part of the <i>Battle Setup</i>"), AffectedForces = new List<Force>() { only_force } };
                }

                // Multiple forces
                else if (forceCount > 1)
                {
                    // The multi-force setup order is allowed as soon as at least one selected
                    // force is not a structure; BattleSetup skips structures on its own, so a
                    // mixed selection still moves the mobile ones and leaves the structures in
                    // place.
                    if (fs.Any(t => t.GetConstructableType() != enumConstructableTypes.structure)) return new OrderInfo() { eOutcome = OrderOutcome.Force_Multiple, eRoute = OrderRoute.MultipleForce, fnGiveOrder = (o) => BattleSetup(fs, o), DescriptionString = _locFile.Get("Info_MoveForcesAsPartOfBattleSetup", "Move these forces as part of the <i>Battle Setup</i>"), AffectedForces = new List<Force>() { only_force } };
                    else return new OrderInfo() { eOutcome = OrderOutcome.Failure_Force_Structure, eRoute = OrderRoute.MultipleForce, ErrorString = _locFile.Get("Info_CannotMoveStructures", "You cannot give move orders to structures") };
                }

                // All other cases
                else return new OrderInfo() { eOutcome = OrderOutcome.Failure_NothingToOrder, eRoute = OrderRoute.Nothing, ErrorString = _locFile.Get("Info_CanOnlyMoveForces", "In battle setup phase you can only move forces around") };
            }

            // If the battle has begun...
            else if (BattleOrchestrator.Active)
            {

                // Only one force
                if (forceCount == 1)
                {

                    // Once the battle is active, a single force can only be steered when its
                    // waypoint system is Patrol; None and FleetMove both give an error.
                    var waypoints = only_force.GetWaypointSystem();

                    // If the force isn't in any form of move mode then...
                    if (waypoints == ForceWaypointSystem.None)
                    {
                        // Both branches return the Failure_Force_Structure outcome and differ only
                        // in the text: structures get the cannot-move message, anything else is
                        // told to switch its AI to patrol.
                        if (only_force.GetConstructableType() == enumConstructableTypes.structure)
                            return new OrderInfo() { eOutcome = OrderOutcome.Failure_Force_Structure, eRoute = OrderRoute.SingleForce, ErrorString = _locFile.Get("Info_CannotMoveStructures", "You cannot give move orders to structures") };
                        else return new OrderInfo() { eOutcome = OrderOutcome.Failure_Force_Structure, eRoute = OrderRoute.SingleForce, ErrorString = _locFile.Get("Info_CanOnlyMoveForceInPatrolMode", "<color=cyan>In battle</color> you can only give a force move orders when AI is in <i>patrol</i> mode.") };
                    }

                    // If the force is in fleet move mode then can't give orders
                    else if (waypoints == ForceWaypointSystem.FleetMove) return new OrderInfo() { eOutcome = OrderOutcome.Failure_Battle, eRoute = OrderRoute.SingleForce, ErrorString = _locFile.Get("Info_SwitchToPatrolToControl", "Switch the AI to <i>Patrol</i> mode to allow control of the force when in <color=cyan>In battle</color>") };

                    // If the force is in patrol mode...
                    else return new OrderInfo() { eOutcome = OrderOutcome.Force_Single, eRoute = OrderRoute.SingleForce, fnGiveOrder = (o) => ForceMoveOrder(only_force, o), DescriptionString = _locFile.Get("Info_GiveForcePatrolOrder", "Give this force a <i>patrol</i> order"), AffectedForces = new List<Force>() { only_force } };
                }

                // Multiple forces
                else if (forceCount > 1)
                {

                    // If we are in error from the beginning
                    var waypoints = ForceManager.Instance.WhatWaypointSystemsAreAvailable(fs);
                    // WhatWaypointSystemsAreAvailable sums up the whole selection; None means no
                    // selected force can take a move order, so the request fails before any mode
                    // checks.
                    if (waypoints == ForceWaypointSystem.None)
                    {
                        return new OrderInfo() { eOutcome = OrderOutcome.Failure_Forces_Mode, eRoute = OrderRoute.MultipleForce, ErrorString = _locFile.Get("Info_CanOnlyMoveForcesInPatrolMode", "<color=cyan>In battle</color> move orders can only be given to forces with an AI in <i>Patrol</i> mode") };
                    }
                    else
                    {
                        // In battle a selection that is only in FleetMove is refused; pure Patrol
                        // and the mixed result both go to MultipleForceMoveOrder_KeepFormation.
                        if (waypoints == ForceWaypointSystem.FleetMove) return new OrderInfo() { eOutcome = OrderOutcome.Failure_Battle, eRoute = OrderRoute.MultipleForce, ErrorString = _locFile.Get("Info_CanOnlyGivePatrolOrders", "<color=cyan>In battle</color> only <i> Patrol Orders</i> can be issued") };
                        else if (waypoints == ForceWaypointSystem.Patrol)
                        {
                            return new OrderInfo() { eOutcome = OrderOutcome.Force_Multiple, eRoute = OrderRoute.MultipleForce, fnGiveOrder = (o) => MultipleForceMoveOrder_KeepFormation(fs, o), DescriptionString = _locFile.Get("Info_GiveForcesPatrolOrders", "Issue <i>Patrol orders</i> to these forces"), AffectedForces = fs };
                        }
                        else
                        {
                            // Mixed selection in battle: MultipleForceMoveOrder_KeepFormation
                            // gives patrol forces patrol orders and moves fleets of FleetMove
                            // flagships, but it gives no in-fleet position to non-flagship
                            // FleetMove forces because BattleOrchestrator.Active is true.
                            return new OrderInfo() { eOutcome = OrderOutcome.Force_Multiple, eRoute = OrderRoute.MultipleForce, fnGiveOrder = (o) => MultipleForceMoveOrder_KeepFormation(fs, o), DescriptionString = _locFile.Get("Info_GivePatrollingForcesPatrolOrders", "Issue Patrol orders to the forces in patrol mode"), AffectedForces = fs };
                        }
                    }
                }


                // All other cases
                else return new OrderInfo() { eOutcome = OrderOutcome.Failure_NothingToOrder, eRoute = OrderRoute.Nothing, ErrorString = _locFile.Get("Info_CannotGiveOrder", "Can't give order") };

            }

            // We are not in the set up phase and the battle is not active...
            else
            {

                // Only one fleet selected
                if (fleetCount == 1)
                {
                    // Outside battle one selected fleet can be moved only if its type is moving;
                    // any other fleet type gets the structures error.
                    if (Fs[0].GetFleetType() == enumFleetType.moving) return new OrderInfo() { eOutcome = OrderOutcome.Fleet_Single, eRoute = OrderRoute.SingleFleet, fnGiveOrder = (o) => FleetMoveOrder(Fs[0], o), DescriptionString = _locFile.Get("Info_GiveFleetMoveOrder", "Give this fleet an order"), AffectedFleets = Fs };
                    else return new OrderInfo() { eOutcome = OrderOutcome.Failure_Fleet_Structure, eRoute = OrderRoute.MultipleFleet, ErrorString = _locFile.Get("Info_CannotMoveStructures", "You cannot give move orders to structures") };
                }

                // Multiple groups
                else if (fleetCount > 1)
                {
                    // Null entries and fleets that are not of the moving type are dropped, so for
                    // example three selected fleets with one structural fleet leave okCount at 2
                    // and go to MultipleFleetMoveOrder_SamePosition.
                    List<Fleet> OkayFleets = Fs.Where<Fleet>(t => t != null && t.GetFleetType() == enumFleetType.moving).ToList(); // Exclude completely structural and dummy fleets
                    // The number of movable fleets picks the route: 1 uses the single-fleet path
                    // with loop and follow support, more than 1 sends all of them to one shared
                    // point, and 0 is an error.
                    int okCount = OkayFleets.Count;
                    // A single movable fleet out of a larger selection is handled by
                    // FleetMoveOrder, the same as a lone selected fleet, while AffectedFleets
                    // still lists only that fleet.
                    if (okCount == 1) return new OrderInfo() { eOutcome = OrderOutcome.Fleet_Single, eRoute = OrderRoute.MultipleFleet, fnGiveOrder = (o) => FleetMoveOrder(OkayFleets[0], o), DescriptionString = _locFile.Get("Info_GiveMovableFleetsMoveOrder", "Give all non-structure fleets a move order"), AffectedFleets = OkayFleets };
                    else if (okCount > 1) return new OrderInfo() { eOutcome = OrderOutcome.Fleet_Multiple, eRoute = OrderRoute.MultipleFleet, fnGiveOrder = (o) => MultipleFleetMoveOrder_SamePosition(OkayFleets, o), DescriptionString = _locFile.Get("Info_GiveFleetsMoveOrders", "Give these fleets movement orders"), AffectedFleets = OkayFleets };
                    else return new OrderInfo() { eOutcome = OrderOutcome.Failure_Fleet_Structure, eRoute = OrderRoute.MultipleFleet, ErrorString = _locFile.Get("Info_CannotMoveStructures", "You cannot give move orders to structures") };
                }

                // Only 1 force selected
                else if (forceCount == 1)
                {

                    // If it was a flagship and it is selected then give the parent fleet a move order
                    if ((only_force.IsFlagship || only_force.IsOnlyForceInFleet()) && only_force.GetWaypointSystem() == ForceWaypointSystem.FleetMove)
                    {
                        // A flagship, or the only force in its fleet, in FleetMove mode stands for
                        // the whole fleet, so the order moves the fleet; ForceMoveOrder makes the
                        // same test, so both paths agree.
                        return new OrderInfo() { eOutcome = OrderOutcome.Fleet_Single, eRoute = OrderRoute.SingleForce, fnGiveOrder = (o) => FleetMoveOrder(only_force.Fleet, o), DescriptionString = _locFile.Get("Info_GiveFlagshipsFleetMoveOrder", "Give a move order to the fleet of this flagship"), AffectedFleets = new List<Fleet> { only_force.Fleet } };
                    }

                    // If it's in formation mode then shift about the formation
                    else
                    {
                        // Not a fleet-leading force, so its own waypoint system decides whether it
                        // is repositioned inside the fleet, given a patrol point or refused.
                        var waypoints = only_force.GetWaypointSystem();

                        // If the force isn't in any form of move mode then...
                        if (waypoints == ForceWaypointSystem.None)
                        {
                            // With no waypoint system a structure gets the cannot-move message,
                            // and any other force is told which AI modes allow move orders.
                            if (only_force.GetConstructableType() == enumConstructableTypes.structure)
                                return new OrderInfo() { eOutcome = OrderOutcome.Failure_Force_Structure, eRoute = OrderRoute.SingleForce, ErrorString = _locFile.Get("Info_CannotMoveStructures", "You cannot give move orders to structures") };
                            else return new OrderInfo() { eOutcome = OrderOutcome.Failure_Force_Structure, eRoute = OrderRoute.SingleForce, ErrorString = _locFile.Get("Info_CanOnlyGiveMoveOrderInModes", "You can only a force give move orders when AI is in <i>patrol</i> or <i>fleet move</i> mode- or the force is <i>out of play</i>.") };
                        }

                        // If the force is in fleet move mode...
                        else if (waypoints == ForceWaypointSystem.FleetMove) return new OrderInfo() { eOutcome = OrderOutcome.Force_Single, eRoute = OrderRoute.SingleForce, fnGiveOrder = (o) => ForceMoveOrder(only_force, o), DescriptionString = _locFile.Get("Info_MoveForceWithinFleet", "Move this force within the fleet"), AffectedForces = new List<Force>() { only_force } };

                        // If the force is in patrol mode...
                        else return new OrderInfo() { eOutcome = OrderOutcome.Force_Single, eRoute = OrderRoute.SingleForce, fnGiveOrder = (o) => ForceMoveOrder(only_force, o), DescriptionString = _locFile.Get("Info_GiveForcePatrolOrder2", "Give this force a patrol order"), AffectedForces = new List<Force>() { only_force } };

                    }
                }

                // Multiple forces are slected
                else if (forceCount > 1)
                {

                    // Test to see if the entire fleet is selected
                    if (FleetHelper.IsEntireFleetSelected(fs))
                    {

                        // Give a fleet move order to the fleet
                        if (ForceManager.Instance.WhatWaypointSystemsAreAvailable(fs) == ForceWaypointSystem.Patrol)
                        {
                            // Every force of one fleet is selected; if all of them are in Patrol
                            // they get patrol orders that keep their relative layout, otherwise
                            // the fleet of the first live force is moved as a unit.
                            return new OrderInfo() { eOutcome = OrderOutcome.Force_Multiple, eRoute = OrderRoute.MultipleForce, fnGiveOrder = (o) => MultipleForceMoveOrder_KeepFormation(fs, o), DescriptionString = _locFile.Get("Info_GiveAllForcesPatrolOrder", "Issue a patrol order to all the forces of this fleet"), AffectedFleets = new List<Fleet>() { only_force.Fleet } };
                        }
                        else
                        {
                            // Fleet_Single outcome: FleetMoveOrder moves only_force.Fleet, so
                            // loop, follow and shift handling come from that method.
                            return new OrderInfo() { eOutcome = OrderOutcome.Fleet_Single, eRoute = OrderRoute.MultipleForce, fnGiveOrder = (o) => FleetMoveOrder(only_force.Fleet, o), DescriptionString = _locFile.Get("Info_MoveEntireFleet", "Give the entire fleet a move order"), AffectedFleets = new List<Fleet>() { only_force.Fleet } };
                        }
                    }

                    // Test to see if several entire fleets are selected
                    else if (FleetHelper.IsTheSelectionSeveralEntireFleets(fs))
                    {
                        // The waypoint summary and the list of distinct parent fleets are both
                        // taken from the same selection; Distinct removes repeats, so a fleet with
                        // several selected forces appears once.
                        var waypoints = ForceManager.Instance.WhatWaypointSystemsAreAvailable(fs);
                        // For example, forces A1 and A2 from fleet A plus B1 from fleet B give the
                        // list [A, B], in order of first appearance.
                        List<Fleet> fleets = fs.Select(t => t.Fleet).Distinct().ToList();                       

                        // All selected forces in Patrol: each force gets its own patrol point
                        // while the group keeps its layout.
                        if (waypoints == ForceWaypointSystem.Patrol)
                        {
                            return new OrderInfo() { eOutcome = OrderOutcome.Force_Multiple, eRoute = OrderRoute.MultipleForce, fnGiveOrder = (o) => MultipleForceMoveOrder_KeepFormation(fs, o), DescriptionString = _locFile.Get("Info_GiveSelectedForcesPatrolOrder", "Issue a patrol order to all the forces you've selected"), AffectedFleets = fleets };
                        }
                        else if (waypoints == ForceWaypointSystem.FleetMoveAndPatrol)
                        {
                            // FleetMoveAndPatrol is routed per force: FleetMove flagships move
                            // their fleets, patrol forces get patrol points, and other FleetMove
                            // forces are repositioned inside their fleets, because the battle is
                            // not active here.
                            return new OrderInfo() { eOutcome = OrderOutcome.Fleet_Multiple, eRoute = OrderRoute.MultipleForce, fnGiveOrder = (o) => { MultipleForceMoveOrder_KeepFormation(fs, o);}, DescriptionString = _locFile.Get("Info_GiveSelectedForceContextualOrders", "Give all selected fleets move orders, but give patrol orders to those vehicle in patrol mode."), AffectedFleets = fleets };
                        }
                        else return new OrderInfo() { eOutcome = OrderOutcome.Fleet_Multiple, eRoute = OrderRoute.MultipleForce, fnGiveOrder = (o) => MultipleFleetMoveOrder_KeepFormation(fleets, o), DescriptionString = _locFile.Get("Info_MoveAllSelectedFleets", "Give all selected fleets move orders"), AffectedFleets = fleets };
                    }

                    // Else there is a mixture of selected forces
                    else
                    {

                        // If we are in error from the beginning
                        var waypoints = ForceManager.Instance.WhatWaypointSystemsAreAvailable(fs);
                        // Mixed selection that is neither one whole fleet nor several whole
                        // fleets; None means no selected force can move at all.
                        if (waypoints == ForceWaypointSystem.None)
                        {
                            return new OrderInfo() { eOutcome = OrderOutcome.Failure_Forces_Mode, eRoute = OrderRoute.MultipleForce, ErrorString = _locFile.Get("Info_CanOnlyGiveMoveOrderInModes2", "Move orders can only be given to forces that are <i>Out of Play</i> or with AI in <i>Patrol</i> or <i>Fleet Move</i> mode") };
                        }
                        else
                        {

                            // If every selected force is a flagship, the order moves their fleets
                            // as whole units while keeping their relative layout.
                            bool allFlagship = ForceManager.Instance.AreAllForcesFlagships(fs);
                            if (allFlagship)
                            {
                                // ForcesToFleets turns the flagships into the fleets they lead,
                                // and the closure captures this list for when the order is given.
                                var okayFleets = ForceManager.Instance.ForcesToFleets(fs);
                                return new OrderInfo() { eOutcome = OrderOutcome.Fleet_Multiple, eRoute = OrderRoute.MultipleForce, fnGiveOrder = (o) => MultipleFleetMoveOrder_KeepFormation(okayFleets, o), DescriptionString = _locFile.Get("Info_GiveFlagshipsFleetsMoveOrders", "Give move orders to the fleets of all selected flagships"), AffectedFleets = okayFleets };
                            }
                            else
                            {
                                // In FleetMove the flagships are removed first, because
                                // MultipleForceMoveOrder_KeepFormation would send a FleetMove
                                // flagship's whole fleet on a move order; without them only the
                                // chosen members shift inside their fleets.
                                if (waypoints == ForceWaypointSystem.FleetMove)
                                {
                                    // The lambda below captures the variable fs, so it sees this
                                    // filtered list rather than the original selection.
                                    fs = fs.Where<Force>(t => !t.IsFlagship).ToList();
                                    return new OrderInfo() { eOutcome = OrderOutcome.Force_Multiple, eRoute = OrderRoute.MultipleForce, fnGiveOrder = (o) => MultipleForceMoveOrder_KeepFormation(fs, o), DescriptionString = _locFile.Get("Info_GiveForcesFormationChangeOrders", "Issue formation change orders to these forces"), AffectedForces = fs };

                                }
                                else if (waypoints == ForceWaypointSystem.Patrol)
                                {
                                    // All forces in Patrol: each one gets a patrol point at its
                                    // transformed position.
                                    return new OrderInfo() { eOutcome = OrderOutcome.Force_Multiple, eRoute = OrderRoute.MultipleForce, fnGiveOrder = (o) => MultipleForceMoveOrder_KeepFormation(fs, o), DescriptionString = _locFile.Get("Info_GiveForcesPatrolOrders2", "Issue Patrol orders to these forces"), AffectedForces = fs };
                                }
                                else
                                {
                                    // Remaining mixed case: MultipleForceMoveOrder_KeepFormation
                                    // picks patrol or fleet-move handling for each force from its
                                    // own waypoint system.
                                    return new OrderInfo() { eOutcome = OrderOutcome.Force_Multiple, eRoute = OrderRoute.MultipleForce, fnGiveOrder = (o) => MultipleForceMoveOrder_KeepFormation(fs, o), DescriptionString = _locFile.Get("Info_GiveForcesPatrolAndFMoveOrders", "Issue Patrol and Fleet Move orders to these forces"), AffectedForces = fs };
                                }
                            }
                        }
                    }
                }

                // All other cases
                else return new OrderInfo() { eOutcome = OrderOutcome.Failure_NothingToOrder, eRoute = OrderRoute.Nothing, ErrorString = _locFile.Get("Info_CannotGiveOrder", "Can't give order") };
            }
        }


        /// <summary>
        /// Teleport to this force
        /// </summary>
        public static void TeleportToForce(Force f)
        {
            // The work is handed to the force itself.
            f.TeleportingToThisForce();
        }


        /// <summary>
        /// Sees whether you can order a fleet to somewhere or not
        /// </summary>
        /// <param name="universePosition"></param>
        static bool CheckToSeeIfOrderIsInFriendlyTerritory(Vector3d universePosition, out string factionName)
        {
            // factionName stays empty unless the method returns true, and callers read it only in
            // that case.
            factionName = "";

            // Run a check to see if we are ordering into our own (or friendly) territory, we can't allow that... yet...
            if (InstanceSpecification.i.Header.IsAnyCampaign)
            {
                // Only campaigns are checked: the order point is mapped to a board section, and
                // the order is blocked when that section is valid, owned by a valid faction other
                // than the player's, and AttackLogic says the player may not attack that faction.
                BoardCoord bc = StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(universePosition);
                if (bc.IsValid)
                    if (bc.BoardSection.FactionOwnedBy.AppearsValid)
                        if (bc.BoardSection.FactionOwnedBy != GAME_STATE.MyTeam)
                            if (!GAME_STATE.AttackLogic(GAME_STATE.MyTeam, bc.BoardSection.FactionOwnedBy))
                            {
                                // The owner's name is passed back so the error text can say whose
                                // territory it is.
                                factionName = bc.BoardSection.FactionOwnedBy.FactionSpec().Name;
                                return true;
                            }
            }

            // Outside a campaign, or on an unowned, own or attackable section, the order is
            // allowed.
            return false;
        }

        # region Fleet Movement

        /// <summary>
        /// Moves multiple fleets, they stick in nice lines.
        /// Doesn't keep in whir formations
        /// </summary>
        static void MultipleFleetMoveOrder_SamePosition(List<Fleet> fleets, FrameOrderDrawer orderDrawer)
        {

            // Get the mean position of the fleets, or get the current order position of a single fleet if they are shift clicking
            Vector3 framePos = FleetHelper.GetMeanPositionOfFleets(fleets);
            // With shift held and exactly one fleet that already has orders, the drawer is
            // anchored at the position returned by GetOrderUniversalPosition, converted to frame
            // space, instead of the fleets' mean position.
            if (OptionsListener.ShiftHeld && fleets.Count == 1)
            {
                if (fleets[0].Get_I_fleetOrders().GetNumberOfOrders() > 0)
                {
                    framePos = PlanetList.MainFrame.UniversalPositionToFramePosition(fleets[0].Get_I_fleetOrders().GetOrderUniversalPosition());
                }
            }

            // Move according to the order position
            int count = fleets.Count(t => t.GetFleetType() == enumFleetType.moving);
            // opR stays null when no fleet is of the moving type, so no orders are issued below,
            // though the territory check still runs.
            OrderPositionAndRotation opR = null;
            if (count >= 1)
            {
                // Get some constraints relevant for the flying altitude of the fleet
                bool All_groundLocked, All_noGroundLock;
                // The helper returns an altitude limit for the group and two flags; only
                // All_noGroundLock is passed on to CheckForOrder.
                float maxAltitude = FleetHelper.GetMaxMaxFleetAltitude(fleets, out All_groundLocked, out All_noGroundLock);
                // A null result means the drawer has no order to give yet, and nothing below
                // issues orders in that case.
                opR = orderDrawer.CheckForOrder(null, maxAltitude, framePos, All_noGroundLock);
            }
            else orderDrawer.DisplayErrorMessage(_locFile.Get("Error_CannotMoveStructures", "You cannot give move orders to structures"));

            // What's the position that we are going to move too?
            OrderPositionAndRotation pos;
            // The territory check reads the drawer's own order position and returns early, so no
            // fleet is ordered into territory the player may not attack.
            if (orderDrawer.GetPositionOfOrder(out pos))
            {
                string factionName;
                if (CheckToSeeIfOrderIsInFriendlyTerritory(pos.UniversePosition, out factionName))
                {
                    orderDrawer.DisplayErrorMessage(_locFile.Format("Error_CannotOrderFleets", "You cannot order fleets into friendly areas (these are owned by {0}). Declare war first by using the diplomacy UI (F1)!", factionName));
                    return;
                }
            }

            if (opR != null)
            {
                // The move voice line plays once for the whole group, picked from all their
                // forces' travel restrictions.
                PlayVoiceForMove(fleets);

                // Issue the move order
                Vector3d pos_v3d = opR.UniversePosition;
                // Every fleet gets the same target position and rotation, so they converge on one
                // point instead of keeping their layout.
                foreach (Fleet F in fleets)
                {
                    if (OptionsListener.ShiftHeld)
                    {
                        // Shift held: the order is issued as additional, extending each fleet's
                        // route; each call draws its own random value from 1 up to int.MaxValue -
                        // 1.
                        AIWaypointControl.Instance.IssueFleetMoveOrder(F, pos_v3d, opR.Rotation, enumFleetOrderIssueType.additional, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, Aux.Rnd.Next(1, int.MaxValue));
                    }
                    else
                    {
                        // No shift: the order is issued as single, replacing the fleet's route.
                        AIWaypointControl.Instance.IssueFleetMoveOrder(F, pos_v3d, opR.Rotation, enumFleetOrderIssueType.single, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, Aux.Rnd.Next(1, int.MaxValue));
                    }
                }
            }
        }


        /// <summary>
        /// Moves multiple fleets in fleet movemode, its keeps their positions relative to one another, and rotations complimentary
        /// </summary>
        static void MultipleFleetMoveOrder_KeepFormation(List<Fleet> fleets, FrameOrderDrawer orderDrawer)
        {

            // Get the mean position of the fleets, or get the current order position of a single fleet if they are shift clicking
            Vector3 framePos = FleetHelper.GetMeanPositionOfFleets(fleets);
            // Same shift anchor as in the same-position order: a single fleet with queued orders
            // is anchored at its order position instead of the mean position.
            if (OptionsListener.ShiftHeld && fleets.Count == 1)
            {
                if (fleets[0].Get_I_fleetOrders().GetNumberOfOrders() > 0)
                {
                    framePos = PlanetList.MainFrame.UniversalPositionToFramePosition(fleets[0].Get_I_fleetOrders().GetOrderUniversalPosition());
                }
            }

            // Move according to the order position
            bool All_groundLocked, All_noGroundLock;
            // The group's altitude limit and ground-lock flag constrain where the drawer lets the
            // target be placed.
            float maxAltitude = FleetHelper.GetMaxMaxFleetAltitude(fleets, out All_groundLocked, out All_noGroundLock);
            // Unlike the same-position version, this method does not filter by fleet type before
            // asking the drawer.
            OrderPositionAndRotation opR = orderDrawer.CheckForOrder(null, maxAltitude, framePos, All_noGroundLock);
            if (opR != null)
            {
                // The voice line plays once, before any fleet is ordered.
                PlayVoiceForMove(fleets);

                // Try it out
                // Scout it out first
                _multiOrderTransformation.Reset();
                // Each fleet's current pose is added in list order, so entry i of PRsOut after
                // DoTransform belongs to fleets[i].
                foreach (Fleet F in fleets)
                {
                    _multiOrderTransformation.Add(new SimplePositionAndRotation(F.CurrentPosition, F.CurrentRotation));
                }


                // Do the transformations
                _multiOrderTransformation.DoTransform(opR.Position, opR.Rotation);
                // i advances once per fleet, in the same foreach order used to fill the
                // transformation, which keeps poses and fleets paired.
                int i = 0;
                foreach (Fleet F in fleets)
                {
                    // PRsOut holds frame-space positions, so each is converted to universal
                    // coordinates before the order is issued.
                    Vector3d pos_v3d = PlanetList.MainFrame.FramePositionToUniversalPosition(_multiOrderTransformation.PRsOut[i].Position);

                    // Do the execution
                    if (OptionsListener.ShiftHeld)
                    {
                        // Shift held: the moved pose is appended to the fleet's route.
                        AIWaypointControl.Instance.IssueFleetMoveOrder(F, pos_v3d, _multiOrderTransformation.PRsOut[i].Rotation, enumFleetOrderIssueType.additional, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, Aux.Rnd.Next(1, int.MaxValue));
                    }
                    else
                    {
                        // No shift: the moved pose replaces the fleet's route.
                        AIWaypointControl.Instance.IssueFleetMoveOrder(F, pos_v3d, _multiOrderTransformation.PRsOut[i].Rotation, enumFleetOrderIssueType.single, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, Aux.Rnd.Next(1, int.MaxValue));
                    }

                    i++;
                }
            }
        }


        /// <summary>
        /// Move a fleet
        /// </summary>
        static void FleetMoveOrder(Fleet F, FrameOrderDrawer orderDrawer)
        {


            // Get the mean position of the fleets, or get the current order position of a single fleet if they are shift clicking
            Vector3 framePos = F.Get_I_fleetCurrentPosition().GetPosition();
            // With shift held, a fleet that has orders is anchored at its order position, so the
            // drawer previews the next leg from there.
            if (OptionsListener.ShiftHeld)
            {
                if (F.Get_I_fleetOrders().GetNumberOfOrders() > 0)
                {
                    framePos = PlanetList.MainFrame.UniversalPositionToFramePosition(F.Get_I_fleetOrders().GetOrderUniversalPosition());
                }
            }

            // Constucts can't order fleets
            OrderPositionAndRotation opR = null;
            // Only moving fleets ask the drawer for an order, using the fleet's own maximum
            // altitude and GroundLocked flag; other fleet types get an error and opR stays null.
            if (F.GetFleetType() == enumFleetType.moving) opR = orderDrawer.CheckForOrder(null, F.MaximumAltitude, framePos, F.GroundLocked);
            else orderDrawer.DisplayErrorMessage(_locFile.Get("Error_CannotMoveFleetsOfStructures", "You cannot give move orders to fleets of structures"));

            // What's the position that we are going to move too?
            OrderPositionAndRotation pos;
            // The drawer's order position is checked against campaign territory, and a blocked
            // order returns before the voice line or any route change.
            if (orderDrawer.GetPositionOfOrder(out pos))
            {
                string factionName;
                if (CheckToSeeIfOrderIsInFriendlyTerritory(pos.UniversePosition, out factionName))
                {
                    orderDrawer.DisplayErrorMessage(_locFile.Format("Error_CannotOrderFleets2", "You cannot order fleets into friendly areas (these are owned by {0}). Declare war first by using the diplomacy UI (F1)", factionName));
                    return;
                }
            }

            // Move the fleet around
            if (opR != null)
            {
                // The voice line is chosen from the travel restrictions of the fleet's own forces.
                PlayVoiceForMove(F);

                // Is the factions selected by the player?
                Fleet whoToFollow = null;
                // A fleet under the mouse wins over the fleet of a force under the mouse, so
                // hovering a fleet marker picks that fleet to follow.
                if (FFSelection.data.MouseOverFleet != null) whoToFollow = FFSelection.data.MouseOverFleet;
                else if (FFSelection.data.MouseOverForce != null) whoToFollow = FFSelection.data.MouseOverForce.Fleet;

                // If shift is being held check to see if the player is trying to delete a point in the route, or is adding a loop
                int index = F.Get_I_fleetOrders().Orders.IndexOfOrderCloseToThisPointNotIncludingLastOne(new UniversalTransform(opR.UniversePosition, Quaternion.identity), SeltaVel.Ftd.Maps.OrderDrawingHelper.MakeLoopDistance);
                // The order target is converted from the drawer's frame-space position.
                Vector3d PosToNavTo = PlanetList.MainFrame.FramePositionToUniversalPosition(opR.Position);

                // If we are adding a loop...
                if (index >= 0)
                {
                    // The click landed within MakeLoopDistance of an existing waypoint that is not
                    // the last one: with shift held the route loops back to that waypoint index.
                    if (OptionsListener.ShiftHeld)
                    {
                        AIWaypointControl.Instance.IssueFleetMoveLoopOrder(F, index, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity);
                    }
                    else
                    {
                        // Without shift the same click just replaces the route with a single move
                        // to the clicked point.
                        AIWaypointControl.Instance.IssueFleetMoveOrder(F, PosToNavTo, opR.Rotation, enumFleetOrderIssueType.single, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, Aux.Rnd.Next(1, int.MaxValue));
                    }
                }

                // If we are tracking someone
                else if (whoToFollow != null && (object)whoToFollow != (object)F)
                {
                    // Shift held: following the hovered fleet is appended to the route; otherwise
                    // it replaces the route.
                    if (OptionsListener.ShiftHeld)
                    {
                        AIWaypointControl.Instance.IssueFleetMoveOrder(F, whoToFollow, enumFleetOrderIssueType.additional, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, Aux.Rnd.Next(1, int.MaxValue));
                    }
                    else
                    {
                        AIWaypointControl.Instance.IssueFleetMoveOrder(F, whoToFollow, enumFleetOrderIssueType.single, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, Aux.Rnd.Next(1, int.MaxValue));
                    }
                }

                // Issue a good old fashioned order
                else
                {
                    // Plain move: shift appends the point to the route, and no shift replaces the
                    // route.
                    if (OptionsListener.ShiftHeld)
                    {
                        AIWaypointControl.Instance.IssueFleetMoveOrder(F, PosToNavTo, opR.Rotation, enumFleetOrderIssueType.additional, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, Aux.Rnd.Next(1, int.MaxValue));
                    }
                    else
                    {
                        AIWaypointControl.Instance.IssueFleetMoveOrder(F, PosToNavTo, opR.Rotation, enumFleetOrderIssueType.single, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, Aux.Rnd.Next(1, int.MaxValue));
                    }
                }
            }
        }

        #endregion

        #region ForceMovement

        /// <summary>
        /// Move forces, single
        /// </summary>
        static void ForceMoveOrder(Force f, FrameOrderDrawer orderDrawer)
        {

            // If it was a flagship and it is selected then give the parent fleet a move order
            if ((f.IsFlagship || f.IsOnlyForceInFleet()) && f.GetWaypointSystem() == ForceWaypointSystem.FleetMove) FleetMoveOrder(f.Fleet, orderDrawer);

            // If it's in formation mode then shift about the formation
            else
            {

                // Not a fleet-leading force, so its waypoint system decides what the click means.
                var waypoints = f.GetWaypointSystem();

                // If the force isn't in any form of move mode then...
                if (waypoints == ForceWaypointSystem.None)
                {
                    // With no waypoint system there is nothing to issue; the drawer shows the
                    // structure or mode error instead.
                    if (f.GetConstructableType() == enumConstructableTypes.structure)
                        orderDrawer.DisplayErrorMessage(_locFile.Get("Error_CannotMoveStructures", "You cannot give move orders to structures"));
                    else orderDrawer.DisplayErrorMessage(_locFile.Get("Error_CanOnlyGiveMoveOrderInModes", "You can only a force give move orders when AI is in <i>patrol</i> or <i>fleet move</i> mode- or the force is <i>out of play</i>."));
                }

                // ... issue a move order
                else
                {
                    // Could go to structures or forces
                    Vector3 framePos = f.GetGamePositionOfForce();
                    // The drawer is anchored at the force's game position, limited by its current
                    // maximum altitude, and told to stay on the ground when the force cannot be
                    // airborne.
                    OrderPositionAndRotation opR = orderDrawer.CheckForOrder(null, f.GetMaxAltitudeNow(), framePos, !f.ForceCanBeAirborne);
                    if (opR != null)
                    {
                        PlayVoiceForMove(f);
                        // The waypoint system is read again after the drawer returns, and a force
                        // in neither FleetMove nor Patrol gets no order.
                        waypoints = f.GetWaypointSystem();
                        // FleetMove uses the frame-space pose to reposition the force inside its
                        // fleet, while Patrol uses the universe position for a patrol waypoint.
                        if (waypoints == ForceWaypointSystem.FleetMove) AIWaypointControl.Instance.IssueForcePositionAndRotationInFleetOrderViaGameWorldPositionAndRotation(f, opR.Position, opR.Rotation);
                        else if (waypoints == ForceWaypointSystem.Patrol) IssuePatrolOrderToForce(f, opR.UniversePosition, opR.Rotation);
                    }
                }
            }
        }


        /// <summary>
        /// Apply a patrol order to a fleet with "shift-holding" or not (adding to existing routes or not)
        /// </summary>
        static void IssuePatrolOrderToForce(Force f, Vector3d universePosition, Quaternion rotation)
        {
            // Nothing happens unless the force has an AI node in patrol mode.
            AiNode node = f.GetAIInPatrolMode();
            if (node != null)
            {
                // The Orders value must be non-null before any order event or route change is
                // made.
                var intrinsic = f.C.Orders;
                if (intrinsic != null)
                {
                    // OrderGiven fires with a random value between 0.1 and 1 before the route is
                    // changed.
                    f.C.Events.OrderGiven.Happened(Aux.Rnd.NextFloat(0.1f, 1f));

                    // Shift held: the patrol point is added to the existing route.
                    if (OptionsListener.ShiftHeld)
                    {
                        AIWaypointControl.Instance.IssuePatrolOrder(f.C, universePosition, rotation);
                    }
                    else
                    {
                        // Without shift the old route is deleted first, so the new point becomes
                        // the whole route.
                        AIWaypointControl.Instance.DeleteRoute(f.C);
                        AIWaypointControl.Instance.IssuePatrolOrder(f.C, universePosition, rotation);
                    }
                }
            }
        }


        /// <summary>
        /// Move forces during the battle setup phase
        /// </summary>
        public static void BattleSetup(List<Force> fs, FrameOrderDrawer orderDrawer)
        {

            // What is the start CoM
            _multiOrderTransformation.Reset();
            // maxAlt starts at 100000 and drops to the lowest current maximum altitude of any
            // force that can be airborne.
            float maxAlt = 100000f;
            // The flag stays true only if no force in the list can be airborne; then the order is
            // ground-only at altitude 0.
            bool anyNotAirborne = true;
            foreach (Force force in fs)
            {
                _multiOrderTransformation.Add(new SimplePositionAndRotation(force.GetGamePositionOfForce(),force.GetGameRotationOfForce()));
                if (force.ForceCanBeAirborne)
                {
                    maxAlt = Mathf.Min(maxAlt, force.GetMaxAltitudeNow());
                    anyNotAirborne = false;
                }
            }
            if (anyNotAirborne)
            {
                // For example, airborne-capable forces with limits of 500 and 300 plus one ship
                // give maxAlt 300 and a false flag, while an all-ship group gives 0 and true.
                maxAlt = 0;
            }

            // Keep moving according to order position
            var stage = orderDrawer.CheckForOrder(null, maxAlt, _multiOrderTransformation.StartCOM, anyNotAirborne);

            // A null stage means the drawer has no order to give yet, so no force is moved.
            if (stage != null)
            {
                // Do the transformations
                _multiOrderTransformation.DoTransform(stage.Position, stage.Rotation);
                // i counts every force, structures included, because every force was added to the
                // transformation.
                int i = 0;
                foreach (Force force in fs)
                {

                    // Structures are not moved, but i still advances so the next force reads its
                    // own PRsOut entry.
                    if (force.GetConstructableType() == enumConstructableTypes.structure)
                    {
                        // Without this increment every later force would take the previous force's
                        // transformed pose.
                        i++;
                        continue;
                    }

                    // The pose is copied so RationaliseNewForcePosition can clamp the position
                    // without changing PRsOut.
                    Vector3 newPosition = _multiOrderTransformation.PRsOut[i].Position;
                    Quaternion newRotation = _multiOrderTransformation.PRsOut[i].Rotation;
                    
                    // A false result leaves the force where it is; a true result may carry a
                    // clamped position.
                    if (RationaliseNewForcePosition(force, ref newPosition))
                    {
                        // The force is placed immediately inside its fleet at the adjusted
                        // game-world pose.
                        AIWaypointControl.Instance.SetForcePositionAndRotationInFleetViaGameWorldPositionAndRotation(force, newPosition, newRotation);
                    }

                    i++;
                }
            }

        }


        /// <summary>
        /// Constrains a new force position during battle setup
        /// </summary>
        public static bool RationaliseNewForcePosition(Force f, ref Vector3 p)
        {
            // Work is done in universal coordinates, and p is rewritten from the result.
            Vector3d vecPos = PlanetList.MainFrame.FramePositionToUniversalPosition(p);
            float fMaxAlt = f.GetMaxAltitudeNow();

            // Get some global constraints
            float fMaxBSOffset = CampaignConstants.MaxDistanceFromFleetInBattleSetup;
            // Both limits come from campaign constants: the furthest a force may sit from its
            // fleet, and the nearest it may sit to an enemy.
            float fMinEnemyDist = CampaignConstants.MinDistanceFromEnemyForceInBattleSetup;

            // Constrain the engine isn't too far away from the parent
            Vector3d v3dParentPos = f.Fleet.Get_I_fleetCurrentPosition().GetUniversalPosition();
            // The offset from the fleet's universal position is converted to single precision,
            // limited through Vectors.UpperLimitOnDistance with fMaxBSOffset, and added back to
            // the fleet position.
            vecPos = v3dParentPos + Vectors.UpperLimitOnDistance((vecPos - v3dParentPos).ToSingle(), fMaxBSOffset);
            // p is updated here even if a later check returns false; callers use p only on true.
            p = PlanetList.MainFrame.UniversalPositionToFramePosition(vecPos);

            // Get the closest enemy force
            Force f_other = ForceManager.Instance.GetClosestForceToThisUniversePoint(vecPos, ff => (ff.FactionId != f.FactionId && ff.BattleInfo.IncludedInBattle));

            // Return solution depending upon whether the force can fly or not
            float fAlt = StaticTerrainAltitude.AltitudeForUniversalPosition(vecPos);

            // Heights
            if (p.y <= fAlt + 10f)
            {
                // At or below 10 above the terrain, forces that can fly are lifted to exactly
                // terrain plus 10 if their current ceiling allows it; otherwise the spot is
                // refused.
                if (f.ForceCanBeAirborne)
                {
                    // For example, terrain at 40 and a ceiling of 45 give p.y = 50 > 45, so the
                    // method returns false.
                    if (fMaxAlt >= fAlt + 10f) p.y = fAlt + 10f;
                    else return false;
                }
                else
                {
                    // Forces that cannot fly are set to the higher of terrain plus 10 and 0, so
                    // terrain at -50 gives 0 and terrain at 20 gives 30.
                    p.y = Mathf.Max(fAlt + 10f, 0f);
                }
            }

            // Distances
            Vector3 delState = (f_other.GetGamePositionOfForce() - p);
            // The height difference is zeroed, so only horizontal distance to the closest enemy
            // counts.
            delState.y = 0f;
            // The closest force from another faction that is included in the battle must be at
            // least fMinEnemyDist away horizontally, or the position is refused.
            if (delState.magnitude < fMinEnemyDist) return false;

            // Height and enemy distance both passed, so p can be used.
            return true;
        }

        /// <summary>
        /// Moves multiple forces in fleet movemode, or patrol mode
        /// </summary>
        public static void MultipleForceMoveOrder_KeepFormation(List<Force> fs, FrameOrderDrawer orderDrawer)
        {

            // What is the start CoM
            _multiOrderTransformation.Reset();
            // Same altitude rule as BattleSetup: the lowest ceiling among forces that can be
            // airborne, or 0 with a ground-only flag if none can.
            float maxAlt = 100000f;
            bool anyNotAirborne = true;
            foreach (Force force in fs)
            {
                _multiOrderTransformation.Add(new SimplePositionAndRotation(force.GetGamePositionOfForce(), force.GetGameRotationOfForce()));
                if (force.ForceCanBeAirborne)
                {
                    anyNotAirborne = false;
                    maxAlt = Mathf.Min(maxAlt, force.GetMaxAltitudeNow());
                }
            }
            // No airborne-capable force was found, so the drawer keeps the target at altitude 0.
            if (anyNotAirborne)
            {
                maxAlt = 0;
            }

            // Keep moving according to order position
            var stage = orderDrawer.CheckForOrder(null, maxAlt, _multiOrderTransformation.StartCOM, anyNotAirborne);

            if (stage != null)
            {

                // The voice line plays once for the group, before any orders go out.
                PlayVoiceForMove(fs);

                // Do the transformations
                _multiOrderTransformation.DoTransform(stage.Position, stage.Rotation);
                // i follows the same list order used to fill the transformation, so PRsOut[i] is
                // this force's new pose.
                int i = 0;
                foreach (Force force in fs)
                {
                    // Each force is routed by its own waypoint system, so one mixed selection can
                    // produce fleet moves, in-fleet shifts and patrol points.
                    ForceWaypointSystem waypoints = force.GetWaypointSystem();
                    // A flagship in FleetMove moves its whole fleet to the transformed pose,
                    // always as a single order whether or not shift is held, with 0 as the last
                    // argument.
                    if (force.IsFlagship && waypoints == ForceWaypointSystem.FleetMove)
                    {
                        force.Fleet.Get_I_fleetOrders().IssueMoveOrder(PlanetList.MainFrame.FramePositionToUniversalPosition(_multiOrderTransformation.PRsOut[i].Position), _multiOrderTransformation.PRsOut[i].Rotation, enumFleetOrderIssueType.single, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, 0);
                    }

                    else
                    {

                        // Non-flagship FleetMove forces are shifted inside their fleet only
                        // outside an active battle; any other system goes to
                        // IssuePatrolOrderToForce, which does nothing unless the force's AI is in
                        // patrol mode.
                        if (waypoints == ForceWaypointSystem.FleetMove)
                        {
                            if (!BattleOrchestrator.Active) AIWaypointControl.Instance.IssueForcePositionAndRotationInFleetOrderViaGameWorldPositionAndRotation(force, _multiOrderTransformation.PRsOut[i].Position, _multiOrderTransformation.PRsOut[i].Rotation);
                        }
                        else IssuePatrolOrderToForce(force, PlanetList.MainFrame.FramePositionToUniversalPosition(_multiOrderTransformation.PRsOut[i].Position), _multiOrderTransformation.PRsOut[i].Rotation);
                    }
                    // The index advances for every force, including those that got no order, so
                    // later forces stay paired with their poses.
                    i++;
                }
            }
        }

        /// <summary>
        /// Plays VO
        /// </summary>
        static void PlayVoiceForMove(List<Fleet> Fs)
        {
            // The travel restrictions of every force in every fleet are gathered, and
            // SelectOneRestriction picks the single one used to choose the "Move" voice line.
            ForceTravelRestrictions restriction = ForceHelper.SelectOneRestriction(Fs.SelectMany(_f => _f.forces).Select(t=>t.TravelRestrictions).ToList());
            AiSoundPlayer.PlayAiVoice(restriction, "Move");
        }

        /// <summary>
        /// Plays VO
        /// </summary>
        static void PlayVoiceForMove(Fleet F)
        {
            // One fleet's forces feed the same selection, so the voice matches what kinds of craft
            // the fleet holds.
            ForceTravelRestrictions restriction = ForceHelper.SelectOneRestriction(F.forces.Select(t => t.TravelRestrictions).ToList());
            AiSoundPlayer.PlayAiVoice(restriction, "Move");
        }

        /// <summary>
        /// Plays VO
        /// </summary>
        static void PlayVoiceForMove(Force f)
        {
            // A single force plays its own travel restriction's "Move" voice line directly,
            // without any selection step.
            AiSoundPlayer.PlayAiVoice(f.TravelRestrictions, "Move");
        }

        /// <summary>
        /// Plays VO
        /// </summary>
        static void PlayVoiceForMove(List<Force> fs)
        {
            // The selected forces' travel restrictions are narrowed to one before the voice line
            // plays.
            ForceTravelRestrictions restriction = ForceHelper.SelectOneRestriction(fs.Select(t => t.TravelRestrictions).ToList());
            AiSoundPlayer.PlayAiVoice(restriction, "Move");
        }


        #endregion

    }
}
