/*
 * Spawns player avatars on the server and on every client using Unity's legacy networking. On the
 * server, SpawnPlayer creates the avatar and allocates an RPC view id and a server-to-client view
 * id. It tells the owning client to spawn its own avatar and every other remote client to spawn a
 * copy. Clients handle those requests in _Client_SpawnYourPlayer and _Client_SpawnOtherPlayer,
 * attaching the same view ids so RPCs line up. The owning side then sends ClientServerLinkSet with
 * its client-to-server view id, which _Server_ClientServerLinkSet attaches to the server's copy.
 * Every side stores the avatar in that player's ClientData.RuntimeInfo.PS.
 */
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using Ftd.Planets.Factions.Players;
using NetworkCommunication = SeltaVel.Ftd.Multiplayer.NetworkCommunication;

namespace SeltaVel.FromTheDepths.Multiplayer
{
    public class MultiplayerPlayerSpawn
    {
        /// <summary>
        /// Returns null without spawning anything unless running as the server. Uses the Mine
        /// avatar usage when the owner is the server's own player, and AnotherInMultiplayer for
        /// everyone else.
        /// </summary>
        public PlayerSetupBase SpawnPlayer(Vector3d universePosition, Quaternion avatarRotation, NetworkPlayer avatarOwner)
        {
            if (!Net.IsServer)
            {
                AdvLogger.LogError("Should only be called on the server");
                return null;
            }
            Vector3 localPosition = PlanetList.MainFrame.UniversalPositionToFramePosition(universePosition);
            // The owner's ClientData is used without a null check, so the player must already be
            // registered with the player manager.
            ClientData clientDataForNetworkPlayer = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(avatarOwner);
            int playerIndexInClientDataArray = clientDataForNetworkPlayer.PlayerIndexInClientDataArray;
            // The position is converted from universe coordinates into the main frame's local
            // space. The avatar comes from the owner's stored preferences.
            PlayerSetupBase playerSetupBase = R_Avatars.GetPlayerModel(clientDataForNetworkPlayer.Preferences.Avatar, localPosition, avatarRotation, (avatarOwner != Network.player) ? AvatarUsage.AnotherInMultiplayer : AvatarUsage.Mine);
            GameObject gameObject = playerSetupBase.gameObject;
            // The avatar is stored before any spawn RPC is sent, so a later ClientServerLinkSet
            // reply can find it through RuntimeInfo.PS.
            clientDataForNetworkPlayer.RuntimeInfo.PS = playerSetupBase;
            // Every peer's copy of this avatar receives the same rpcNVID, so an RPC sent on this
            // view reaches the matching avatar everywhere.
            NetworkViewID rpcNVID = Network.AllocateViewID();
            NetworkView networkView = playerSetupBase.gameObject.AddComponent<NetworkView>();
            networkView.viewID = rpcNVID;
            // Turning off state synchronisation and leaving nothing observed makes the view carry
            // RPCs only.
            networkView.stateSynchronization = NetworkStateSynchronization.Off;
            networkView.observed = null;
            // This branch handles a remote owner: the server keeps its copy as type so under the
            // owner's faction.
            if (avatarOwner != Network.player)
            {
                gameObject.name += "(Other player)";
                playerSetupBase.Setup(clientDataForNetworkPlayer.NetworkPlayer, enumPlayerType.so, clientDataForNetworkPlayer.TeamInfo.FactionId);
                NetworkViewID scNVID = Network.AllocateViewID();
                playerSetupBase.Server_SetServerToClientNetworkViewID(scNVID);
                // The owning client receives both view ids together with the same universe
                // position and rotation, and places the avatar itself.
                InstantComs.GetSingleton().SendRpc(new RpcRequest(delegate(NetworkView n)
                {
                    NetworkCommunication.ServerOutgoingRpcs.SpawnYourPlayer(n, clientDataForNetworkPlayer.NetworkPlayer, scNVID, rpcNVID, universePosition, avatarRotation);
                }));
                AdvLogger.LogInfo(string.Format("Told {0} to spawn their own player at universe coord {1} game position {2}", clientDataForNetworkPlayer.DisplayName, universePosition.ToStringInteger(), localPosition));
                // The loop skips empty slots, the new player's own slot and the server's own
                // player, who already has the avatar locally. Each remaining client is told to
                // spawn a copy.
                for (int i = 0; i < MultiplayerConnectedPlayerManager.MaximumPossiblePlayers; i++)
                {
                    // CD_ is declared inside the loop body, so each iteration gets a fresh
                    // variable and each queued delegate keeps its own client rather than the last
                    // one.
                    ClientData CD_ = MultiplayerManager.Instance.Players.ClientData[i];
                    if (CD_ != null)
                    {
                        if (playerIndexInClientDataArray != i)
                        {
                            if (CD_.NetworkPlayer != Network.player)
                            {
                                InstantComs.GetSingleton().SendRpc(new RpcRequest(delegate(NetworkView n)
                                {
                                    NetworkCommunication.ServerOutgoingRpcs.SpawnOtherPlayer(n, CD_.NetworkPlayer, clientDataForNetworkPlayer.NetworkPlayer, scNVID, rpcNVID, universePosition, avatarRotation);
                                }));
                            }
                        }
                    }
                }
            }
            else
            {
                // This branch handles the host's own avatar: no SpawnYourPlayer is sent, and the
                // server sets it up as type sc itself.
                gameObject.name += "(my player)";
                DeleteJustCameraIfFound();
                playerSetupBase.Setup(clientDataForNetworkPlayer.NetworkPlayer, enumPlayerType.sc, clientDataForNetworkPlayer.TeamInfo.FactionId);
                NetworkViewID scNVID = Network.AllocateViewID();
                playerSetupBase.Server_SetServerToClientNetworkViewID(scNVID);
                for (int j = 0; j < MultiplayerConnectedPlayerManager.MaximumPossiblePlayers; j++)
                {
                    ClientData CD_ = MultiplayerManager.Instance.Players.ClientData[j];
                    if (CD_ != null)
                    {
                        if (playerIndexInClientDataArray != j)
                        {
                            if (CD_.NetworkPlayer != Network.player)
                            {
                                InstantComs.GetSingleton().SendRpc(new RpcRequest(delegate(NetworkView n)
                                {
                                    NetworkCommunication.ServerOutgoingRpcs.SpawnOtherPlayer(n, CD_.NetworkPlayer, clientDataForNetworkPlayer.NetworkPlayer, scNVID, rpcNVID, universePosition, avatarRotation);
                                }));
                            }
                        }
                    }
                }
                // The host creates its client-to-server view and sends the same
                // ClientServerLinkSet RPC a client sends after spawning. The link is therefore set
                // up the same way for the host and for clients.
                NetworkViewID csNVID = playerSetupBase.Client_SetupAndReturnClientToServerNetworkViewID();
                InstantComs.GetSingleton().SendRpc(new RpcRequest(delegate(NetworkView n)
                {
                    NetworkCommunication.ClientOutgoingRpcs.ClientServerLinkSet(n, csNVID, Network.player);
                }));
            }
            return playerSetupBase;
        }

