/*
 * Builds a tutorial on placing a compact engine, first banning several editor operations and then
 * queuing its steps in order. InitialiseTutorial normally spawns a protected vehicle, the player
 * and a resource mode, then adds an intro text, a build-instruction snippet and three closing
 * texts. When JustScript is set, no scene, voice-over track or snippet is created, so only the
 * four text steps remain. Each text step pairs a localised string with a cue name on one shared
 * voice-over track.
 */
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.ResourceStorage;
using SeltaVel.Ftd.Constructs.Modules.All;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
namespace SeltaVel.Ftd.LearningMaterial.Tutorials.FuelEngines
{
    public class FuelEngineInjectorTutorial : TutorialFramework
    {
        /// <summary>
        /// Loaded once by the static constructor; every Get call below passes a key plus English
        /// fallback text.
        /// </summary>
        public static ILocFile _locFile;
        static FuelEngineInjectorTutorial()
        {
            FuelEngineInjectorTutorial._locFile = Loc.GetFile("Tutorial_FuelEngines_Injectors");
        }
        public override void BanOperationsAndFlagCommensurateUis()
        {
            TutorialViewer.i.ComensurateUiTypes.Add(typeof(InventoryGUI));
            // Each Stop.This call adds one operation to the tutorial's ban list.
            TutorialSettings.Stop.This(Operation.MassMove);
            TutorialSettings.Stop.This(Operation.Select);
            TutorialSettings.Stop.This(Operation.ColourBrush);
            TutorialSettings.Stop.This(Operation.Paint);
            TutorialSettings.Stop.This(Operation.Inventory);
            TutorialSettings.Stop.This(Operation.About);
        }
        public override void InitialiseTutorial()
        {
            // Stays null in JustScript mode, so the VoiceOver entries then carry a null track.
            VoiceOverTrack voiceOverTrack = null;
            if (!this.JustScript)
            {
                voiceOverTrack = new VoiceOverTrack("R_VoiceOvers/Injector/clip1", "R_VoiceOvers/Injector/Label Track1");
                this.ConstructOfInterest = base.MakeConstruct(Vector3.zero, Quaternion.identity, true, "Vehicle");
                // Keeps the construct from taking damage while the learner builds on it.
                this.ConstructOfInterest.SettingsRestricted.AllowDamage = false;
                // Spawns the player 10 units above and 5 along z from the construct, which sits at
                // the origin.
                PlayerSetupBase playerModSetup = base.SpawnPlayer(new Vector3(0f, 10f, 5f));
                cResourceStorage.i.SetGive(PlayerResourceProcurementMode.Give);
            }
            // Steps run in the order they are added, so this intro comes before the build snippet.
            base.AddInfo(FuelEngineInjectorTutorial._locFile.Get("Info_AimOfThisEngine", "This tutorial will show you how to place a compact engine that burns material to create power. The aim of this engine is to maximise <<power output>> but will have a lower <<material efficiency>>. A more material-efficient engine will be covered in a later tutorial.", true), new VoiceOver[]
            {
                new VoiceOver(voiceOverTrack, "intro")
            });
            if (!this.JustScript)
            {
                base.AddStepIntroducingBuildingInstructions();
                // The instruction sets are built against ConstructOfInterest, which is why this
                // block also needs the scene.
                BuildInstructor instructions = FuelEngineInjector_Sets.GetSet(this.ConstructOfInterest);
                instructions.AddTrack(new VoiceOverTrack("R_VoiceOvers/Injector/clip2", "R_VoiceOvers/Injector/Label Track2"), 1);
                // Only the first set starts building incrementally here.
                instructions.Sets[0].BeginIncrementalBuild();
                instructions.Sets.ForEach(delegate(InstructionSet t)
                {
                    // Every set, not just the first, requires central mirroring.
                    t.MirrorRequired = MirrorTypeRequired.Central;
                });
                base.Snippets.Add(new BuildInstructionSnippet(instructions));
            }
            // Added after the snippet, so this text appears once building is done.
            base.AddInfo(FuelEngineInjectorTutorial._locFile.Get("Info_ThisCompactFuelEngineIs", "This compact engine is now complete, well done! With time and practice you will find ways to get more power output in a smaller package with your engines.", true), new VoiceOver[]
            {
                new VoiceOver(voiceOverTrack, "complete")
            });
            base.AddInfo(FuelEngineInjectorTutorial._locFile.Get("Info_ConnectionOfTurboChargers", "In a later tutorial we will build an efficient engine using carburettors. Carburettors allow the connection of turbo chargers and super chargers. Turbo chargers increase fuel efficiency of carburettors at high RPMs and super chargers increase efficiency at low RPMs.", true), new VoiceOver[]
            {
                new VoiceOver(voiceOverTrack, "later")
            });
            base.AddInfo(FuelEngineInjectorTutorial._locFile.Get("Info_Congratulations", "Congratulations! This tutorial is complete!", true), new VoiceOver[]
            {
                new VoiceOver(voiceOverTrack, "well done")
            });
        }
    }
}
