/*
 * Builds the running scene for the instance held in InstanceSpecification.i, in the fixed sequence
 * driven by LoadInstance. The optional custom code module gets its pre-load hooks first. Then the
 * player or players are spawned, forces with no design source are culled, and fleets due at time
 * zero are spawned. After that, resource zones and warp gates are created, players are seated in
 * chairs, game time, relationships and territory are applied, and markers are instantiated. The
 * SpawnReason.Fresh flag chooses between first-time hooks and hooks fed the saved custom script
 * data, and a fresh load also clears stale event triggers. All steps read and write shared
 * singletons such as InstanceSpecification.i, Planet.i and ForceManager, so the chair steps run
 * only after SpawnFleets has had its chance to create forces.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.FromTheDepths.Planets;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.Ftd.Avatar.ResourceStorage;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.CustomCode;
using SeltaVel.Ftd.Planets.Instances.Events;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.Fow;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups;
using SeltaVel.Ftd.Planets.Instances.Markers;
using SeltaVel.Ftd.Planets.Instances.Progression;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Game;
using SeltaVel.PlayerProfiles;
using SeltaVel.Profiling;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.Ftd.Planets.LoadingAndSaving
{
    public class PlanetInstanceLoad
    {
        /// <summary>
        /// The Fresh and non-Fresh branches are exclusive, and BeforeInstanceLoadedEveryTime runs
        /// in both cases. With a null module every hook is skipped through the ?. calls, and the
        /// instance keeps whatever CustomCodeObject it already had.
        /// </summary>
        public static void LoadInstance(SpawnReason spawnReason, IInstanceCustomCode customCodeModule = null)
        {
            if (spawnReason.HasFlag(SpawnReason.Fresh))
            {
                customCodeModule?.BeforeInstanceLoadedForFirstTime();
            }
            else
            {
                // On a reload the module receives the CustomScriptSaveData stored in the header,
                // which PlanetInstanceSave filled through PriorToSave, before anything is spawned.
                customCodeModule?.LoadBeforeInstanceLoaded(InstanceSpecification.i.Header.CommonSettings.CustomScriptSaveData);
            }
            customCodeModule?.BeforeInstanceLoadedEveryTime();
            
            // The player goes first because SpawnPlayer also sets the main frame's universe
            // coordinates before fleets, zones and markers are created.
            SpawnPlayer();

            // Culling must come before SpawnFleets so that forces with nowhere to load a design
            // from are never handed to the spawner.
            CullErroniousFleets();

            SpawnFleets(spawnReason);

            SpawnResourceZones();

            // These are two separate checks rather than an else-if, but the header holds a single
            // Type, so at most one of them runs.
            if (InstanceSpecification.i.Header.Type == InstanceType.Mission)
            {
                PlacePlayerInChair_Mission();
            }
            if (InstanceSpecification.i.Header.Type == InstanceType.Multiplayer)
            {
                PlacePlayersInChairs_Multiplayer();
            }

            // Runs after spawning so that the game time and territory come from the instance's
            // saved progression.
            AssignRelationsTerritoryAndGameTime();

            SpawnMarkers();

            // A fresh start should begin with no event triggered, so any event saved as triggered
            // is logged with the instance name and reset. A reload keeps triggered flags as they
            // were saved.
            if (spawnReason.HasFlag(SpawnReason.Fresh))
            {
                foreach (InstanceEvent t in InstanceSpecification.i.EventSystem.Events)
                {
                    if (!t.Triggered)
                    {
                        continue;
                    }
                    AdvLogger.LogWarning($"Event had been triggered in fresh load of {InstanceSpecification.i.Header.Name}. Resetting now.");
                    t.Triggered = false;
                }
            }
            
            // The module is stored only after all spawning, so PlanetInstanceSave can call its
            // PriorToSave hook later on. A null module leaves the previous object in place.
            if (customCodeModule != null)
            {
                InstanceSpecification.i.CustomCodeObject = customCodeModule;
            }

            // Fresh loads get OnStart and reloads get AfterLoad with the saved script data. Begin
            // is called last in both cases.
            if (spawnReason.HasFlag(SpawnReason.Fresh))
            {
                customCodeModule?.OnStart();
            }
            else
            {
                customCodeModule?.AfterLoad(InstanceSpecification.i.Header.CommonSettings.CustomScriptSaveData);
            }
            customCodeModule?.Begin();
        }

        /// <summary>
        /// Under unit testing no marker objects are created, so InGameMarker stays unset on every
        /// marker.
        /// </summary>
        private static void SpawnMarkers()
        {
            if (Constants.Get.IsUnitTesting)
            {
                return;
            }
            foreach (InstanceMarker h in InstanceSpecification.i.MarkerSystem.Markers)
            {

                InGameMarker inGameMarker = null;
                // Ring markers get the ring prefab. Every other MarkerType falls back to the flare
                // prefab.
                if (h.Type == MarkerType.Ring)
                {
                    inGameMarker = R_Gameplay.InGameMarkerRing.InstantiateACopy();
                }
                else
                {
                    inGameMarker = R_Gameplay.InGameMarkerFlare.InstantiateACopy();
                }
                inGameMarker.Setup(h);
                // The created object is linked back onto the instance marker so the marker data
                // can reach its scene object.
                h.InGameMarker = inGameMarker;
            }
        }

        private static void AssignRelationsTerritoryAndGameTime()
        {
            GameTimer.Instance.GameTime = InstanceSpecification.i.Progression.GameTime;
            // Replacing the table with a deep copy of itself means later changes to relationships
            // act on a separate object from the one that was loaded.
            InstanceSpecification.i.Factions.Relationships = InstanceSpecification.i.Factions.Relationships.DeepCopy();
            // Territory is mapped onto the world's board layout before AssignCampaignTerritory
            // runs.
            InstanceSpecification.i.Territory.AssignToMapBoardSection(WorldSpecification.i.BoardLayout);
            InstanceSpecification.i.Factions.AssignCampaignTerritory();
        }

        /// <summary>
        /// Chooses a start position and rotation for each kind of instance. The defaults are the
        /// universe origin and the identity rotation when no source supplies one. The main frame is
        /// moved to that position before the avatar is positioned.
        /// </summary>
        private static void SpawnPlayer()
        {
            PlayerSetupBase playerSetupBase = null;
            InstanceSpawnPoint instanceSpawnPoint = null;
            Vector3d zero = Vector3d.Zero;
            Quaternion identity = Quaternion.identity;
            if (InstanceSpecification.i.Header.IsSinglePlayerCampaign || InstanceSpecification.i.Header.IsSinglePlayerDesigner || InstanceSpecification.i.Header.IsSingleplayerAdventure)
            {
                // Single-player campaign, designer and adventure instances look for a saved
                // position keyed by the profile's display name and profile name. Only an adventure
                // with no saved position falls back to the first preset player entry. Any other
                // case stays at the origin.
                if (!InstanceSpecification.i.GetFirstActivePlayerFaction(true).Players.GetPlayerPosition(ref zero, ref identity, ProfileManager.Instance.GetDisplayName(), ProfileManager.Instance.GetProfileName()))
                {
                        if (InstanceSpecification.i.Header.IsSingleplayerAdventure && InstanceSpecification.i.GetFirstActivePlayerFaction(true).Players.PlayerInfoCount > 0)
                        {
                            var presetPlayerPos = InstanceSpecification.i.GetFirstActivePlayerFaction(true).Players.PersistentPlayerInfo[0];
                            zero = presetPlayerPos.Position;
                            identity = presetPlayerPos.Rotation;
                        }
                }

                CoordFrameController.Instance.SetMainFrameUniverseCoords(zero);

                // Under unit testing only the frame is moved and no avatar is spawned.
                if (!Constants.Get.IsUnitTesting)
                {
                    playerSetupBase = StaticPlayers.SpawnPlayer();
                    playerSetupBase.PositionUsingUniversalPosition(zero, identity);
                }
            }
            else if (InstanceSpecification.i.Header.IsSinglePlayerMission)
            {
                // Missions take the spawn point choice and the bought resources from the mission's
                // persistence record. If no spawn point resolves, the avatar starts at the origin.
                InstancePersistence peristentInfo = Planet.i.InstancePersistenceStorage.GetPeristentInfo(InstanceSpecification.i.Header.Id, InstanceType.Mission);
                instanceSpawnPoint = InstanceSpecification.i.GetFirstActivePlayerFaction(true).Players.GetSpawnPoint(peristentInfo.PlayerSetup.SpawnPointSelection);
                if (instanceSpawnPoint != null)
                {
                    instanceSpawnPoint.GetUniversePosition(InstanceSpecification.i, ref zero);
                    instanceSpawnPoint.GetWorldRotation(ref identity);
                }
                CoordFrameController.Instance.SetMainFrameUniverseCoords(zero);
                playerSetupBase = StaticPlayers.SpawnPlayer();
                playerSetupBase.PositionUsingUniversalPosition(zero, identity);
                ResourcePacket resourcesBought = peristentInfo.PlayerSetup.ResourcesBought;
                TeamResourceStore resourceStore = InstanceSpecification.i.GetFirstActivePlayerFaction(false).ResourceStore;
                // Only the material quantity is copied from the bought packet, and it overwrites
                // the store's current amount.
                resourceStore.iMaterial.Quantity = resourcesBought.Material;
                cResourceStorage.i.SetGive(PlayerResourceProcurementMode.Give);
            }
            else if (InstanceSpecification.i.Header.IsAnyMultiplayer)
            {
                // Multiplayer moves the frame to the header's reference frame and shifts only the
                // camera to that point, converted into frame coordinates.
                AdvLogger.LogEvent("Setting frame coord to " + InstanceSpecification.i.Header.CommonSettings.ReferenceFrame.ToStringInteger() + ".");
                CoordFrameController.Instance.SetMainFrameUniverseCoords(InstanceSpecification.i.Header.CommonSettings.ReferenceFrame);
                FromTheDepths.Multiplayer.MultiplayerManager.Instance.PlayerSpawner.MoveJustCameraIfFound(PlanetList.MainFrame.UniversalPositionToFramePosition(InstanceSpecification.i.Header.CommonSettings.ReferenceFrame));
                // Avatars are spawned only on the server and only when AvatarAvailability is All.
                // Null entries in ClientData are skipped.
                if (InstanceSpecification.i.Header.CommonSettings.AvatarAvailability == AvatarAvailability.All && Net.IsServer)
                {
                    for (int i = 0; i < FromTheDepths.Multiplayer.MultiplayerManager.Instance.Players.ClientData.Length; i++)
                    {
                        ClientData clientData = FromTheDepths.Multiplayer.MultiplayerManager.Instance.Players.ClientData[i];
                        if (clientData != null)
                        {
                            InstanceFaction fac = InstanceSpecification.i.Factions.GetFaction(clientData.TeamInfo.FactionId);
                            // A client whose chosen spawn point matches none of its faction's takes
                            // the first one, where the lobby marks it; null only when there is none.
                            instanceSpawnPoint = fac.Players.GetSpawnPoint(clientData.Preferences.SpawnPointId, true);
                            Vector3d vector3d = Vector3d.Zero;
                            Quaternion quaternion = Quaternion.identity;
                            // In a campaign or adventure, a client that picked no spawn point
                            // resumes its saved position. The lookup uses the display name for
                            // both identifiers, which matches how PlanetInstanceSave writes
                            // multiplayer positions. Otherwise the spawn point gives the pose, and
                            // with neither the client spawns at the origin.
                            if ((InstanceSpecification.i.Header.IsMultiplayerCampaign || InstanceSpecification.i.Header.IsMultiplayerAdventure) && clientData.Preferences.SpawnPointId == ObjectId.NoLinkage)
                            {
                                InstanceSpecification.i.Factions.GetFaction(clientData.TeamInfo.FactionId).Players.GetPlayerPosition(ref vector3d, ref quaternion, clientData.DisplayName, clientData.DisplayName);
                            }
                            else if (instanceSpawnPoint != null)
                            {
                                instanceSpawnPoint.GetUniversePosition(InstanceSpecification.i, ref vector3d);
                                instanceSpawnPoint.GetWorldRotation(ref quaternion);
                            }

                            FromTheDepths.Multiplayer.MultiplayerManager.Instance.PlayerSpawner.SpawnPlayer(vector3d, quaternion, clientData.NetworkPlayer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every force that has nowhere to load its design from. A force with a DesignId
        /// stays only while that faction design still exists. A force without a DesignId must have
        /// an assigned blueprint, or a transfer system identifier or external file index other than
        /// -1.
        /// </summary>
        private static void CullErroniousFleets()
        {
            foreach (WorldStateFleet item in InstanceSpecification.i.Factions.AllFleets())
            {
                for (int i = 0; i < item.ForceCount; i++)
                {
                    WorldStateForce worldStateForce = item.Forces[i];
                    if (worldStateForce.DesignId != FactionObjectId.NoLinkage)
                    {
                        WorldSpecificationFactionDesign designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction(worldStateForce.DesignId);
                        if (designOfFaction == null)
                        {
                            // Removing while indexing forwards needs the i-- so that the force
                            // which slides into slot i is checked next. For example, removing
                            // index 2 of 5 turns the old index 3 into the new index 2.
                            item.Forces.RemoveAt(i);
                            i--;
                            AdvLogger.LogWarning("No design found for force \"" + worldStateForce.Name + "\" so force being removed from fleet \"" + item.Name + "\".");
                        }

                        // A force with a DesignId never falls through to the blueprint checks,
                        // whether or not it was removed.
                        continue;
                    }

                    if (worldStateForce.BlueprintAssigned != null || worldStateForce.TransferSystemBlueprintIdentifier != -1 || worldStateForce.ExternalFileSourceBlueprintSaveIndex != -1)
                    {
                        continue;
                    }
                    item.Forces.RemoveAt(i);
                    i--;
                    // Multiplayer maps skip the warning, but the force is removed either way.
                    if (!InstanceSpecification.i.Header.IsMultiplayerMap)
                    {
                        AdvLogger.LogWarning("Force " + worldStateForce.Name + " references no design or external file source blueprint save index. As this force has nowhere to get design information from it will not load correctly. Design probably removed from planet file.");
                    }
                }
            }
        }

        private static void SpawnFleets(SpawnReason spawnReason)
        {
            // Only fleets with a SpawnTime of exactly zero are spawned at load; fleets with later
            // times stay in the instance data. They are passed together as one list along with the
            // spawn reason.
            FleetForceSaveSynch.SpawnAllFleetsThenAssignTheirWaypoints(InstanceSpecification.i.Factions.AllFleets().Where(t => t.SpawnTime == 0f).ToList(), spawnReason);
        }

        private static void SpawnResourceZones()
        {
            // Real zone objects are built outside unit testing and FakeResourceZone objects inside
            // it. Warp gates spawn in both cases.
            foreach (MapResourceZone listRz in InstanceSpecification.i.ResourceZones.Zones)
            {
                if (!Constants.Get.IsUnitTesting)
                {
                    GetRealResourceZone(listRz);
                }
                else
                {
                    new FakeResourceZone(listRz);
                }
            }

            foreach (MapWarpGate warpGate in InstanceSpecification.i.Adventure.WarpGates)
            {
                warpGate.SpawnGameObject();
            }
        }

        private static void GetRealResourceZone(MapResourceZone MRZ)
        {
            // Instantiates the zone prefab at the zone's game position with no rotation, files it
            // under the "Resource Zones" group, and copies over the map data and radius.
            ResourceZone resourceZone = R_Gameplay.ResourceZone.InstantiateACopy(MRZ.GamePosition, Quaternion.identity);
            TransformOrganiser.Instance.Organise(resourceZone.transform, "Resource Zones");
            resourceZone.MapResourceZone = MRZ;
            resourceZone.Radius = MRZ.Radius;
        }

        /// <summary>
        /// Seats the local player only when the mission's chosen spawn point is tied to a force and
        /// wants a chair. That force must also be found with a construct holding at least one
        /// chair, and the Count check guards the chair lookup.
        /// </summary>
        private static void PlacePlayerInChair_Mission()
        {
            InstanceSpawnPoint instanceSpawnPoint = null;
            InstancePersistence peristentInfo = Planet.i.InstancePersistenceStorage.GetPeristentInfo(InstanceSpecification.i.Header.Id, InstanceType.Mission);
            instanceSpawnPoint = InstanceSpecification.i.GetFirstActivePlayerFaction(true).Players.GetSpawnPoint(peristentInfo.PlayerSetup.SpawnPointSelection);
            if (instanceSpawnPoint != null && instanceSpawnPoint.ReferenceFrame == SpawnPointReference.Force && instanceSpawnPoint.ChairSpawnDesired)
            {
                Force forceByID = ForceManager.Instance.GetForceByID(instanceSpawnPoint.ForceId);
                if (forceByID != null && forceByID.C != null && forceByID.C.iBlockTypeStorage.ChairStore.Count > 0)
                {
                    forceByID.C.iBlockTypeStorage.ChairStore.GetWithMod(instanceSpawnPoint.ChairIndex).Secondary(StaticPlayers.GetLocalPlayer_Transform());
                }
            }
        }

        /// <summary>
        /// Runs server-side only, for clients whose spawn point wants a chair and whose avatar
        /// already exists. For each one it queues an RPC asking that avatar's sMovement to enter a
        /// chair on the spawn point's force. Avatars without sMovement are logged as errors.
        /// </summary>
        private static void PlacePlayersInChairs_Multiplayer()
        {
            if (Net.IsServer && InstanceSpecification.i.Header.CommonSettings.AvatarAvailability == AvatarAvailability.All)
            {
                for (int i = 0; i < FromTheDepths.Multiplayer.MultiplayerManager.Instance.Players.ClientData.Length; i++)
                {
                    ClientData CD = FromTheDepths.Multiplayer.MultiplayerManager.Instance.Players.ClientData[i];
                    if (CD != null)
                    {
                        InstanceFaction fac = InstanceSpecification.i.Factions.GetFaction(CD.TeamInfo.FactionId);
                        InstanceSpawnPoint spawn = fac.Players.GetSpawnPoint(CD.Preferences.SpawnPointId, true);
                        if (spawn != null && spawn.ChairSpawnDesired)
                        {
                            if (CD.RuntimeInfo.PS != null)
                            {
                                Force forceToSpawnOn = ForceManager.Instance.GetForceByID(spawn.ForceId);
                                if (forceToSpawnOn != null && forceToSpawnOn.C != null && forceToSpawnOn.C.iBlockTypeStorage.ChairStore.Count > 0)
                                {
                                    if (CD.RuntimeInfo.PS.GetComponent<sMovement>())
                                    {
                                        Coms.AddRpc(new RpcRequest(n =>
                                        {
                                        })
                                        {
                                            // The lambda captures CD, forceToSpawnOn and spawn,
                                            // which are declared inside the loop body. Each queued
                                            // request therefore keeps its own client's values
                                            // whenever it is invoked.
                                            FnOnCall = () => CD.RuntimeInfo.PS.GetComponent<sMovement>().unnetworked_Server_RequestToEnterChair(forceToSpawnOn.C.iBlockTypeStorage.ChairStore.GetWithMod(spawn.ChairIndex))
                                        });
                                    }
                                    else
                                    {
                                        AdvLogger.LogError("Unknown server movement type");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
