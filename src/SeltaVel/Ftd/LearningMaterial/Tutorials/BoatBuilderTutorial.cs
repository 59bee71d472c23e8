/*
 * Runs the boat-building tutorial: it bans operations such as saving, loading and spawning, queues
 * briefing messages around a set of building instructions, and on each update teleports the player
 * back onto the construct after they leave it. When JustScript is set, no construct, player or
 * voice track is created, and only the text steps are queued. Each message is looked up by key in
 * the localisation file that the static constructor loads, with its English text given alongside.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.ResourceStorage;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions.Sets;
using SeltaVel.Ftd.LearningMaterial.Tutorials.BoatBuilding;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials
{
	public class BoatBuilderTutorial : TutorialFramework
	{
		public static ILocFile _locFile;

		/// <summary>
		/// Besides the bans, this registers InventoryGUI in the viewer's ComensurateUiTypes and
		/// switches avatar damage off for this instance.
		/// </summary>
		public override void BanOperationsAndFlagCommensurateUis()
		{
			TutorialSettings.Stop.This(Operation.SaveVehicle);
			TutorialSettings.Stop.This(Operation.LoadVehicle);
			TutorialSettings.Stop.This(Operation.SpawnPrefab);
			TutorialSettings.Stop.This(Operation.SpawnVehicle);
			TutorialSettings.Stop.This(Operation.ChangeVehicle);
			TutorialSettings.Stop.This(Operation.OpenDesigner);
			TutorialSettings.Stop.This(Operation.OpenMap);
			TutorialSettings.Stop.This(Operation.ChangeFaction);
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(InventoryGUI));
			InstanceSpecification.i.Header.CommonSettings.AvatarDamage = AvatarDamage.Off;
		}

		public override void InitialiseTutorial()
		{
			// Stays null in JustScript mode, so the VoiceOver entries are then built with no
			// track.
			VoiceOverTrack isVomain = null;
			if (!this.JustScript)
			{
				// The construct is made undamageable and immortal before the player spawns at (0,
				// 5, 2) and is entered into its force, with resources set to Give.
				this.ConstructOfInterest = this.MakeConstruct(Vector3.zero, Quaternion.identity, true, "Vehicle");
				this.ConstructOfInterest.SettingsRestricted.AllowDamage = false;
				this.MakeVehicleImmortal();
				PlayerSetupBase playerSetupBase = this.SpawnPlayer(new Vector3(0f, 5f, 2f));
				cResourceStorage.i.SetGive(PlayerResourceProcurementMode.Give);
				ClientInterface.GetInterface().Get_I_world_cMovement().EnterForce(this.ConstructOfInterest.GetForce());
				isVomain = new VoiceOverTrack("R_VoiceOvers/ShipBuilder/clip1", "R_VoiceOvers/ShipBuilder/Label Track1");
			}
			// Info steps run in the order added, so the briefing precedes the building
			// instructions and the conclusion follows them.
			base.AddInfo(BoatBuilderTutorial._locFile.Get("Info_Briefing", "Now that you've learned the basic controls it is now time to learn how to build a basic boat. It will cover various systems that have not yet been mentioned but that will all be explained in detail in later tutorials.", true), new VoiceOver(isVomain, "Intro"));
			base.AddInfo(BoatBuilderTutorial._locFile.Get("Info_Floor", "You may notice the metal and wood platform here. It will be our floor in which we will build the boat upon.", true), new VoiceOver(isVomain, "Platform"));
			base.AddInfo(BoatBuilderTutorial._locFile.Get("Info_ByTheEnd", "By the end of this tutorial you will have learned about holding a craft in place, using mirror mode, and constructing the basics of a small missile boat.", true), new VoiceOver(isVomain, "Objectives"));
			if (!this.JustScript)
			{
				this.AddStepIntroducingBuildingInstructions();
			}
			if (!this.JustScript)
			{
				BuildInstructor sets = BoatBuilderTutorial_Sets.GetSets(this.ConstructOfInterest);
				sets.AddTrack(new VoiceOverTrack("R_VoiceOvers/ShipBuilder/clip2", "R_VoiceOvers/ShipBuilder/Label Track2"), 1);
				sets.Sets[0].BeginIncrementalBuild();
				// All sets first require a central mirror, then set 8 is switched off; swapping
				// these lines would let the ForEach overwrite that exception. Sets[8] needs at
				// least nine sets from GetSets.
				sets.Sets.ForEach((InstructionSet t) => t.MirrorRequired = MirrorTypeRequired.Central);
				sets.Sets[8].MirrorRequired = MirrorTypeRequired.Off;
				base.Snippets.Add(new BuildInstructionSnippet(sets));
			}
			base.AddInfo(BoatBuilderTutorial._locFile.Get("Info_WellDone", "Well done! We have constructed a basic boat that can hold its own in small-scale battle. With time you will learn to use more advanced shaping to create the hull of your dreams!", true), new VoiceOver(isVomain, "Conclusion"));
			base.AddInfo(BoatBuilderTutorial._locFile.Get("Info_NextTutorial", "In the next tutorial we will learn how to control the boat and start to become a captain of the seas.", true), new VoiceOver(isVomain, "Next"));
			base.AddInfo(BoatBuilderTutorial._locFile.Get("Info_Completed", "Congratulations! This tutorial is now complete!", true), new VoiceOver(isVomain, "Complete"));
		}

		public override void RunUpdate()
		{
			base.RunUpdate();
			Transform rootTransform = this.PlayerInterface.Get_I_All_Movement().GetRootTransform();
			// The check waits until both the player's root transform and the construct exist, and
			// stops while the construct is destroyed.
			bool hasPlayerAndConstruct = rootTransform != null && this.ConstructOfInterest != null;
			if (hasPlayerAndConstruct)
			{
				bool constructAlive = !this.ConstructOfInterest.Destroyed;
				if (constructAlive)
				{
					bool playerOffConstruct = !this.ConstructOfInterest.AllBasics.InBoundsGlobalMargin(rootTransform.position, -15);
					if (playerOffConstruct)
					{
						// The timer is reset before teleporting, so a player who stays outside the
						// bounds is moved, messaged and played the failure sound at most once per
						// 5 units of the _lastTeleport clock.
						bool teleportCooledDown = this._lastTeleport.Since > 5f;
						if (teleportCooledDown)
						{
							this._lastTeleport.Now();
							this.PlayerInterface.Get_I_world_cMovement().EnterConstructable(this.ConstructOfInterest);
							InfoStore.Add(BoatBuilderTutorial._locFile.Get("Update_FellOff", "<color=red>Looks like you fell off the boat so I teleported you back on.</color>", true));
							GUISoundManager.GetSingleton().PlayFailure();
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads the localisation file once, before any instance is created and reads _locFile.
		/// </summary>
		static BoatBuilderTutorial()
		{
			BoatBuilderTutorial._locFile = Loc.GetFile("Tutorial_BoatBuilder");
		}

		/// <summary>
		/// Per-instance clock for the teleport cooldown checked in RunUpdate.
		/// </summary>
		private GameTime _lastTeleport = new GameTime();
	}
}
