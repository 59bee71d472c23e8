/*
 * Holds one network player's data: its Unity network identity, its index in the ClientData array,
 * its display name and its team, runtime, lobby and preference info. A new entry starts with "Name
 * Pending" and an incomplete lobby status. The InfoProvidedByClient overloads fill it in when the
 * client sends its name, avatar or preferred team. ResetOnceBackToLobby clears the per-game parts.
 */
using UnityEngine;

namespace Ftd.Planets.Factions.Players
{
    public class ClientData
    {
        public readonly int PlayerIndexInClientDataArray;
        public readonly NetworkPlayer NetworkPlayer;
        /// <summary>
        /// True only for the entry whose NetworkPlayer is this machine's own Network.player.
        /// </summary>
        public bool IsMe { get { return NetworkPlayer == Network.player; } }
        public string Ping { get { return Network.GetAveragePing(NetworkPlayer) + "ms"; } }
        public string DisplayName { get; set; } = "Name Pending";
        public ClientTeamInfo TeamInfo = new ClientTeamInfo();
        public ClientRuntimeInfo RuntimeInfo = new ClientRuntimeInfo();
        public ClientLobbyInfo LobbyInfo = new ClientLobbyInfo();
        public ClientPreferences Preferences = new ClientPreferences();
        public bool InfoProvided = false;

        public ClientData(NetworkPlayer networkPlayer, int playerNumber)
        {
            LobbyInfo.Status = ClientLobbyInfo.enumClientStatus.incomplete;
            NetworkPlayer = networkPlayer;
            PlayerIndexInClientDataArray = playerNumber;
        }

        public string DisplayNameWithPing()
        {
            // Your own entry shows the bare name, while every other entry adds ping, for example
            // "Alex [45ms]".
            return NetworkPlayer == Network.player ? DisplayName : $"{DisplayName} [{Ping}]";
        }

        public void ResetOnceBackToLobby()
        {
            // Replaces only runtime and lobby info. Team info, preferences, name and InfoProvided
            // all stay as they were.
            RuntimeInfo = new ClientRuntimeInfo();
            LobbyInfo = new ClientLobbyInfo();
        }

        public void InfoProvidedByClient(string name, string avatar)
        {
            InfoProvided = true;
            DisplayName = name;
            Preferences.Avatar = avatar;
        }

        public void InfoProvidedByClient(int clientPreferedTeam)
        {
            TeamInfo.ClientPreferedTeamIndexInPlayableInstanceSpecification = clientPreferedTeam;
            // An index of -2 marks the lobby info as team not picked. Any other value marks it as
            // picked.
            if (TeamInfo.ClientPreferedTeamIndexInPlayableInstanceSpecification == -2)
            {
                LobbyInfo.TeamNotPicked();
            }
            else
            {
                LobbyInfo.TeamPicked();
            }
        }
    }
}
