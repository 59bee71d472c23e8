/*
 * Client-side senders for gameplay requests. Each static method flattens its arguments (ids,
 * positions, enums) into values an RPC can carry and calls RPC on the supplied NetworkView under a
 * name starting "Server_" or "All_". Most go to RPCMode.Server only, but wireless commands and
 * chat go to RPCMode.All and the client-server link goes to RPCMode.Others. RequestSpawn is the
 * one branching method: it picks the RPC name and argument list from the request's source.
 */
using SeltaVel.Ftd.Multiplayer.Requests;
using SeltaVel.Ftd.Planets.Instances.Factions;
using UnityEngine;
using SeltaVel.Core.Types;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Multiplayer;

namespace SeltaVel.Ftd.Multiplayer.NetworkCommunication
{
    public class ClientOutgoingRpcs
    {


        public static void RelayWirelessCommands(NetworkView n,
            ISubConstructBlock subConstruct, Vector3i localPosition,//To identify the block
            Vector3 _turretAimDirection, Vector3 direction, bool fire)
        {
            // The sub-construct is named by its NetworkViewId and the block by its local position,
            // cast from Vector3i to Vector3 so the RPC can carry it.
            n.RPC("Server_RelayWirelessCommands", RPCMode.All, subConstruct.NetworkViewId,(Vector3)localPosition,
                _turretAimDirection, direction, fire);
        }

        public static void RequestForceDuplication(NetworkView n, Force f)
        {
            // Only the force's inner integer id is sent, not the Force object.
            n.RPC("Server_RequestForceDuplication", RPCMode.Server, f.Id.Id);
        }

        public static void LobbyRequestDesignChange(NetworkView n, FactionObjectId fleetId, ObjectId forceId, FactionObjectId codedRequest)
        {
            // Each FactionObjectId is split into its faction id and object id integers. The
            // receiver gets five ints in this order: fleet faction, fleet object, force, request
            // faction, request object.
            n.RPC("Server_LobbyRequestDesignChange", RPCMode.Server, fleetId.FactionId.Id, fleetId.ObjectId.Id, forceId.Id, codedRequest.FactionId.Id, codedRequest.ObjectId.Id);
        }

        public static void LobbyRequestFleetMove(NetworkView n,FactionObjectId Id,Vector3d universePosition,Quaternion wr)
        {
            // The universe position is converted with ToSingle before sending, and the rotation
            // goes unchanged.
            n.RPC("Server_LobbyRequestFleetMove", RPCMode.Server, Id.FactionId.Id, Id.ObjectId.Id, universePosition.ToSingle(),wr);
        } 
 
        public static void SpawnRequest(NetworkView n, Vector3d universePosition, int linkedId1, int linkedId2)
        {
            n.RPC("Server_SpawnRequested", RPCMode.Server, universePosition.ToSingle(), linkedId1, linkedId2);
        }
 
        public static void AddChatEntry(NetworkView n, string name, string text, ChatMode chatMode)
        {
            // The chat mode enum travels as its int value, and with RPCMode.All the entry also
            // reaches this peer.
            n.RPC("All_AddChatEntry", RPCMode.All, name, text, (int) chatMode);
        }

        /// <summary>
        /// Links a client to his server side representation. (to resolve thereafter where appropriate)
        /// </summary>
        public static void ClientServerLinkSet(NetworkView n, NetworkViewID csNVID, NetworkPlayer player)
        {
            // With RPCMode.Others, every peer except this one receives the pairing of the view id
            // and the player.
            n.RPC("Server_ClientServerLinkSet", RPCMode.Others, csNVID, player);
        }
        public static void GiveInfoToServer(NetworkView n, string displayName, string avatarName)
        {
            n.RPC("Server_GiveInfoToServer", RPCMode.Server, displayName,avatarName);
        }

        /// <summary>
        /// This is called whenever a client chooses a new team in the GUI.
        /// This allows all clients to update their local clientside representations of the players, and display in game stats, like team info , etc.
        /// </summary>
        ///<param name="teamChosenInGui">should give a unique id for each team i hope</param>
        public static void ChangeTeamPreference(NetworkView n, int teamChosenInGui)
        {
            // The team number goes to the server as given, with no check on this side.
            n.RPC("Server_ChangeTeamPreference", RPCMode.Server, teamChosenInGui);
        }

        //Spawning.

