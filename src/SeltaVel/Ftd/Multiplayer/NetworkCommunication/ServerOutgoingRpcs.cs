/*
 * Server-side senders that turn game objects into plain values and pass them to Unity's legacy
 * NetworkView.RPC under a fixed client method name. Each method takes the NetworkView to send
 * through and holds no state of its own. Most calls broadcast with RPCMode.Others, which reaches
 * every connection except the sender. A few target one NetworkPlayer, and several of those first
 * ask MultiplayerManager.Instance.Players whether that player is still connected. Values are
 * flattened on the way out: ObjectId becomes its Id, FactionObjectId is split into faction and
 * object ids, Vector3d is narrowed with ToSingle, Guid is split into four ints, and enums are cast
 * to int.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Avatar.Build.UndoRedo;
using SeltaVel.Ftd.Multiplayer.Requests;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions;
using UnityEngine;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.Ftd.Multiplayer.NetworkCommunication
{
	/// <summary>
	/// Argument count, order and types in each call must line up with the parameters of the client
	/// method that the string names, because legacy RPC dispatches by that name and passes the
	/// listed arguments in order.
	/// </summary>
	public class ServerOutgoingRpcs
	{
		/// <summary>
		/// The status enum is sent as an int because legacy RPC carries only primitive and Unity
		/// network types; the receiver must cast it back with the same enum. Both owner and
		/// requester travel with the reply, so one target can be told about a request someone else
		/// made.
		/// </summary>
		public static void UndoRedo_ProcessRequestFeedback(NetworkView n, NetworkPlayer target, int forceId, bool undo, NetworkPlayer owner, NetworkPlayer requester, UndoRedoRequestStatus status, string message)
		{
			n.RPC("Client_ProcessUndoRedoRequestFeedback", target, forceId, undo, owner, requester, (int)status, message);
		}

		/// <summary>
		/// id is sent back beside the hash so the receiving player can pair this reply with the
		/// request it belongs to.
		/// </summary>
		public static void RemoteArray_HashCallback(NetworkView n, NetworkPlayer player, int id, int result)
		{
			n.RPC("Client_RemoteArray_HashCallback", player, id, result);
		}

		public static void RemoteArray_SubarrayCallback(NetworkView n, NetworkPlayer player, int id, byte[] result)
		{
			n.RPC("Client_RemoteArray_SubarrayCallback", player, id, result);
		}

		/// <summary>
		/// Broadcast to all other connections; the damaged constructable is named by its
		/// NetworkViewID, and the debris payload goes through as an opaque byte array.
		/// </summary>
		public static void Debris_Activate(NetworkView n, int poolIndex, Vector3 p, Quaternion r, NetworkViewID damagedConstructableNetworkViewId, float lifeTime, byte[] data)
		{
			n.RPC("Client_Debris_Activate", RPCMode.Others, poolIndex, p, r, damagedConstructableNetworkViewId, lifeTime, data);
		}

		/// <summary>
		/// index names a slot in the simple projectile pool, so clients must keep their pools sized
		/// and indexed the same way as the server.
		/// </summary>
		public static void FireSimplePool(NetworkView n, int index, Vector3 p, Vector3 v, float kineticDamage, float armourPiercing, float diameter, float trailTime, Vector3 trailColor, float lifeTime, int iType)
		{
			n.RPC("Client_FireSimplePool", RPCMode.Others, index, p, v, kineticDamage, armourPiercing, diameter, trailTime, trailColor, lifeTime, iType);
		}

		/// <summary>
		/// CNVID ties the shell to a constructable by its network view id rather than by an object
		/// reference, which cannot cross the network.
		/// </summary>
		public static void FireCramPool(NetworkView n, int index, Vector3 p, Vector3 v, float kineticDamage, float armourPiercing, float diameter, float health, float trailTime, Vector3 trailColor, NetworkViewID CNVID)
		{
			n.RPC("Client_FireCramPool", RPCMode.Others, index, p, v, kineticDamage, armourPiercing, diameter, health, trailTime, trailColor, CNVID);
		}

		public static void FireApsPool(NetworkView n, Vector3 p, Vector3 v, int shellModelId, float diameter, int index, NetworkViewID CNVID)
		{
			n.RPC("Client_FireApsPool", RPCMode.Others, p, v, shellModelId, diameter, index, CNVID);
		}

		/// <summary>
		/// ToSingle narrows the double-precision frame to a Vector3, so clients receive it only at
		/// float precision.
		/// </summary>
		public static void CoordinateFrameChange(NetworkView n, Vector3d coordFrame)
		{
			n.RPC("Client_CoordinateFrameChange", RPCMode.Others, coordFrame.ToSingle());
		}

		/// <summary>
		/// Pool type and slot are packed into one int as index + poolType * 1000. For example, slot
		/// 37 in a pool whose enum value is 2 is sent as 2037. The receiver can split the pair
		/// apart again only while index stays below 1000.
		/// </summary>
		public static void DeactivateProjectile(NetworkView n, int index, SeltaVel.Ftd.Game.Pools.ProjectilePoolType poolType)
		{
			n.RPC("Client_DeactivateProjectile", RPCMode.Others, index + (int)poolType * 1000);
		}

		public static void UpdateProjectile(NetworkView n, int index, Vector3 position, Vector3 velocity, SeltaVel.Ftd.Game.Pools.ProjectileUpdateType updateType, SeltaVel.Ftd.Game.Pools.ProjectilePoolType poolType)
		{
			// Uses the same index + poolType * 1000 packing as DeactivateProjectile, and sends the
			// update type as an int.
			n.RPC("Client_UpdateProjectile", RPCMode.Others, index + (int)poolType * 1000, position, velocity, (int)updateType);
		}

		public static void CreateNewDump(NetworkView n, Vector3d universePosition, ObjectId owner, ObjectId id, float material, float energy)
		{
			// Both owner and dump ids are reduced to their raw Id values, and the position is
			// narrowed to float before sending.
			n.RPC("Client_CreateNewDump", RPCMode.Others, universePosition.ToSingle(), owner.Id, id.Id, material, energy);
		}

		public static void DumpLevelsChanged(NetworkView n, Vector3d universePosition, ObjectId id, float material, float energy)
		{
			n.RPC("Client_DumpLevelsChanged", RPCMode.Others, universePosition.ToSingle(), id.Id, material, energy);
		}

		/// <summary>
		/// Only the raw transfer id is sent, so the client must be able to find the transfer from
		/// that id alone.
		/// </summary>
		public static void RemoveTransfer(NetworkView n, int id)
		{
			n.RPC("Client_RemoveTransfer", RPCMode.Others, id);
		}

		/// <summary>
		/// Sent straight to one player; unlike the spawn and rules senders, no connection check is
		/// made first.
		/// </summary>
		public static void SendExperience(NetworkView n, NetworkPlayer P, float amount)
		{
			n.RPC("Client_SendExperience", P, amount);
		}

		/// <summary>
		/// The shell bytes go out unchanged, together with the model id and the customiser id the
		/// client needs to rebuild the shell.
		/// </summary>
		public static void SendShell(NetworkView n, byte[] bytes, ObjectId modelId, int customiserId)
		{
			n.RPC("Client_SendShell", RPCMode.Others, bytes, modelId.Id, customiserId);
		}

		/// <summary>
		/// This overload broadcasts the deletion of a live Force by its id; the overload below
		/// sends an id to a single player.
		/// </summary>
		public static void DeleteForce(NetworkView n, Force f)
		{
			n.RPC("Client_DeleteForce", RPCMode.Others, f.Id.Id);
		}

		public static void DeleteForce(NetworkView n, NetworkPlayer toSendTo, ObjectId id)
		{
			n.RPC("Client_DeleteForce", toSendTo, id.Id);
		}

		/// <summary>
		/// A fleet is named by its faction id and its object id, sent as two separate ints.
		/// </summary>
		public static void DeleteFleet(NetworkView n, Fleet f)
		{
			n.RPC("Client_DeleteFleet", RPCMode.Others, f.Id.FactionId.Id, f.Id.ObjectId.Id);
		}

		public static void ChangeForceSpeed(NetworkView n, Force f, float speed)
		{
			n.RPC("Client_ChangeForceSpeed", RPCMode.Others, f.Id.Id, speed);
		}

		/// <summary>
		/// scuttle travels with the new team id so clients apply both in the same call.
		/// </summary>
		public static void ChangeForceTeam(NetworkView n, Force f, ObjectId team, bool scuttle)
		{
			n.RPC("Client_ChangeForceTeam", RPCMode.Others, f.Id.Id, team.Id, scuttle);
		}

		/// <summary>
		/// east and north are the board section's grid coordinates; faction is sent as its raw id.
		/// </summary>
		public static void ChangeBoardSectionOwnership(NetworkView n, int east, int north, ObjectId faction)
		{
			n.RPC("Client_ChangeBoardSectionOwnership", RPCMode.Others, east, north, faction.Id);
		}

		public static void SendHUDInfoMessage(NetworkView n, string str)
		{
			n.RPC("Client_SendHUDInfoMessage", RPCMode.Others, str);
		}

		/// <summary>
		/// Instead of one broadcast, this sends a separate targeted RPC to each client on the given
		/// team. Null entries in the client list are skipped. Only clients whose TeamInfo.FactionId
		/// equals team receive the message, so if no client matches, nothing is sent.
		/// </summary>
		public static void SendHUDInfoMessage(NetworkView n, string str, ObjectId team)
		{
			foreach (ClientData clientData in MultiplayerManager.Instance.Players.ClientData)
			{
				if (clientData != null)
				{
					if (clientData.TeamInfo.FactionId == team)
					{
						n.RPC("Client_SendHUDInfoMessage", clientData.NetworkPlayer, str);
					}
				}
			}
		}

		public static void OutOfPlayRepairInfo(NetworkView n, byte[] info)
		{
			n.RPC("Client_OutOfPlayRepairInfo", RPCMode.Others, info);
		}

		/// <summary>
		/// The client copies the force named by f's id and gives the copy newId at positionInFleet,
		/// so newId must not already be in use on the client.
		/// </summary>
		public static void DoForceDuplication(NetworkView n, Force f, ObjectId newId, Vector3 positionInFleet)
		{
			n.RPC("Client_DoForceDuplication", RPCMode.Others, f.Id.Id, newId.Id, positionInFleet);
		}

		public static void LobbyDesignChange(NetworkView n, FactionObjectId fleetId, ObjectId forceId, FactionObjectId codedRequest)
		{
			// Both FactionObjectId values are split into faction and object ids, giving five ints
			// in a fixed order that the client handler must read back in the same order.
			n.RPC("Client_LobbyDesignChange", RPCMode.Others, fleetId.FactionId.Id, fleetId.ObjectId.Id, forceId.Id, codedRequest.FactionId.Id, codedRequest.ObjectId.Id);
		}

		public static void LobbyFleetMove(NetworkView n, FactionObjectId id, Vector3d universePosition, Quaternion wr)
		{
			// The position is narrowed to float, while the rotation goes through unchanged as a
			// Quaternion.
			n.RPC("Client_LobbyFleetMove", RPCMode.Others, id.FactionId.Id, id.ObjectId.Id, universePosition.ToSingle(), wr);
		}

		public static void DestroyPlayerAvatar(NetworkView n, NetworkPlayer NP)
		{
			n.RPC("Client_DestroyPlayerAvatar", RPCMode.Others, NP);
		}

		public static void SpawnStarted(NetworkView n, Vector3d universePosition, int linkedId1, int linkedId2, NetworkPlayer NP)
		{
			// NP names the player the spawn belongs to and is sent as a plain RPC argument,
			// alongside the two linked ids.
			n.RPC("Client_SpawnStarted", RPCMode.Others, universePosition.ToSingle(), linkedId1, linkedId2, NP);
		}

		public static void PlaceConstructable(NetworkView n, Guid itemGuid, Vector3 worldPos, Quaternion worldRot, int team, NetworkViewID CNVID, FactionObjectId fleetId, ObjectId forceId, NetworkPlayer sender)
		{
			// Guid is not an RPC argument type, so Conversions.GuidToInts splits it and elements 0
			// to 3 are sent as four separate ints that the client joins back together.
			int[] guidParts = Conversions.GuidToInts(itemGuid);
			n.RPC("Client_PlaceConstructable", RPCMode.Others, guidParts[0], guidParts[1], guidParts[2], guidParts[3], worldPos, worldRot, team, CNVID, fleetId.FactionId.Id, fleetId.ObjectId.Id, forceId.Id, sender);
		}

		public static void PlaceSubConstructableOnConstructable(NetworkView n, NetworkViewID CNVID, Guid itemGuid, Vector3 localPos, Quaternion localRotation, NetworkViewID NVID, int colorIndex, NetworkPlayer playerOnNewSC)
		{
			int[] guidParts = Conversions.GuidToInts(itemGuid);
			// The new subconstructable is tied to its parent through CNVID and gets its own view
			// id through NVID; the guid is split into four ints as in PlaceConstructable.
			n.RPC("Client_PlaceSubConstructableOnConstructable", RPCMode.Others, CNVID, guidParts[0], guidParts[1], guidParts[2], guidParts[3], localPos, localRotation, NVID, colorIndex, playerOnNewSC);
		}

		public static void SetWeather(NetworkView n, string weatherId)
		{
			n.RPC("Client_SetWeather", RPCMode.Others, weatherId);
		}

		public static void RemoveBlock(NetworkView n, NetworkViewID CNVID, Vector3 LP)
		{
			// Blocks are named by their local position within the constructable identified by
			// CNVID.
			n.RPC("Client_RemoveBlock", RPCMode.Others, CNVID, LP);
		}

		public static void PlaceBlockOnConstructable(NetworkView n, NetworkViewID CNVID, Guid itemNumber, Vector3 localPos, Quaternion localRotation, int colorIndex, bool isPlacedAsAPrefab)
		{
			// itemNumber is a Guid despite its name and is split into four ints the same way as in
			// the other placement calls.
			int[] guidParts = Conversions.GuidToInts(itemNumber);
			n.RPC("Client_PlaceBlockOnConstructable", RPCMode.Others, CNVID, guidParts[0], guidParts[1], guidParts[2], guidParts[3], localPos, localRotation, colorIndex, isPlacedAsAPrefab);
		}

		public static void PaintBlock(NetworkView n, NetworkViewID CNVID, Vector3 LP, int index)
		{
			n.RPC("Client_PaintBlock", RPCMode.Others, CNVID, LP, index);
		}

		public static void SpawnYourPlayer(NetworkView n, NetworkPlayer toSendTo, NetworkViewID scNVID, NetworkViewID rpcNVID, Vector3d universePosition, Quaternion r)
		{
			// If the target has disconnected, the method returns without sending anything, so a
			// player who leaves mid-spawn causes no RPC to a dead connection.
			if (!MultiplayerManager.Instance.Players.IsConnected(toSendTo))
			{
				return;
			}

			n.RPC("Client_SpawnYourPlayer", toSendTo, scNVID, rpcNVID, universePosition.ToSingle(), r);
		}

		/// <summary>
		/// toSendTo receives the message, while networkPlayerToSend is the player whose avatar that
		/// client should spawn; the connection check applies only to toSendTo.
		/// </summary>
		public static void SpawnOtherPlayer(NetworkView n, NetworkPlayer toSendTo, NetworkPlayer networkPlayerToSend, NetworkViewID scNVID, NetworkViewID rpcNVID, Vector3d universePosition, Quaternion r)
		{
			if (!MultiplayerManager.Instance.Players.IsConnected(toSendTo))
			{
				return;
			}

			n.RPC("Client_SpawnOtherPlayer", toSendTo, networkPlayerToSend, scNVID, rpcNVID, universePosition.ToSingle(), r);
		}

		public static void RequestInfoFromClient(NetworkView n, NetworkPlayer toSendTo)
		{
			if (!MultiplayerManager.Instance.Players.IsConnected(toSendTo))
			{
				return;
			}

			n.RPC("Client_RequestInfoFromClient", toSendTo);
		}

		/// <summary>
		/// Broadcast to every client so each one holds the same record for networkPlayer; statusInt
		/// is an already-encoded status value.
		/// </summary>
		public static void ReceivePlayerData(NetworkView n, NetworkPlayer networkPlayer, string displayName, int number, int team, int clientPrefTeam, int hostTeam, int statusInt, string avatarName)
		{
			n.RPC("Client_ReceivePlayerData", RPCMode.Others, networkPlayer, displayName, number, team, clientPrefTeam, hostTeam, statusInt, avatarName);
		}

		public static void SetRules(NetworkView n, int playerLimit, float ResourcePointCap, int TeamSelectionMode, int InstanceId, string specialMapCode)
		{
			n.RPC("Client_SetRules", RPCMode.Others, playerLimit, ResourcePointCap, TeamSelectionMode, InstanceId, specialMapCode);
		}

		/// <summary>
		/// Targeted form of SetRules, used to bring a single client up to date; it returns silently
		/// if that client is gone.
		/// </summary>
		public static void SetRules(NetworkView n, NetworkPlayer toSendTo, int playerLimit, float ResourcePointCap, int TeamSelectionMode, int InstanceId, string specialMapCode)
		{
			if (!MultiplayerManager.Instance.Players.IsConnected(toSendTo))
			{
				return;
			}

			n.RPC("Client_SetRules", toSendTo, playerLimit, ResourcePointCap, TeamSelectionMode, InstanceId, specialMapCode);
		}

		public static void SendLoadedState(NetworkView n, byte[] b)
		{
			n.RPC("Client_SendLoadedState", RPCMode.Others, b);
		}

		/// <summary>
		/// Targeted form that sends the loaded state bytes to one connected player only, and does
		/// nothing if that player is no longer connected.
		/// </summary>
		public static void SendLoadedState(NetworkView n, NetworkPlayer toSendTo, byte[] b)
		{
			if (!MultiplayerManager.Instance.Players.IsConnected(toSendTo))
			{
				return;
			}

			n.RPC("Client_SendLoadedState", toSendTo, b);
		}

		public static void BeginSpawnRequest(NetworkView n, SpawnRequest R, NetworkViewID NVID)
		{
			// The whole SpawnRequest is flattened into fifteen arguments: enums become ints, the
			// mirror setting is serialised, world position is narrowed to float, and the fleet id
			// is split in two. Changing SpawnRequest fields requires changing this argument list
			// and the client handler together.
			n.RPC("Client_BeginSpawnRequest", RPCMode.Others, R.Identifier, (int)R.Source, R.InternalId1, R.InternalId2, R.WorldPosition.ToSingle(), R.WorldRotation, R.Mirror.Serialize(), R.TeamToSpawnOn.Id, NVID, R.FleetIdToUse.FactionId.Id, R.FleetIdToUse.ObjectId.Id, R.ForceIdToUse.Id, R.ReferenceFrameViewId, (int)R.SpawningInstructions, R.Silent);
		}

		public static void PlayForce(NetworkView n, int forceid, NetworkViewID CNVID)
		{
			n.RPC("Client_PlayForce", RPCMode.Others, forceid, CNVID);
		}

		public static void PullForce(NetworkView n, int forceid)
		{
			n.RPC("Client_PullForce", RPCMode.Others, forceid);
		}

		public static void LoadThisLevel(NetworkView n)
		{
			n.RPC("Client_LoadThisLevel", RPCMode.Others);
		}

		public static void ReturnToMainMenu(NetworkView n)
		{
			n.RPC("Client_ReturnToMainMenu", RPCMode.Others);
		}

		public static void LobbySpawnPointChange(NetworkView n, NetworkPlayer player, int id)
		{
			n.RPC("Client_SpawnPointChange", RPCMode.Others, player, id);
		}

		public static void SetResources(NetworkView n, InstanceFaction faction)
		{
			// The material quantity is cast to int, which truncates toward zero, so 12.7 is sent
			// as 12 and clients never see the fraction.
			n.RPC("Client_SetResources", RPCMode.Others, faction.Id.Id, (int)faction.ResourceStore.Material.Quantity);
		}

		public static void GameFinished(NetworkView n, ConditionHeader header)
		{
			// Text fields are converted with ToString before sending, because only strings, not
			// the header's own objects, can cross the RPC.
			n.RPC("Client_GameFinished", RPCMode.Others, header.FactionAffected.Id, (int)header.PassFail, header.OneLiner.ToString(), header.PassFailDescription.ToString(), header.Summary.ToString());
		}

		public static void ContinueMission(NetworkView n)
		{
			n.RPC("Client_ContinueMission", RPCMode.Others);
		}

		public static void MakePrioritisedTarget(NetworkView n, NetworkViewID AINVID, NetworkViewID CNVID)
		{
			n.RPC("Client_MakePrioritisedTarget", RPCMode.Others, AINVID, CNVID);
		}

		public static void MakePrioritisedTargetForAllMainframes(NetworkView n, NetworkViewID AINVID, NetworkViewID CNVID)
		{
			n.RPC("Client_MakePrioritisedTargetForAllMainframes", RPCMode.Others, AINVID, CNVID);
		}

		public static void NewFleetCreated(NetworkView n, byte[] b)
		{
			n.RPC("Client_NewFleetCreated", RPCMode.Others, b);
		}

		public static void ChangeFleetObjective(NetworkView n, Fleet F, enumFleetObjective objective)
		{
			n.RPC("Client_ChangeFleetObjective", RPCMode.Others, F.Id.FactionId.Id, F.Id.ObjectId.Id, (int)objective);
		}

		public static void SetRelationship(NetworkView n, int t1, int t2, float r)
		{
			n.RPC("Client_SetRelationship", RPCMode.Others, t1, t2, r);
		}

		public static void SetAllowableBattlePoints(NetworkView n, float val)
		{
			n.RPC("Client_SetAllowableBattlePoints", RPCMode.Others, val);
		}

		public static void SetDifficultyDamageModifier(NetworkView n, float val)
		{
			// The RPC string here has no Set prefix; the client handler name must match this
			// string, not the wrapper's name.
			n.RPC("Client_DifficultyDamageModifier", RPCMode.Others, val);
		}

		public static void SetEnemyBlockDestroyedResourceDrop(NetworkView n, float val)
		{
			n.RPC("Client_SetEnemyBlockDestroyedResourceDrop", RPCMode.Others, val);
		}

		public static void SetFactionHqGrowthFactor(NetworkView n, float val)
		{
			n.RPC("Client_SetFactionHqGrowthFactor", RPCMode.Others, val);
		}

		public static void SetDesignDifficultyWeighting(NetworkView n, float val)
		{
			n.RPC("Client_SetDesignDifficultyWeighting", RPCMode.Others, val);
		}

		public static void ChangeResourceLocalisationMode(NetworkView n, LocalisedResourceMode mode)
		{
			n.RPC("Client_ChangeResourceLocalisationMode", RPCMode.Others, (int)mode);
		}

		public static void KickOffTestOnOthers(NetworkView n, string testName, int step)
		{
			n.RPC("Client_KickOffTestOnOthers", RPCMode.Others, testName, step);
		}

		public static void ServerSaysEndTest(NetworkView n, string failText)
		{
			n.RPC("Client_ServerSaysEndTest", RPCMode.Others, failText);
		}

		public static void ServerSaysMoveOn(NetworkView n, int stepJustCompleted)
		{
			n.RPC("Client_ServerSaysMoveOn", RPCMode.Others, stepJustCompleted);
		}

		public static void ServerSendsData(NetworkView n, int i, byte[] data)
		{
			// i travels with the data bytes so the receiving test step can tell one payload from
			// another.
			n.RPC("Client_ServerSendsData", RPCMode.Others, i, data);
		}

		public static void SyncCustomCode(NetworkView n, string json)
		{
			n.RPC("Client_SyncCustomCode", RPCMode.Others, json);
		}

		public static void SpawnWarpGate(NetworkView n, Vector3d universePosition, WarpGateType type)
		{
			// Gate type goes as an int and position is narrowed to float, the same encoding
			// ChangeWarpPlane uses in the reverse order.
			n.RPC("Client_SpawnWarpGate", RPCMode.Others, universePosition.ToSingle(), (int)type);
		}

		public static void ChangeWarpPlane(NetworkView n, WarpGateType gateType, Vector3d gatePosition)
		{
			n.RPC("Client_ChangeWarpPlane", RPCMode.Others, (int)gateType, gatePosition.ToSingle());
		}

		public static void CountDownStartStop(NetworkView n, bool countingDown)
		{
			n.RPC("Client_CountDownStartStop", RPCMode.Others, countingDown);
		}

		public static void SpawnResourceZoneAdventure(NetworkView n, Vector3d universePosition, float spawnAmount)
		{
			n.RPC("Client_SpawnResourceZoneAdventure", RPCMode.Others, universePosition.ToSingle(), spawnAmount);
		}

		public static void SynchFleetState(NetworkView n, byte[] result)
		{
			n.RPC("Client_SynchFleetState", RPCMode.Others, result);
		}

		public static void ForceFleetInfo(NetworkView n, byte[] result)
		{
			n.RPC("Client_ForceFleetInfo", RPCMode.Others, result);
		}

		/// <summary>
		/// Only an int hash is sent here; the full fleet data goes through ForceFleetInfo instead.
		/// </summary>
		public static void ForceFleetHash(NetworkView n, int result)
		{
			n.RPC("Client_ForceFleetHash", RPCMode.Others, result);
		}

		public static void FleetOrderWasReached(NetworkView n, FactionObjectId id)
		{
			n.RPC("Client_FleetOrderWasReached", RPCMode.Others, id.FactionId.Id, id.ObjectId.Id);
		}

		public static void SendResourceInfoPacket(NetworkView n, byte[] data)
		{
			n.RPC("Client_SendResourceInfoPacket", RPCMode.Others, data);
		}

		public static void SendSupplyGroupData(NetworkView n, byte[] dataToSend)
		{
			// The client method name uses Receive rather than Send, so renaming either side
			// requires keeping this string in step.
			n.RPC("Client_ReceiveSupplyGroupData", RPCMode.Others, dataToSend);
		}

		public static void SynchDamageStats(NetworkView n, byte[] dataToSend)
		{
			n.RPC("Client_ReceiveDamageStats", RPCMode.Others, dataToSend);
		}
	}
}
