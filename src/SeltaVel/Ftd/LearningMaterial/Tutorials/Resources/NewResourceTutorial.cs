/*
 * Sets up a resources tutorial. A static constructor loads the localisation file once. The ban
 * method stops a fixed set of operations. InitialiseTutorial queues info messages with voice-over
 * labels, plus one build-instruction snippet. When JustScript is false, it also spawns the
 * fortress, a resource ring and the player and creates real voice-over tracks. When JustScript is
 * true, only the text entries are queued, each with a null track. The snippet is added after the
 * third message and before the fourth.
 */
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.Resources
{
	public class NewResourceTutorial : TutorialFramework
	{
		/// <summary>
		/// Runs before the type is first used, so _locFile is already set when InitialiseTutorial
		/// reads keys from it.
		/// </summary>
		static NewResourceTutorial()
		{
			NewResourceTutorial._locFile = Loc.GetFile("Tutorial_NewResources");
		}

        public override void BanOperationsAndFlagCommensurateUis()
        {
            // Six operations are stopped in all, one call each, including grid, ground, trees,
            // block actions and copying.
            TutorialSettings.Stop.This(Operation.Universal);
            TutorialSettings.Stop.This(Operation.Grid);
            TutorialSettings.Stop.This(Operation.Ground);
            TutorialSettings.Stop.This(Operation.Trees);
            TutorialSettings.Stop.This(Operation.BlockAction);
            TutorialSettings.Stop.This(Operation.Copy);
        }

        public override void InitialiseTutorial()
        {
		    // Stays null when JustScript is true, so every VoiceOver built below then receives a
		    // null track.
		    VoiceOverTrack voiceOverTrack = null;
		    if (!this.JustScript)
		    {
			    voiceOverTrack = new VoiceOverTrack("R_VoiceOvers/Resources/clip1", "R_VoiceOvers/Resources/Label Track1");
			    // ConstructOfInterest must be set here because the snippet block further down
			    // builds its instruction sets from it under the same JustScript check.
			    this.ConstructOfInterest = this.SpawnFromBuiltInFolder("Guides/Tutorial Resource Fortress_Base", Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam, true);
			    this.MakeVehicleImmortal();
			    // Damage is also switched off in the construct's restricted settings, in addition
			    // to the immortality call above.
			    this.ConstructOfInterest.SettingsRestricted.AllowDamage = false;
			    this.SpawnResourceRing(new Vector3(0f, 0f, 0f));
			    // Places the player 15 units along negative x and 10 units above the ring spawned
			    // at the origin.
			    this.SpawnPlayer(new Vector3(-15f, 10f, 0f));
		    }
		    base.AddInfo(NewResourceTutorial._locFile.Get("Info_Goal", "You've come a long way to finally have your own fortress under your control. Feel free to take a moment to appreciate what has been built! It's not completely done but we'll have it fully functioning by the end of this tutorial.", true), new VoiceOver(voiceOverTrack, "intro"));
		    base.AddInfo(NewResourceTutorial._locFile.Get("Info_Goal_Continued", "In this tutorial we will be discussing how to keep a sky fortress afloat, explaining what materials and energy are and how to obtain them and spend them", true), new VoiceOver(voiceOverTrack, "learning outcomes"));
		    base.AddInfo(NewResourceTutorial._locFile.Get("Info_DoubleTap", "We will be moving around a lot on this fortress in build mode. You can always move faster in build mode by <<double-tapping>> the directional key that you wish to move in.", true), new VoiceOver(voiceOverTrack, "move fast"));
		    if (!this.JustScript)
		    {
			    BuildInstructor sets = NewResourceTutorial_Sets.GetSets(this.ConstructOfInterest);
			    // The first voice-over track covers only the info messages, so the build steps get
			    // their own second track.
			    sets.AddTrack(new VoiceOverTrack("R_VoiceOvers/Resources/clip2", "R_VoiceOvers/Resources/Label Track2"), 0);
			    base.Snippets.Add(new BuildInstructionSnippet(sets));
		    }
		    base.AddInfo(NewResourceTutorial._locFile.Get("Info_ResourcesAndForts", "Getting familiar with material is important for managing your Campaigns. Fortresses are a great place to resupply your fleets since they will commonly have plenty of material storage and be placed in resource zones.", true), new VoiceOver(voiceOverTrack, "familiar"));
		    base.AddInfo(NewResourceTutorial._locFile.Get("Info_ConstructionCompleted", "We've completed our construction on the fortress for now. In the next tutorial we will be learning to move materials between forces and across the world map.", true), new VoiceOver(voiceOverTrack, "completed"));
		    base.AddInfo(NewResourceTutorial._locFile.Get("Info_Completed", "Congratulations! This tutorial is now complete!", true), new VoiceOver(voiceOverTrack, "well done"));
	    }

        /// <summary>
        /// Static, so all instances share the one file loaded by the static constructor.
        /// </summary>
        public static ILocFile _locFile;
    }
}
