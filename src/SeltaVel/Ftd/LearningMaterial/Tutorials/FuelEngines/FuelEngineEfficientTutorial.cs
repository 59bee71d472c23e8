/*
 * Builds the steps of a tutorial on placing a material-efficient engine: info texts, each with a
 * voice-over cue, are added around a build-instruction snippet in the middle. When JustScript is
 * false, the tutorial first spawns an undamageable vehicle and the player and creates the first
 * voice-over track. When it is true, only the text entries are added, and each VoiceOver gets a
 * null track. BanOperationsAndFlagCommensurateUis is a separate override that stops a set of
 * player operations.
 */
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using ResourceStorage = SeltaVel.Ftd.Avatar.ResourceStorage;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.FuelEngines
{
	public class FuelEngineEfficientTutorial : TutorialFramework
	{
		public static ILocFile _locFile;

		/// <summary>
		/// The static constructor loads the localisation file once, before the class is first used,
		/// so every Get call below reads from the same file.
		/// </summary>
		static FuelEngineEfficientTutorial()
		{
			_locFile = Loc.GetFile("Tutorial_FuelEngines");
		}

        public override void BanOperationsAndFlagCommensurateUis()
		{
			// Flags the inventory window as a commensurate UI for the tutorial viewer; the
			// vertical-launch tutorial flags none.
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(InventoryGUI));
			TutorialSettings.Stop.This(Operation.Spawning);
			TutorialSettings.Stop.This(Operation.Saving);
			TutorialSettings.Stop.This(Operation.VehicleSelection);
			TutorialSettings.Stop.This(Operation.LcdSettings);
			TutorialSettings.Stop.This(Operation.AllLocalBlockInputs);
			TutorialSettings.Stop.This(Operation.SelectPlayer);
		}

		public override void InitialiseTutorial()
		{
            VoiceOverTrack tutorialReadingTrack = null;
			if (!JustScript)
			{
				tutorialReadingTrack = new VoiceOverTrack("R_VoiceOvers/Carb/clip1", "R_VoiceOvers/Carb/Label Track1");
                // ConstructOfInterest must exist before the build-instruction block, which passes
                // it to GetSet. Both blocks check the same JustScript flag, so they run together.
                ConstructOfInterest = MakeConstruct(UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, true, "Vehicle");
                this.ConstructOfInterest.SettingsRestricted.AllowDamage = false;
                PlayerSetupBase playerSetupBase = SpawnPlayer(new UnityEngine.Vector3(0f, 10f, 5f));
                ResourceStorage.cResourceStorage.i.SetGive(ResourceStorage.PlayerResourceProcurementMode.Give);
			}
			base.AddInfo(FuelEngineEfficientTutorial._locFile.Get("Info_Goal", "This tutorial will show you how to place a large but efficient engine that burns material to create power. This efficient engine will have a lot of <<material efficiency>> but a low <<power output>> for its size.", true), new VoiceOver(tutorialReadingTrack, "intro"));
			base.AddInfo(FuelEngineEfficientTutorial._locFile.Get("Info_Efficiency", "Since material-efficient engines will save you materials over time you should look to prioritize building these types of engines over versions that use fuel injectors.", true), new VoiceOver(tutorialReadingTrack, "use them"));
			if (!JustScript)
			{
				// Adds the step that introduces building instructions after the two opening info
				// entries and before the build snippet.
				this.AddStepIntroducingBuildingInstructions();
			}
			if (!JustScript)
			{
				BuildInstructor buildInstructor = FuelEngineEfficientTutorial_Sets.GetSet(this.ConstructOfInterest);
                buildInstructor.AddTrack(new VoiceOverTrack("R_VoiceOvers/Carb/clip2", "R_VoiceOvers/Carb/Label Track2"), 1);
                // Only the first instruction set starts its incremental build here.
                buildInstructor.Sets[0].BeginIncrementalBuild();
				buildInstructor.Sets.ForEach(delegate(InstructionSet t)
				{
					// Every set is made to require central mirroring, replacing whatever mirror
					// setting GetSet gave it.
					t.MirrorRequired = MirrorTypeRequired.Central;
				});
				base.Snippets.Add(new BuildInstructionSnippet(buildInstructor));
			}
			// These three entries come after the build snippet and close the tutorial.
			base.AddInfo(FuelEngineEfficientTutorial._locFile.Get("Info_Completed", "Well done! We have completed this engine. In time you will find the combinations and placements of blocks that will be even more efficient than this engine. Remember to experiment and find what works best for you.", true), new VoiceOver(tutorialReadingTrack, "completed"));
			base.AddInfo(FuelEngineEfficientTutorial._locFile.Get("Info_FailedDesigns", "Also remember that a failed design isn't a failure; it's a learning experience.", true), new VoiceOver(tutorialReadingTrack, "learning"));
			base.AddInfo(FuelEngineEfficientTutorial._locFile.Get("Info_Completed2", "Congratulations! This tutorial is complete!", true), new VoiceOver(tutorialReadingTrack, "well done"));
		}
	}
}
