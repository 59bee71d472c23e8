/*
 * Starts a story mission from the InstanceSpecification given to the constructor. Before the
 * change it deletes the game state file, sets the instance game type and records the mission id in
 * MainMenuSpecialOptions. On awake it selects and loads that instance as a fresh story spawn and
 * resets the timer. At start it updates and reads the mission's stored attempt record.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Changing
{
	public class StoryMissionChangeSequence : ModeChangeSequence
	{
		private readonly InstanceSpecification _missionInstance;

		public StoryMissionChangeSequence(InstanceSpecification missionInstance)
		{
			_missionInstance = missionInstance;
		}

		public override void PriorToChange()
		{
			GAME_STATE.DeleteGameStateFile();
			GAME_STATE.SetGameType(enumGameType.instance);
			MainMenuSpecialOptions.MissionId = _missionInstance.Header.Id;
		}

		public override void AwakeFromChange()
		{
			Planet.i.SelectAnInstance(_missionInstance, PostLoadInitiateType.New);
			PlanetInstanceLoad.LoadInstance(SpawnReason.Fresh | SpawnReason.Story);
			GameTimer.Instance.Reset();
		}

		public override void StartFromChange()
		{
			SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups.InstancePersistence persistense = Planet.i.InstancePersistenceStorage.GetPeristentInfo(_missionInstance.Header.Id, InstanceType.Mission);

			int familiarity = 0;
			int attempts = 1; // Technically you are 1 attempt in right now - but for tracking purposes we want to know actual number of attempts even on 1st play through.
			int losses = 0;

			if(persistense != null)
			{
				// Attempts is raised on the stored record before it is read, so a record holding 2
				// reports 3; with no record the defaults of 0 wins, 1 attempt and 0 losses are
				// kept.
				persistense.PriorPerformance.Attempts++;
				familiarity = persistense.PriorPerformance.Playthroughs;
				attempts = persistense.PriorPerformance.Attempts;
				losses = persistense.PriorPerformance.Losses;
			}
			
			// The counts gathered above are passed on only when the planet identifier equals this
			// fixed string, as alternating name and value entries.
			if(Planet.i.File.Header.PlanetIdentifier == "44334e6e-c3ea-4e4f-9f2a-bb3d4f6e0e9d") 
			{
				A.LogCustomEventWithData(EventName.MissionStart, new object[]
				{
					"mission_name", _missionInstance.Header.Name.ScrapableEnglish,
					"previous_wins", familiarity,
					"attempts", attempts,
					"previous_fails", losses
				});
			}
		}
	}
}
