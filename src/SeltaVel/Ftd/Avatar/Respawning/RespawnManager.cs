/*
 * Tracks the local avatar's deaths and runs respawning in single player, as host and as client.
 * RespawnMe counts a death and opens a RespawnUi. SpawnAt closes that UI and routes the chosen
 * position: a client sends a spawn request RPC, while a host or single player goes straight to
 * Server_SpawnRequested. On a host, that method also sends SpawnStarted to clients before
 * Client_SpawnStarted creates a guided drop pod locally. PodHasHitGround, ignored on clients,
 * turns a pod's landing into a spawned player. The static UI reference doubles as the alive flag,
 * and each scene change clears it along with the death count.
 */
namespace SeltaVel.Ftd.Avatar.Respawning
{
	using System;
	using SeltaVel.Core;
	using SeltaVel.Core.Logger;
	using SeltaVel.Core.Networking;
	using SeltaVel.Core.Timing;
	using SeltaVel.Core.Types;
	using SeltaVel.Core.UniverseRepresentation;
	using SeltaVel.FromTheDepths.Multiplayer;
	using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
	using UnityEngine;

	public static class RespawnManager
	{
		/// <summary>
		/// Non-null only while a respawn screen is open. SpawnAt dereferences it without a check,
		/// so SpawnAt must only be called after RespawnMe.
		/// </summary>
		private static RespawnUi CurrentUi;
		private static int _localPlayerDeaths;

		static RespawnManager()
		{
			_localPlayerDeaths = 0;
			// The static constructor runs once, on first use of the class, so this reset hook is
			// registered once.
			GameEvents.SceneChange.RegWithEvent(OnSceneChange, true);
		}

		private static void OnSceneChange()
		{
			_localPlayerDeaths = 0;
			CurrentUi = null;
		}

		/// <summary>
		/// A host converts the pod's frame position to universe coordinates for the multiplayer
		/// spawner. Single player spawns through StaticPlayers and sets the frame-space position
		/// and rotation directly.
		/// </summary>
		public static void PodHasHitGround(Vector3 gamePosition, Quaternion r, NetworkPlayer NP)
		{
			if (Net.IsClient)
				return;

			if (Net.IsServer)
				MultiplayerManager.Instance.PlayerSpawner.SpawnPlayer(PlanetList.MainFrame.FramePositionToUniversalPosition(gamePosition), r, NP);

			else
			{
				var setup = StaticPlayers.SpawnPlayer();
				setup.GlobalPosition.Position = gamePosition;
				setup.GlobalPosition.Rotation = r;
			}
		}


		public static void SpawnAt(Vector3d universePosition, int linkedId1, int linkedId2)
		{
			// Clearing the reference here makes IsPlayerAlive report true as soon as a point is
			// chosen, before any pod exists.
			CurrentUi.DeactivateGui();
			CurrentUi = null;

			if (Net.IsServer)
				Server_SpawnRequested(universePosition, linkedId1, linkedId2, Network.player);

			else if (Net.IsClient)
			{
				// The lambda captures the chosen position and ids for when Coms builds the
				// request.
				RpcRequest request = new RpcRequest(n => ClientOutgoingRpcs.SpawnRequest(n, universePosition, linkedId1, linkedId2));

				Coms.AddRpc(request);
			}
			else
				Server_SpawnRequested(universePosition, linkedId1, linkedId2, Network.player);
		}

		public static void Server_SpawnRequested(Vector3d universePosition, int linkedId1, int linkedId2, NetworkPlayer NP)
		{
			if (Net.IsServer)
			{
				// Clients are told to create the pod through the SpawnStarted RPC, and the
				// following local call creates the host's own copy.
				RpcRequest request = new RpcRequest(n => ServerOutgoingRpcs.SpawnStarted(n, universePosition, linkedId1, linkedId2, NP));

				Coms.AddRpc(request);

				Client_SpawnStarted(universePosition, linkedId1, linkedId2, NP);
			}
			else
				Client_SpawnStarted(universePosition, linkedId1, linkedId2, NP);
		}

		public static void Client_SpawnStarted(Vector3d universePosition, int linkedId1, int linkedId2, NetworkPlayer NP)
		{
			// The height is clamped to at least 0 and then raised by 400 so the pod drops in. For
			// example, y -50 becomes 400 and y 120 becomes 520.
			universePosition.y = Math.Max(universePosition.y, 0) + 400;
			Vector3 framePosition = PlanetList.MainFrame.UniversalPositionToFramePosition(universePosition);
			var p = R_Avatars.Pod.InstantiateACopy(framePosition, Quaternion.identity);
			p.SetGuidance(linkedId1, linkedId2);
			p.SetNetworkPlayer(NP);
		}

		public static void RespawnMe(Transform transform)
		{
			_localPlayerDeaths++;

			// A non-null UI means an earlier respawn screen was never closed; it is logged and
			// then replaced.
			if (CurrentUi != null)
				AdvLogger.LogError("Why was the UI not null?");

			CurrentUi = new RespawnUi(new DeadAvatar(transform));
			CurrentUi.ActivateGui();
		}

		/// <summary>
		/// Counts deaths since the last scene change.
		/// </summary>
		public static int PrimaryPlayerDeaths()
		{
			return _localPlayerDeaths;
		}

		public static bool IsPlayerAlive() => CurrentUi == null;
	}
}
