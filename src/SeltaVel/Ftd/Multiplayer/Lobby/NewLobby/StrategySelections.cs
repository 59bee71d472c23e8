/*
 * Holds the strategy lobby's selected fleet and force, keeping the force in step when the fleet
 * changes.
 */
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
using SeltaVel.Localisation.Runtime;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
    public class StrategySelections
    {
        /// <summary>
        /// Setting a different fleet clears the force and then selects that fleet's flagship, or
        /// its first force if none is the flagship; setting null clears both. Setting the same
        /// non-null fleet again instead centres the map camera on it and leaves the force as it
        /// was.
        /// </summary>
        public WorldStateFleet SelectedFleet
        {
            get { return this.__selectedFleet; }
            set
            {
                if (this.__selectedFleet != value)
                {
                    // When switching fleets, deselect any force
                    this.__selectedForce = null;

                    this.__selectedFleet = value;

                    if (value != null)
                    {
                        // For example, with forces A and flagship B it picks B. With A and B and
                        // no flagship it picks A. An empty fleet leaves no force selected.
                        WorldStateForce f =
                            value.Forces.FirstOrDefault (
                                                         // Select the existing flagship
                                                         t => t.IsFlagship) ??
                            value.Forces.FirstOrDefault();
                        if (f != null)
                        {
                            this.__selectedForce = f;
                        }
                    }
                }
                else
                {
                    if (value != null)
                    {
                        MapCameraControl.Instance.CentreOnUniversePosition (value.Position);
                    }
                }
            }
        }

        /// <summary>
        /// Written directly, with no check that the force belongs to SelectedFleet. Setting a
        /// different fleet afterwards would replace it.
        /// </summary>
        public WorldStateForce SelectedForce
        {
            get { return this.__selectedForce; }
            set { this.__selectedForce = value; }
        }

        private WorldStateFleet __selectedFleet = null;

        private WorldStateForce __selectedForce = null;
    }
}
