/*
 * Receives Unity legacy-networking remote calls and hands each one to the game system that owns
 * the matching state: projectile and debris pools, building, players, lobby, blueprint transfer
 * and spawning, fleet and force orders, campaign settings, battle flow and integration tests.
 * Every method is a thin adapter. It turns wire-friendly arguments such as plain ints, Vector3,
 * Quaternion and byte arrays back into the game's id and double-precision vector types, then
 * forwards them. Nothing is stored here. Handlers look up singletons and managers at call time, so
 * those must already exist when a message arrives.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Types;
using SeltaVel.Environments;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.Build.UndoRedo;
using SeltaVel.Ftd.Avatar.Respawning;
using SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Modes.Campaign.AiSpawner;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Multiplayer.Requests;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Pathfinding;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.Game;
using SeltaVel.Hash;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.InfoStore;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.Ftd.Multiplayer.NetworkCommunication
{
	/// <summary>
	/// Unity finds an RPC by method name on a component of the receiving NetworkView, so each
	/// method's name and parameter list must stay in step with the code that sends it. Renaming or
	/// reordering breaks the call at runtime rather than at compile time. A trailing
	/// NetworkMessageInfo parameter is filled in by Unity with the sender and send time and is not
	/// one of the arguments the caller passes.
	/// </summary>
	public class FtdRpcs : MonoBehaviour
	{
		/// <summary>
		/// Rebuilds a debris piece in the local DebrisPool at slot poolIndex. The damaged construct
		/// is named by its NetworkViewID, and any extra state rides in data, whose layout is
		/// decided by Client_CreateNewDebris.
		/// </summary>
		[RPC]
		public void Client_Debris_Activate(int poolIndex, Vector3 p, Quaternion r, NetworkViewID damagedConstructableNetworkViewId, float lifeTime, byte[] data)
		{
			Pooler.GetPool<DebrisPool>().Client_CreateNewDebris(poolIndex, p, r, damagedConstructableNetworkViewId, lifeTime, data);
		}

		/// <summary>
		/// All ballistic values pass through unchanged, and the pool, not this method, interprets
		/// index and iType.
		/// </summary>
		[RPC]
		public void Client_FireSimplePool(int index, Vector3 p, Vector3 v, float kineticDamage, float armourPiercing, float diameter, float trailTime, Vector3 trailColor, float lifeTime, int iType)
		{
			Pooler.GetPool<ProjectilePool>().Client_ActivateHere(index, p, v, kineticDamage, armourPiercing, diameter, trailTime, trailColor, lifeTime, iType);
		}

		/// <summary>
		/// Same pattern as the simple pool, adding shell health and the firing construct's view id
		/// CNVID.
		/// </summary>
		[RPC]
		public void Client_FireCramPool(int index, Vector3 p, Vector3 v, float kineticDamage, float armourPiercing, float diameter, float health, float trailTime, Vector3 trailColor, NetworkViewID CNVID)
		{
			Pooler.GetPool<CramProjectilePool>().Client_ActivateHere(index, p, v, kineticDamage, armourPiercing, diameter, health, trailTime, trailColor, CNVID);
		}

		/// <summary>
		/// The argument order differs from the other fire methods: here the slot index comes after
		/// diameter, and the shell is described by shellModelId rather than by damage values.
		/// </summary>
		[RPC]
		public void Client_FireApsPool(Vector3 p, Vector3 v, int shellModelId, float diameter, int index, NetworkViewID CNVID)
		{
			Pooler.GetPool<AdvProjectilePool>().Client_ActivateHere(p, v, shellModelId, diameter, index, CNVID);
		}

		/// <summary>
		/// The new frame origin arrives as a float Vector3 and is widened to Vector3d, so precision
		/// lost in sending it as floats is not recovered.
		/// </summary>
		[RPC]
		public void Client_CoordinateFrameChange(Vector3 coordFrame)
		{
			CoordFrameController.Instance.Client_ChangeFrame(new Vector3d(coordFrame));
		}

		[RPC]
		public void Client_DeactivateProjectile(int poolIndex)
		{
			// Pool type and slot share one int: the thousands give the type and the remainder
			// gives the slot. For example, 2047 gives type value 2 and slot 47, so each pool can
			// be addressed only at slots 0 to 999. The division is integer division done before
			// the float cast, so FloorToInt only ever receives a whole number.
			ProjectilePoolType projectilePoolType = (ProjectilePoolType)Mathf.FloorToInt((float)(poolIndex / 1000));
			poolIndex %= 1000;
			// Type values with no case fall to default, and the message is dropped.
			switch (projectilePoolType)
			{
				case ProjectilePoolType.Simple:
					Pooler.GetPool<ProjectilePool>().PoolArray[poolIndex].Deactivate(true);
					break;
				case ProjectilePoolType.Aps:
					Pooler.GetPool<AdvProjectilePool>().PoolArray[poolIndex].Deactivate(true);
					break;
				case ProjectilePoolType.Cram:
					Pooler.GetPool<CramProjectilePool>().PoolArray[poolIndex].Deactivate(true);
					break;
				default:
					break;
			}
		}

		[RPC]
		public void Client_UpdateProjectile(int poolIndex, Vector3 p, Vector3 v, int type)
		{
			// Uses the same packing of type and slot as Client_DeactivateProjectile. The separate
			// type argument is an update kind cast to ProjectileUpdateType and has nothing to do
			// with the pool type.
			ProjectilePoolType projectilePoolType = (ProjectilePoolType)Mathf.FloorToInt((float)(poolIndex / 1000));
			poolIndex %= 1000;
			switch (projectilePoolType)
			{
				case ProjectilePoolType.Simple:
					Pooler.GetPool<ProjectilePool>().PoolArray[poolIndex].Client_ProjectileStateUpdate(p, v, (ProjectileUpdateType)type);
					break;
				case ProjectilePoolType.Aps:
					Pooler.GetPool<AdvProjectilePool>().PoolArray[poolIndex].Client_ProjectileStateUpdate(p, v, (ProjectileUpdateType)type);
					break;
				case ProjectilePoolType.Cram:
					Pooler.GetPool<CramProjectilePool>().PoolArray[poolIndex].Client_ProjectileStateUpdate(p, v, (ProjectileUpdateType)type);
					break;
				default:
					break;
			}
		}

		[RPC]
		public void Client_SendShell(byte[] shellParts, int modelId, int customiserId)
		{
			// The model id is wrapped as an ObjectId, and the layout of shellParts is read by
			// ShellModelMasterList.ReceiveShell.
			ShellModelMasterList.Instance.ReceiveShell(shellParts, new ObjectId(modelId), customiserId);
		}

		[RPC]
		public void Server_SpawnRequested(Vector3 universePosition, int linkedId1, int linkedId2, NetworkMessageInfo info)
		{
			// The requesting player is taken from info.sender, not from the arguments, so the
			// spawn is tied to whichever peer sent the message.
			RespawnManager.Server_SpawnRequested(new Vector3d(universePosition), linkedId1, linkedId2, info.sender);
		}

		[RPC]
		public void Client_SpawnStarted(Vector3 universePosition, int linkedId1, int linkedId2, NetworkPlayer NP)
		{
			// The client-side counterpart takes the player as an explicit NetworkPlayer argument
			// instead of reading it from NetworkMessageInfo.
			RespawnManager.Client_SpawnStarted(new Vector3d(universePosition), linkedId1, linkedId2, NP);
		}

		[RPC]
		public void All_AddChatEntry(string name, string msg, int chatModeInt, NetworkMessageInfo info)
		{
			// chatModeInt is cast directly to ChatMode. The Unity-recorded sender is forwarded
			// along with the name given in the message.
			ChatGUI.Instance._AddChatEntry(name, msg, (ChatMode)chatModeInt, info.sender);
		}

		[RPC]
		public void Client_PlaceConstructable(int i1, int i2, int i3, int i4, Vector3 worldPos, Quaternion worldRot, int team, NetworkViewID CNVID, int fleetFactionId, int fleetObjectId, int forceId, NetworkPlayer sender)
		{
			// RPC arguments cannot carry a Guid, so the block or design Guid travels as four ints
			// and is reassembled by Conversions.IntsToGuid. The fleet and force ids likewise
			// arrive as ints and are wrapped again as FactionObjectId and ObjectId.
			mBuild.Instance._Client_PlaceConstructable(Conversions.IntsToGuid(i1, i2, i3, i4), worldPos, worldRot, team, CNVID, new FactionObjectId(fleetFactionId, fleetObjectId), new ObjectId(forceId), sender);
		}

		[RPC]
		public void Client_PlaceSubConstructableOnConstructable(NetworkViewID CNVID, int i1, int i2, int i3, int i4, Vector3 localPos, Quaternion localRotation, NetworkViewID NVID, int colorIndex, NetworkPlayer playerOnNewSC)
		{
			// Position and rotation are local to the parent construct named by CNVID. NVID is a
			// second view id passed to the build code alongside the parent's.
			mBuild.Instance._Client_PlaceSubConstructableOnConstructable(CNVID, Conversions.IntsToGuid(i1, i2, i3, i4), localPos, localRotation, NVID, colorIndex, playerOnNewSC);
		}

		[RPC]
		public void Client_SetWeather(string weatherId)
		{
			FtdEnvironmentManager.Instance.Client_ChangeWeather(weatherId);
		}

		[RPC]
		public void Client_RemoveBlock(NetworkViewID CNVID, Vector3 localPos)
		{
			// A block is addressed only by its construct's view id plus its local position.
			mBuild.Instance._Client_RemoveBlock(CNVID, localPos);
		}

		[RPC]
		public void Client_PlaceBlockOnConstructable(NetworkViewID CNVID, int i1, int i2, int i3, int i4, Vector3 localPos, Quaternion localRotation, int colorIndex, bool isPlacedAsAPrefab)
		{
			// Same four-int Guid reassembly as construct placement, done before the call so the
			// build code receives a real Guid.
			Guid uid = Conversions.IntsToGuid(i1, i2, i3, i4);
			mBuild.Instance._Client_PlaceBlockOnConstructable(CNVID, uid, localPos, localRotation, colorIndex, isPlacedAsAPrefab);
		}

		[RPC]
		public void Client_PaintBlock(NetworkViewID CNVID, Vector3 LP, int index)
		{
			mBuild.Instance._Client_PaintBlock(CNVID, LP, index);
		}

		[RPC]
		public void Client_DestroyPlayerAvatar(NetworkPlayer player)
		{
			MultiplayerManager.Instance.Players._Client_DestroyPlayerAvatar(player);
		}

		[RPC]
		public void Client_SpawnYourPlayer(NetworkViewID scNVID, NetworkViewID rpcNVID, Vector3 universalPosition, Quaternion r)
		{
			// Two separate view ids, scNVID and rpcNVID, are passed for the local player's avatar,
			// and the universal position is widened to Vector3d.
			MultiplayerManager.Instance.PlayerSpawner._Client_SpawnYourPlayer(scNVID, rpcNVID, new Vector3d(universalPosition), r);
		}

		[RPC]
		public void Client_SpawnOtherPlayer(NetworkPlayer NP, NetworkViewID scNVID, NetworkViewID rpcNVID, Vector3 universalPosition, Quaternion r, NetworkMessageInfo senderInfo)
		{
			MultiplayerManager.Instance.PlayerSpawner._Client_SpawnOtherPlayer(NP, scNVID, rpcNVID, new Vector3d(universalPosition), r);
		}

		[RPC]
		public void Server_ClientServerLinkSet(NetworkViewID csNVID, NetworkPlayer player, NetworkMessageInfo senderInfo)
		{
			// The player is passed explicitly together with the client-server link view id.
			MultiplayerManager.Instance.PlayerSpawner._Server_ClientServerLinkSet(csNVID, player);
		}

		[RPC]
		public void Client_RequestInfoFromClient()
		{
			// Lobby handlers go through LastLobby?., so a lobby message that arrives while no
			// lobby exists is dropped without error.
			TheLobby.LastLobby?.ConnectionAndBasicInfoManager._Client_RequestInfoFromClient();
		}

		[RPC]
		public void Server_GiveInfoToServer(string displayName, string Avatar, NetworkMessageInfo sender)
		{
			// This passes the whole NetworkMessageInfo on, while the team-preference handler below
			// passes only its sender.
			TheLobby.LastLobby?.ConnectionAndBasicInfoManager._Server_GiveInfoToServer(displayName, Avatar, sender);
		}

		[RPC]
		public void Server_ChangeTeamPreference(int teamChosen, NetworkMessageInfo sender)
		{
			TheLobby.LastLobby?.ConnectionAndBasicInfoManager._Server_TeamPreferenceChanged(teamChosen, sender.sender);
		}

		[RPC]
		public void Client_ReceivePlayerData(NetworkPlayer networkPlayer, string displayName, int number, int team, int clientPrefTeam, int hostTeam, int statusInt, string avatarName)
		{
			// statusInt and the team numbers stay raw ints here. Decoding them is left to
			// _Client_RecievePlayerData.
			TheLobby.LastLobby?.ConnectionAndBasicInfoManager._Client_RecievePlayerData(networkPlayer, displayName, number, team, clientPrefTeam, hostTeam, statusInt, avatarName);
		}

		[RPC]
		public void Client_SetRules(int playerLimit, float ResourcePointCap, int TeamSelectionMode, int InstanceId, string specialMapCode)
		{
			// TeamSelectionMode and InstanceId are forwarded as raw ints, and the lobby rules
			// handler interprets them.
			TheLobby.LastLobby?.ConnectionAndBasicInfoManager._Client_SetRules(playerLimit, ResourcePointCap, TeamSelectionMode, InstanceId, specialMapCode);
		}

		[RPC]
		public void Client_SendLoadedState(byte[] b)
		{
			// The loaded state arrives as an opaque byte array, and the lobby handler decodes it.
			TheLobby.LastLobby?.ConnectionAndBasicInfoManager._Client_SetLoadedState(b);
		}

		[RPC]
		public void ReportReceivedToSender(int Id, NetworkMessageInfo info)
		{
			// In blueprint transfer messages, an int id names a transfer, and the peer on the
			// other end comes from info.sender.
			BlueprintTransfer.Instance._ReportReceivedToSender(Id, info.sender);
		}

		[RPC]
		public void NewRequest(int transferId, int usage, NetworkPlayer originalPlayer, NetworkMessageInfo info)
		{
			// usage is cast to TransferUsage. originalPlayer travels as an argument, separately
			// from the peer recorded in NetworkMessageInfo.
			BlueprintTransfer.Instance._NewRequest(transferId, (TransferUsage)usage, originalPlayer);
		}

		[RPC]
		public void ReceiveFullBlueprint(int requestID, byte[] SerializedBlueprint, NetworkMessageInfo info)
		{
			// The whole serialized blueprint arrives in one byte array, keyed by requestID.
			BlueprintTransfer.Instance._ReceiveFullBlueprint(requestID, SerializedBlueprint, info.sender);
		}

		[RPC]
		public void RequestUpdateOnIncoming(int incomingId, NetworkMessageInfo info)
		{
			// A progress query goes to the Incoming side for incomingId, and the answer below goes
			// to the Outgoing side carrying a float value.
			BlueprintTransfer.Instance.Incoming.ReceiptRequested(incomingId, info.sender);
		}

		[RPC]
		public void GiveUpdateOnIncoming(int incomingId, float message, NetworkMessageInfo info)
		{
			BlueprintTransfer.Instance.Outgoing.ReceiptGiven(incomingId, message, info.sender);
		}

		[RPC]
		public void Server_LobbyRequestFleetMove(int factionId, int objectId, Vector3 universePosition, Quaternion wr)
		{
			// The server variant receives a request to move a lobby fleet, and the client variant
			// below applies a move. Both rebuild the fleet id from two ints and widen the
			// position.
			TheLobby.LastLobby?.Commands._Server_RequestMoveFleet(new FactionObjectId(factionId, objectId), new Vector3d(universePosition), wr);
		}

		[RPC]
		public void Client_LobbyFleetMove(int factionId, int objectId, Vector3 universePosition, Quaternion wr)
		{
			TheLobby.LastLobby?.Commands._Client_FleetMove(new FactionObjectId(factionId, objectId), new Vector3d(universePosition), wr);
		}

		[RPC]
		public void Server_LobbyRequestDesignChange(int fleetFactionId, int fleetObjectId, int forceId, int codedRequestFactionId, int codedRequestObjectId)
		{
			// The coded request ids are rebuilt as a FactionObjectId in the same way as the fleet
			// id, and forceId as an ObjectId.
			TheLobby.LastLobby?.Commands._Server_RequestDesignChange(new FactionObjectId(fleetFactionId, fleetObjectId), new ObjectId(forceId), new FactionObjectId(codedRequestFactionId, codedRequestObjectId));
		}

		[RPC]
		public void Client_LobbyDesignChange(int fleetFactionId, int fleetObjectId, int forceId, int codedRequestFactionId, int codedRequestObjectId)
		{
			TheLobby.LastLobby?.Commands._Client_DesignChange(new FactionObjectId(fleetFactionId, fleetObjectId), new ObjectId(forceId), new FactionObjectId(codedRequestFactionId, codedRequestObjectId));
		}

		[RPC]
		public void Server_SpawnRequest_Planet(int InternalId1, int InternalId2, Vector3 WorldPosition, Quaternion WorldRotation, int TeamToSpawnOn_Id, int spawnInstructions, int identifier)
		{
			// Each server spawn request is built by the matching SpawnRequest factory. The
			// caller's identifier is then copied onto it before SpawnRequestManager queues it, so
			// the queued request carries the caller's id. Only the planet source uses both
			// internal ids, as a FactionObjectId.
			SpawnRequest spawnRequest = SpawnRequest.CreatePlanetRequest(new FactionObjectId(InternalId1, InternalId2), new Vector3d(WorldPosition), WorldRotation, new ObjectId(TeamToSpawnOn_Id), (SpawnInstructions)spawnInstructions);
			spawnRequest.Identifier = identifier;
			SpawnRequestManager.Instance.NewSpawnRequest(spawnRequest);
		}

		[RPC]
		public void Server_SpawnRequest_Retrofit(int internalId1, int forceId, int identifier)
		{
			// A retrofit needs no position, rotation or team, only the blueprint id and the force
			// to retrofit.
			SpawnRequest spawnRequest = SpawnRequest.CreateRetrofitRequest(internalId1, new ObjectId(forceId));
			spawnRequest.Identifier = identifier;
			SpawnRequestManager.Instance.NewSpawnRequest(spawnRequest);
		}

		[RPC]
		public void Server_SpawnRequest_TransferDatabase(int InternalId1, Vector3 WorldPosition, Quaternion WorldRotation, int TeamToSpawnOn_Id, int spawningInstructions, int identifier)
		{
			SpawnRequest spawnRequest = SpawnRequest.CreateBlueprintRequest(InternalId1, new Vector3d(WorldPosition), WorldRotation, new ObjectId(TeamToSpawnOn_Id), (SpawnInstructions)spawningInstructions);
			spawnRequest.Identifier = identifier;
			SpawnRequestManager.Instance.NewSpawnRequest(spawnRequest);
		}

		[RPC]
		public void Server_SpawnRequest_TransferDatabaseSubObject(int InternalId1, Vector3 WorldPosition, Quaternion WorldRotation, int TeamToSpawnOn_Id, NetworkViewID refFrame, int identifier)
		{
			// A sub-object spawn is placed against the reference frame refFrame instead of being
			// given spawn instructions.
			SpawnRequest spawnRequest = SpawnRequest.CreateSubObjectRequest(InternalId1, new Vector3d(WorldPosition), WorldRotation, new ObjectId(TeamToSpawnOn_Id), refFrame);
			spawnRequest.Identifier = identifier;
			SpawnRequestManager.Instance.NewSpawnRequest(spawnRequest);
		}

		[RPC]
		public void Server_SpawnRequest_TransferDatabasePrefab(int InternalId1, Vector3 WorldPosition, Quaternion WorldRotation, int TeamToSpawnOn_Id, NetworkViewID refFrame, int[] mirror, int identifier)
		{
			// mirror arrives as an int array and is decoded by MirrorInfo.Deserialize. The last
			// factory argument is always null on this path.
			SpawnRequest spawnRequest = SpawnRequest.CreatePrefabRequest(InternalId1, new Vector3d(WorldPosition), WorldRotation, new ObjectId(TeamToSpawnOn_Id), refFrame, MirrorInfo.Deserialize(mirror), null);
			spawnRequest.Identifier = identifier;
			SpawnRequestManager.Instance.NewSpawnRequest(spawnRequest);
		}

		[RPC]
		public void Server_BlueprintSpawned(int id, NetworkMessageInfo info)
		{
			// Confirms a spawn by its id, with the confirming peer taken from NetworkMessageInfo.
			SpawnRequestManager.Instance._Server_BlueprintSpawned(id, info.sender);
		}

		[RPC]
		public void Client_BeginSpawnRequest(int Identifier, int Source_int, int InternalId1, int InternalId2, Vector3 WorldPosition, Quaternion WorldRotation, int[] mirror, int TeamToSpawnOn_int, NetworkViewID NVID, int fleetFactionId, int fleetObjectId, int forceId, NetworkViewID refFrameViewId, int spawnCode, bool silent)
		{
			// Source_int chooses which factory rebuilds the request, and only the arguments that
			// factory needs are read. Planet uses InternalId1 and InternalId2 together as a
			// FactionObjectId, and the others use only InternalId1. refFrameViewId matters only
			// for sub-object and prefab spawns, and mirror only for prefabs. A source with no
			// branch below does nothing.
			SpawnSource spawnSource = (SpawnSource)Source_int;
			SpawnInstructions spawningInstructions = (SpawnInstructions)spawnCode;
			if (spawnSource == SpawnSource.Planet)
			{
				SpawnRequest spawnRequest = SpawnRequest.CreatePlanetRequest(new FactionObjectId(InternalId1, InternalId2), new Vector3d(WorldPosition), WorldRotation, new ObjectId(TeamToSpawnOn_int), spawningInstructions);
				spawnRequest.Identifier = Identifier;
				// Fleet and force ids are set after the factory call, so the spawn uses the fleet
				// and force given in the message.
				spawnRequest.FleetIdToUse = new FactionObjectId(fleetFactionId, fleetObjectId);
				spawnRequest.ForceIdToUse = new ObjectId(forceId);
				spawnRequest.SetSilent(silent);
				// NVID is passed to the client spawn alongside the request. silent is applied
				// first through SetSilent.
				ClientsideLogic._Client_SpawnThisBlueprintIn(spawnRequest, NVID);
			}
			else if (spawnSource == SpawnSource.TransferDatabase)
			{
				SpawnRequest spawnRequest = SpawnRequest.CreateBlueprintRequest(InternalId1, new Vector3d(WorldPosition), WorldRotation, new ObjectId(TeamToSpawnOn_int), spawningInstructions);
				spawnRequest.Identifier = Identifier;
				spawnRequest.FleetIdToUse = new FactionObjectId(fleetFactionId, fleetObjectId);
				spawnRequest.ForceIdToUse = new ObjectId(forceId);
				spawnRequest.SetSilent(silent);
				ClientsideLogic._Client_SpawnThisBlueprintIn(spawnRequest, NVID);
			}
			else if (spawnSource == SpawnSource.TransferDatabaseSubObject)
			{
				SpawnRequest spawnRequest = SpawnRequest.CreateSubObjectRequest(InternalId1, new Vector3d(WorldPosition), WorldRotation, new ObjectId(TeamToSpawnOn_int), refFrameViewId);
				spawnRequest.Identifier = Identifier;
				spawnRequest.FleetIdToUse = new FactionObjectId(fleetFactionId, fleetObjectId);
				spawnRequest.ForceIdToUse = new ObjectId(forceId);
				spawnRequest.SetSilent(silent);
				ClientsideLogic._Client_SpawnThisBlueprintIn(spawnRequest, NVID);
			}
			else if (spawnSource == SpawnSource.TransferDatabasePrefab)
			{
				SpawnRequest spawnRequest = SpawnRequest.CreatePrefabRequest(InternalId1, new Vector3d(WorldPosition), WorldRotation, new ObjectId(TeamToSpawnOn_int), refFrameViewId, MirrorInfo.Deserialize(mirror), null);
				spawnRequest.Identifier = Identifier;
				spawnRequest.FleetIdToUse = new FactionObjectId(fleetFactionId, fleetObjectId);
				spawnRequest.ForceIdToUse = new ObjectId(forceId);
				spawnRequest.SetSilent(silent);
				ClientsideLogic._Client_SpawnThisBlueprintIn(spawnRequest, NVID);
			}
			else if (spawnSource == SpawnSource.TransferDatabaseRetrofit)
			{
				// A retrofit ignores position, rotation, team, mirror, reference frame and fleet,
				// and sets no FleetIdToUse. It then goes to _Client_RetrofitThisBlueprint instead
				// of the spawn path.
				SpawnRequest spawnRequest = SpawnRequest.CreateRetrofitRequest(InternalId1, new ObjectId(forceId));
				spawnRequest.Identifier = Identifier;
				spawnRequest.SetSilent(silent);
				ClientsideLogic._Client_RetrofitThisBlueprint(spawnRequest, NVID);
			}
		}

		[RPC]
		public void Server_AddBuildCommand(int[] construct, int[] data, NetworkMessageInfo info)
		{
			// Forget starts the asynchronous build-command handler without awaiting it, so the RPC
			// returns at once and the command finishes later.
			TaskExtensions.Forget(UndoRedoMP.Server_AddBuildCommand(construct, data, info.sender));
		}

		[RPC]
		public void Server_UndoRedoBuildCommand(int forceId, bool undo, NetworkMessageInfo info)
		{
			// Undo and redo share one message: the bool picks the direction, and forceId names the
			// force being edited.
			UndoRedoMP.Server_UndoRedoBuildCommand(forceId, undo, info.sender);
		}

		[RPC]
		public void Client_ProcessUndoRedoRequestFeedback(int forceId, bool undo, NetworkPlayer owner, NetworkPlayer requester, int status, string message)
		{
			// status is cast to UndoRedoRequestStatus. Both the owner and the requester are
			// forwarded with the message text.
			UndoRedoMP.ProcessRequestFeedback(forceId, undo, owner, requester, (UndoRedoRequestStatus)status, message);
		}

		[RPC]
		public void Server_GetBlueprintHash(int forceId, int arrayId, int start, int end, bool reverse, int id, NetworkMessageInfo info)
		{
			// The server hashes the range start to end of the BpArray chosen by arrayId,
			// optionally reversed, and replies asynchronously. The id lets the client match the
			// reply in Client_RemoteArray_HashCallback.
			TaskExtensions.Forget(RemoteArrayServer.HashAndSendCallback(forceId, (BpArray)arrayId, start, end, reverse, info.sender, id));
		}

		[RPC]
		public void Client_RemoteArray_HashCallback(int id, int hash)
		{
			RemoteArray.HashCallback(id, hash);
		}

		[RPC]
		public void Server_GetBlueprintSubarray(int forceId, int arrayId, int fromLeft, int fromRight, int id, NetworkMessageInfo info)
		{
			// fromLeft and fromRight bound the requested slice. The result comes back as bytes,
			// with the same id, through Client_RemoteArray_SubarrayCallback.
			TaskExtensions.Forget(RemoteArrayServer.QueryAndSendCallback(forceId, (BpArray)arrayId, fromLeft, fromRight, info.sender, id));
		}

		[RPC]
		public void Client_RemoteArray_SubarrayCallback(int id, byte[] hash)
		{
			RemoteArray.SubarrayCallback(id, hash);
		}

		[RPC]
		public void Server_PlayForce(int forceId)
		{
			// The server variant resolves the force through ForceManager before the call.
			// Client_PlayForce passes only the id and view id and leaves the lookup to its
			// handler.
			ForcePlayingAndPulling._Server_ClientRequestsForcePlay(ForceManager.Instance.GetForceByID(new ObjectId(forceId)));
		}

		[RPC]
		public void Client_PlayForce(int forceId, NetworkViewID CNVID)
		{
			ForcePlayingAndPulling._Client_ServerRequestsForcePlay(new ObjectId(forceId), CNVID);
		}

		[RPC]
		public void Server_PullForce(int forceId)
		{
			ForcePlayingAndPulling._Server_ClientRequestsForcePull(ForceManager.Instance.GetForceByID(new ObjectId(forceId)));
		}

		[RPC]
		public void Client_PullForce(int forceId)
		{
			ForcePlayingAndPulling._Client_ServerRequestsForcePull(ForceManager.Instance.GetForceByID(new ObjectId(forceId)));
		}

		// Client_LoadThisLevel
		[RPC]
		public void Client_LoadThisLevel()
		{
			// This handler reads LastLobby directly rather than with ?., so a lobby must exist
			// when the message arrives.
			TheLobby.LastLobby._ClientAndServer_LoadThisLevel();
		}

		// Client_ReturnToMainMenu
		[RPC]
		public void Client_ReturnToMainMenu()
		{
			TheLobby._ClientAndServer_ReturnToMainMenu();
		}

		[RPC]
		public void Server_RequestSpwnPointChange(int id, NetworkMessageInfo info)
		{
			// The requesting player is taken from info.sender, and the client variant below
			// receives the player as an explicit argument.
			TheLobby.LastLobby?.Commands._Server_RequestSpawnPointChange(info.sender, new ObjectId(id));
		}

		[RPC]
		public void Client_SpawnPointChange(NetworkPlayer player, int id)
		{
			TheLobby.LastLobby?.Commands._Client_SpawnPointChange(player, new ObjectId(id));
		}

		[RPC]
		public void Client_SetResources(int factionId, int n)
		{
			// The faction is looked up through MultiplayerManager's game details before the
			// resource count n is forwarded.
			TheLobby.LastLobby?.Resources._Client_SetResources(MultiplayerManager.Instance.GameDetails.Instance.Factions.GetFaction(new ObjectId(factionId)), n);
		}

		[RPC]
		public void Client_GameFinished(int FactionAffectedId, int PassFail, string OneLiner, string PassFailDescription, string Summary)
		{
			// The condition header is rebuilt from flattened fields. PassFail is cast to
			// enumPassFail, and the three texts are written into the header's ScrapableEnglish
			// slots before the victory assessment is told the game has ended.
			ConditionHeader conditionHeader = new ConditionHeader
			{
				FactionAffected = new ObjectId(FactionAffectedId),
				PassFail = (enumPassFail)PassFail
			};
			conditionHeader.OneLiner.ScrapableEnglish = OneLiner;
			conditionHeader.PassFailDescription.ScrapableEnglish = PassFailDescription;
			conditionHeader.Summary.ScrapableEnglish = Summary;
			GameProgression.Instance._victoryAssessment._Client_GameFinished(conditionHeader);
		}

		/// <summary>
		/// Closes every open UI through the GuiDisplayer singleton and touches no other state.
		/// </summary>
		[RPC]
		public void Client_ContinueMission()
		{
			((GuiDisplayBase)GuiDisplayer.GetSingleton()).CloseAllUis();
		}

		[RPC]
		public void Client_MakePrioritisedTargetForAllMainframes(NetworkViewID AINVID, NetworkViewID CNVID)
		{
			// Both view ids are converted to construct objects with NVID2MAINC before they reach
			// AITargetControl.
			AITargetControl.Instance._Client_MakePrioritisedTarget(NetworkViewConverter.NVID2MAINC(AINVID), NetworkViewConverter.NVID2MAINC(CNVID));
		}

		[RPC]
		public void Server_RequestToMakePrioritisedTargetForAllMainframes(NetworkViewID AINVID, NetworkViewID CNVID)
		{
			AITargetControl.Instance._Server_RequestToMakePrioritisedTarget(NetworkViewConverter.NVID2MAINC(AINVID), NetworkViewConverter.NVID2MAINC(CNVID));
		}

		[RPC]
		public void IssuePatrolOrder(NetworkViewID AINVID, Vector3 universePosition, Quaternion rotation)
		{
			// Waypoint messages address an AI by its view id. Patrol positions are widened to
			// Vector3d, while loop and node indexes pass through unchanged.
			AIWaypointControl.Instance._IssuePatrolOrder(NetworkViewConverter.NVID2MAINC(AINVID), new Vector3d(universePosition), rotation);
		}

		[RPC]
		public void SetPatrolLoop(NetworkViewID AINVID, int loopFrom)
		{
			AIWaypointControl.Instance._SetPatrolLoop(NetworkViewConverter.NVID2MAINC(AINVID), loopFrom);
		}

		[RPC]
		public void RemovePatrolNode(NetworkViewID AINVID, int nodeToRemove)
		{
			AIWaypointControl.Instance._RemovePatrolNode(NetworkViewConverter.NVID2MAINC(AINVID), nodeToRemove);
		}

		[RPC]
		public void DeleteRoute(NetworkViewID AINVID)
		{
			AIWaypointControl.Instance._DeleteRoute(NetworkViewConverter.NVID2MAINC(AINVID));
		}

		// IssueFleetMoveOrder
		[RPC]
		public void IssueFleetMoveOrder(int Fid, int Fid2, Vector3 univeralPosition, Quaternion globalRotation, int issueType, int pathfindPriority, float speedLimit, int id)
		{
			// There are four move-order variants: with rotation, without rotation, looping back to
			// a route index, and moving toward another fleet. Each rebuilds fleet ids from int
			// pairs through FleetManager and casts issueType and pathfindPriority to their enums.
			AIWaypointControl.Instance._IssueFleetMoveOrder(FleetManager.Instance.GetFleetByID(new FactionObjectId(Fid, Fid2)), new Vector3d(univeralPosition), globalRotation, (enumFleetOrderIssueType)issueType, (enumPathfindingRequestPriority)pathfindPriority, speedLimit, id);
		}

		[RPC]
		public void IssueFleetMoveOrderNoRotation(int Fid, int Fid2, Vector3 univeralPosition, int issueType, int pathfindPriority, float speedLimit, int id)
		{
			AIWaypointControl.Instance._IssueFleetMoveOrder(FleetManager.Instance.GetFleetByID(new FactionObjectId(Fid, Fid2)), new Vector3d(univeralPosition), (enumFleetOrderIssueType)issueType, (enumPathfindingRequestPriority)pathfindPriority, speedLimit, id);
		}

		[RPC]
		public void IssueFleetMoveOrderLoop(int Fid, int Fid2, int index, int pathfindPriority, float speedLimit)
		{
			AIWaypointControl.Instance._IssueFleetMoveLoopOrder(FleetManager.Instance.GetFleetByID(new FactionObjectId(Fid, Fid2)), index, (enumPathfindingRequestPriority)pathfindPriority, speedLimit);
		}

		[RPC]
		public void IssueFleetMoveOrderToFleet(int Fid, int Fid2, int Fid3, int Fid4, int issueType, int pathfindPriority, float speedLimit, int id)
		{
			AIWaypointControl.Instance._IssueFleetMoveOrder(FleetManager.Instance.GetFleetByID(new FactionObjectId(Fid, Fid2)), FleetManager.Instance.GetFleetByID(new FactionObjectId(Fid3, Fid4)), (enumFleetOrderIssueType)issueType, (enumPathfindingRequestPriority)pathfindPriority, speedLimit, id);
		}

		[RPC]
		public void IssueForcePositionAndRotationInFleetOrder(int fid, Vector3 p, Quaternion r)
		{
			// These three force-placement messages keep the plain Vector3 and Quaternion without
			// widening, and each goes to its own AIWaypointControl handler.
			AIWaypointControl.Instance._IssueForcePositionAndRotationInFleetOrder(ForceManager.Instance.GetForceByID(new ObjectId(fid)), p, r);
		}

		[RPC]
		public void IssueForcePositionAndRotationInFleetOrderViaGameWorldPositionAndRotation(int fid, Vector3 p, Quaternion r)
		{
			AIWaypointControl.Instance._IssueForcePositionAndRotationInFleetOrderViaGameWorldPositionAndRotation(ForceManager.Instance.GetForceByID(new ObjectId(fid)), p, r);
		}

		[RPC]
		public void SetForcePositionAndRotationInFleetViaGameWorldPositionAndRotation(int fid, Vector3 p, Quaternion r)
		{
			AIWaypointControl.Instance._SetForcePositionAndRotationInFleetViaGameWorldPositionAndRotation(ForceManager.Instance.GetForceByID(new ObjectId(fid)), p, r);
		}

		[RPC]
		public void MergeForceIntoFleetAndTakeDrones(int forceId, int fleetFactionid, int fleetObjectId)
		{
			// The target fleet is looked up here. The next method passes only the new fleet's id
			// and leaves resolving it to the handler.
			FleetDistributionChangeSync.Instance._MergeForceIntoFleetAndTakeDrones(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), FleetManager.Instance.GetFleetByID(new FactionObjectId(fleetFactionid, fleetObjectId)));
		}

		[RPC]
		public void MoveIntoNewFleetAndTakeDrones(int forceId, int fleetFactionId, int fleetObjectId)
		{
			FleetDistributionChangeSync.Instance._MoveForceIntoNewFleetAndTakeDrones(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), new FactionObjectId(fleetFactionId, fleetObjectId));
		}

		[RPC]
		public void RenameForce(int forceId, string newName)
		{
			// Force setting messages look the force up by id and forward one value to
			// FleetForceChangeSync. Enum settings arrive as ints and are cast, so both ends must
			// share the same enum ordering.
			FleetForceChangeSync.Instance._Rename(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), newName);
		}

		[RPC]
		public void ChangeTravelMode(int forceId, int imode)
		{
			FleetForceChangeSync.Instance._ChangeTravelMode(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), (ForceTravelRestrictions)imode);
		}

		[RPC]
		public void ChangeDumpPickupOnOff(int forceId, bool onOff)
		{
			FleetForceChangeSync.Instance._ChangeDumpPickupOnOff(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), onOff);
		}

		[RPC]
		public void ChangeFuelProcessingOnOff(int forceId, bool onOff)
		{
			FleetForceChangeSync.Instance._ChangeFuelProcessingOnOff(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), onOff);
		}

		[RPC]
		public void ForceExtraDamage(int forceId, float damage)
		{
			FleetForceChangeSync.Instance._ForceExtraDamage(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), damage);
		}

		[RPC]
		public void GiveGift(int forceId, float commodities)
		{
			FleetForceChangeSync.Instance._Gift(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), commodities);
		}

		[RPC]
		public void ForceSpeedSetting(int forceId, int speedSetting)
		{
			FleetForceChangeSync.Instance._SpeedSetting(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), (SpeedSetting)speedSetting);
		}

		// FuelEnginePriority
		[RPC]
		public void FuelEnginePriority(int forceId, int priority)
		{
			// Engine priorities stay plain ints, and their meaning belongs to
			// FleetForceChangeSync.
			FleetForceChangeSync.Instance._FuelEnginePriority(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), priority);
		}

		// SteamEnginePriority
		[RPC]
		public void SteamEnginePriority(int forceId, int priority)
		{
			FleetForceChangeSync.Instance._SteamEnginePriority(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), priority);
		}

		// ElectricEnginePriority
		[RPC]
		public void ElectricEnginePriority(int forceId, int priority)
		{
			FleetForceChangeSync.Instance._ElectricEnginePriority(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), priority);
		}

		// CjeGeneratorEnginePriority
		[RPC]
		public void CjeGeneratorEnginePriority(int forceId, int priority)
		{
			FleetForceChangeSync.Instance._CjeGeneratorEnginePriority(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), priority);
		}

		[RPC]
		public void FuelEngineChargeFactor(int forceId, float chargeFactor)
		{
			// Charge factors are forwarded as floats without scaling or clamping.
			FleetForceChangeSync.Instance._FuelEngineChargeFactor(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), chargeFactor);
		}

		[RPC]
		public void SteamEngineChargeFactor(int forceId, float chargeFactor)
		{
			FleetForceChangeSync.Instance._SteamEngineChargeFactor(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), chargeFactor);
		}

		// TurbineChargeFactor
		[RPC]
		public void TurbineChargeFactor(int forceId, float chargeFactor)
		{
			FleetForceChangeSync.Instance._TurbineChargeFactor(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), chargeFactor);
		}

		[RPC]
		public void CjeGeneratorChargeFactor(int forceId, float chargeFactor)
		{
			FleetForceChangeSync.Instance._CjeGeneratorChargeFactor(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), chargeFactor);
		}

		[RPC]
		public void RenameFleet(int fleetFactionId, int fleetObjectId, string newName)
		{
			// This reuses the _Rename name with a fleet argument, so the fleet overload is the one
			// chosen.
			FleetForceChangeSync.Instance._Rename(FleetManager.Instance.GetFleetByID(new FactionObjectId(fleetFactionId, fleetObjectId)), newName);
		}

		[RPC]
		public void ScrapOutOfPlayToDeadBlueprint(int forceId, int factionToBenefit)
		{
			// There are four scrap variants, split by whether the force is in or out of play. Two
			// make a dead blueprint and pass factionToBenefit, and two destroy the force outright.
			ForceScrappingSync.Instance._ScrapOutOfPlayAndMakeDeadBlueprint(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), new ObjectId(factionToBenefit));
		}

		[RPC]
		public void ScrapInPlayToDeadBlueprint(int forceId, int factionToBenefit)
		{
			ForceScrappingSync.Instance._ScrapInPlayAndMakeDeadBlueprint(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), new ObjectId(factionToBenefit));
		}

		[RPC]
		public void ScrapInPlayAndCompletelyDestroy(int forceId)
		{
			ForceScrappingSync.Instance._ScrapInPlayAndCompletelyDestroy(ForceManager.Instance.GetForceByID(new ObjectId(forceId)));
		}

		[RPC]
		public void ScrapOutOfPlayAndCompletelyDestroy(int forceId)
		{
			ForceScrappingSync.Instance._ScrapOutOfPlayAndCompletelyDestroy(ForceManager.Instance.GetForceByID(new ObjectId(forceId)));
		}

		[RPC]
		public void Client_NewFleetCreated(byte[] b)
		{
			// The new fleet arrives serialized, and _Client_NewFleetCreated decodes it.
			AiThingSpawner._Client_NewFleetCreated(b);
		}

		[RPC]
		public void SetFlagship(int fleetFactionId, int fleetObjectId, int forceId)
		{
			FleetForceChangeSync.Instance._SetFlagship(FleetManager.Instance.GetFleetByID(new FactionObjectId(fleetFactionId, fleetObjectId)), ForceManager.Instance.GetForceByID(new ObjectId(forceId)));
		}

		[RPC]
		public void Client_SetRelationship(int t1, int t2, float r)
		{
			// The relationship value r between faction ids t1 and t2 is applied to the current
			// instance, then logged with PrintInMultiplayer.
			InstanceSpecification.i.Factions.Relationships.SetRelationship(t1, t2, r);
			AdvLogger.LogEvent("Relationship between " + t1 + " and " + t2 + " set to a value of " + r, LogOptions.PrintInMultiplayer);
		}

		[RPC]
		public void Client_SetAllowableBattlePoints(float val)
		{
			// Settings messages each forward one float to a static SettingsChangeSync method.
			// Client_SyncCustomCode does the same with a string.
			SettingsChangeSync._ChangeAllowableBattlePoints(val);
		}

		[RPC]
		public void Client_DifficultyDamageModifier(float val)
		{
			SettingsChangeSync._ChangeDamageDifficulty(val);
		}

		[RPC]
		public void Client_SetEnemyBlockDestroyedResourceDrop(float val)
		{
			SettingsChangeSync._ChangeEnemyBlockDestroyedResourceDrop(val);
		}

		[RPC]
		public void Client_SetFactionHqGrowthFactor(float val)
		{
			SettingsChangeSync._ChangeFactionHqGrowthFactor(val);
		}

		[RPC]
		public void Client_SetDesignDifficultyWeighting(float val)
		{
			SettingsChangeSync._ChangeEnemyDesignWeighting(val);
		}

		[RPC]
		public void Client_SyncCustomCode(string code)
		{
			SettingsChangeSync._SyncCustomCodeModuleState(code);
		}

		[RPC]
		public void Client_SpawnWarpGate(Vector3 universalPosition, int type)
		{
			// Adventure-mode spawns and warps use the Common_ handlers after widening the position
			// to Vector3d.
			AdventureModeProgression.Common_SpawnWarpGate(new Vector3d(universalPosition), (WarpGateType)type);
		}

		[RPC]
		public void Client_SpawnResourceZoneAdventure(Vector3 universePosition, float materials)
		{
			AdventureModeProgression.Common_SpawnRz(new Vector3d(universePosition), materials);
		}

		[RPC]
		public void Client_SynchFleetState(byte[] array, NetworkMessageInfo info)
		{
			// info.timestamp, the send time Unity stamps on the message, is passed with the fleet
			// state so the receiver knows when it was sent.
			MultiplayerManager.Instance.SynchMaintainer.ClientSide.FleetStateSynchReceived(array, info.timestamp);
		}

		[RPC]
		public void Client_ForceFleetHash(int hash)
		{
			MultiplayerManager.Instance.SynchMaintainer.ClientSide.ForceFleetHash(hash);
		}

		[RPC]
		public void Client_FleetOrderWasReached(int factionId, int objectId)
		{
			// A fleet id that is unknown on this client is skipped by the null check.
			Fleet fleetByID = FleetManager.Instance.GetFleetByID(new FactionObjectId(factionId, objectId));
			if (fleetByID != null)
			{
				fleetByID.movement.Get_I_fleetOrders().Client_OrderMarkedAsCompleted();
			}
		}

		[RPC]
		public void Client_SendResourceInfoPacket(byte[] data)
		{
			// Resource, supply and damage packets are opaque byte arrays handed to matching
			// decoders on the sync maintainer's client side.
			MultiplayerManager.Instance.SynchMaintainer.ClientSide.ResourceInfoPacketReceived(data);
		}

		[RPC]
		public void Client_ReceiveSupplyGroupData(byte[] data)
		{
			MultiplayerManager.Instance.SynchMaintainer.ClientSide.SupplyTransferPacketReceived(data);
		}

		[RPC]
		public void Client_ReceiveDamageStats(byte[] data)
		{
			MultiplayerManager.Instance.SynchMaintainer.ClientSide.DamageStatsPacketReceived(data);
		}

		[RPC]
		public void Client_ChangeWarpPlane(int type, Vector3 universePosition)
		{
			AdventureModeProgression.Common_DoWarp((WarpGateType)type, new Vector3d(universePosition));
		}

		[RPC]
		public void Client_CountDownStartStop(bool countingDown)
		{
			// LastLobby is read directly here as well, so a lobby must exist.
			TheLobby.LastLobby.ClientStartOrStopCountDown(countingDown);
		}

		[RPC]
		public void DestroyDeadBlueprint(int id)
		{
			FleetForceChangeSync.Instance._DestroyDeadBlueprint(ForceManager.Instance.GetForceByID(new ObjectId(id)));
		}

		[RPC]
		public void InvokeOutOfPlayRepairs(int forceId, bool onOff)
		{
			// One message covers both starting and stopping out-of-play repairs. The bool picks
			// which handler runs.
			if (onOff)
			{
				FleetForceChangeSync.Instance._InvokeOutOfPlayRepairs(ForceManager.Instance.GetForceByID(new ObjectId(forceId)));
			}
			else
			{
				FleetForceChangeSync.Instance._StopOutOfPlayRepairs(ForceManager.Instance.GetForceByID(new ObjectId(forceId)));
			}
		}

		[RPC]
		public void ChangeZoneMerged(int rzId, bool onOff)
		{
			// Scans the instance's resource zones for a matching id. With no match, FirstOrDefault
			// gives null, and that is passed on.
			MapResourceZone zone = InstanceSpecification.i.ResourceZones.Zones.FirstOrDefault((MapResourceZone t) => t.Id.Id == rzId);
			CampaignSync.Instance._ChangeZoneMerge(zone, onOff);
		}

		[RPC]
		public void BeginSetupPhase(int teamStartingFight, Vector3 gp)
		{
			BattleOrchestratorSync.Instance._BeginSetupPhase(new ObjectId(teamStartingFight), gp);
		}

		[RPC]
		public void BattleStateChange(int istate)
		{
			// State values with no case do nothing.
			switch ((BattleStateChangeRequestType)istate)
			{
				case BattleStateChangeRequestType.BeginBattle:
					BattleOrchestratorSync.Instance._BeginBattle();
					break;
				case BattleStateChangeRequestType.EndBattle:
					BattleOrchestratorSync.Instance._EndBattle();
					break;
				case BattleStateChangeRequestType.EndBattleEarly:
					BattleOrchestratorSync.Instance._EndBattleEarly();
					break;
				case BattleStateChangeRequestType.CancelBattle:
					BattleOrchestratorSync.Instance._CancelBattle();
					break;
			}
		}

		[RPC]
		public void AddFleetToBattle(int fleetFactionId, int fleetObjectid)
		{
			BattleOrchestratorSync.Instance._AddFleetToBattle(FleetManager.Instance.GetFleetByID(new FactionObjectId(fleetFactionId, fleetObjectid)));
		}

		[RPC]
		public void RemoveFleetFromBattle(int fleetFactionId, int fleetObjectid)
		{
			BattleOrchestratorSync.Instance._RemoveFleetFromBattle(FleetManager.Instance.GetFleetByID(new FactionObjectId(fleetFactionId, fleetObjectid)));
		}

		[RPC]
		public void SpawnOrderChange(int forceId, int desiredIndex)
		{
			// desiredIndex is forwarded as the force's new place in the spawn order.
			BattleOrchestratorSync.Instance._SpawnOrderChange(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), desiredIndex);
		}

		[RPC]
		public void Server_RequestForceDuplication(int forceId)
		{
			// The server variant duplicates an existing force. The client variant carries the new
			// force's id and position so the client builds the copy with them.
			FleetForceChangeSync.Instance.Server_DuplicateForce(ForceManager.Instance.GetForceByID(new ObjectId(forceId)));
		}

		[RPC]
		public void Client_DoForceDuplication(int forceId, int newId, Vector3 position)
		{
			FleetForceChangeSync.Instance.Client_DuplicateForce(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), new ObjectId(newId), position);
		}

		[RPC]
		public void Client_OutOfPlayRepairInfo(byte[] info)
		{
			// Repair details arrive as bytes and are decoded by OutOfPlayRepairManager.
			OutOfPlayRepairManager.Instance._Client_DoRepairs(info);
		}

		[RPC]
		public void Client_SendHUDInfoMessage(string str)
		{
			// The text is added to InfoStore as it is.
			InfoStore.Add(str);
		}

		// Freeze
		[RPC]
		public void Freeze(NetworkViewID cnvid, bool b)
		{
			// The construct is resolved from its view id, and b is forwarded as the freeze state.
			ConstructableChangeSync.Instance._FreezeVehicle(NetworkViewConverter.NVID2MAINC(cnvid), b);
		}

		// Client_ChangeBoardSectionOwnership
		[RPC]
		public void Client_ChangeBoardSectionOwnership(int east, int north, int faction)
		{
			// east and north are passed as board coordinates, and the new owner faction is wrapped
			// as an ObjectId.
			CampaignSync.Instance._ChangeBoardOwner(east, north, new ObjectId(faction));
		}

		// Client_ChangeForceSpeed
		[RPC]
		public void Client_ChangeForceSpeed(int forceId, float speed)
		{
			FleetForceChangeSync.Instance._ChangeForceSpeed(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), speed);
		}

		[RPC]
		public void Client_ChangeForceTeam(int forceId, int team, bool scuttle)
		{
			// scuttle is forwarded with the team change.
			FleetForceChangeSync.Instance._ChangeForceTeam(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), new ObjectId(team), scuttle);
		}

		[RPC]
		public void Client_DeleteForce(int forceId)
		{
			// Deletion of forces and fleets goes through the sync maintainer's client side rather
			// than straight to the managers.
			MultiplayerManager.Instance.SynchMaintainer.ClientSide.EnsureForceDeleted(new ObjectId(forceId));
		}

		[RPC]
		public void Client_DeleteFleet(int fleetId, int fleetIdObject)
		{
			MultiplayerManager.Instance.SynchMaintainer.ClientSide.EnsureFleetDeleted(new FactionObjectId(fleetId, fleetIdObject));
		}

		[RPC]
		public void ChangeSupplyZenlelixValue(int forceId, int zenlelix, int proc)
		{
			// zenlelix is cast to enumConstructableSpecialInfo and proc to ResourceProcurement.
			FleetForceChangeSync.Instance._ChangeSupplyZenlelixValue(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), (enumConstructableSpecialInfo)zenlelix, (ResourceProcurement)proc);
		}

		[RPC]
		public void ChangeSupplyType(int forceId, int group)
		{
			FleetForceChangeSync.Instance._ChangeSupplyType(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), (SupplyType)group);
		}

		[RPC]
		public void ChangeSupplyChainIndex(int forceId, int index)
		{
			FleetForceChangeSync.Instance._ChangeSupplyChainIndex(ForceManager.Instance.GetForceByID(new ObjectId(forceId)), index);
		}

		[RPC]
		public void Client_SendExperience(float amount)
		{
		}

		[RPC]
		public void Client_RemoveTransfer(int id)
		{
			// Drops the transfer with this id on the client.
			BlueprintTransfer.Instance._Client_Remove(id);
		}

		[RPC]
		public void Client_CreateNewDump(Vector3 universePosition, int team, int id, float material, float energy)
		{
			// A new dump also sets its owning team, and the level update below addresses the dump
			// by id and position.
			ResourceDumpSync._CreateNewDump(new Vector3d(universePosition), new ObjectId(team), new ObjectId(id), material, energy);
		}

		[RPC]
		public void Client_DumpLevelsChanged(Vector3 universePosition, int id, float material, float energy)
		{
			ResourceDumpSync._DumpLevelsChanged(new Vector3d(universePosition), new ObjectId(id), material, energy);
		}

		[RPC]
		public void Server_RelayWirelessCommands(NetworkViewID cnvid, Vector3 localPosition, Vector3 _turretAimDirection, Vector3 direction, bool fire)
		{
			// Relays control-terminal input. The local position is cast to Vector3i, and the
			// construct is resolved with NVID2C rather than NVID2MAINC.
			ControlTerminalGUI._RelayCommandsToVehicle(NetworkViewConverter.NVID2C(cnvid), (Vector3i)localPosition, _turretAimDirection, direction, fire);
		}

		[RPC]
		public void Server_HashIncorrectRequestInfo(int lastHashFromServer, byte[] fullInfo, NetworkMessageInfo info)
		{
			// The last hash the client received from the server is sent with the full data, and
			// the server handler learns the sender from info.sender.
			MultiplayerManager.Instance.SynchMaintainer.ServerSide.PlayerSentFullHashData(lastHashFromServer, fullInfo, info.sender);
		}

		[RPC]
		public void Client_KickOffTestOnOthers(string testName, int step)
		{
			// Integration tests are started by name and step. Completed steps are acknowledged in
			// both directions by step number, ended with a fail message, and sent extra data under
			// a dataId.
			IntegrationTestSync._KickOffTest(testName, step);
		}

		[RPC]
		public void Server_ClientSaysEndTest(string failMessage)
		{
			IntegrationTestSync._ClientSaysEndTest(failMessage);
		}

		[RPC]
		public void Client_ServerSaysEndTest(string failMessage)
		{
			IntegrationTestSync._ServerSaysEndTest(failMessage);
		}

		[RPC]
		public void Server_ClientSaysMoveOn(int stepCompleted)
		{
			IntegrationTestSync._ClientSaysMoveOn(stepCompleted);
		}

		[RPC]
		public void Client_ServerSaysMoveOn(int stepCompleted)
		{
			IntegrationTestSync._ServerSaysMoveOn(stepCompleted);
		}

		[RPC]
		public void Client_ServerSendsData(int dataId, byte[] data)
		{
			IntegrationTestSync._ServerSendsData(dataId, data);
		}
	}
}
