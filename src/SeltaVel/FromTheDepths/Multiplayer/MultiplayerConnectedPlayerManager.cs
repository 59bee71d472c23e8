/*
 * Tracks connected players in a fixed table of slots, where each slot holds one player's
 * ClientData or null. Lookups, removals, team assignment and readiness checks all scan this table.
 * Slot counts differ by method: some scan every slot, while others scan only the slots below the
 * game's player limit. The disconnect path sends an avatar-destroy RPC to clients and then clears
 * the slot locally. Several methods read through MultiplayerManager.Instance.Players rather than
 * this instance, so they always act on whichever manager is current there.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Planets.Instances.Headers;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.FromTheDepths.Multiplayer
{
	public class MultiplayerConnectedPlayerManager
	{
		/// <summary>
		/// A slot is occupied when it is non-null, and counts and lookups treat null slots as
		/// empty.
		/// </summary>
		public ClientData[] ClientData { get; } = new ClientData[MaximumPossiblePlayers];

		public static int MaximumPossiblePlayers { get; } = 24;

		public int PlayerCount
		{
			get
			{
				return this.ClientData.Count<ClientData>((ClientData t) => t != null);
			}
		}

		public int ClientCount
		{
			get
			{
				// Always one less than the occupied slot count, so with no players this gives -1.
				return this.PlayerCount - 1;
			}
		}

		/// <summary>
		/// Read live from the current GameDetails, so the limit follows whatever game details
		/// MultiplayerManager holds at call time.
		/// </summary>
		private static int MaxConnections
		{
			get
			{
				return MultiplayerManager.Instance.GameDetails.PlayerLimit;
			}
		}

		/// <summary>
		/// Clears every slot, leaving PlayerCount at zero.
		/// </summary>
		public void SetupClientData()
		{
			for (int i = 0; i < this.ClientData.Length; i++)
			{
				this.ClientData[i] = null;
			}
		}

		public ClientData GetClientDataForNetworkPlayer(UnityEngine.NetworkPlayer NP)
		{
			// Returns the first matching occupied slot, or null when the player has no slot.
			return this.ClientData.FirstOrDefault((ClientData t) => t != null && t.NetworkPlayer == NP);
		}

		public bool IsConnected(UnityEngine.NetworkPlayer NP)
		{
			return this.GetClientDataForNetworkPlayer(NP) != null;
		}

		/// <summary>
		/// Searches only slots below the player limit and nulls the first match. Returns false when
		/// the player was not found there.
		/// </summary>
		public bool WipeClientDataForNetworkPlayer(UnityEngine.NetworkPlayer NP)
		{
			for (int i = 0; i < MultiplayerConnectedPlayerManager.MaxConnections; i++)
			{
				if (this.ClientData[i] != null && this.ClientData[i].NetworkPlayer == NP)
				{
					this.ClientData[i] = null;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the slot index, or -1 when the player is not in a slot below the player limit.
		/// </summary>
		public int GetPlayerIndexForNetworkPlayer(UnityEngine.NetworkPlayer NP)
		{
			for (int i = 0; i < MultiplayerConnectedPlayerManager.MaxConnections; i++)
			{
				if (this.ClientData[i] != null && this.ClientData[i].NetworkPlayer == NP)
				{
					return i;
				}
			}
			return -1;
		}

		public ClientData GetMyClientData()
		{
			return this.GetClientDataForNetworkPlayer(UnityEngine.Network.player);
		}

		/// <summary>
		/// Assignment runs in three passes, and each later pass overrides the one before. First
		/// comes auto-assignment, then the client's preferred team, then the host-assigned team, so
		/// a host assignment wins when both of the later passes apply. A value of -1, such as the
		/// "No Preference" drop-down entry, leaves the earlier result in place.
		/// </summary>
		public void AssignTeams()
		{
			int teamIndexInPlayableInstanceSpecification = 0;
			PlayerProfiles.enumTeamSelectionMode teamSelectionMode = MultiplayerManager.Instance.GameDetails.TeamSelectionMode;
			TeamAutoAssignType teamAutoAssignType = MultiplayerManager.Instance.GameDetails.Instance.Header.CommonSettings.TeamAutoAssignType;
			for (int i = 0; i < MultiplayerConnectedPlayerManager.MaxConnections; i++)
			{
				if (this.ClientData[i] != null)
				{
					// Round-robin over occupied slots. With 3 players and 2 playable teams, they
					// get indices 0, 1, 0 because the counter wraps to 0 once it reaches the team
					// count.
					if (teamAutoAssignType == TeamAutoAssignType.IncrementallyIncreasing)
					{
						this.ClientData[i].TeamInfo.TeamIndexInPlayableInstanceSpecification = teamIndexInPlayableInstanceSpecification++;
						if (teamIndexInPlayableInstanceSpecification >= MultiplayerManager.Instance.Teams.PlayableTeamCount)
						{
							teamIndexInPlayableInstanceSpecification = 0;
						}
					}
					else if (teamAutoAssignType == TeamAutoAssignType.AllTogether)
					{
						this.ClientData[i].TeamInfo.TeamIndexInPlayableInstanceSpecification = 0;
					}
				}
			}
			if (teamSelectionMode == PlayerProfiles.enumTeamSelectionMode.JoinOrHostAssigned || teamSelectionMode == PlayerProfiles.enumTeamSelectionMode.NoPreference_Adhered)
			{
				for (int j = 0; j < MultiplayerConnectedPlayerManager.MaxConnections; j++)
				{
					if (this.ClientData[j] != null && this.ClientData[j].TeamInfo.ClientPreferedTeamIndexInPlayableInstanceSpecification >= 0)
					{
						this.ClientData[j].TeamInfo.TeamIndexInPlayableInstanceSpecification = this.ClientData[j].TeamInfo.ClientPreferedTeamIndexInPlayableInstanceSpecification;
					}
				}
			}
			if (teamSelectionMode == PlayerProfiles.enumTeamSelectionMode.NoPreference_Adhered || teamSelectionMode == PlayerProfiles.enumTeamSelectionMode.Takeover)
			{
				for (int k = 0; k < MultiplayerConnectedPlayerManager.MaxConnections; k++)
				{
					if (this.ClientData[k] != null && this.ClientData[k].TeamInfo.HostAssignedTeamIndexInPlayableInstanceSpecification >= 0)
					{
						this.ClientData[k].TeamInfo.TeamIndexInPlayableInstanceSpecification = this.ClientData[k].TeamInfo.HostAssignedTeamIndexInPlayableInstanceSpecification;
					}
				}
			}
		}

		public void _OnPlayerDisconnected(UnityEngine.NetworkPlayer player)
		{
			if (Net.IsServer)
			{
				// The server broadcasts the avatar destruction to clients, then runs the same
				// cleanup on itself.
				InstantComs.GetSingleton().SendRpc(new RpcRequest(delegate(UnityEngine.NetworkView n)
				{
					ServerOutgoingRpcs.DestroyPlayerAvatar(n, player);
				}));
				this._Client_DestroyPlayerAvatar(player);
				return;
			}
			// On a non-server this only logs, and nothing is cleaned up.
			AdvLogger.LogWarning("We should not be here!", (LogOptions)30);
		}

		public void _Client_DestroyPlayerAvatar(UnityEngine.NetworkPlayer player)
		{
			ClientData clientDataForNetworkPlayer = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(player);
			// Destroys the avatar game object only if one exists. The slot is wiped and blueprint
			// transfers are told either way.
			if (clientDataForNetworkPlayer != null && clientDataForNetworkPlayer.RuntimeInfo.PS)
			{
				UnityEngine.Object.Destroy(clientDataForNetworkPlayer.RuntimeInfo.PS.gameObject);
			}
			MultiplayerManager.Instance.Players.WipeClientDataForNetworkPlayer(player);
			BlueprintTransfer.Instance.Outgoing.PlayerDisconnected(player);
		}

		/// <summary>
		/// A player counts as alive here while their Deaths count is zero, so a single alive player
		/// in scope makes this return false. An invalid factionId puts every player in scope.
		/// </summary>
		public bool AreAllPlayersDead(ObjectId factionId)
		{
			bool allDead = true;
			for (int i = 0; i < MultiplayerConnectedPlayerManager.MaximumPossiblePlayers; i++)
			{
				ClientData clientData = MultiplayerManager.Instance.Players.ClientData[i];
				if (clientData != null && (!factionId.AppearsValid || clientData.TeamInfo.FactionId == factionId) && clientData.RuntimeInfo.Deaths == 0)
				{
					allDead = false;
				}
			}
			return allDead;
		}

		/// <summary>
		/// Same check as AreAllPlayersDead, but in scope are the players not on the given faction.
		/// </summary>
		public bool AreAllPlayersDeadIgnoring(ObjectId factionId)
		{
			bool allDead = true;
			for (int i = 0; i < MultiplayerConnectedPlayerManager.MaximumPossiblePlayers; i++)
			{
				ClientData clientData = MultiplayerManager.Instance.Players.ClientData[i];
				if (clientData != null && (!factionId.AppearsValid || clientData.TeamInfo.FactionId != factionId) && clientData.RuntimeInfo.Deaths == 0)
				{
					allDead = false;
				}
			}
			return allDead;
		}

		/// <summary>
		/// True once every occupied slot has provided its info. It is also true when there are no
		/// players.
		/// </summary>
		public bool AreWeReadyToBegin()
		{
			for (int i = 0; i < MultiplayerConnectedPlayerManager.MaximumPossiblePlayers; i++)
			{
				ClientData clientData = MultiplayerManager.Instance.Players.ClientData[i];
				if (clientData != null && !clientData.InfoProvided)
				{
					return false;
				}
			}
			return true;
		}
	}
}