        /// <summary>
        /// Runs on the owning client in reply to SpawnYourPlayer. The avatar model comes from the
        /// local profile rather than from ClientData preferences, and the team comes from
        /// GAME_STATE.MyTeam.
        /// </summary>
        public void _Client_SpawnYourPlayer(NetworkViewID scNVID, NetworkViewID rpcNVID, Vector3d universePosition, Quaternion r)
        {
            Vector3 gamePosition = PlanetList.MainFrame.UniversalPositionToFramePosition(universePosition);
            AdvLogger.LogEvent(string.Format("Received request to spawn my own player at universe coord {0} (which is game position {1})", universePosition.ToStringInteger(), gamePosition));
            ClientData clientDataForNetworkPlayer = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(Network.player);
            // A mismatch is only logged as a warning; spawning continues with this ClientData.
            if (!clientDataForNetworkPlayer.IsMe)
            {
                AdvLogger.LogWarning("This is not me!");
            }
            DeleteJustCameraIfFound();
            PlayerSetupBase playerModel = R_Avatars.GetPlayerModel(ProfileManager.Instance.GetModule<MGameplay_Ftd>().AvatarModel, gamePosition, r, AvatarUsage.Mine);
            GameObject gameObject = playerModel.gameObject;
            gameObject.name += "(my player)";
            NetworkView networkView = playerModel.gameObject.AddComponent<NetworkView>();
            // The view must take the server's rpcNVID so that RPCs match the server's copy of this
            // avatar.
            networkView.viewID = rpcNVID;
            networkView.stateSynchronization = NetworkStateSynchronization.Off;
            networkView.observed = null;
            clientDataForNetworkPlayer.RuntimeInfo.PS = playerModel;
            playerModel.Setup(clientDataForNetworkPlayer.NetworkPlayer, enumPlayerType.cc, GAME_STATE.MyTeam);
            // The server-to-client id is set first, then the client-to-server view is created and
            // its id is returned to the server.
            playerModel.Client_SetServerToClientNetworkViewID(scNVID);
            NetworkViewID csNVID = playerModel.Client_SetupAndReturnClientToServerNetworkViewID();
            InstantComs.GetSingleton().SendRpc(new RpcRequest(delegate(NetworkView n)
            {
                NetworkCommunication.ClientOutgoingRpcs.ClientServerLinkSet(n, csNVID, Network.player);
            }));
            AdvLogger.LogEvent("Spawned my player with server-client NVID " + scNVID);
        }

