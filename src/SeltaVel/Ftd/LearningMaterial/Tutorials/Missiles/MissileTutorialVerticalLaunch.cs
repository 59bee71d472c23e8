/*
 * Builds the steps of a tutorial on a vertical launch missile platform: two info entries, a
 * build-instruction snippet from MissileTutorial_Sets, then three closing entries, each with a
 * voice-over cue. Setting up the vehicle, the player and the voice-over tracks only runs when
 * JustScript is false; otherwise the track stays null and no snippet is added. It follows the
 * fuel-engine tutorial's pattern but leaves out the building-instructions introduction step and
 * the per-set mirror requirement.
 */
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using ResourceStorage = SeltaVel.Ftd.Avatar.ResourceStorage;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.Missiles
{
    public class MissileTutorialVerticalLaunch : TutorialFramework
    {
        public static ILocFile _locFile;

        static MissileTutorialVerticalLaunch()
        {
            // Resolved once in the static constructor, so all Get calls read the same localisation
            // file.
            _locFile = Loc.GetFile("Tutorial_VerticalLaunch");
        }

        public override void BanOperationsAndFlagCommensurateUis()
        {
            // Five operations are stopped; player selection stays allowed and no commensurate UI
            // type is flagged, unlike the fuel-engine tutorial.
            TutorialSettings.Stop.This(Operation.Spawning);
            TutorialSettings.Stop.This(Operation.Saving);
            TutorialSettings.Stop.This(Operation.VehicleSelection);
            TutorialSettings.Stop.This(Operation.LcdSettings);
            TutorialSettings.Stop.This(Operation.AllLocalBlockInputs);
        }

        public override void InitialiseTutorial()
        {
            VoiceOverTrack readingTrack = null;
            if (!JustScript)
            {
                readingTrack = new VoiceOverTrack("R_VoiceOvers/VerticalLaunch/clip1", "R_VoiceOvers/VerticalLaunch/Label Track1");
                ConstructOfInterest = MakeConstruct(Vector3.zero, Quaternion.identity, true, "Vehicle");
                // Disables damage on the construct that the instructions are built onto.
                ConstructOfInterest.SettingsRestricted.AllowDamage = false;
                // Spawns the player 5 units above the origin, where the construct was made.
                PlayerSetupBase playerSetupBase = SpawnPlayer(new Vector3(0f, 5f, 0f));
                ResourceStorage.cResourceStorage.i.SetGive(ResourceStorage.PlayerResourceProcurementMode.Give);
            }
            AddInfo(_locFile.Get("Info_Goal", "This tutorial will show you how to build a basic missile platform. To be more specific we will be constructing a <<vertical launch system>> for the missiles.", true),
                new VoiceOver(readingTrack, "intro"));
            AddInfo(_locFile.Get("Info_ExpensiveButCompact", "Missile systems are rather expensive and use a lot of material but are also among the most compact of the weapon systems and can be configured to a variety of roles. Don't leave home without one in your fleet!", true), new VoiceOver(readingTrack, "cost"));
            if (!JustScript)
            {
                // Relies on the ConstructOfInterest assigned in the setup block above; both blocks
                // check the same JustScript flag.
                BuildInstructor instructor = MissileTutorial_Sets.GetSets(ConstructOfInterest);
                instructor.AddTrack(new VoiceOverTrack("R_VoiceOvers/VerticalLaunch/clip2", "R_VoiceOvers/VerticalLaunch/Label Track2"), 1);
                // Only the first set begins building incrementally. Unlike the fuel-engine
                // tutorial, mirror requirements are left as GetSets returns them.
                instructor.Sets[0].BeginIncrementalBuild();
                Snippets.Add(new BuildInstructionSnippet(instructor));
            }
            AddInfo(_locFile.Get("Info_MissileComplete",
                "This basic missile system's construction is now complete! The missiles themselves will need to either use radar seekers, laser designators, or the One Turn module in order to lock onto a target at such a large angle.", true),
                new VoiceOver(readingTrack, "complete"));
            AddInfo(_locFile.Get("Info_CanPressQ",
                    "You can always press <<Q>> on a launch pad or its gantries to bring up the missile and adjust the modules. Check out some of the pre-constructed missile systems to get a better grasp on the many different missile types you can make!", true),
                new VoiceOver(readingTrack, "configure"));
            AddInfo(_locFile.Get("Info_Completed", "Congratulations! This tutorial is complete!", true),
                new VoiceOver(readingTrack, "well done"));
        }
    }
}