        public static void RequestSpawn(NetworkView n, SpawnRequest r)
        {
           
            
             // Each source maps to its own server RPC with its own argument list. Planet sends
             // both internal ids, while the transfer-database sources send only the first.
             // SubObject and Prefab add the reference frame's view id, Prefab also adds the
             // serialized mirror, and spawning instructions travel as an int. Retrofit sends only
             // the internal id, the force id and the identifier. A source that matches none of
             // these branches sends nothing.
             if (r.Source == SpawnSource.Planet)
             n.RPC("Server_SpawnRequest_Planet", RPCMode.Server, r.InternalId1, r.InternalId2, r.WorldPosition.ToSingle(), r.WorldRotation
                    , r.TeamToSpawnOn.Id, (int)r.SpawningInstructions, r.Identifier);
                
             else if (r.Source == SpawnSource.TransferDatabase)
             n.RPC("Server_SpawnRequest_TransferDatabase", RPCMode.Server, r.InternalId1, r.WorldPosition.ToSingle(), r.WorldRotation
                    , r.TeamToSpawnOn.Id, (int)r.SpawningInstructions, r.Identifier);

             else if (r.Source == SpawnSource.TransferDatabaseSubObject)
             n.RPC("Server_SpawnRequest_TransferDatabaseSubObject", RPCMode.Server, r.InternalId1 
                 , r.WorldPosition.ToSingle(), r.WorldRotation
                 , r.TeamToSpawnOn.Id
                 , r.ReferenceFrameViewId
                 , r.Identifier);

             else if (r.Source == SpawnSource.TransferDatabasePrefab)
                 n.RPC("Server_SpawnRequest_TransferDatabasePrefab", RPCMode.Server, r.InternalId1
                    , r.WorldPosition.ToSingle(), r.WorldRotation
                    , r.TeamToSpawnOn.Id
                    , r.ReferenceFrameViewId
                    ,r.Mirror.Serialize()
                    , r.Identifier);
             else if (r.Source == SpawnSource.TransferDatabaseRetrofit)
             {
                 n.RPC("Server_SpawnRequest_Retrofit", RPCMode.Server, r.InternalId1, r.ForceIdToUse.Id, r.Identifier);
             }


        }

        public static void AddBuildCommand(NetworkView n,int[] construct, int[] data)
        {
            // The two int arrays pass through unchanged; their layout is whatever the caller and
            // the server handler share.
            n.RPC("Server_AddBuildCommand", RPCMode.Server, construct, data);
        }

        public static void UndoBuildCommand(NetworkView n, int forceId)
        {
            // Undo and redo share one server RPC: the trailing bool means undo when true and redo
            // when false.
            n.RPC("Server_UndoRedoBuildCommand", RPCMode.Server, forceId, true);
        }

        public static void RedoBuildCommand(NetworkView n, int forceId)
        {
            n.RPC("Server_UndoRedoBuildCommand", RPCMode.Server, forceId, false);
        }
        
        //Copy -------------------------------
        public static void GetBlueprintHash(NetworkView n,int forceId,int arrayId, int start,int end, bool reverse,int id)
        {
            // The range bounds, the reverse flag and the id are sent in this order, which the
            // server handler must match.
            n.RPC("Server_GetBlueprintHash", RPCMode.Server, forceId,arrayId,start,end,reverse,id);
        } 
         public static void GetBlueprintSubarray(NetworkView n,int forceId,int arrayId,int fromLeft,int fromRight,int id)
        {
            n.RPC("Server_GetBlueprintSubarray", RPCMode.Server, forceId,arrayId,fromLeft,fromRight,id);
        }
        
        //Spawn
        public static void BlueprintSpawned(NetworkView n,int id)
        {
            n.RPC("Server_BlueprintSpawned", RPCMode.Server,id);
        }
         
        public static void PlayForce(NetworkView n,int id)
        {
            n.RPC("Server_PlayForce", RPCMode.Server,id);
        }
        public static void PullForce(NetworkView n, int id)
        {
            n.RPC("Server_PullForce", RPCMode.Server, id);
        }
        //Spawn
        public static void LobbyRequestSpawnPointChange(NetworkView n,int id)
        {
            // The RPC name string is "Server_RequestSpwnPointChange", not the method's name, so
            // the receiving handler must be registered under this exact string.
            n.RPC("Server_RequestSpwnPointChange",RPCMode.Server,id);
        }

        public static void SetResource(NetworkView n, InstanceFaction faction,int value)
        {
            // Only the faction's integer id and the new value are sent.
            n.RPC("Server_SetResource",RPCMode.Server,faction.Id.Id,value);
        }

        public static void RequestToMakePrioritisedTargetForAllMainframes(NetworkView n,NetworkViewID AINVID,NetworkViewID CNVID)
        {
            n.RPC("Server_RequestToMakePrioritisedTargetForAllMainframes",RPCMode.Server,AINVID,CNVID);
        }

        public static void ClientSaysEndTest(NetworkView n, string failText)
        {
            n.RPC("Server_ClientSaysEndTest",RPCMode.Server,failText);
        }

        public static void ClientSaysMoveOn(NetworkView n, int stepJustCompleted)
        {
            // Part of the integration-test handshake; IntegrationTestSync wraps this call in an
            // RpcRequest.
            n.RPC("Server_ClientSaysMoveOn",RPCMode.Server,stepJustCompleted);
        }

        public static void HashIncorrectSendDataToServer(NetworkView n, int hashNotEqualTo, byte[] info)
        {
            // The method and the RPC have different names: the server receives this as
            // "Server_HashIncorrectRequestInfo", with the hash value and the raw bytes.
            n.RPC("Server_HashIncorrectRequestInfo",RPCMode.Server,hashNotEqualTo,info);
        }
    }
}
