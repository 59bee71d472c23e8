/*
 * Sets up a tutorial for building a CRAM cannon on a turret. It first blocks a fixed set of player
 * operations. Unless only the script is wanted, it spawns a built-in construct with damage
 * disabled, places the player, and switches resource procurement to Give. It then queues three
 * introductory info steps, a build-instruction snippet for the construct's first subconstruct, and
 * three closing info steps. Every text is drawn from one localisation file and paired with a
 * labelled cue on a shared voice-over track.
 */
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Ftd.Avatar.ResourceStorage;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;
using SeltaVel.Localisation;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.Crams
{
	public class ApHeCramTutorial : TutorialFramework
	{
		public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

		static ApHeCramTutorial()
		{
			// Runs once per type before first use, so all instances share one localisation file.
			ApHeCramTutorial._locFile = Loc.GetFile("Tutorial_CRAM");
		}

		public override void BanOperationsAndFlagCommensurateUis()
		{
			TutorialSettings.Stop.This(Operation.Attitudes);
			TutorialSettings.Stop.This(Operation.Designing);
			TutorialSettings.Stop.This(Operation.Saving);
			TutorialSettings.Stop.This(Operation.Loading);
			TutorialSettings.Stop.This(Operation.Simulation);
			TutorialSettings.Stop.This(Operation.Editing);

		}

		public override void InitialiseTutorial()
		{
			// Both stay null when JustScript is set: the info steps then wrap a null track, and
			// the build snippet is skipped because it needs sub.
			VoiceOverTrack track = null;
			SubConstruct sub = null;
			
			if (!this.JustScript)
			{
				track = new VoiceOverTrack("R_VoiceOvers/ApHeCram/clip1", "R_VoiceOvers/ApHeCram/Label Track1");
				this.ConstructOfInterest = SpawnFromBuiltInFolder("Guides/Tutorial CRAM_Base", Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam, true);
				// The first subconstruct is both the source of the instruction sets and the
				// override for the construct of interest.
				sub = ((IAllBasicsRestricted)this.ConstructOfInterest.AllBasics).SubConstructList[0];
				this.ConstructOfInterest.SettingsRestricted.AllowDamage = false;
				this.MakeVehicleImmortal();
				this.AllConstructOfInterestOverride = sub;

				this.SpawnPlayer(new Vector3(0f, 10f, 0f));
				cResourceStorage.i.SetGive(PlayerResourceProcurementMode.Give);
			}

			this.AddInfo(_locFile.Get("Info_Goal", "It is difficult to succeed in all your battles with only missiles" +
					" so we will be looking at how to build a new weapon. This time we will be" +
				    " constructing a simple armour piercing, high explosive (APHE) CRAM cannon.", true), new 
					VoiceOver(track, "intro"));
			this.AddInfo(_locFile.Get("Info_CRAM", "CRAM cannons can make the biggest booms by lobbing massive" +
					" shells at your target. They work by \"cramming\" pellets into the shell and" +
				    " then firing it. The shells are quite slow but can pack a tremendous punch.", true), new 
					VoiceOver(track, "info"));
			this.AddInfo(_locFile.Get("Info_Turret", "We will be constructing this CRAM cannon on a turret" +
					" block which will allow the cannon to rotate and fire in nearly any direction" +
				    " we need it to.", true), new VoiceOver(track, "turret"));
			if (!this.JustScript)
			{
				this.AddStepIntroducingBuildingInstructions();

				BuildInstructor build = ApHeCramTutorial_Sets.GetSets(sub);
				// The build steps get their own second clip rather than the track shared by the
				// info steps.
				build.AddTrack(new VoiceOverTrack("R_VoiceOvers/ApHeCram/clip2", "R_VoiceOvers/ApHeCram/Label Track2"), 1);
				build.Sets.ForEach(delegate (InstructionSet t)
				{
					// Forces every instruction set to require central mirroring.
					t.MirrorRequired = MirrorTypeRequired.Central;
				});
				this.Snippets.Add(new BuildInstructionSnippet(build));
			}
			// The order of these additions is the order of the tutorial steps, so the closing
			// texts follow the build snippet.
			this.AddInfo(_locFile.Get("Info_Completed", "Well done, this CRAM cannon is complete! This is a rather" +
					" small and basic CRAM cannon but it can set a base for your much larger" +
				    " creations.", true), new VoiceOver(track, "complete"));
			this.AddInfo(_locFile.Get("Info_Fusing", "Before exiting the tutorial we recommend to check the" +
					" fusing box by pressing <<Q>> on it and see what options for fusing are" +
				    " available.", true), new VoiceOver(track, "fuse box"));
			this.AddInfo(_locFile.Get("Info_Completed2", "Congratulations! This tutorial is now complete." +
				"", true), new VoiceOver(track, "well done"));
			
		}
	}
}
