/*
 * Switches the game into a saved campaign or adventure by loading one save slot of a given planet.
 * AwakeFromChange logs which kind was launched, makes the planet current and opens the slot. If
 * the slot fails to open, it schedules a delayed switch back to the main menu. StartFromChange
 * then restores explored fog of war, calls the nearby-chair placement with a range of 50 and, for
 * adventures, reruns adventure setup and overrides clean-up and material cap settings.
 */
using System;
using Assets.Scripts;
using SeltaVel.Common.Modes;
using SeltaVel.Core;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Persistence.PlanetFileSaving;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Fow;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using UnityEngine;
using Headers = SeltaVel.Ftd.Planets.Instances.Headers;

namespace SeltaVel.Ftd.Modes.Changing
{
	public class LoadGameOptions : ModeChangeSequence
	{
		public Planet Planet { get; set; }

		public int SaveSlot { get; set; }

		public SaveFileType Type { get; set; }

		public bool BuiltInPlanet { get; set; } = true;

		public LoadGameOptions(Planet planet, SaveFileType type, int slot, bool builtIn)
		{
			this.Planet = planet;
			this.Type = type;
			this.SaveSlot = slot;
			this.BuiltInPlanet = builtIn;
			if (!builtIn)
			{
				// Logged only for planets that are not built in.
				AdvLogger.LogEvent("Load options have determined the use of a non built in planet", new LogOptions(LogType.Log, LogSection.Ae));
			}
		}

		public override void PriorToChange()
		{
			GAME_STATE.SetGameType(enumGameType.instance);
		}

		public override void AwakeFromChange()
		{
			if (this.Type == SaveFileType.Campaign)
			{
				A.LogCustomEvent(EventName.CampaignLaunched);
			}
			else if (this.Type == SaveFileType.Adventure)
			{
				A.LogCustomEvent(EventName.AdventureLaunched);
			}
			PlanetLoader.UseThisPlanet(this.Planet, this.BuiltInPlanet);
			if (!new PlanetFileSaveLoad().OpenSaveSlot(Planet.i.File, this.SaveSlot, this.Type))
			{
				// The return to the main menu is delayed by 0.1 and requested as an immediate
				// change rather than run inside this awake step.
				CoroutineLaunch.Invoke(delegate()
				{
					ModeChanger.Instance.InitiateChangeSequence(new MainMenuChangeSequence(), new BasicOptions
					{
						ImmediateChange = true
					});
					AdvLogger.LogError("The save could not be loaded- probably because the state.state file was missing", new LogOptions(LogType.Error, LogSection.Ae));
				}, 0.1f);
			}
		}

		public override void StartFromChange()
		{
			FoWManager.Instance.SetExplored(InstanceSpecification.i.Progression.FoWExplored);
			StaticPlayers.PlacePlayerInNearbyChair(50f);
			if (InstanceSpecification.i.Header.IsAdventure)
			{
				NewAdventureStuff.AdventureStuffSingleAndMulti();
				// These settings are written after loading, so whatever values the save held are
				// overwritten for adventures.
				InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUp = Headers.ConstructableCleanUp.Ai;
				InstanceSpecification.i.Header.CommonSettings.MaterialCapType = Headers.MaterialCapType.Off;
			}
		}
	}
}
