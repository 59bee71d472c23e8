/*
 * Moves the game into a multiplayer instance. PriorToChange marks the game type as instance and
 * deletes the game-state file. AwakeFromChange takes the team from the local client, selects and
 * loads the instance named in the multiplayer game details, and then sets up state for the
 * instance type. StartFromChange switches the chat into game mode. The caller sets the two
 * properties to say whether this is a loaded map and which saved AI state goes with it.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.StrategicAi;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Ftd.Modes.Changing
{
	public class MultiplayerChangeSequence : ModeChangeSequence
	{
		/// <summary>
		/// Saved AI state to restore. It is only used on the server for a loaded campaign map. When
		/// it is null, the AI state is left as it is.
		/// </summary>
		public ExecutionManager AiState { get; set; } = null;

		/// <summary>
		/// Picks the spawn reason (LoadingAndSaving or Default) and decides whether the campaign AI
		/// state gets restored.
		/// </summary>
		public bool IsALoadedMap { get; set; }

		public override void PriorToChange()
		{
			GAME_STATE.SetGameType(enumGameType.instance);
			GAME_STATE.DeleteGameStateFile();
		}

		public override void AwakeFromChange()
		{
			GAME_STATE.MyTeam = MultiplayerManager.Instance.Players.GetMyClientData().TeamInfo.FactionId;
			Planet.i.SelectAnInstance(MultiplayerManager.Instance.GameDetails.Instance, PostLoadInitiateType.LoadedSave);
			PlanetInstanceLoad.LoadInstance(this.IsALoadedMap ? SpawnReason.LoadingAndSaving : SpawnReason.Default, InstanceSpecification.i.CustomCodeObject);
			// The branches are exclusive and the first match wins: an adventure gets adventure
			// setup, any other non-campaign resets the timer, a new campaign sets kill-to-death
			// from the difficulty weighting, and only a loaded campaign reaches the AI restore.
			if (InstanceSpecification.i.Header.IsAdventure)
			{
				NewAdventureStuff.AdventureStuffSingleAndMulti();
				return;
			}

			if (!InstanceSpecification.i.Header.IsAnyCampaign)
			{
				GameTimer.Instance.Reset();
				return;
			}

			if (!this.IsALoadedMap)
			{
				NewGameLaunchOptions.SetKillToDeath(InstanceSpecification.i.Header.CommonSettings.DesignDifficultyWeighting);
				return;
			}

			if (Net.IsServer && this.AiState != null)
			{
				try
				{
					GameProgression.Instance.LoadThisExecutionManager(this.AiState);
				}
				catch (System.Exception exception)
				{
					// On failure the AI state is dumped and the exception is logged instead of
					// being thrown, so the mode change still completes.
					GameProgression.Instance.AiProject.DumpAiState();
					SeltaVel.Core.Logger.AdvLogger.LogException("Could not initiate the loaded AI state- making a fresh one", exception, (LogOptions)25);
				}
			}
		}

		public override void StartFromChange()
		{
			ChatGUI.Instance.SetGame();
		}
	}
}