        private void DeleteJustCameraIfFound()
        {
        }

        /// <summary>
        /// Looks up an object named "JustCamera" by name. When none exists, or it has been
        /// destroyed, Unity's bool check fails and nothing moves.
        /// </summary>
        public void MoveJustCameraIfFound(Vector3 gp)
        {
            GameObject gameObject = GameObject.Find("JustCamera");
            if (gameObject)
            {
                gameObject.transform.position = gp;
            }
        }

        /// <summary>
        /// Runs on a client for someone else's avatar. It builds a type co copy that gets the
        /// server-to-client view id but creates no client-to-server link.
        /// </summary>
        public void _Client_SpawnOtherPlayer(NetworkPlayer NP, NetworkViewID scNVID, NetworkViewID rpcNVID, Vector3d universePosition, Quaternion r)
        {
            Vector3 localPosition = PlanetList.MainFrame.UniversalPositionToFramePosition(universePosition);
            ClientData clientDataForNetworkPlayer = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(NP);
            PlayerSetupBase playerModel = R_Avatars.GetPlayerModel(clientDataForNetworkPlayer.Preferences.Avatar, localPosition, r, AvatarUsage.AnotherInMultiplayer);
            GameObject gameObject = playerModel.gameObject;
            // Slot 0 of the client data array is treated as the server's player, but only for the
            // object's name.
            if (clientDataForNetworkPlayer.PlayerIndexInClientDataArray == 0)
            {
                gameObject.name += "(Other player (the server))";
            }
            else
            {
                gameObject.name += "(Other player)";
            }
            NetworkView networkView = playerModel.gameObject.AddComponent<NetworkView>();
            networkView.viewID = rpcNVID;
            networkView.stateSynchronization = NetworkStateSynchronization.Off;
            networkView.observed = null;
            clientDataForNetworkPlayer.RuntimeInfo.PS = playerModel;
            playerModel.Setup(NP, enumPlayerType.co, clientDataForNetworkPlayer.TeamInfo.FactionId);
            playerModel.Client_SetServerToClientNetworkViewID(scNVID);
            AdvLogger.LogEvent("Spawned other player with NVID " + scNVID);
        }

        /// <summary>
        /// Runs on the server when a ClientServerLinkSet arrives. It attaches the sender's
        /// client-to-server view id to the avatar stored by SpawnPlayer. An unknown sender is only
        /// logged.
        /// </summary>
        public void _Server_ClientServerLinkSet(NetworkViewID csNVID, NetworkPlayer player)
        {
            ClientData clientDataForNetworkPlayer = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(player);
            if (clientDataForNetworkPlayer != null)
            {
                clientDataForNetworkPlayer.RuntimeInfo.PS.Server_SetupClientToServerNetworkViewID(csNVID);
                AdvLogger.LogEvent("Assigned the client to server link for player " + player);
                return;
            }
            AdvLogger.LogInfo("Could not assign the client-->server link because we have not yet spawned the player");
        }
    }
}
