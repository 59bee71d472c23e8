/*
 * Lazily created singleton that owns the multiplayer state objects: game details, players, teams,
 * spawner and sync maintainer. It also handles leaving a game and registering the hosted game with
 * the master server. Leaving replaces Players and GameDetails with fresh instances, so code should
 * reach them through Instance rather than keep references.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Modes.Changing;
using SeltaVel.Ftd.Multiplayer.Synch;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Multiplayer
{
	public class MultiplayerManager
	{
		public static MultiplayerManager Instance
		{
			get
			{
				// Created on first access. The constructor then hooks the pre-awake event for the
				// lifetime of the singleton.
				return MultiplayerManager._instance ?? (MultiplayerManager._instance = new MultiplayerManager());
			}
		}

		public MasterServerSetup MasterServer = new MasterServerSetup();

		public GameDetails GameDetails = new GameDetails();

		public MultiplayerConstants Constants = new MultiplayerConstants();

		public MultiplayerConnectedPlayerManager Players = new MultiplayerConnectedPlayerManager();

		public MultiplayerTeamManager Teams = new MultiplayerTeamManager();

		/// <summary>
		/// Must be set before either registration method can register the game. While it is null,
		/// both skip registration.
		/// </summary>
		public MultiplayerCommentsCoder CommentMaker { get; set; }

		public MultiplayerPlayerSpawn PlayerSpawner = new MultiplayerPlayerSpawn();

		public MultiplayerSynchMaintainer SynchMaintainer = new MultiplayerSynchMaintainer();

		public eHostState HostingState = eHostState.idle;

		public eJoinState JoiningState = eJoinState.recieved;

		private MultiplayerManager()
		{
			// Gives each match a fresh sync maintainer, recreated on every pre-awake event.
			GameEvents.PreAwakeEvent.RegWithEvent(delegate
			{
				this.ResetBeforeMatch();
			}, false);
		}

		private void ResetBeforeMatch()
		{
			this.SynchMaintainer = new MultiplayerSynchMaintainer();
		}

		/// <summary>
		/// All three branches end in the same return to the main menu, and only the logged message
		/// differs.
		/// </summary>
		public void _OnDisconnectedFromServer(NetworkDisconnection info)
		{
			if (Net.IsServer)
			{
				AdvLogger.LogEvent("Local server connection disconnected", default(LogOptions));
				this.DisconnectedSoReturnToMainMenu();
				return;
			}
			if (info == NetworkDisconnection.LostConnection)
			{
				AdvLogger.LogEvent("Lost connection to the server", default(LogOptions));
				this.DisconnectedSoReturnToMainMenu();
				return;
			}
			AdvLogger.LogEvent("Successfully disconnected from the server", default(LogOptions));
			this.DisconnectedSoReturnToMainMenu();
		}

		/// <summary>
		/// Resets host and join states and replaces game details and player tracking, discarding
		/// all player slots. The mode change runs only when not already on the main menu.
		/// </summary>
		public void DisconnectedSoReturnToMainMenu()
		{
			ChatGUI.Instance.SetOff();
			this.HostingState = eHostState.idle;
			this.JoiningState = eJoinState.recieved;
			this.GameDetails = new GameDetails();
			this.Players = new MultiplayerConnectedPlayerManager();
			GUISoundManager.GetSingleton().PlayBeep();
			if (GAME_STATE.GetGameType() != enumGameType.mainmenu)
			{
				ModeChanger.Instance.InitiateChangeSequence(new MainMenuChangeSequence());
			}
		}

		public void Disconnect()
		{
			if (Net.IsServer)
			{
				// Disconnects with a 200 ms timeout and removes the game from the master server
				// list. As the server, it also resets players and game details directly.
				Network.Disconnect(200);
				UnityEngine.MasterServer.UnregisterHost();
				this.Players = new MultiplayerConnectedPlayerManager();
				this.GameDetails = new GameDetails();
				return;
			}
			if (Net.IsClient)
			{
				// A client closes its connection only when it has exactly one, sending a
				// disconnection notification to the server.
				if (Network.connections.Length == 1)
				{
					Network.CloseConnection(Network.connections[0], true);
				}
			}
		}

		/// <summary>
		/// Refreshes the instance details in the comment data, then re-registers the host under the
		/// build version, so listings show the latest header.
		/// </summary>
		public void RegisterOrUpdateGame(InstanceHeader header)
		{
			if (this.CommentMaker != null)
			{
				this.CommentMaker.UpdateInstance(header);
				UnityEngine.MasterServer.RegisterHost(SeltaVel.Core.Constants.Get.Game.VersionStringWithBuild, this.GameDetails.Name, this.CommentMaker.CreateComments());
			}
		}

		/// <summary>
		/// Stores the proxy details in the comment data before registering. Unlike
		/// RegisterOrUpdateGame, a missing CommentMaker is logged here.
		/// </summary>
		public void RegisterGame(string proxyIp, int proxyPort, string proxyGuid)
		{
			if (this.CommentMaker != null)
			{
				this.CommentMaker.UpdateProxy(proxyIp, proxyPort, proxyGuid);
				UnityEngine.MasterServer.RegisterHost(SeltaVel.Core.Constants.Get.Game.VersionStringWithBuild, this.GameDetails.Name, this.CommentMaker.CreateComments());
				return;
			}
			AdvLogger.LogEvent("Comment maker was null in RegisterGame", default(LogOptions));
		}

		private static MultiplayerManager _instance = null;
	}
}
