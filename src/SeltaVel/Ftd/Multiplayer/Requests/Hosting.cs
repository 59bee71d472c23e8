/*
 * Holds the data for a networked spawn request and the stores that track such requests.
 * SpawnRequest can only be built through its static factories, each of which fixes Source and
 * packs its ids into InternalId1 and InternalId2, with unused fleet and force links set to
 * NoLinkage. GetBlueprint then resolves the blueprint either from a planet faction design or from
 * the blueprint transfer store that matches this machine's role. ServerSpawnRequestHolder queues
 * requests and numbers them, while InProgressSpawnStore keeps progress entries that are looked up
 * by identifier.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.Build.UndoRedo;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Requests
{
    public class InProgressSpawnStore
    {

        /// <summary>
        /// Entries are only ever added here, and every lookup is a linear scan.
        /// </summary>
        private readonly List<SpawnRequestProgress> _inProgress = new List<SpawnRequestProgress>();

        public void Add(SpawnRequestProgress newSpawn)
        {
            _inProgress.Add(newSpawn);
        }

        public SpawnRequestProgress GetById(int id)
        {
            // Returns null when no entry matches; if several entries share an id, the one added
            // first is returned.
            return _inProgress.FirstOrDefault(t => t.Identifier == id);
        }
    }

    //This is stuff used to validate the spawning of objects across the network

    //Server side only
    public class ServerSpawnRequestHolder
    {
        /// <summary>
        /// Requests are kept in the order they were added.
        /// </summary>
        public List<SpawnRequest> QueuedRequests = new List<SpawnRequest>();

        public void Add(SpawnRequest newRequest)
        {
            QueuedRequests.Add(newRequest);
            // Identifiers above 10000 are kept. Any identifier at or below it, including the
            // default -1, is replaced by the queue count after the add, so the third request
            // queued gets 3 and numbering starts at 1.
            if (newRequest.Identifier <= 10000)
            {
                newRequest.Identifier = QueuedRequests.Count;
            }
        }
    }

    public class SpawnRequest
    {
        /// <summary>
        /// Network view of the construct that sub-object and prefab positions are relative to; only
        /// those two factories set it.
        /// </summary>
        public NetworkViewID ReferenceFrameViewId;

        /// <summary>
        /// The faction id and the design's object id are packed into InternalId1 and InternalId2,
        /// which DesignRequested unpacks.
        /// </summary>
        public static SpawnRequest CreatePlanetRequest(FactionObjectId factionDesignId, Vector3d worldPosition, Quaternion worldRotation,
            ObjectId team, SpawnInstructions instuctions = SpawnInstructions.None)
        {
            return new SpawnRequest
            {
                WorldPosition = worldPosition, Source = SpawnSource.Planet, WorldRotation = worldRotation,
                TeamToSpawnOn = team, InternalId1 = factionDesignId.FactionId.Id, InternalId2 = factionDesignId.ObjectId.Id, FleetIdToUse = FactionObjectId.NoLinkage, ForceIdToUse = ObjectId.NoLinkage, SpawningInstructions = instuctions
            };
        }

        /// <summary>
        /// InternalId1 holds the transfer id, which is read back through TransferRequested.
        /// </summary>
        public static SpawnRequest CreateBlueprintRequest(int requestId, Vector3d worldPosition, Quaternion worldRotation, ObjectId team, SpawnInstructions instructions = SpawnInstructions.None)
        {
            return new SpawnRequest
            {
                WorldPosition = worldPosition, Source = SpawnSource.TransferDatabase, WorldRotation = worldRotation,
                TeamToSpawnOn = team, InternalId1 = requestId, FleetIdToUse = FactionObjectId.NoLinkage, ForceIdToUse = ObjectId.NoLinkage, SpawningInstructions = instructions
            };
        }

        /// <summary>
        /// Here WorldPosition and WorldRotation hold values local to refFrameNetView, and the
        /// request is silent.
        /// </summary>
        public static SpawnRequest CreateSubObjectRequest(int requestId, Vector3d localPosition, Quaternion localRotation, ObjectId team, NetworkViewID refFrameNetView)
        {
            return new SpawnRequest
            {
                WorldPosition = localPosition, Source = SpawnSource.TransferDatabaseSubObject, WorldRotation = localRotation,
                TeamToSpawnOn = team, InternalId1 = requestId, ReferenceFrameViewId = refFrameNetView, FleetIdToUse = FactionObjectId.NoLinkage, ForceIdToUse = ObjectId.NoLinkage, Silent = true
            };
        }

        public static SpawnRequest CreatePrefabRequest(int requestId, Vector3d localPosition, Quaternion localRotation, ObjectId team, NetworkViewID refFrameNetView, MirrorInfo mirror, PrefabCommand source = null)
        {
            return new SpawnRequest
            {
                WorldPosition = localPosition, Source = SpawnSource.TransferDatabasePrefab, WorldRotation = localRotation,
                TeamToSpawnOn = team, InternalId1 = requestId, Mirror = mirror, ReferenceFrameViewId = refFrameNetView, FleetIdToUse = FactionObjectId.NoLinkage, ForceIdToUse = ObjectId.NoLinkage, PrefabCommand = source, Silent = true
            };
        }

        /// <summary>
        /// Carries no position; ForceIdToUse names the existing force that is to be rebuilt.
        /// </summary>
        public static SpawnRequest CreateRetrofitRequest(int requestId, ObjectId forceId)
        {
            return new SpawnRequest
            {
                Source = SpawnSource.TransferDatabaseRetrofit, InternalId1 = requestId, TeamToSpawnOn = ObjectId.NoLinkage, FleetIdToUse = FactionObjectId.NoLinkage, ForceIdToUse = forceId
            };
        }

        public Quaternion GameWorldRotation => WorldRotation; 

        /// <summary>
        /// Returns the same instance, so the call can be chained onto a factory call.
        /// </summary>
        public SpawnRequest SetSilent(bool silent = true)
        {
            Silent = silent;
            return this;
        }

        public Vector3d WorldPosition { get; set; }
        public Quaternion WorldRotation { get; set; }

        public SpawnSource Source { get; set; }

        public ObjectId TeamToSpawnOn { get; set; }

        public int InternalId1 { get; private set; }
        public int InternalId2 { get; private set; }

        public MirrorInfo Mirror { get; private set; }
        public PrefabCommand PrefabCommand { get; private set; }

        public bool Silent { get; private set; }

        /// <summary>
        /// Only planet requests carry a design id; every other source yields NoLinkage.
        /// </summary>
        public FactionObjectId DesignRequested => Source == SpawnSource.Planet ? new FactionObjectId(InternalId1, InternalId2) : FactionObjectId.NoLinkage;

        /// <summary>
        /// -1 for planet requests; for any other source, the transfer id held in InternalId1.
        /// </summary>
        public int TransferRequested => Source == SpawnSource.Planet ? -1 : InternalId1;

        /// <summary>
        /// Private, so instances can only be built by the factories above.
        /// </summary>
        private SpawnRequest()
        {
        }

        //Public to identify requests
        public int Identifier { get; set; } = -1;

        public FactionObjectId FleetIdToUse { get; set; }
        public ObjectId ForceIdToUse { get; set; }

        /// <summary>
        /// ClientsideLogic uses this only when it is non-zero, and otherwise derives flags from the
        /// instance damage mode.
        /// </summary>
        public SpawnInstructions SpawningInstructions { get; set; } = SpawnInstructions.None;

        /// <summary>
        /// For transfer sources, the server reads its outgoing transfers and a client reads its
        /// incoming ones. The lookup result is dereferenced directly, so an unknown transfer id
        /// throws a NullReferenceException.
        /// </summary>
        public Blueprint GetBlueprint()
        {
            if (Source == SpawnSource.Planet)
            {
                var blueprintFile = CheckPlanetDesign(DesignRequested);
                return blueprintFile.Load(true);
            }
            //Transfer
            return Core.Net.IsServer ? Transfers.BlueprintTransfer.Instance.Outgoing.GetRequestById(TransferRequested).Blueprint : Transfers.BlueprintTransfer.Instance.Incoming.GetRequestById(TransferRequested).Blueprint;
        }

        /// <summary>
        /// Throws ArgumentException when the id resolves to no faction design, or when that
        /// design's blueprint file does not exist. A planet GetBlueprint call therefore either
        /// returns a loaded blueprint or throws.
        /// </summary>
        public BlueprintFile CheckPlanetDesign(FactionObjectId designId)
        {
            var planetDesign = Planets.Factions.Designs.WorldSpecificationFactionDesigns.GetDesignOfFaction(designId);
            if (planetDesign == null)
            {
                throw new System.ArgumentException($"Design Id [{designId.Design().Id},{designId.ObjectId.Id}] could not be traced to a design spec.", "Design Id");
            }
            var design = planetDesign.GetBlueprintFile(true);
            if (design.Exists)
            {
                return design;
            }
            throw new System.ArgumentException($"Design {planetDesign.Name} could not be traced to a working blueprint file", "Design Id");
        }

        //Is this spawn request to be spawned and is it waiting for a return or not
        public bool SentOutForSpawning { get; set; }
    }
}
