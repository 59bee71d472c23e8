/*
 * Hosts a multiplayer game using Unity's legacy networking. HostGame copies the profile's
 * multiplayer settings and the selected map into the manager's game details, then LaunchServer
 * starts the server and moves the hosting state to registering. After that, the static handlers
 * carry the process forward. _OnServerInitialised stores the proxy endpoint, or clears it, and
 * asks the manager to register the game. _OnMasterServerEvent turns the registration result into
 * registered, which opens the lobby, or failed. The proxy fields are static, so instances and
 * handlers share them. A port of -1 means no proxy, and the hosting state itself is held by
 * MultiplayerManager.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using System.Linq;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Host {
    public class HostMenu {
        public static ILocFile _locFile;

        public eHostState HostingState {
            get => MultiplayerManager.Instance.HostingState;
            set => MultiplayerManager.Instance.HostingState = value;
        }

        public bool CanHost {
            get => this._selectedMapInstance != null;
        }
        /// <summary>
        /// The initializer gives 0, but the constructor, LaunchServer and the no-proxy branch all
        /// reset it to -1, which joiners read as "no proxy".
        /// </summary>
        public static string ProxyIp = "";
        public static int ProxyPort = 0;
        public static string ProxyGuid {
            get;
            set;
        } = "";

        static HostMenu() {
            HostMenu._locFile = Loc.GetFile("Multiplayer_HostMenu");
        }

        public MMultiplayer Options {
            get;
        } = ProfileManager.Instance.GetModule<MMultiplayer>();

        public InstanceSpecification _selectedMapInstance = null;

        public HostMenu() {
            // Picks the first multiplayer map, falling back to the first campaign. If both lists
            // are empty the selection is null, so CanHost is false and HostGame does nothing.
            this._selectedMapInstance = Planet.i.MultiplayerMaps.Instances.FirstOrDefault() ?? Planet.i.Campaigns.Instances.FirstOrDefault();
            ProxyIp = "";
            ProxyPort = -1;
            ProxyGuid = "";
        }

        public static void _OnMasterServerEvent(MasterServerEvent msEvent) {
            // Events outside the registering state are ignored, so a late result after a failure
            // or cancel cannot change the state.
            if (MultiplayerManager.Instance.HostingState == eHostState.registering) {
                switch (msEvent) {
                    case MasterServerEvent.RegistrationFailedInvalidHostData:
                    case MasterServerEvent.RegistrationFailedGameName:
                    case MasterServerEvent.RegistrationFailedNoServer:
                        MultiplayerManager.Instance.HostingState = eHostState.failed;
                        break;

                    case MasterServerEvent.RegistrationSucceeded:
                        MultiplayerManager.Instance.HostingState = eHostState.registered;
                        new LobbyUi(new TheLobby()).ActivateGui(GuiActivateType.PushToTop);
                        break;
                }
            }
        }

        public static void _OnServerInitialised(NetworkPlayer player) {
            if (Network.useProxy) {
                AdvLogger.LogEvent(string.Format("Proxy info made available to server ({0}:{1}:{2})", player.ipAddress, player.port, player.guid));
                ProxyIp = player.ipAddress;
                ProxyPort = player.port;
                ProxyGuid = player.guid;
            } else {
                AdvLogger.LogEvent("No proxy used... continuing to Register Game (_OnServerInitialised)");
                ProxyIp = "";
                ProxyPort = -1;
                ProxyGuid = "";
            }

            // Registration always follows initialisation, using either the real proxy endpoint or
            // the blank values with port -1.
            MultiplayerManager.Instance.RegisterGame(ProxyIp, ProxyPort, ProxyGuid);
        }

        public static void _OnFailedToConnectToMasterServer(NetworkConnectionError info) {
            AdvLogger.LogError("Could not connect to master server: " + info, LogOptions.LowImportance | LogOptions.ToPlayerWindow);
            MultiplayerManager.Instance.HostingState = eHostState.idle;
            // Drops the server, giving connections 200 ms to close, after the state is reset to
            // idle.
            Network.Disconnect(200);
        }

        public void ExternallySetAnInstanceAndOtherSettings(InstanceSpecification spec) {
            MMultiplayer m = ProfileManager.Instance.GetModule<MMultiplayer>();
            // Overwrites the saved profile settings with fixed test values rather than a local
            // copy, and selects the given instance, so a following HostGame advertises them.
            m.GameComments = "An integration test in progress (don't join)";
            m.GamePassword = "ratatattat";
            m.GameName = "Integration test";
            m.PlayerLimit = 2;
            this._selectedMapInstance = spec;
        }

        public void HostGame() {
            if (this.CanHost) {
                ChatGUI.Instance.WipeChatMessages();
                MMultiplayer m = ProfileManager.Instance.GetModule<MMultiplayer>();
                MultiplayerManager.Instance.GameDetails = new GameDetails(m.GameName, m.GameComments, m.PlayerLimit, m.GamePassword, m.TeamSelectionMode, this._selectedMapInstance);
                MultiplayerManager.Instance.Players.SetupClientData();
                LaunchServer();
            }
        }

        public string ErrorString { get; private set; }

        public void LaunchServer() {
            // A game without a password sets an empty incoming password, which admits anyone.
            Network.incomingPassword = MultiplayerManager.Instance.GameDetails.HasPassword ? MultiplayerManager.Instance.GameDetails.Password : "";

            bool useNatActual = TestConnection.Instance.UseNatActual;
            ProxyIp = "";
            ProxyPort = -1;
            ProxyGuid = "";
            Network.useProxy = this.Options.UseProxyServerToHost;
            if (Network.useProxy) {
                Network.proxyPassword = "";
            }

            // The advertised comment is built here while the proxy fields are still blank with
            // port -1. The ocean flag is 0 when the CPU ocean is forced and 1 otherwise.
            MultiplayerManager.Instance.CommentMaker = new MultiplayerCommentsCoder(MultiplayerManager.Instance.GameDetails.Comments, ProfileManager.Instance.GetDisplayName(), Planet.i.File.Header.Name.ScrapableEnglish, Planet.i.File.Header.PlanetIdentifier, Planet.i.File.Header.VersionIdentifier, this._selectedMapInstance.Header.Name.ToString(), this._selectedMapInstance.Header.Id.Id, ProfileManager.Instance.GetModule<MAdvGraphics>().ForceCpuOcean ? 0 : 1, ProxyIp, ProxyPort, ProxyGuid);
            // NAT punch-through is requested only when the connection test calls for it and the
            // profile has not disabled it.
            NetworkConnectionError initResult = Network.InitializeServer(MultiplayerManager.Instance.Constants.MaximumPlayers, this.Options.Port, useNatActual && !this.Options.DisableNat);
            if (initResult == NetworkConnectionError.NoError) {
                this.HostingState = eHostState.registering;
                // The host counts against the player limit, so a limit of 4 allows 3 remote
                // connections.
                Network.maxConnections = this.Options.PlayerLimit - 1;
                this.ErrorString = "";
            } else {
                // On failure the state is left unchanged and the error name is wrapped in the
                // markers shown here.
                this.ErrorString = "<!" + initResult + "!>";
            }

            AdvLogger.LogEvent(string.Format("Server initialized with result {0} (LaunchServer)", initResult));
        }

        public static void CancelHost() {
            // Only acts while running as the server; it does not change the hosting state.
            if (Network.isServer) {
                MasterServer.UnregisterHost();
            }
        }
    }
}
