/*
 * Turns spawn requests into constructs on the server and tracks them until clients report back.
 * Clients forward their requests to the server. The server queues them and on each update starts a
 * queued request once its source allows: planet requests at once, transfer-database requests only
 * after the blueprint transfer has reached every connection. Starting a request builds or places
 * the blueprint locally, allocates a NetworkViewID, stores both under the request identifier and
 * sends BeginSpawnRequest. Reports then come back through _Server_BlueprintSpawned, which hands
 * that view id to the stored construct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Multiplayer.Transfers.Outgoing;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.ExplodingTexts;
using UnityEngine;
using Input = UnityEngine.Input;
using Object = UnityEngine.Object;

namespace SeltaVel.Ftd.Multiplayer.Requests
{
    public class SpawnRequestManager
    {
        /// <summary>
        /// Localisation file for the on-screen "Spawned" and "Retrofitted" texts, loaded once in
        /// the static constructor.
        /// </summary>
        public static ILocFile _locFile;

        private static SpawnRequestManager _instance;

        /// <summary>
        /// Requests already started, looked up by identifier in GetForceIdForSpawnId and
        /// _Server_BlueprintSpawned.
        /// </summary>
        private readonly InProgressSpawnStore _spawnStore = new InProgressSpawnStore();
        /// <summary>
        /// Server-side queue; each update filters it by SentOutForSpawning, and this class never
        /// removes entries from it.
        /// </summary>
        private readonly ServerSpawnRequestHolder _spawnBacklog = new ServerSpawnRequestHolder();


        static SpawnRequestManager()
        {
            _instance = null;
            _locFile = Loc.GetFile("Multiplayer_SpawnRequestManager");

        }

        #region Properties
        public static SpawnRequestManager Instance
        {
            // Created on first access, and creating it subscribes Update to the game update event,
            // so the backlog is only polled once something has touched Instance.
            get { return _instance ?? (_instance = new SpawnRequestManager()); }
        }
        #endregion


        private SpawnRequestManager()
        {
            GameEvents.UpdateEvent.RegWithEvent(Update);
        }

        public bool GetForceIdForSpawnId(int spawnRequestIdentifier,out int id)
        {
            // Both failure paths leave -1 in the out value. Example: a prefab request stores a
            // null construct, so its identifier returns false and -1 even though it is in the
            // store.
            id = -1;
            SpawnRequestProgress retrievedSpawnProgress = _spawnStore.GetById(spawnRequestIdentifier);
            if (retrievedSpawnProgress != null)
            {
                if (retrievedSpawnProgress.C != null)
                {
                    id = retrievedSpawnProgress.C.Main.GetForceID().Id;
                    return true;
                }
            }

            return false;
        }

        #region Server

        private void Update(ITimeStep dt)
        {


            // Only the server works through the backlog; on clients NewSpawnRequest never adds to
            // it.
            if (Net.IsServer)
            {

                // Starting a request sets SentOutForSpawning, so this filter lets each request
                // through once. Requests still waiting on their transfer, or whose outgoing
                // transfer is not found, stay eligible and are checked again on the next update.
                foreach (var requestWaitingToBeSpawned in _spawnBacklog.QueuedRequests.Where(t => !t.SentOutForSpawning))
                {
                    if (requestWaitingToBeSpawned.Source == SpawnSource.Planet)
                    {
                        //Spawn is an acceptable design, so we tell players to start preparing for the spawn
                        ServerCode_BeginRequest(requestWaitingToBeSpawned);

                    }
                    else if (requestWaitingToBeSpawned.Source == SpawnSource.TransferDatabaseRetrofit)
                    {
                        TransferRequestOutgoing outgoing = BlueprintTransfer.Instance.Outgoing.GetRequestById(requestWaitingToBeSpawned.TransferRequested);
                        if (outgoing != null)
                        {
                            //If transfer has been transfered to all clients, and we get the confirmation from all clients, then we will go ahead with the spawn
                            if (outgoing.Receipts.TransferredToAllConnections())
                            {
                                ServerCode_BeginRetrofitRequest(requestWaitingToBeSpawned);
                            }

                        }

                    }
                    else
                    {
                        TransferRequestOutgoing outgoing = BlueprintTransfer.Instance.Outgoing.GetRequestById(requestWaitingToBeSpawned.TransferRequested);
                        if (outgoing != null)
                        {
                            //If transfer has been transfered to all clients, and we get the confirmation from all clients, then we will go ahead with the spawn
                            if (outgoing.Receipts.TransferredToAllConnections())
                            {
                                ServerCode_BeginRequest(requestWaitingToBeSpawned);
                            }

                        }
                    }

                }
            }


        }

        /// <summary>
        /// On the server the new spawn request is queued; on a client it is sent to the server
        /// </summary>
        public void NewSpawnRequest(SpawnRequest newRequest)
        {
            if (Net.IsServer)
                _spawnBacklog.Add(newRequest);
            else
                Coms.AddRpc(new RpcRequest(n => ClientOutgoingRpcs.RequestSpawn(n, newRequest)));

        }



        /// <summary>
        /// The server has accepted the player's request, so we need to update him with a message.
        /// from here, we can begin spawning the blueprint.
        /// </summary>
        private void ServerCode_BeginRequest(SpawnRequest R)
        {
            // Silent requests skip the overlay text but otherwise spawn the same way.
            if (!R.Silent)
            {
                ExplodingTextOverlay.GetSingleton().DisplayText(_locFile.Format("Display_Spawned", "{0}Spawned", R.GetBlueprint().blueprintName), 3f, 0.5f);
            }

            // Marked before any building, so Update will not start this request again even if
            // construction below yields null.
            R.SentOutForSpawning = true;
            // Clients receive this view id through BeginSpawnRequest, and _Server_BlueprintSpawned
            // later assigns it to the construct.
            NetworkViewID networkViewIdSent = Network.AllocateViewID();

            AllConstruct c;
            if (R.Source == SpawnSource.TransferDatabaseSubObject)
            {
                // The sub-object is added onto the construct resolved from the request's
                // reference-frame view id, at the request position converted to Vector3i. Team and
                // resource cost are applied only if it was built.
                c = BuildChecks.AddSubConstruct(NetworkViewConverter.NVID2C(R.ReferenceFrameViewId), (Vector3i)R.WorldPosition.ToSingle(), R.WorldRotation, R.GetBlueprint(), false); 
                if (c != null)
                {
                    mBuild.Instance.SetTeam(R.TeamToSpawnOn, c.MainThreadPosition);
                    mBuild.Instance.ChargeResourceCost(R.GetBlueprint().CalculateResourceCost(ValueQueryType.None));
                }
            }
            else if (R.Source == SpawnSource.TransferDatabasePrefab)
            {
                // A prefab places loose blocks instead of a construct, so the progress entry holds
                // null. The placed positions go to the request's PrefabCommand when one is set.
                c = null;
                IList<Vector3i> placedBlocks = PrefabSaveAndLoad.PlacePrefabLocal(R.GetBlueprint(), NetworkViewConverter.NVID2C(R.ReferenceFrameViewId), R.WorldRotation
                                                                   , R.WorldPosition.ToInt(), R.TeamToSpawnOn, R.Mirror, false);
                R.PrefabCommand?.SetPlacedBlocks(placedBlocks);
            }
            else
            {
                SpawnInstructions spawnInstructions = SpawnInstructions.None;

                // The instance setting picks the default instructions; a mode outside these three
                // cases leaves None. Example: ForceDamage gives ForceDamage | WipeState.
                switch (InstanceSpecification.i.Header.CommonSettings.ConversionDamageModeForNewSpawns)
                {
                    case ConversionDamageMode.IgnoreDamage:
                        spawnInstructions = SpawnInstructions.IgnoreDamage | SpawnInstructions.PrepareForAction;
                        break;
                    case ConversionDamageMode.ForceDamage:
                        spawnInstructions = SpawnInstructions.ForceDamage | SpawnInstructions.WipeState;
                        break;
                    case ConversionDamageMode.RetainDamage:
                        spawnInstructions = SpawnInstructions.MaintainState;
                        break;
                }

                // Any non-None instructions on the request replace the default entirely instead of
                // combining with it.
                if (R.SpawningInstructions != SpawnInstructions.None)
                {
                    spawnInstructions = R.SpawningInstructions;
                }

                BlueprintInitialisation bci = new BlueprintInitialisation();


                c = bci.Run(new BlueprintPositioning(R.WorldPosition, R.GameWorldRotation)
                              , new Blueprint2Construct(R.GetBlueprint(), spawnInstructions) { AssignNameToForce = true }, R.TeamToSpawnOn);

                // The fleet and force ids are written onto the request before the RPC below is
                // created, and that RPC is handed the same request object.
                R.FleetIdToUse = c.Main.GetFleet().Id;
                R.ForceIdToUse = c.Main.GetForce().Id;


            }

            // The entry is stored before the RPC request is added, so it already exists when any
            // client reports this identifier.
            _spawnStore.Add(new SpawnRequestProgress(R.Identifier, c, networkViewIdSent));

            Coms.AddRpc(new RpcRequest(n => ServerOutgoingRpcs.BeginSpawnRequest(n, R, networkViewIdSent)));

        }

        private void ServerCode_BeginRetrofitRequest(SpawnRequest R)
        {
            Force force = ForceManager.Instance.GetForceByID(R.ForceIdToUse);
            // A missing force still marks the request as sent, so later Update passes drop it
            // instead of retrying.
            if (force == null)
            {
                AdvLogger.LogWarning("No force found for retrofit request ID " + R.Identifier);
                R.SentOutForSpawning = true;
                return;
            }
            

            if (!R.Silent)
            {
                ExplodingTextOverlay.GetSingleton().DisplayText(_locFile.Format("Display_Retrofitted", "{0}Retrofitted", force.Name), 3f, 0.5f);
            }

            R.SentOutForSpawning = true;
            NetworkViewID networkViewIdSent = Network.AllocateViewID();

            // Unlike the plain spawn path, this begin RPC goes through InstantComs, and it is sent
            // before the local retrofit, which uses the same view id.
            InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ServerOutgoingRpcs.BeginSpawnRequest(n, R, networkViewIdSent)));
            RetrofitRequestSync.DoRetrofit(force, R.GetBlueprint(), networkViewIdSent);

            // The entry holds the force's existing construct, so _Server_BlueprintSpawned hands
            // the new view id to that construct.
            _spawnStore.Add(new SpawnRequestProgress(R.Identifier, force.C, networkViewIdSent));


        }

        public void _Server_BlueprintSpawned(int id,NetworkPlayer player)
        {
            SpawnRequestProgress progress = _spawnStore.GetById(id);
            if (progress == null)
            {
                AdvLogger.LogWarning("No spawn request in progress for ID " + id);
                return;
            }

            // Example: after two reports for one identifier, Spawns reads 3.
            progress.Spawns++;
            if (progress.C != null )
            {
                // A main construct receives the view id through its multiplayer component. A
                // sub-construct takes it directly through SetNvid unless it is already linked, in
                // which case an error is logged and nothing changes.
                if (progress.C.IsMain)
                {
                    //Because the main threads of processing must all be done at a single Point, we cannot just invoke the function
                    //at this position. This means progress by the main construct will come to a halt.
                    progress.C.Main.MainMultiplayer.ReadyToAssignChildNetworkViews(progress.NetworkViewIdSent);
                }
                else
                {
                    if (!progress.C.MP.Linked)
                    {
                        progress.C.MP.SetNvid(progress.NetworkViewIdSent);
                    }
                    else
                    {
                        AdvLogger.LogError("NetworkViewId was set before the client received the blueprint.");
                    }
                }
            }

            // Logged for every identifier found in the store, including entries with a null
            // construct such as prefabs.
            AdvLogger.LogInfo("Child network views have been assigned for ID " + id);
        }
        #endregion
    }
    #region Spawn Request Code
    /// <summary>
    /// All it does it helps keep track of a spawnRequest by holding information relevant to it, so that we can follow up
    /// </summary>
    public class SpawnRequestProgress
    {
        /// <summary>
        /// Allocated by the server when the request started, and fixed for the life of the entry.
        /// </summary>
        public readonly NetworkViewID NetworkViewIdSent;
        public int Identifier { get; set; }
        /// <summary>
        /// Counts spawn reports, starting at 1 in the constructor.
        /// </summary>
        public int Spawns { get; set; }
        /// <summary>
        /// Null for prefab placements and for sub-objects that failed to build.
        /// </summary>
        public AllConstruct C { get; set; }

        public SpawnRequestProgress(int id, AllConstruct c, NetworkViewID viewId)
        {
            NetworkViewIdSent = viewId;
            C = c;
            Identifier = id;
            Spawns = 1;
        }
    }
    #endregion
}
