/*
 * Carries lobby edits (spawn point, fleet placement and force design) between clients and the
 * server. Each public entry point does nothing once the lobby countdown has started. On a client
 * it sends a request RPC; on the host it calls the matching _Server_ handler directly. _Server_
 * handlers apply the change and broadcast it, and _Client_ handlers apply what was broadcast. A
 * force design is coded as a FactionObjectId whose two parts' validity chooses between clearing
 * the design, a faction design and a transferred blueprint. That request is stored on the force,
 * so it can be resent to new players and retried once a transfer finishes.
 */
using System.Linq;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Types;
using UnityEngine;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Multiplayer.Transfers.Incoming;
using SeltaVel.Ftd.Multiplayer.Transfers.Outgoing;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Core;


namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class GameLobbyStrategyNetworkCommands
	{
		readonly TheLobby _lobby;

		public GameLobbyStrategyNetworkCommands(TheLobby lobby)
		{
			_lobby = lobby;
		}

        /// <summary>
        /// A client does not change its own state here; its preference changes only when the
        /// server's LobbySpawnPointChange comes back. The host goes through the server handler
        /// using its own Network.player.
        /// </summary>
        public void SetSpawnPoint(ObjectId id)
        {
            if (!_lobby.IsCountingDown)
            {
                if (Net.IsClient)
                    Coms.AddRpc(new RpcRequest(n => ClientOutgoingRpcs.LobbyRequestSpawnPointChange(n, id.Id)));
                else
                    _Server_RequestSpawnPointChange(Network.player, id);
            }
        }

        /// <summary>
        /// The change is applied locally before the broadcast, so the host's own data matches what
        /// clients receive.
        /// </summary>
        public void _Server_RequestSpawnPointChange(NetworkPlayer player, ObjectId id)
        {
            ActuallyChangeSpawnPoint(player, id);
            Coms.AddRpc(new RpcRequest(n => ServerOutgoingRpcs.LobbySpawnPointChange(n, player, id.Id)));
        }


        public void _Client_SpawnPointChange(NetworkPlayer player, ObjectId id)
        {
            ActuallyChangeSpawnPoint(player, id);
        }


        void ActuallyChangeSpawnPoint(NetworkPlayer player, ObjectId id)
        {
            MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(player).Preferences.SpawnPointId = id;
        }

		/// <summary>
		/// A client moves the fleet locally at once and then asks the server. The server's
		/// LobbyFleetMove reply later overwrites these values, including when the move is refused.
		/// </summary>
		public void MoveFleet(WorldStateFleet F, Vector3d universePosition, Quaternion worldRotation)
		{
			if (!_lobby.IsCountingDown)
			{
				if (Net.IsClient)
				{
					F.Position = universePosition;
					F.Rotation = worldRotation;

					Coms.AddRpc(new RpcRequest(n => ClientOutgoingRpcs.LobbyRequestFleetMove(n, F.Id, universePosition, worldRotation)));
				}
				else
				{
					_Server_RequestMoveFleet(F.Id, universePosition, worldRotation);
				}

			}
		}




		/// <summary>
		/// A fleet with no SpawnConstaints is left alone and no reply is sent. If the check fails,
		/// the fleet keeps its old place, but that place is still broadcast, so a client that moved
		/// it locally is put back. Position and rotation are copied into locals first, so the RPC
		/// sends the values read at this point.
		/// </summary>
		public void _Server_RequestMoveFleet(FactionObjectId id, Vector3d universePosition, Quaternion worldRotation)
		{
			var f = I.Factions.GetFleet(id);
			if (f.SpawnConstaints == null)
				return;

			if (f.SpawnConstaints.Check(universePosition, I.Header.CommonSettings.ReferenceFrame))
			{
				f.Position = universePosition;
				f.Rotation = worldRotation;
			}
			var position = f.Position;
			var rotation = f.Rotation;
			Coms.AddRpc(new RpcRequest(n => ServerOutgoingRpcs.LobbyFleetMove(n, id, position, rotation)));
		}

		

		public void _Client_FleetMove(FactionObjectId id, Vector3d universePosition, Quaternion wr)
		{
			var f = I.Factions.GetFleet(id);
			f.Position = universePosition;
			f.Rotation = wr;
		}

		/// <summary>
		/// As with fleets, a client applies the design change locally before asking the server. The
		/// host applies it only through its server handler.
		/// </summary>
		public void ChangeForceDesign(WorldStateForce f, FactionObjectId codedRequest)
		{
			if (!_lobby.IsCountingDown)
			{
				if (Net.IsClient)
				{
					MakeTheDesignChange(f, codedRequest);

					Coms.AddRpc(new RpcRequest(n => ClientOutgoingRpcs.LobbyRequestDesignChange(n, f.FleetId, f.Id, codedRequest)));
				}
				else
				{
					_Server_RequestDesignChange(f.FleetId, f.Id, codedRequest);
				}
			}
		}




		/// <summary>
		/// A force id not found in the fleet is ignored and nothing is broadcast. The fleet itself
		/// is used without a null check.
		/// </summary>
		public void _Server_RequestDesignChange(FactionObjectId Fid, ObjectId fid, FactionObjectId codedRequest)
		{
			var fleet = I.Factions.GetFleet(Fid);
			var f = fleet.Forces.FirstOrDefault(t => t.Id == fid);

			if (f != null)
			{
				MakeTheDesignChange(f, codedRequest);
				Coms.AddRpc(new RpcRequest(n => ServerOutgoingRpcs.LobbyDesignChange(n, Fid, fid, codedRequest)));
			}
		}

		public void _Client_DesignChange(FactionObjectId Fid, ObjectId fid, FactionObjectId codedRequest)
		{
			var fleet = I.Factions.GetFleet(Fid);
			var f = fleet.Forces.FirstOrDefault(t => t.Id == fid);

			if (f != null)
			{
				MakeTheDesignChange(f, codedRequest);
			}
		}

        /// <summary>
        /// Both parts invalid clears the force's design links, and both valid selects a faction
        /// design. Exactly one valid part means ObjectId.Id is a blueprint transfer request id. The
        /// server looks it up among outgoing transfers and a client among incoming ones. If the
        /// request or its blueprint is not there yet, only a warning is logged.
        /// </summary>
        private void MakeTheDesignChange(WorldStateForce f, FactionObjectId codedRequest)
        {
            if (!codedRequest.FactionId.AppearsValid && !codedRequest.ObjectId.AppearsValid)
            {
                f.RemoveAllDesignLinkages();
            }

            else if (codedRequest.FactionId.AppearsValid && codedRequest.ObjectId.AppearsValid)
            {
                f.ChangeDesignId(FactionSpecifications.i, codedRequest);
            }

            else
            {
                if (Net.IsServer)
                {
                    TransferRequestOutgoing outgoing = BlueprintTransfer.Instance.Outgoing.GetRequestById(codedRequest.ObjectId.Id);
                    if (outgoing != null)
                    {
                        if (outgoing.Blueprint != null)
                        {
                            f.AssignBlueprint(outgoing.Blueprint);
                        }
                        else
                        {
                            AdvLogger.LogWarning("Still waiting for the blueprint to assign to this force", LogOptions.DevAndUser);
                        }


                    }
                    else
                    {
                        AdvLogger.LogWarning($"Did not find the transfer request {codedRequest.ObjectId.Id} ", LogOptions.DevAndUser);
                    }
                }
                else
                {
                    TransferRequestIncoming incoming = BlueprintTransfer.Instance.Incoming.GetRequestById(codedRequest.ObjectId.Id);
                    if (incoming != null)
                    {
                        if (incoming.Blueprint != null)
                        {
                            f.AssignBlueprint(incoming.Blueprint);
                        }
                        else
                        {
                            AdvLogger.LogWarning("Still waiting for the blueprint to assign to this force", LogOptions.DevAndUser);
                        }
                    }
                    else
                    {
                        AdvLogger.LogWarning($"Did not find the transfer request {codedRequest.ObjectId.Id} ", LogOptions.DevAndUser);
                    }
                }
            }

            

            // The request is recorded whichever branch ran, even when no blueprint was found.
            // NewPlayerResendAll and CheckForTransferBlueprint depend on this.
            f.CodedRequestMade = true;
            f.CodedRequest = codedRequest;
        }

		public InstanceSpecification I
		{
			get
			{
				return MultiplayerManager.Instance.GameDetails.Instance;
			}
		}

		/// <summary>
		/// Nothing happens for the local player. Every fleet position and recorded design is
		/// replayed through MoveFleet and ChangeForceDesign, so the countdown check applies and the
		/// host's server handlers broadcast everything again.
		/// </summary>
		public void NewPlayerResendAll(NetworkPlayer player)
		{
			if (player != Network.player)
			{
				foreach (var fleet in I.Factions.AllFleets())
				{
					MoveFleet(fleet, fleet.Position, fleet.Rotation);
				}
				foreach (var force in I.Factions.AllForces())
				{
					if (force.CodedRequestMade)
					{
						ChangeForceDesign(force, force.CodedRequest);
					}
				}
			}
		}

		/// <summary>
		/// Only forces whose recorded request names a transfer (faction part invalid, object part
		/// valid) and that still have no blueprint are retried. Each retry reruns
		/// MakeTheDesignChange with the stored request.
		/// </summary>
		public void CheckForTransferBlueprint()
		{
			foreach (var force in I.Factions.AllForces())
			{
				if (force.CodedRequestMade)
				{
					if (!force.CodedRequest.FactionId.AppearsValid && force.CodedRequest.ObjectId.AppearsValid)
					{
						if (force.BlueprintAssigned == null)
						{
							MakeTheDesignChange(force, force.CodedRequest);

							if (force.BlueprintAssigned == null)
							{
								AdvLogger.LogWarning("Checking for a transfer blueprint applied to a force and could not find it", LogOptions.DevAndUser);
							}
							else
							{
								AdvLogger.LogInfo("Checking for a transfer blueprint and found it!", LogOptions.DevOnly);
							}
						}
					}
				}
			}
		}
	}
}
