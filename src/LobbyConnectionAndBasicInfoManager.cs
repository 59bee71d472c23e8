/*
 * Keeps the lobby's player slots, match rules and chosen map in step between host and clients,
 * using the shared MultiplayerManager state and RPCs sent through InstantComs. Connects,
 * disconnects, team changes and map changes mostly just set dirty flags. UpdatePlayerListIfNeeded,
 * SendPlayersTheMatchRulesIfNeccessary and SendPlayerDetailsToClientsIfNeccessary each clear their
 * flag and send the RPCs, so nothing goes out until they run. LoadedMap records whether a save was
 * loaded, and that decides what a late joiner is sent. _Client_SetLoadedState, _Client_SetRules
 * and _Client_RecievePlayerData apply what the host sends.
 */
using System;
using System.Linq;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Multiplayer.Saves;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Persistence.PlanetFileSaving;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.StrategicAi;
using UnityEngine;
using Ftd.Multiplayer;
using Ftd.Planets.Factions.Players;
using Ftd.Files.In_Game_Methods;

public class LobbyConnectionAndBasicInfoManager
{
	public static ILocFile _locFile;

	/// <summary>
	/// A static constructor runs once, before the first instance is created or any static member is
	/// used, so _locFile is ready for every Format call below.
	/// </summary>
	static LobbyConnectionAndBasicInfoManager()
	{
		_locFile = Loc.GetFile("Multiplayer_LobbyConnectionAndBasicInfoManager");
	}

	public LobbyConnectionAndBasicInfoManager(TheLobby lobby)
	{
		Lobby = lobby;
	}

	public TheLobby Lobby { get; }

	/// <summary>
	/// Set by _OnPlayerConnected and _OnPlayerDisconnected, and cleared by
	/// UpdatePlayerListIfNeeded.
	/// </summary>
	public bool PlayerListNeedsUpdateAsPlayerLeftOrJoined = false;
	/// <summary>
	/// Set by map, adventure, team-rule and player-list changes, and cleared by
	/// SendPlayersTheMatchRulesIfNeccessary, which then broadcasts the rules once however many
	/// changes piled up.
	/// </summary>
	public bool RulesNeedSent = false;
	/// <summary>
	/// SetDefault is used when a map or new adventure is picked, and SetLoaded when a save is
	/// loaded. _OnPlayerConnected checks IsLoaded to choose between sending the stored save bytes
	/// and a full lobby resend.
	/// </summary>
	public IsLoadedOrDefault LoadedMap = new IsLoadedOrDefault();

