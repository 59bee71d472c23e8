/*
 * Scripts a guided tutorial in which the player fits AI parts to a prebuilt boat and its turret,
 * then fights a spawned enemy vessel. InitialiseTutorial builds an ordered chain of info pages,
 * build-instruction snippets and goal steps, and each snippet's OnStart or OnFinish changes game
 * state as that point is reached. When JustScript is set, spawning and build snippets are skipped
 * and the voice-over track stays null, so only the text sequence remains. RunUpdate runs alongside
 * and puts the player back in the boat's chair whenever they leave its bounds.
 */
using System.Linq;
using SeltaVel.Ai.Modules;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.HUD;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.Ai
{
	public class AiUpgradeTutorials : TutorialFramework
	{
		/// <summary>
		/// Loaded once in the static constructor; every string below is looked up from it with an
		/// inline English fallback.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// Chair on the boat that RunUpdate returns the player to; it stays null in JustScript
		/// mode, which turns that check off.
		/// </summary>
		private Chair _chair;

		/// <summary>
		/// Taken as the boat's first subconstruct and used as the target of the second set of build
		/// instructions.
		/// </summary>
		private SubConstruct _turret;

		static AiUpgradeTutorials()
		{
			AiUpgradeTutorials._locFile = Loc.GetFile("Tutorial_AIUpgrade");
		}

		/// <summary>
		/// Lets the inventory window stay open beside the tutorial, blocks saving, deletion,
		/// selection, team changes, destruction and upgrading, and turns off avatar damage, so the
		/// player cannot break the scripted sequence.
		/// </summary>
		public override void BanOperationsAndFlagCommensurateUis()
		{
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(InventoryGUI));
			TutorialSettings.Stop.This(Operation.Saves);
			TutorialSettings.Stop.This(Operation.BlockDeletion);
			TutorialSettings.Stop.This(Operation.InstanceAlteration);
			TutorialSettings.Stop.This(Operation.Selection);
			TutorialSettings.Stop.This(Operation.TeamChanging);
			TutorialSettings.Stop.This(Operation.Destruction);
			TutorialSettings.Stop.This(Operation.Upgradeing);
			InstanceSpecification.i.Header.CommonSettings.AvatarDamage = AvatarDamage.Off;
		}

		public override void InitialiseTutorial()
		{
			VoiceOverTrack voiceOverTrack = null;
			if (!base.JustScript)
			{
				base.ConstructOfInterest = base.SpawnFromBuiltInFolder("Guides/Tutorial All AI_Base", Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam, true);
				this._turret = base.ConstructOfInterest.AllBasics.SubConstructList[0];
				this._chair = base.ConstructOfInterest.BlockTypeStorage.ChairStore.Blocks.FirstOrDefault<Chair>();
				// Together with AllowDamage set to false, this keeps the boat intact through the
				// later fight.
				base.MakeVehicleImmortal();
				base.ConstructOfInterest.SettingsRestricted.AllowDamage = false;
				// The player appears 10 units above the boat's centre of mass.
				PlayerSetupBase tutorialPlayer = base.SpawnPlayer(base.ConstructOfInterest.CentreOfMass + new Vector3(0f, 10f, 0f));
				voiceOverTrack = new VoiceOverTrack("R_VoiceOvers/AiUpgrade/clip1", "R_VoiceOvers/AiUpgrade/Label Track1");
			}
			base.AddInfo(AiUpgradeTutorials._locFile.Get("Info_Goal", "This tutorial will show you how to upgrade a vehicle with AI components that will control it's movement and firing.", true), new VoiceOver(voiceOverTrack, "This tutorial"));
			if (!base.JustScript)
			{
				BuildInstructor sets = AiUpgradeTutorial_Sets.GetSets(base.ConstructOfInterest);
				base.Snippets.Add(new BuildInstructionSnippet(sets));
				// Keeps the player in build mode when the hull instructions finish, so the turret
				// instructions can follow at once.
				sets.LeaveBuildModeOnceDone = false;
				sets.AddTrack(new VoiceOverTrack("R_VoiceOvers/AiUpgrade/clip2", "R_VoiceOvers/AiUpgrade/Label Track2"), 0);
				BuildInstructor buildInstructor = AiUpgradeTutorial_Sets.InstructionsForTurret(this._turret);
				BuildInstructionSnippet buildInstructionSnippet = new BuildInstructionSnippet(buildInstructor);
				// While the turret instructions run, the tutorial's construct of interest is
				// redirected to the turret.
				buildInstructionSnippet.OnStart = delegate
				{
					base.AllConstructOfInterestOverride = this._turret;
				};
				base.Snippets.Add(buildInstructionSnippet);
				buildInstructor.AddTrack(new VoiceOverTrack("R_VoiceOvers/AiUpgrade/clip3", "R_VoiceOvers/AiUpgrade/Label Track3"), 0);
			}
		    var buildCompletedSnippet = base.AddInfo(AiUpgradeTutorials._locFile.Get("Info_BuildCompleted", "The building is complete! Our boat can now drive and shoot autonomously.", true), new VoiceOver(voiceOverTrack, "Building is complete"));
		    buildCompletedSnippet.OnStart = () =>
		    {
		        // Reads the first AI node on the boat, so it relies on the build steps having
		        // placed at least one, and passes MessageType.B with 500 to that node's master.
		        AiNode aiNode = ((IConstructHeadlessSetRestricted)ConstructOfInterest.NodeSets).AiNodes.Nodes[0];
		        aiNode.Master.Pack.ExternalMessage(MessageType.B, 500f);
		    };
		    base.AddInfo(AiUpgradeTutorials._locFile.Get("Info_OhNo", "Oh no.. what's that I smell?", true), new VoiceOver(voiceOverTrack, "Ohh No!"));
			TutorialSnippet piratesSnippet = base.AddInfo(AiUpgradeTutorials._locFile.Get("Info_Pirates", "Cripes! The Deep Water Guard are back!", true), new VoiceOver(voiceOverTrack, "Cripes!"));

			// Created empty because the enemy only exists once the pirates page starts; the kill
			// step below holds this wrapper and sees the construct once OnStart fills it.
			ConstructWrap nessieWrap = new ConstructWrap();
			piratesSnippet.OnStart = delegate
			{
				// Spawns the enemy 800 units along x and 100 up, turned -90 degrees in yaw, for
				// the faction at index 1.
				MainConstruct mainConstruct = base.SpawnFromBuiltInFolder("Neter/DWG/Nessie", new Vector3(800f, 100f, 0f), Quaternion.Euler(0f, -90f, 0f), FactionSpecifications.i.GetFactionByIndex(1).Id, false);
			    nessieWrap.Construct = mainConstruct;
			};
			base.AddInfo(AiUpgradeTutorials._locFile.Get("Info_GoodThing", "Good thing we got our AI integrated! Sit back and hope for the best!", true), new VoiceOver(voiceOverTrack, "Good thing"));

			var releaseControlInfo = base.AddInfo(AiUpgradeTutorials._locFile.Get("Info_ReleaseControl", "... but wait! We need to relinquish control of the weapons so that we are sure that the AI will control them all. Ensure that 'AI' in the bottom left is selected. This is highlighted on the HUD now, and is the bottom left of the screen.", true), new VoiceOver(voiceOverTrack, "Ensure AI is selected"));
		    releaseControlInfo.OnStart = delegate
		    {
		        // Switches the profile's weapon slot option to AI, selects slot 0 and highlights
		        // the AI slot on the HUD for the step that follows.
		        ProfileManager.Instance.GetModule<MGameplay_Ftd>().WeaponSlotOption = WeaponSlotOptions.Ai;
                ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(0);
		        TutorialSettings.Flag.ThisObject(HUD.me.Weapons.SlotAi);
		    };
            // The step completes once the current weapon slot reads -1.
            TutorialSnippet releaseControlStep = base.AddStep(AiUpgradeTutorials._locFile.Format("Snippet_ReleaseControl", "Relinquish control of nearby weapons. Use <<mouse wheel>> or <<{0}>> and <<{1}>> to select \"AI\"", new object[]
			{
				base.KeyDesc(KeyInputsFtd.WeaponSlotNext),
				base.KeyDesc(KeyInputsFtd.WeaponSlotPrevious)
			}), AiUpgradeTutorials._locFile.Get("Snippet_ReleaseControl_Completed", "Well done, you are no longer in control of nearby weapons.", true), () => PlayerInterface.Get_I_world_cControl().GetWeaponSlot() == -1);
			// Removes the HUD highlight set when the release-control page started.
			releaseControlStep.OnFinish = delegate()
			{
				TutorialSettings.Flag.None();
			};
			releaseControlStep.VoiceOver = new VoiceOver(voiceOverTrack, "Relinquish Control");
			// Passes the wrapper, 0.8 and a predicate that is true once the enemy's centre of mass
			// drops below y = 0.
			TutorialSnippet killNessieStep = base.MakeSnippetForKillingConstruct(AiUpgradeTutorials._locFile.Get("Snippet_KillNessie", "Kill the <<Nessie>>!", true), AiUpgradeTutorials._locFile.Get("Snippet_KillNessie_Completed", "Well done!", true), nessieWrap, 0.8f, (MainConstruct c) => c.CentreOfMass.y < 0f);
			killNessieStep.VoiceOver = new VoiceOver(voiceOverTrack, "Kill Nessie");
			base.AddInfo(AiUpgradeTutorials._locFile.Get("Info_Completed", "Well done! This tutorial is complete! In the next tutorial we will learn how to command and control our AI.", true), new VoiceOver(voiceOverTrack, "Tutorial Complete"));
		}

		public override void RunUpdate()
		{
			// Each update, if the player has a root transform, a chair exists and the boat still
			// stands, tests the player's position against the boat's bounds with a margin of -15.
			// If the player is outside, it seats them in the chair, posts a message and plays the
			// failure sound.
			Transform rootTransform = PlayerInterface.Get_I_All_Movement().GetRootTransform();
			if (rootTransform != null && this._chair != null)
			{
				if (!this.ConstructOfInterest.Destroyed)
				{
					if (!this.ConstructOfInterest.AllBasics.InBoundsGlobalMargin(rootTransform.position, -15))
					{
						PlayerInterface.Get_I_world_cMovement().EnterChair(this._chair);
						InfoStore.Add(AiUpgradeTutorials._locFile.Get("Info_FellOff", "<color=red>Looks like you fell off the boat so I teleported you back into the chair!.</color>", true));
						GUISoundManager.GetSingleton().PlayFailure();
					}
				}
			}
		}
	}
}
