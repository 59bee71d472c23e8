/*
 * Drives the multiplayer join screen: it asks the master server for hosts, wraps each listed host
 * as MpGameData, keeps one selected, and connects to it. The join state lives on
 * MultiplayerManager.Instance, so the state property reads and writes that shared value rather
 * than a field here. The underscore-prefixed handlers move the state to recieved on failure, or to
 * connected, which also opens the lobby GUI. Refresh must be assigned before a host list arrives,
 * because RecieveHostList calls it every time.
 */
using System;
using System.Linq;
using SeltaVel.Core.Logger;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Core.UiSounds;
using SeltaVel.PlayerProfiles;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Join
{
    public class JoinMenu
    {
        /// <summary>
        /// Assigned in every constructor, so it refers to the most recently created menu.
        /// </summary>
        public static JoinMenu LatestJoinMenu;

        public eJoinState state
        {
            get { return MultiplayerManager.Instance.JoiningState; }
            set { MultiplayerManager.Instance.JoiningState = value; }
        }

        public MpGameData[] HostData = null;
        public MpGameData SelectedHost = null;

        public bool IsHostSelected { get { return SelectedHost != null; } }
        public bool IsHostPasswordProtected { get { return IsHostSelected && SelectedHost.PasswordProtected; } }
        public bool IsHostUsingNat { get { return IsHostSelected && SelectedHost.UseNat; } }

        public Action Refresh { get; set; }
        public string ErrorMessage = "";
        public float ErrorMessageTime = 0;

        public bool UseNat = true;

        public static ILocFile _locFile;
        public readonly MMultiplayer Options;

        /// <summary>
        /// RequestHostList runs before Options is assigned; this order holds only because
        /// RequestHostList does not read Options.
        /// </summary>
        public JoinMenu()
        {
            LatestJoinMenu = this;
            RequestHostList();

            Options = ProfileManager.Instance.GetModule<MMultiplayer>();
        }
        /// <summary>
        /// Runs once for the type, so every instance shares one localisation file.
        /// </summary>
        static JoinMenu()
        {
            _locFile = Localisation.Loc.GetFile("Multiplayer_JoinMenuGUI");
        }

        public void RequestHostList()
        {
            // Stays at requesting until a HostListReceived event or a master server failure
            // changes it.
            state = eJoinState.requesting;
            MasterServer.ClearHostList();
            MasterServer.RequestHostList(Constants.Get.Game.VersionStringWithBuild);
        }

        public void _OnFailedToConnectToMasterServer(NetworkConnectionError info)
        {
            AdvLogger.LogError("Could not connect to master server: " + info);

            // The second argument is the fallback text, with the error filled into {0}.
            ErrorMessage = _locFile.Format("String_NotConnectToMasterServer", "Could not connect to master server: {0}", new object[]
		        { info.ToString() });

            ErrorMessageTime = Time.time;
            // Going back to recieved lets the user request the list again.
            state = eJoinState.recieved;
        }

        public void _OnConnectedToServer()
        {
			// Needs SelectedHost to be non-null. ForceCpuOcean is set to the opposite of the
			// host's UsesGpuOcean, so the client matches the host's ocean mode.
			if (SelectedHost.UsesGpuOcean)
			{
				ProfileManager.Instance.GetModule<MAdvGraphics>().ForceCpuOcean = false;
			}
			else
			{
				ProfileManager.Instance.GetModule<MAdvGraphics>().ForceCpuOcean = true;
			}

            state = eJoinState.connected;
			(new LobbyUi(new TheLobby())).ActivateGui();
        }

        public void _OnFailedToConnect(NetworkConnectionError error)
        {
            state = eJoinState.recieved;
            GUISoundManager.GetSingleton().PlayFailure();

            AdvLogger.LogInfo("Could not connect to server: " + error);

            ErrorMessage = error.ToString();
            ErrorMessageTime = Time.time;
        }

        public void _OnMasterServerEvent(MasterServerEvent msEvent)
        {
            // Every other master server event is ignored.
            if (msEvent == MasterServerEvent.HostListReceived)
            {
                RecieveHostList();
            }
        }

        public void RecieveHostList()
        {
            state = eJoinState.recieved;

            // PollHostList is called twice, once to test for entries and once to read them.
            if (MasterServer.PollHostList().Length != 0)
            {
                HostData[] data = MasterServer.PollHostList();
                HostData = new MpGameData[data.Length];

                for (int i = 0; i < data.Length; i++)
                {
                    HostData[i] = new MpGameData(data[i]);
                }

                // The first host becomes the default selection; with three entries, HostData has
                // length 3 and SelectedHost is HostData[0].
                SelectedHost = HostData[0];
                state = eJoinState.recieved;
            }
            else
            {
                // An empty list clears both the hosts and the selection.
                HostData = null;
                SelectedHost = null;
            }
            
            Refresh();
        }

        public bool TrySelectServerByName(string name, string password)
        {
            if (HostData == null)
            {
                return false;
            }

            // The first case-insensitive match wins, so "my game" selects "My Game", and among
            // duplicate names only the earliest is chosen.
            MpGameData mpGameData = HostData.FirstOrDefault(t => t.GameName.Equals(name, StringComparison.InvariantCultureIgnoreCase));

            if (mpGameData != null)
            {
                SelectedHost = mpGameData;
                // The password is stored only when a host matches; on a miss, Options is left
                // unchanged.
                Options.PasswordGuess = password;

                return true;
            }

            return false;
        }

        public void Join()
        {
            // Join does nothing unless a host is selected and that host has a planet.
            if (IsHostSelected)
            {
                if (SelectedHost.HasPlanet)
                {
                    // The planet is loaded and applied only when its header is not already marked
                    // in use.
                    if (!SelectedHost.PlanetFile.Header.IsInUse)
                    {
                        Ftd.Planets.Planet planet = SelectedHost.PlanetFile.LoadPlanetWithHeader();

                        planet.Load(Assets.Scripts.Persistence.ThingsToLoad.All);
                        PlanetLoader.UseThisPlanet(planet, false);
                    }

                    MultiplayerManager.Instance.GameDetails = new GameDetails(SelectedHost.GameName, SelectedHost.Comment, SelectedHost.PlayerLimit, SelectedHost.MapId, SelectedHost.MapName);
                    MultiplayerManager.Instance.Players.SetupClientData();

                    // Network.useProxy is true only when the host is not behind a proxy and the
                    // profile option UseProxyServerToJoin is on.
                    if (!SelectedHost.IsUsingProxy && Options.UseProxyServerToJoin)
                    {
                        Network.useProxy = true;
                    }
                    else
                    {
                        Network.useProxy = false;
                    }

                    string[] ip = SelectedHost.Ip;
                    int port = SelectedHost.Port;
                    string guid = SelectedHost.HostData.guid;

                    // When the host is proxied and JoinViaProxyServer is on, the proxy's IP, port
                    // and GUID replace the host's own.
                    bool useProxy = SelectedHost.IsUsingProxy && Options.JoinViaProxyServer;

                    if (useProxy)
                    {
                        ip = new string[] { SelectedHost.ProxyIp };
                        port = SelectedHost.ProxyPort;
                        guid = SelectedHost.ProxyGuid;
                    }

                    // A connection by GUID is used only without a proxy and when both the host and
                    // this menu allow NAT. Otherwise the client connects directly by IP and port.
                    // In both cases the password is sent only if the host is protected.
                    if (!useProxy && SelectedHost.UseNat && UseNat)
                    {
					    if (SelectedHost.PasswordProtected)
					    {
						    Network.Connect(guid, Options.PasswordGuess);
					    }
					    else
					    {
						    Network.Connect(guid);
					    }
                    }
                    else
                    {
					    if (SelectedHost.PasswordProtected)
					    {
						    Network.Connect(ip, port, Options.PasswordGuess);
					    }
					    else
					    {
						    Network.Connect(ip, port);
					    }
                    }

                    // The connection callbacks later change this to connected or recieved.
                    state = eJoinState.connecting;
                }
            }
        }

        public void ServerSelected(MpGameData mpGameData)
        {
            // There is no check here, so passing null clears the selection.
            SelectedHost = mpGameData;
        }
    }
}