	public void UpdatePlayerListIfNeeded()
	{
		if (PlayerListNeedsUpdateAsPlayerLeftOrJoined)
		{
			RulesNeedSent = true;

			PlayerListNeedsUpdateAsPlayerLeftOrJoined = false;
			_Client_RequestInfoFromClient();
			// Asks every other occupied slot to resend its name and avatar. The local player is
			// skipped because _Client_RequestInfoFromClient already handled it. cClientData is
			// declared inside the loop, so each queued lambda captures its own slot's player.
			for (int i = 0; i < MultiplayerManager.Instance.Players.ClientData.Length; i++)
			{
				ClientData cClientData = MultiplayerManager.Instance.Players.ClientData[i];
				if (cClientData != null && cClientData.NetworkPlayer != Network.player)
					InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ServerOutgoingRpcs.RequestInfoFromClient(n, cClientData.NetworkPlayer)));
			}
		}
	}

	/// <summary>
	/// LoadedMap goes back to default so players joining later get the lobby resend rather than
	/// bytes from a previously loaded save.
	/// </summary>
	public void ServerCode_MapChanged(InstanceSpecification newMap, PostLoadInitiateType loadType)
	{
		BlueprintTransfer.Instance.ClearOutSaveTransfers(); //Flushes the saving systems.
		LoadedMap.SetDefault();

		MultiplayerManager.Instance.GameDetails.Instance = newMap;
		RulesNeedSent = true;
		AssignTeams();
		ChatGUI.Instance.ForceNewPost("Server", _locFile.Format("String_MapChanged", "Map changed: {0}", newMap.Header.Name));
		Lobby.TriggerAReDraw();
		MultiplayerManager.Instance.RegisterOrUpdateGame(newMap.Header);
	}

	public void ServerCode_NewAdventure(string adventureName)
	{
		BlueprintTransfer.Instance.ClearOutSaveTransfers(); //Flushes the saving systems.
		LoadedMap.SetDefault();

		// Each new adventure gets a fresh Guid string, so two adventures started under the same
		// name are still generated as different instances.
		MultiplayerManager.Instance.GameDetails.Instance = MultiplayerManager.Instance.GameDetails.Common_GenerateANewAdventure(adventureName, Guid.NewGuid().ToString());
		RulesNeedSent = true;
		AssignTeams();

		Lobby.TriggerAReDraw();
		MultiplayerManager.Instance.RegisterOrUpdateGame(MultiplayerManager.Instance.GameDetails.Instance.Header);

		ChatGUI.Instance.ForceNewPost("Server", _locFile.Format("String_NewAdventureBegins", "New adventure begins: {0}", MultiplayerManager.Instance.GameDetails.Instance.Header.Name));
	}

	/// <summary>
	/// Loading runs in three guarded stages. If reading the state fails, the method returns after
	/// the transfers were flushed and the chat post was made, and nothing else changes. If the AI
	/// load fails, it is only logged and aiFiles stays null. If preparing or serialising fails, the
	/// method returns before LoadedMap, the clients or the game instance are touched.
	/// </summary>
	public void ServerCode_LoadAMap(int slot, string slotName, SaveFileType saveType)
	{
		BlueprintTransfer.Instance.ClearOutSaveTransfers(); //Flushes the saving systems.
		ChatGUI.Instance.ForceNewPost("Server", _locFile.Format("String_Savegame", "Savegame ({1}) being loaded: {0}", slotName, saveType));
		InstanceSpecification i;
		try
		{
			i = Planet.i.File.GetSaveSlotStateFileSource_State(slot, saveType).LoadData<InstanceSpecification>(Newtonsoft.Json.PreserveReferencesHandling.None);
			i.PostLoadInitiate(Planet.i, PostLoadInitiateType.LoadedSave); //We do this now, but at the final stage of initalisation.
			i.UpdateWithPotentialChangesToInstanceDefinition();
		}
		catch (Exception e)
		{
			AdvLogger.LogException("Failed whilst loading the save we wanted to sync- returning harmlessly without loading.", e, LogOptions.IncludeTrace | LogOptions.IncludeType | LogOptions.IncludeLocation);
			return;
		}

		IFileSource aiFiles = null;
		try
		{
			// AI files are kept only for campaign saves whose AI loads to a non-null manager. The
			// loaded manager serves only as that check; just its file source is stored.
			if (saveType == SaveFileType.Campaign)
			{
				IFileSource source = Planet.i.File.GetSaveSlotStateFileSource_Ai(slot, saveType);
				ExecutionManager aiMan = new PlanetFileSaveLoad().LoadAiFromFile(source);
				if (aiMan != null)
				{
					aiFiles = source;
				}
			}
		}
		catch (Exception e)
		{
			AdvLogger.LogException("Error in loading the AI state of a campaign save.", e, LogOptions.IncludeTrace | LogOptions.LogImmediately | LogOptions.AutomaticallyWriteToHardDrive);
		}

		byte[] serialisedDataToSendToClients;

		try
		{
			BlueprintTransfer.Instance.RemoveExternalSaves(); //Flush old saves.
			string savePath = Planet.i.File.GetSaveSlotFolder(slot, saveType).FullName;

			FileManager<int, Blueprint, BlueprintFileModel> blueprints = FileManagerMaker.CreateBlueprintFileModelSaver(savePath);

			// Each force still pointing at a blueprint in the save folder is loaded, sent to
			// clients through BlueprintTransfer, and repointed at the returned transfer index with
			// source Blueprint. This must finish before Serialise so the bytes sent to clients
			// reference transfers instead of local files.
			foreach (var worldStateForce in i.Factions.AllForces())
			{
				//Go through every force, find those that are pointing to the file, and swap them out.
				if (worldStateForce.ExpectedSource == ForceSource.UnloadedFile)
				{
					//Load the blueprint.
					Blueprint worldStateToTransferToClients = blueprints.Load(worldStateForce.ExternalFileSourceBlueprintSaveIndex);

					//Now transfer it.
					int index = BlueprintTransfer.Instance.SendBlueprint(worldStateToTransferToClients, Network.player, TransferUsage.ExternalSave, -1);

					//Swap out the references to the blueprint we have transfered to instead.
					worldStateForce.TransferSystemBlueprintIdentifier = index;
					worldStateForce.Mandate = enumForceMandate.prescribed;
					worldStateForce.ExpectedSource = ForceSource.Blueprint;
				}
			}

			AdvLogger.LogEvent("Sending save with ref frame " + i.Header.CommonSettings.ReferenceFrame.ToStringInteger() + ".");
			serialisedDataToSendToClients = TransferSaves.Serialise(i);
		}
		catch (Exception e)
		{
			AdvLogger.LogException("Failed whilst trying to prepare or serialise the instance- returning harmlessly without loading save", e, LogOptions.IncludeTrace | LogOptions.IncludeType | LogOptions.IncludeLocation);
			return;
		}

		// The bytes and AI source are stored for players who join later, then broadcast to
		// everyone already connected, and only then does the host switch its own instance and game
		// time.
		LoadedMap.SetLoaded(serialisedDataToSendToClients, aiFiles);
		InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ServerOutgoingRpcs.SendLoadedState(n, serialisedDataToSendToClients)));
		MultiplayerManager.Instance.GameDetails.Instance = i;
		GameTimer.Instance.GameTime = InstanceSpecification.i.Progression.GameTime;

		ChatGUI.Instance.ForceNewPost("Server", _locFile.Format("String_SavegameFinishedLoading", "Savegame finished loading: {0}", slotName));
		MultiplayerManager.Instance.RegisterOrUpdateGame(i.Header);
	}

	/// <summary>
	/// Runs on a client receiving a serialised save. For adventures, it points the header id at a
	/// local save slot: the valid adventure save whose name decodes to the same Guid, otherwise the
	/// first empty slot. A FirstEmptySlot of -1 becomes 0 through Math.Max, and 3 stays 3.
	/// </summary>
	public void _Client_SetLoadedState(byte[] b)
	{
		BlueprintTransfer.Instance.ClearOutSaveTransfers(); //Flushes the saving systems.
		InstanceSpecification loadedInstance = TransferSaves.Deserialise(b);

		if (loadedInstance.Header.Type == InstanceType.Adventure)
		{
			if (AdventureNaming.SpecialMapCodeToGuidString(loadedInstance.Header.Name.ScrapableEnglish, out Guid guid))
			{
				bool found = false;

				foreach (var saveInfo in Lobby.AdventureSaves.Saves)
				{
					if (saveInfo.Valid == CampaignSaveInfo.Validity.Valid)
					{
						if (AdventureNaming.SpecialMapCodeToGuidString(saveInfo.Name, out Guid saveGuid))
						{
							if (saveGuid == guid)
							{
								loadedInstance.Header.Id.Id = saveInfo.Slot;
								found = true;
								break;
							}
						}
					}
				}

				if (!found)
				{
					//Whilst we have a guid, we may not actually have a save of it.
					loadedInstance.Header.Id.Id = Math.Max(0, Lobby.AdventureSaves.FirstEmptySlot);
				}
			}
			else
			{
				//It still might not exist as a save, in which case 0 it is.
				loadedInstance.Header.Id.Id = Math.Max(0, Lobby.AdventureSaves.FirstEmptySlot);
			}

			AdvLogger.LogEvent("Sent adventure with ref frame " + loadedInstance.Header.CommonSettings.ReferenceFrame.ToStringInteger() + ".");
		}

		loadedInstance.PostLoadInitiate(Planet.i, PostLoadInitiateType.LoadedSave);
		MultiplayerManager.Instance.GameDetails.Instance = loadedInstance;
		// Called with no arguments here, because the client only needs to record that a save is
		// loaded and does not keep bytes to forward.
		LoadedMap.SetLoaded();

		Lobby.TriggerAReDraw();
	}

	public void ServerCode_ChangeTeamSelectionRules(enumTeamSelectionMode newMode)
	{
		// Changes are ignored while the lobby is counting down. Otherwise the mode is saved both
		// to the player's profile and to the current game details.
		if (!Lobby.IsCountingDown)
		{
			ProfileManager.Instance.GetModule<MMultiplayer>().TeamSelectionMode = newMode;
			MultiplayerManager.Instance.GameDetails.TeamSelectionMode = newMode;
			RulesNeedSent = true;
			AssignTeams();
		}
	}

	public void SendPlayersTheMatchRulesIfNeccessary() //THANKFULLY as teams automatically reset themselves based upon how it's configured, this works fine for host changes too.
	{
		if (RulesNeedSent)
		{
			// The flag is cleared before sending, so a later change made during this call sets it
			// again and triggers another send.
			RulesNeedSent = false;
			InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ServerOutgoingRpcs.SetRules(n, MultiplayerManager.Instance.GameDetails.PlayerLimit, MultiplayerManager.Instance.GameDetails.MaterialAllowanceModifier, (int)MultiplayerManager.Instance.GameDetails.TeamSelectionMode, MultiplayerManager.Instance.GameDetails.InstanceId, MultiplayerManager.Instance.GameDetails.Instance.Header.Name.ToString())));

			// After the rules RPC, difficulty, resource-drop, HQ growth and custom-code settings
			// are pushed from the current instance's header through SettingsChangeSync.
			InstanceSpecification i = MultiplayerManager.Instance.GameDetails.Instance;
			SettingsChangeSync.ChangeEnemyDesignWeighting(i.Header.CommonSettings.DesignDifficultyWeighting);
			SettingsChangeSync.ChangeDamageDifficulty(i.Header.CommonSettings.DifficultyDamageModifier);
			SettingsChangeSync.ChangeEnemyBlockDestroyedResourceDrop(i.Header.CommonSettings.EnemyBlockDestroyedResourceDrop);
			SettingsChangeSync.ChangeFactionHqGrowthFactor(i.Header.CommonSettings.FactionHqGrowthFactor);
			SettingsChangeSync.SyncCustomCodeModuleState(i.CustomCodeObject);
		}
	}

	public void _Client_RequestInfoFromClient()
	{
		// The host skips the RPC and records its own name and avatar directly under
		// Network.player.
		if (Net.IsServer)
		{
			Server_GiveInfoToServer(ProfileManager.Instance.GetDisplayName(), ProfileManager.Instance.GetModule<MGameplay_Ftd>().AvatarModel, Network.player);
		}
		else
			InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ClientOutgoingRpcs.GiveInfoToServer(n, ProfileManager.Instance.GetDisplayName(), ProfileManager.Instance.GetModule<MGameplay_Ftd>().AvatarModel)));
	}

	public void _Server_GiveInfoToServer(string playerName, string avatarI, NetworkMessageInfo info)
	{
		// RPC entry point: the sender taken from the message identifies which slot the info
		// belongs to.
		Server_GiveInfoToServer(playerName, avatarI, info.sender);
	}

	public void AssignTeams()
	{
		MultiplayerManager.Instance.Players.AssignTeams();
		// Reassigning teams can change any player's team, so all player details are marked for
		// resending.
		_playerDetailsNeedToBeSentToClients = true;
	}

	public void Server_GiveInfoToServer(string playerName, string avatarName, NetworkPlayer player)
	{
		ClientData cClientData = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(player);
		// Info from a player with no slot is logged and dropped, and nothing is marked for
		// sending.
		if (cClientData != null)
		{
			cClientData.InfoProvidedByClient(playerName, avatarName);
			AdvLogger.LogEvent("Player " + playerName + " has sent info to server.", LogOptions.LogToScreen);
			_playerDetailsNeedToBeSentToClients = true;
			AssignTeams();
		}
		else
			AdvLogger.LogError("Player send info to server... but was not registered in clientData array!!");
	}

	public void _OnPlayerConnected(NetworkPlayer player)
	{
		// A player who already holds a slot is not given a second one.
		ClientData cClientData = MultiplayerManager.Instance.Players.ClientData.FirstOrDefault(t => t != null && t.NetworkPlayer == player);

		if (cClientData != null)
		{
			AdvLogger.LogEvent("Player already registered on server " + cClientData.DisplayName);
			return;
		}

		int teamCount = MultiplayerManager.Instance.GameDetails.PlayerLimit;
		for (int i = 0; i < teamCount; i++) //Note the length is actually limited here by Players.ClientData.Length, of the rest of the arrays routinely.
		{
			// The player takes the first empty slot index. With PlayerLimit 4 and slots 0 and 1
			// filled, the player gets slot 2. Remote players then get the rules sent only to them,
			// and either the stored save bytes or the lobby's full resend.
			if (MultiplayerManager.Instance.Players.ClientData[i] == null)
			{
				PlayerListNeedsUpdateAsPlayerLeftOrJoined = true;
				MultiplayerManager.Instance.Players.ClientData[i] = new ClientData(player, i);

				if (player != Network.player)
					InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ServerOutgoingRpcs.SetRules(n, player, MultiplayerManager.Instance.GameDetails.PlayerLimit, MultiplayerManager.Instance.GameDetails.MaterialAllowanceModifier, (int)MultiplayerManager.Instance.GameDetails.TeamSelectionMode, MultiplayerManager.Instance.GameDetails.InstanceId, MultiplayerManager.Instance.GameDetails.Instance.Header.Name.ToString())));

				if (LoadedMap.IsLoaded())
					InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ServerOutgoingRpcs.SendLoadedState(n, player, LoadedMap.GetDataToSynchToNewJoiner())));
				else
					Lobby.Commands.NewPlayerResendAll(player);
				return; //No more to do here.
			}
		}

		// Reached only when every slot below PlayerLimit is occupied.
		Network.CloseConnection(player, true); //Close the connection as it's over the player limit.
		AdvLogger.LogEvent("Server full? New player kicked!", LogOptions.LogToScreen);
	}

	/// <summary>
	/// Each rule is stored and announced in chat only when it differs from the current value, so
	/// repeated identical broadcasts stay silent.
	/// </summary>
	public void _Client_SetRules(int playerLimit, float resourceModifier, int teamSelectionModeInt, int instanceId, string specialMapCode)
	{
		GameDetails g = MultiplayerManager.Instance.GameDetails;
		if (g.PlayerLimit != playerLimit)
		{
			g.PlayerLimit = playerLimit;
			ChatGUI.Instance.ForceNewPost("Server", _locFile.Format("String_MaximumPlayersChanged", "Maximum players changed to {0}", playerLimit));
		}

		if (g.MaterialAllowanceModifier != resourceModifier)
		{
			g.MaterialAllowanceModifier = resourceModifier;
			ChatGUI.Instance.ForceNewPost("Server", _locFile.Format("String_MaterialMultiplierChanged", "Material multiplier changed to x{0}", resourceModifier));
		}

		enumTeamSelectionMode teamMode = (enumTeamSelectionMode)teamSelectionModeInt;
		if (g.TeamSelectionMode != teamMode)
		{
			g.TeamSelectionMode = teamMode;
			ChatGUI.Instance.ForceNewPost("Server", _locFile.Format("String_TeamSelectionModeChanged", "Team selection 0 changed to {0}", teamMode));
		}

		// An instanceId below 40 whose code matches the current adventure name is only logged.
		// Otherwise a changed id or header name makes the client look up that instance, and if
		// FindThisInstance succeeds it resets LoadedMap, flushes transfers and redraws. If the
		// lookup fails, the current map stays.
		if (instanceId < 40 && AdventureNaming.IsAMatch(g.Instance.Header.Name.ScrapableEnglish, specialMapCode))
			AdvLogger.LogEvent($"The map is an adventure map which we already have selected {g.InstanceId} to {instanceId}");
		else if (g.InstanceId != instanceId || specialMapCode != g.InstanceHeaderName)
		{
			AdvLogger.LogEvent($"The map instance ID appears to have changed from {g.InstanceId} to {instanceId} or {g.InstanceHeaderName} to {specialMapCode} ");

			if (g.FindThisInstance(new ObjectId(instanceId), specialMapCode))
			{
				LoadedMap.SetDefault();
				BlueprintTransfer.Instance.ClearOutSaveTransfers(); //Flushes the saving systems.
				Lobby.TriggerAReDraw();

				AdvLogger.LogEvent("Map has changed to " + g.Instance.Header.Name);
			}
		}
	}

	public void _OnPlayerDisconnected(NetworkPlayer player)
	{
		// The slot itself is not cleared here; only the flag is set, and UpdatePlayerListIfNeeded
		// acts on it later.
		PlayerListNeedsUpdateAsPlayerLeftOrJoined = true;
	}

	public void ClientCode_ChangeTeamPreference(int team)
	{
		// Clients send their preference to the host, while the host applies its own directly under
		// Network.player.
		if (Net.IsClient)
			InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ClientOutgoingRpcs.ChangeTeamPreference(n, team)));
		else _Server_TeamPreferenceChanged(team, Network.player);
	}

	public void ServerCode_ChangeHostTeamPreference(ClientData cd, int team)
	{
		if (cd.IsMe) cd.InfoProvidedByClient(team); //I don't remember why this is needed.
		// The host's choice is stored as the host-assigned team, separate from the client's
		// preference, before teams are reassigned.
		cd.TeamInfo.HostAssignedTeamIndexInPlayableInstanceSpecification = team;
		AssignTeams();
	}

	public void _Server_TeamPreferenceChanged(int teamPreference, NetworkPlayer sender)
	{
		// Same lookup as Server_GiveInfoToServer: a preference from an unregistered player is
		// logged and ignored.
		ClientData cClientData = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(sender);
		if (cClientData != null)
		{
			cClientData.InfoProvidedByClient(teamPreference);
			AdvLogger.LogEvent("Player " + cClientData.DisplayName + " has changed team preference.", LogOptions.LogToScreen);
			AssignTeams();
		}
		else
			AdvLogger.LogError("Player send team preference to server... but was not registered in clientData array!!");
	}

	/// <summary>
	/// Set by AssignTeams and Server_GiveInfoToServer, and cleared by
	/// SendPlayerDetailsToClientsIfNeccessary.
	/// </summary>
	public bool _playerDetailsNeedToBeSentToClients = false;

	public void SendPlayerDetailsToClientsIfNeccessary()
	{
		if (!_playerDetailsNeedToBeSentToClients) return;
		_playerDetailsNeedToBeSentToClients = false;

		int maxPlayers = MultiplayerManager.Instance.GameDetails.PlayerLimit;

		// Only slots below PlayerLimit that have a display name are broadcast, so players who have
		// not sent their info yet are left out.
		for (int i = 0; i < maxPlayers; i++)
		{
			ClientData cClientData = MultiplayerManager.Instance.Players.ClientData[i];
			if (cClientData != null && !string.IsNullOrEmpty(cClientData.DisplayName))
				InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ServerOutgoingRpcs.ReceivePlayerData(n, cClientData.NetworkPlayer, cClientData.DisplayName, cClientData.PlayerIndexInClientDataArray, cClientData.TeamInfo.TeamIndexInPlayableInstanceSpecification, cClientData.TeamInfo.ClientPreferedTeamIndexInPlayableInstanceSpecification, cClientData.TeamInfo.HostAssignedTeamIndexInPlayableInstanceSpecification, (int)cClientData.LobbyInfo.Status, cClientData.Preferences.Avatar)));
		}
	}

	public void _Client_RecievePlayerData(NetworkPlayer player, string name, int number, int team, int clientPreferedTeam, int hostAssignedTeam, int statusInt, string avatarName)
	{
		if (Net.IsServer) return; //Don't need to do this as Unity has already sent it to the sender.
		// An index outside the ClientData array is rejected before it can be used to index it.
		if (number < 0 || number >= MultiplayerManager.Instance.Players.ClientData.Length)
		{
			AdvLogger.LogError("Received player data from the host with an invalid player index " + number);
			return;
		}
		// Captures this client's faction id before the update so a change can be detected
		// afterwards. Without client data of its own, this is null.
		ObjectId id = MultiplayerManager.Instance.Players.GetMyClientData()?.TeamInfo.FactionId;
		// The slot is rebuilt if it is empty or held by a different network player, so stale data
		// from a previous occupant is not reused.
		if (MultiplayerManager.Instance.Players.ClientData[number] == null || MultiplayerManager.Instance.Players.ClientData[number].NetworkPlayer != player)
		{
			MultiplayerManager.Instance.Players.ClientData[number] = new ClientData(player, number);
		}

		MultiplayerManager.Instance.Players.ClientData[number].DisplayName = name; //This will always be overwritten by the below, but is there as a back up if the below isn't there.
		MultiplayerManager.Instance.Players.ClientData[number].TeamInfo.TeamIndexInPlayableInstanceSpecification = team;
		MultiplayerManager.Instance.Players.ClientData[number].TeamInfo.ClientPreferedTeamIndexInPlayableInstanceSpecification = clientPreferedTeam;
		MultiplayerManager.Instance.Players.ClientData[number].TeamInfo.HostAssignedTeamIndexInPlayableInstanceSpecification = hostAssignedTeam;
		MultiplayerManager.Instance.Players.ClientData[number].LobbyInfo.Status = (ClientLobbyInfo.enumClientStatus)statusInt;
		MultiplayerManager.Instance.Players.ClientData[number].Preferences.Avatar = avatarName;

		AdvLogger.LogEvent("Received played data from the host", LogOptions.LogToScreen);

		// A redraw happens only if this client had a faction before the update and now has a
		// different one. Going from faction A to B redraws, but going from null to A does not.
		if (id != null)
		{
			ObjectId toId = MultiplayerManager.Instance.Players.GetMyClientData()?.TeamInfo.FactionId;
			if (id != toId)
			{
				Lobby.TriggerAReDraw();
			}
		}
	}
}
