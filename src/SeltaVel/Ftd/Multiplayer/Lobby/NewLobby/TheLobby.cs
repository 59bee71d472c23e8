/*
 * Holds the lobby state and actions that host and clients share: the countdown, the campaign and
 * adventure save lists, the connection manager and the strategy commands. LobbyUi sets Ui in its
 * constructor, so methods that use Ui need that screen to exist first. Host actions change
 * Network.maxConnections and broadcast RPCs through InstantComs, and clients mirror the countdown.
 * Starting a match and returning to the lobby both clear buffered RPCs before changing mode
 * remotely and locally. Loading a level copies purchased resources and force designs into instance
 * persistence first. LastLobby holds the most recently constructed instance.
 */
using System;
using System.Linq;
using SeltaVel.Common.Modes;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Modes.Changing;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ui.Displayer;

using SeltaVel.FromTheDepths.Game.UserInterfaces;
using UnityEngine;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
    public class TheLobby
    {
        public static TheLobby LastLobby;
        public GameLobbyResourceInterface Resources { get; } = new GameLobbyResourceInterface();

        public LobbyUi Ui;

        /// <summary>
        /// An unset time means no countdown is running, and IsCountingDown is derived from that.
        /// </summary>
        public RealTime HostingCountdownStartedAt = new RealTime();

        public float CountDownTime = 5f;

        public bool IsCountingDown => !HostingCountdownStartedAt.NeverSet();

        /// <summary>
        /// Toggles the countdown on the host. Starting it sets maxConnections to 0, which blocks
        /// new joins, and spends prelaunch resources only for a new map. Stopping it restores the
        /// limit to PlayerLimit - 1, so a limit of 4 allows 3 remote connections.
        /// </summary>
        public void StartOrStopCountDown()
        {
            if (HostingCountdownStartedAt.NeverSet())
            {
                Network.maxConnections = 0;

                if (!ConnectionAndBasicInfoManager.LoadedMap.IsLoaded())
                {
                    Resources.PrelaunchSpendAll();
                }
                
                HostingCountdownStartedAt.Now();

                InstantComs.GetSingleton()
                    .SendRpc(new RpcRequest(n => ServerOutgoingRpcs.CountDownStartStop(n, true)));
            }
            else
            {
                Network.maxConnections = MultiplayerManager.Instance.GameDetails.PlayerLimit - 1;
                HostingCountdownStartedAt.Unset();

                InstantComs.GetSingleton()
                    .SendRpc(new RpcRequest(n => ServerOutgoingRpcs.CountDownStartStop(n, false)));
            }
        }

        /// <summary>
        /// Client-side mirror of the host's countdown. It only records or clears the time and
        /// leaves connections and resources alone.
        /// </summary>
        public void ClientStartOrStopCountDown(bool isCounting)
        {
            if (isCounting)
            {
                HostingCountdownStartedAt.Now();
            }
            else
            {
                HostingCountdownStartedAt.Unset();
            }
        }

        public ClientData SelectedClient { get; set; }

        public CampaignSaveInfoHolder CampaignSaves = new CampaignSaveInfoHolder()
        {
            GetInstanceId = true
        };

        public CampaignSaveInfoHolder AdventureSaves = new CampaignSaveInfoHolder()
        {
            GetInstanceId = false
        };

        public LobbyConnectionAndBasicInfoManager ConnectionAndBasicInfoManager { get; }
        
        public GameLobbyStrategyNetworkCommands Commands { get; }

        public TheLobby()
        {
            ConnectionAndBasicInfoManager = new LobbyConnectionAndBasicInfoManager(this);
            Commands = new GameLobbyStrategyNetworkCommands(this);

            LastLobby = this;

            // The host registers itself as a connected player so that it appears in the player
            // list.
            if (Net.IsServer)
            {
                ConnectionAndBasicInfoManager._OnPlayerConnected(Network.player);
            }
        }
        
        /// <summary>
        /// The slot is used both as the index into Saves and as the slot number passed to the load
        /// call.
        /// </summary>
        public void LoadThisCampaignSave(int slot)
        {
            ConnectionAndBasicInfoManager.ServerCode_LoadAMap(slot, CampaignSaves.Saves[slot].Name, SaveFileType.Campaign);
        }

        public void LoadThisAdventureSave(int slot)
        {
            ConnectionAndBasicInfoManager.ServerCode_LoadAMap(slot, AdventureSaves.Saves[slot].Name, SaveFileType.Adventure);
        }

        /// <summary>
        /// Called on each activation of LobbyUi, so the save lists are rescanned every time the
        /// lobby opens.
        /// </summary>
        public void Configure()
        {
            CampaignSaves.GetSaveNames(Planet.i.File, SaveFileType.Campaign);
            AdventureSaves.GetSaveNames(Planet.i.File, SaveFileType.Adventure);
        }
        
        public void TriggerAReDraw()
        {
            Ui.TriggerScreenRebuild();
        }

        public void LeaveLobby()
        {
            // A client has a single connection, to the host, and closes only that one. The join
            // state is set in all cases.
            if (Network.connections.Length == 1)
            {
                AdvLogger.LogEvent($"Disconnecting: {Network.connections[0].ipAddress}:{Network.connections[0].port}");
                Network.CloseConnection(Network.connections[0], true);
            }

            MultiplayerManager.Instance.JoiningState = eJoinState.recieved;
        }
        
        /// <summary>
        /// Shutdown order: hide the screen, turn chat off, unregister from the master server, close
        /// each connection, then disconnect with a 200 ms timeout and mark hosting as idle.
        /// </summary>
        public void CloseServer()
        {
            Ui.DeactivateGui();
            ChatGUI.Instance.SetOff();
            MasterServer.UnregisterHost();

            for (var index = 0; index < Network.connections.Length; index++)
            {
                AdvLogger.LogEvent($"Disconnecting: {Network.connections[index].ipAddress}:{Network.connections[index].port}");
                Network.CloseConnection(Network.connections[index], true);
            }

            Network.Disconnect(200);

            MultiplayerManager.Instance.HostingState = eHostState.idle;
        }

        public void _OnDisconnectedFromServer(NetworkDisconnection info)
        {
            // Only reacts when the lobby menu is active.
            if (Ui.MenuActive)
            {
                Ui.EscapePressed();
            }
        }

        public void StartGame()
        {
            // Does nothing until the outgoing blueprint transfer has finished. It then blocks new
            // connections and drops buffered RPCs in groups 0 and 1 so they are not replayed.
            if (BlueprintTransfer.Instance.Outgoing.FullyTransferred)
            {
                AdvLogger.LogEvent("MATCH START");
                Network.maxConnections = 0;

                Network.RemoveRPCsInGroup(0);
                Network.RemoveRPCsInGroup(1);

                AdvLogger.LogInfo($"Deleted {Coms.RequestCount} requests for RPCs");
                Coms.Clear();

                InstantComs.GetSingleton()
                    .SendRpc(new RpcRequest(n => ServerOutgoingRpcs.LoadThisLevel(n)));

                // The host loads the level itself after telling the clients to load.
                _ClientAndServer_LoadThisLevel();
            }
        }

        /// <summary>
        /// Static, so no lobby instance is needed. It clears RPCs the same way StartGame does, then
        /// sends clients back and changes mode locally.
        /// </summary>
        public static void ReturnToLobby()
        {
            Network.RemoveRPCsInGroup(0);
            Network.RemoveRPCsInGroup(1);

            AdvLogger.LogInfo($"Deleted {Coms.RequestCount} requests for RPCs");
            Coms.Clear();

            InstantComs.GetSingleton()
                .SendRpc(new RpcRequest(n => ServerOutgoingRpcs.ReturnToMainMenu(n)));

            _ClientAndServer_ReturnToMainMenu();
        }

        public static void _ClientAndServer_ReturnToMainMenu()
        {
            ModeChanger.Instance.InitiateChangeSequence(new MultiplayerReturnToLobbyChangeSequence(), new BasicOptions
            {
                ImmediateChange = true
            });
        }
        
        public void _ClientAndServer_LoadThisLevel()
        {
            AdvLogger.LogEvent("MATCH START");

            // Looks up persistence for the current instance and the faction that belongs to the
            // local player's team.
            var instancePersistence = Planet.i.InstancePersistenceStorage.GetPeristentInfo(Ftd.Planets.Instances.InstanceSpecification.i.Header.Id, Ftd.Planets.Instances.InstanceSpecification.i.Header.Type);

            var Faction = Ftd.Planets.Instances.InstanceSpecification.i.Factions.GetFaction(MultiplayerManager.Instance.Players.GetMyClientData().TeamInfo.FactionId);

            instancePersistence.PlayerSetup.ResourcesBought = Faction.ResourceStore.GetAsResourcePacket();

            // For each force that has a matching usage entry, a valid design ID is recorded first,
            // with the assigned blueprint as the fallback. Forces with neither, or with no entry,
            // are left unchanged.
            foreach (var WSF in Faction.AllForces())
            {
                var lhs = instancePersistence.ForceUsageList;
                Func<InstanceForceUsageSpec, bool> func = (Func<InstanceForceUsageSpec, bool>) (t => t.ForceId == WSF.Id);

                InstanceForceUsageSpec F = lhs.FirstOrDefault(func);

                if (F != null)
                {
                    if (WSF.DesignId.AppearsValid)
                    {
                        F.SetUsage_Own(WSF.DesignId);
                    }
                    else if (WSF.BlueprintAssigned != null)
                    {
                        F.SetUsage_Own(WSF.BlueprintAssigned);
                    }
                }
            }
            
            ChatGUI.Instance.SetOff();

            // The change sequence is told whether a saved map was loaded and is given a copy of
            // its AI state.
            ModeChanger.Instance.InitiateChangeSequence(new MultiplayerChangeSequence
            {
                IsALoadedMap = ConnectionAndBasicInfoManager.LoadedMap.IsLoaded(),
                AiState = ConnectionAndBasicInfoManager.LoadedMap.GetCopyOfLoadedAiState()
            }, new BasicOptions
            {
                ImmediateChange = true
            });
        }

        /// <summary>
        /// Reopens the lobby after a match without rebuilding it. The server restores its
        /// connection limit, each non-null client entry is reset, and the screen activates with a
        /// transition.
        /// </summary>
        public void ActivateWithoutReset()
        {
            if (Net.IsServer)
            {
                Network.maxConnections = MultiplayerManager.Instance.GameDetails.PlayerLimit - 1;
            }

            foreach (var T in MultiplayerManager.Instance.Players.ClientData)
            {
                if (T != null)
                {
                    T.ResetOnceBackToLobby();
                }
            }

            Ui.ActivateGui(GuiActivateType.Transition);
        }
    }
}
