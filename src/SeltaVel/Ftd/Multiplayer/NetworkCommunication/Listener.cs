/*
 * Receives the legacy Unity networking callbacks that the engine sends to MonoBehaviours and
 * forwards each one to the host menu, the latest join menu, the lobby, chat, blueprint transfer or
 * the multiplayer manager. Join menu and lobby calls use ?. so they are skipped when none exists.
 * Chat is wiped on both connect and disconnect so messages from one session do not carry into the
 * next.
 */
using Ftd.Planets.Factions.Players;

namespace SeltaVel.Ftd.Multiplayer.NetworkCommunication
{
    using SeltaVel.FromTheDepths.Multiplayer;
    using SeltaVel.Ftd.Multiplayer.Host;
    using SeltaVel.Ftd.Multiplayer.Join;
    using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
    using SeltaVel.Ftd.Multiplayer.Transfers;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using UnityEngine;

    public class Listener : MonoBehaviour
    {
        public static ILocFile _locFile = Loc.GetFile("Multiplayer_Listener");

        public void OnServerInitialized(NetworkPlayer proxyInfo)
        {
            HostMenu._OnServerInitialised(proxyInfo);
        }

        public void OnFailedToConnectToMasterServer(NetworkConnectionError info)
        {
            JoinMenu.LatestJoinMenu?._OnFailedToConnectToMasterServer(info);
        }

        public void OnConnectedToServer()
        {
            ChatGUI.Instance.WipeChatMessages();
            JoinMenu.LatestJoinMenu?._OnConnectedToServer();
        }

        public void OnFailedToConnect(NetworkConnectionError error)
        {
            JoinMenu.LatestJoinMenu?._OnFailedToConnect(error);
            // A failed connection attempt is reported to both menus, and the host menu receives it
            // through its master-server failure handler.
            HostMenu._OnFailedToConnectToMasterServer(error);
        }

        public void OnMasterServerEvent(MasterServerEvent msEvent)
        {
            HostMenu._OnMasterServerEvent(msEvent);
            JoinMenu.LatestJoinMenu?._OnMasterServerEvent(msEvent);
        }

        public void OnDisconnectedFromServer(NetworkDisconnection info)
        {
            ChatGUI.Instance.WipeChatMessages();
            TheLobby.LastLobby?._OnDisconnectedFromServer(info);
            BlueprintTransfer.Instance.ClearOut();
            MultiplayerManager.Instance._OnDisconnectedFromServer(info);
        }

        public void OnPlayerDisconnected(NetworkPlayer player)
        {
            // The display name is looked up before the player registry handles the disconnect.
            // When no client data is found, no chat post is made, but the registry and lobby are
            // still told.
            ClientData clientDataForNetworkPlayer = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(player);
            if (clientDataForNetworkPlayer != null)
            {
                ChatGUI.Instance.ForceNewPost("Server", _locFile.Format("GUI_Disconnected", "{0} disconnected", clientDataForNetworkPlayer.DisplayName));
            }
            MultiplayerManager.Instance.Players._OnPlayerDisconnected(player);
            TheLobby.LastLobby?.ConnectionAndBasicInfoManager._OnPlayerDisconnected(player);
        }

        public void OnPlayerConnected(NetworkPlayer player)
        {
            TheLobby.LastLobby?.ConnectionAndBasicInfoManager._OnPlayerConnected(player);
            // No client data is looked up here, so the post is generic text with no player name.
            ChatGUI.Instance.ForceNewPost("Server", _locFile.Get("GUI_PlayerConnected", "Player connected", true));
        }
    }
}
