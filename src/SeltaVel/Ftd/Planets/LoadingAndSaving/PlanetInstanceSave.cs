/*
 * Writes the live game state back into InstanceSpecification.i ahead of a save. Fleets from the
 * instance data that have already spawned, or whose spawn time has passed, are dropped. Every live
 * fleet in FleetManager is then rebuilt as a world-state fleet under its faction. Player
 * positions, territory ownership, game time and explored fog of war are captured next, and the
 * custom code module's PriorToSave hook runs last. PlanetInstanceLoad reads these same fields back
 * when the instance loads.
 */
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Fow;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.Ftd.Planets.LoadingAndSaving
{
    public class PlanetInstanceSave
    {
        public static void PopulateInstance()
        {
            foreach (InstanceFaction faction in InstanceSpecification.i.Factions.Factions)
            {
                // Only fleets still waiting to spawn are kept. For example, at GameTime 600 a
                // fleet with SpawnTime 300 is removed, while one with SpawnTime 900 stays. Fleets
                // marked Spawned also go, since live fleets are added again below.
                faction.Fleets.Fleets.RemoveAll(t => t.SpawnTime < InstanceSpecification.i.Progression.GameTime);
                faction.Fleets.Fleets.RemoveAll(t => t.Spawned);
            }
            foreach (Fleet fleet in FleetManager.Instance.fleets)
            {
                // Null slots are skipped, and a fleet whose faction id matches no faction is
                // logged and left unsaved.
                if (fleet == null)
                {
                    continue;
                }
                FactionSpecificationFaction fleetFaction = FactionSpecifications.i.GetFaction(fleet.FactionId);
                if (fleetFaction == null)
                {
                    AdvLogger.LogError("A fleet with no team cannot be saved under the current system");
                    continue;
                }
                //add to specific faction
                fleetFaction.InstanceFleets.AddFleetToSave(FleetForceSaveSynch.ConstructWorldStateFleet(fleet, FleetForceSaveSynch.ConstructionReason.Saving));
            }

            // Adventures clear every faction's saved player positions first, so only the positions
            // recorded below remain. Other modes keep their existing entries.
            if (InstanceSpecification.i.Header.IsAdventure)
            {
                foreach (InstanceFaction faction in InstanceSpecification.i.Factions.Factions)
                {
                    faction?.Players?.ClearPlayerSavedPositions();
                }
            }
            
            // Disconnected means local play. The local avatar is recorded under the profile's
            // display name and profile name, the same pair SpawnPlayer looks up. Nothing is stored
            // when there is no local position object.
            if (Net.IsDisconnected)
            {
                var fac = InstanceSpecification.i.Factions.GetFaction(GAME_STATE.MyTeam);
                if (fac != null && StaticPlayers.GetLocalPlayer_GlobalPositionObject() != null)
                {
                    fac.Players.AddPlayerPosition(new WorldSpecificationFactionPlayerSpawnInfo
                    {
                        Identifier1 = ProfileManager.Instance.GetDisplayName(),
                        Identifier2 = ProfileManager.Instance.GetProfileName(),
                        Position = StaticPlayers
                            .GetLocalPlayer_GlobalPositionObject()
                            .GetCoord()
                            .UniversalPosition,
                        Rotation = StaticPlayers.GetLocalPlayer_Rotation()
                    });
                }
            }
            else
            {
                // Otherwise every client with a live avatar is recorded, using its display name in
                // both identifier slots. Clients whose faction isn't in the instance are skipped.
                foreach (ClientData cD in FromTheDepths.Multiplayer.MultiplayerManager.Instance.Players.ClientData)
                {
                    if (cD != null && cD.RuntimeInfo.PS != null)
                    {
                        InstanceFaction fac = InstanceSpecification.i.Factions.GetFaction(cD.TeamInfo.FactionId);
                        if (fac == null)
                        {
                            continue;
                        }
                        fac.Players.AddPlayerPosition(new WorldSpecificationFactionPlayerSpawnInfo
                        {
                            Identifier1 = cD.DisplayName,
                            Identifier2 = cD.DisplayName,
                            Position = cD.RuntimeInfo.PS.GlobalPosition.GetCoord().UniversalPosition,
                            Rotation = cD.RuntimeInfo.PS.transform.rotation
                        });
                        AdvLogger.LogInfo(
                            $"Saved {cD.DisplayName} at {cD.RuntimeInfo.PS.transform.position}, {cD.RuntimeInfo.PS.transform.rotation}");
                    }
                }
            }
            
            InstanceSpecification.i.Territory.SaveMapBoardSectionOwnership();
            InstanceSpecification.i.Progression.GameTime = GameTimer.Instance.GameTime;
            InstanceSpecification.i.Progression.FoWExplored = FoWManager.Instance.GetExplored();

            if (InstanceSpecification.i.CustomCodeObject != null)
            {
                // The hook runs after everything else is captured. It receives
                // CustomScriptSaveData, which LoadInstance later passes to
                // LoadBeforeInstanceLoaded and AfterLoad.
                InstanceSpecification.i.CustomCodeObject.PriorToSave(InstanceSpecification.i.Header.CommonSettings.CustomScriptSaveData);
            }
        }
    }
}
