/*
 * Runs a guided tutorial that teaches avatar movement, camera modes, the extended HUD, taking
 * weapon control, and shooting down two enemy aircraft. InitialiseTutorial builds the ordered list
 * of snippets, each with text, an optional completion predicate and a voice-over cue. Unless
 * JustScript is set, it also spawns the fortress, a CIWS turret and the player, and caches the
 * turret, teleport pad and weapon. On each update, RunUpdate uses the cached pad and the
 * completion state of three saved steps to keep the player on course.
 * BanOperationsAndFlagCommensurateUis blocks construct editing and turns avatar damage off for the
 * session.
 */
using System;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Units;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.HUD;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Ftd.Constructs.Modules.All;
using SeltaVel.Ftd.Constructs.Modules.All.Weapons;
using SeltaVel.Ftd.Constructs.Modules.Main.Scrapping;
using SeltaVel.Ftd.Game;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;
using SeltaVel.Ftd.Weapons;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using Object = UnityEngine.Object;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials
{
	public class PlayerControlsTutorial : TutorialFramework
	{
		/// <summary>
		/// First subconstruct of the spawned fortress; it is only assigned when the tutorial
		/// actually spawns vehicles.
		/// </summary>
		private SubConstruct _turret;
		/// <summary>
		/// First weapon on the turret; its last fire time decides when the test-fire step
		/// completes.
		/// </summary>
		private ConstructableWeapon _weapon;
		/// <summary>
		/// First avatar teleporter on the fortress, or null if there is none; while it is null,
		/// RunUpdate skips the fall-off check.
		/// </summary>
		private TeleportPad _pad;
		/// <summary>
		/// Once this step completes, RunUpdate keeps the weapon slot pinned to 0 for the rest of
		/// the tutorial.
		/// </summary>
		private TutorialSnippet _slotChangeStep;
		/// <summary>
		/// Marks the start of the window in which RunUpdate forces the mouse cursor back on.
		/// </summary>
		private TutorialSnippet _lookEnabledStep;
		/// <summary>
		/// Completing this step ends the cursor-enforcement window, so later steps can hide the
		/// cursor.
		/// </summary>
		private TutorialSnippet _unpauseStep;
		/// <summary>
		/// Shared localisation file; each Get or Format call passes a key and the English text
		/// shown for it.
		/// </summary>
		public static ILocFile _locFile;
		
		/// <summary>
		/// Runs once before the class is first used, so the file is loaded before any instance
		/// builds its text.
		/// </summary>
		static PlayerControlsTutorial()
		{
			_locFile = Loc.GetFile("Tutorial_PlayerControls");
		}

		/// <summary>
		/// Marks the Fleet Control UI as commensurate, stops selection, destruction, deletion and
		/// transform edits so the spawned constructs stay as built, and switches avatar damage off.
		/// </summary>
		public override void BanOperationsAndFlagCommensurateUis()
		{
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(FleetControlGUI));
			TutorialSettings.Stop.This(Operation.Selection);
			TutorialSettings.Stop.This(Operation.Destruction);
			TutorialSettings.Stop.This(Operation.BoxSelection);
			TutorialSettings.Stop.This(Operation.Deletion);
			TutorialSettings.Stop.This(Operation.PositionChange);
			TutorialSettings.Stop.This(Operation.OrientationChange);
			TutorialSettings.Stop.This(Operation.ScaleChange);
			InstanceSpecification.i.Header.CommonSettings.AvatarDamage = AvatarDamage.Off;
		}

		/// <summary>
		/// The order of the AddInfo, AddStep and Snippets.Add calls is the order the player sees.
		/// With JustScript set, nothing is spawned and vo and fcc stay null, but every snippet is
		/// still created.
		/// </summary>
		public override void InitialiseTutorial()
		{
			//Vehicle
			if (!JustScript)
			{
				// The fortress spawns at the origin on the player's team, is made undamageable,
				// and its force is limited to water travel.
				ConstructOfInterest = SpawnFromBuiltInFolder("Guides/AA Fortress",
					Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam);
				ConstructOfInterest.SettingsRestricted.AllowDamage = false;
				ConstructOfInterest.GetForce().ZENLELIX.TravelRestrictions = ForceTravelRestrictions.Water;
				// Index 0 is taken as the turret; its first weapon is read two lines below.
				_turret = ConstructOfInterest.AllBasics.SubConstructList[0];
				_pad = ConstructOfInterest.BlockTypeStorage.AvatarTeleporterStore.Blocks.FirstOrDefault();
				_weapon = _turret.Weaponry.Weapons.FirstOrDefault();

				//Turret in CIWS mode constantly shooting flares
				SpawnFromBuiltInFolder("Guides/CIWS", new Vector3(60, 0, 60), Quaternion.identity, GAME_STATE.MyTeam);

				MakeVehicleImmortal();			
				// The avatar is placed 20 m above the fortress origin.
				SpawnPlayer(new Vector3(0f, 20f, 0f));
				//Base game mechanics requires us to take control for effective weapon usage
				ProfileManager.Instance.GetModule<MGameplay_Ftd>().WeaponSlotOption = WeaponSlotOptions.MeToStart;
				ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(-1);
			}

			//VO
			VoiceOverTrack vo = null;
			if (!JustScript)
			{
				// One voice track serves the whole tutorial; every VoiceOver below selects a cue
				// from it by label.
				vo = new VoiceOverTrack("R_VoiceOvers/PlayerControls/clip", "R_VoiceOvers/PlayerControls/Label Track");
			}			
			// The opening info snippet has no predicate and only plays the intro cue.
			AddInfo(_locFile.Get("BasicInfo",
				"Welcome to basic training, Soldier! Unfortunately there is no time to delay as enemy forces are approaching. We're going to get you acclimatised to your \"Rambot\" avatar, familiarise yourself with the weapon control of this forward operation base, and have you defend it from the incoming Deepwater Guard air force.")).VoiceOver = new VoiceOver(vo, "intro");

			//Player controls
			Snippets.Add(new TutorialSnippet
			{
				Text = _locFile.Format("Snippet_Forwards",
					"Press <<{0}>> to move forwards.", KeyDesc(KeyInputsFtd.MoveForward)),
				CompletedText = _locFile.Format("Snippet_Forwards_Completed", "Well done! (<<{0}>> to move forwards.)",
					KeyDesc(KeyInputsFtd.MoveForward)),
				FnTrueWhenCompleted = () => KeypressCheck(KeyRemap(KeyInputsFtd.MoveForward)),
				VoiceOver = new VoiceOver(vo, "W")
			});
			// Like the forward step above, each movement step completes on a press of the key from
			// KeyRemap, for the same input whose description KeyDesc puts in the text.
			Snippets.Add(new TutorialSnippet
			{
				Text = _locFile.Format("Snippet_Backwards",
					"Press <<{0}>> to move backwards.", KeyDesc(KeyInputsFtd.MoveBack)),
				CompletedText = _locFile.Format("Snippet_Backwards_Completed", "Well done! (<<{0}>> to move backwards.)",
					KeyDesc(KeyInputsFtd.MoveBack)),
				FnTrueWhenCompleted = () => KeypressCheck(KeyRemap(KeyInputsFtd.MoveBack)),
				VoiceOver = new VoiceOver(vo, "S")
			});
			Snippets.Add(new TutorialSnippet
			{
				Text = _locFile.Format("Snippet_Left",
					"Press <<{0}>> to strafe left.", KeyDesc(KeyInputsFtd.StrafeLeft)),
				CompletedText = _locFile.Format("Snippet_Left_Completed", "Well done! (<<{0}>> to strafe left.)",
					KeyDesc(KeyInputsFtd.StrafeLeft)),
				FnTrueWhenCompleted = () => KeypressCheck(KeyRemap(KeyInputsFtd.StrafeLeft)),
				VoiceOver = new VoiceOver(vo, "A")
			});
			Snippets.Add(new TutorialSnippet
			{
				Text = _locFile.Format("Snippet_Right",
					"Press <<{0}>> to strafe right.", KeyDesc(KeyInputsFtd.StrafeRight)),
				CompletedText = _locFile.Format("Snippet_Right_Completed", "Well done! (<<{0}>> to strafe right.)",
					KeyDesc(KeyInputsFtd.StrafeRight)),
				FnTrueWhenCompleted = () => KeypressCheck(KeyRemap(KeyInputsFtd.StrafeRight)),
				VoiceOver = new VoiceOver(vo, "D")
			});
			Snippets.Add(new TutorialSnippet
			{
				Text = _locFile.Format("Snippet_Jump",
					"Press <<{0}>> to Jump!.", KeyDesc(KeyInputsFtd.Jump)),
				CompletedText = _locFile.Format("Snippet_Jump_Completed", "Well done! (<<{0}>> to Jump!)",
					KeyDesc(KeyInputsFtd.Jump)),
				FnTrueWhenCompleted = () => KeypressCheck(KeyRemap(KeyInputsFtd.Jump)),
				VoiceOver = new VoiceOver(vo, "space")
			});
			// Heading snippet with text and voice only; there is no predicate to wait on.
			Snippets.Add(new TutorialSnippet
			{
				Text = _locFile.Get("Step_CameraControls", "Master the camera controls."),
				VoiceOver = new VoiceOver(vo, "cam controls")
			});
			// Completes when the camera state becomes detached; the same FirstPerson key is used
			// again at the first-person step to return.
			Snippets.Add(new TutorialSnippet
			{
				Text = _locFile.Format("Snippet_ThirdPerson",
					"Press <<{0}>> to switch to a movable third person flying camera.", KeyDesc(KeyInputsFtd.FirstPerson)),
				CompletedText = _locFile.Format("Snippet_ThirdPerson_Completed",
					"Well done! (3rd person view with <<{0}>>.)", KeyDesc(KeyInputsFtd.FirstPerson)),
				FnTrueWhenCompleted = () => (PlayerInterface.Get_I_world_cCameraControl().GetCameraState() ==
				                             enumCameraState.detached),
				VoiceOver = new VoiceOver(vo, "tab")
			});
			// Compares the avatar root with the camera position; for example, a camera at
			// (0,20,25) with the avatar at (0,20,0) is exactly 25 m away and completes.
			Snippets.Add(new TutorialSnippet
			{
				Text = _locFile.Get("Snippet_Move25",
					"Move the camera 25 metres from your player's body."),
				CompletedText = _locFile.Get("Snippet_Move25_Completed",
					"Well done! (You moved the camera around.)"),
				FnTrueWhenCompleted = () => Vector3.Distance(PlayerInterface.Get_I_All_Movement().GetRootTransform().position, CameraManager.GetSingleton().Position) >= 25f,
				VoiceOver = new VoiceOver(vo, "25m")
			});
			// Completes once the camera state is firstPerson again after the detached step.
			Snippets.Add(new TutorialSnippet
			{
				Text = _locFile.Format("Snippet_FirstPerson",
					"Press <<{0}>> again to go back to first person camera.", KeyDesc(KeyInputsFtd.FirstPerson)),
				CompletedText = _locFile.Get("Snippet_FirstPerson_Completed",
					"Well done! (you're back in first person.)"),
				FnTrueWhenCompleted = () => (PlayerInterface.Get_I_world_cCameraControl().GetCameraState() ==
				                             enumCameraState.firstPerson),
				VoiceOver = new VoiceOver(vo, "1st person")
			});
			// Text-only lead-in for the decoupling step that follows.
			Snippets.Add(new TutorialSnippet
			{
				Text = _locFile.Format("Snippet_Decouple",
					"You can also totally decouple the camera from your player by entering and exiting the Fleet Control UI by double tapping <<{0}>>.",
					KeyDesc(KeyInputsFtd.RelieveCamera)),
				VoiceOver = new VoiceOver(vo, "decouple")
			});
			// Both conditions must hold: the camera is unparented and the Fleet Control menu is
			// closed, so the double tap has to open the menu and then close it.
			var step = AddStep(_locFile.Format("Snippet_Decouple_2",
					"Let's do that now. Press <<{0}>> twice to find your camera satisfyingly free.",
					KeyDesc(KeyInputsFtd.RelieveCamera)),
				_locFile.Format("Snippet_Decouple_Completed", "Well done! Double tapping <<{0}>> to unhook the camera from your head.", KeyDesc(KeyInputsFtd.RelieveCamera)),
				() => (PlayerInterface.Get_I_world_cCameraControl().GetCameraState() ==
				       enumCameraState.unparented)
				      && !FleetControlGUI.Instance.MenuActive);
				step.VoiceOver = new VoiceOver(vo, "free");
			// The final delegate sets the same flag the predicate reads, so running it completes
			// the step without the key press.
			var s = AddStep(
						_locFile.Format("Snippet_ExtendedOptions",
							"To show the mouse cursor and access lots of different options you can press <<{0}>>. This is also very useful in build mode.",
							KeyDesc(KeyInputsFtd.StaticOptions)),
						_locFile.Format("Snippet_ExtendedOptions_Completed", "Well done! Pressing <<{0}>> has shown your mouse cursor and extra options.", KeyDesc(KeyInputsFtd.StaticOptions)),
						() => StaticOptionsManager.ShowMouseCursor,
						() => StaticOptionsManager.ShowMouseCursor = true);
						s.VoiceOver = new VoiceOver(vo, "cursor info");
			// Completes while mouse look is enabled; its completion opens the window in which
			// RunUpdate re-shows the cursor.
			_lookEnabledStep = AddStep(
				_locFile.Format("Snippet_MouseLook",
					"When the mouse cursor is present you can actually still move the camera by holding <<{0}>>. This actually activates mouse look in any user interface, which is a great thing to remember.",
					KeyDesc(KeyInputsFtd.LookHold)),
				_locFile.Format("Snippet_MouseLook_Completed", "Well done! Holding <<{0}>> has activated mouse look whilst keeping the extended HUD active.", KeyDesc(KeyInputsFtd.LookHold)),
				() => SeltaVel.Core.Constants.Get.UserInput.MouseLookEnabled);
			_lookEnabledStep.VoiceOver = new VoiceOver(vo, "mouse look");
			// OnStart highlights the HUD Pause control; the highlight stays until the unpause step
			// clears it.
			var bs = AddStep(
						_locFile.Format("Snippet_Pause",
							"Whilst we are here... let's use the extended HUD to pause the game by clicking the <<Pause>> symbol on the left (or pressing <<{0}>>).",
							KeyDesc(KeyInputsFtd.Pause)),
						_locFile.Get("Snippet_Pause_Completed",
							"Well done, you paused the game."),
						() => GameSpeedManager.Instance.GamePaused);
						bs.OnStart = delegate { TutorialSettings.Flag.ThisObject(FtdUiDefs.Pause); };
						bs.VoiceOver = new VoiceOver(vo, "pause");
			// Completes as soon as the game is no longer paused; OnFinish clears the Pause
			// highlight with Flag.None.
			_unpauseStep = AddStep(
						_locFile.Format("Snippet_Unpause",
							"Okay, now we know where these extra options are let's un-pause and continue the tutorial by clicking the icon again or pressing <<{0}>>.",
							KeyDesc(KeyInputsFtd.Pause)),
						_locFile.Get("Snippet_Unpause_Completed",
							"Well done, you un-paused the game."),
						() => !GameSpeedManager.Instance.GamePaused);
						_unpauseStep.OnFinish = delegate { TutorialSettings.Flag.None(); };
						_unpauseStep.VoiceOver = new VoiceOver(vo, "unpause");
			// The cursor can be hidden here because the unpause step has completed, which ends
			// RunUpdate's enforcement.
			s = AddStep(
						_locFile.Format("Snippet_UnextendOptions",
							"Okay, let's disable the extended HUD and hide the mouse by pressing <<{0}>> once more.",
							KeyDesc(KeyInputsFtd.StaticOptions)),
						_locFile.Format("Snippet_UnextendOptions_Completed", "Well done! Pressing <<{0}>> has disabled the extended HUD and re-hidden the mouse cursor.", KeyDesc(KeyInputsFtd.StaticOptions)),
						() => !StaticOptionsManager.ShowMouseCursor);
					    s.VoiceOver = new VoiceOver(vo, "disable mouse");
			// Completes on the firstPerson camera state, bringing the camera back from the
			// unparented state.
			s = AddStep(_locFile.Format("Snippet_ReturnToFirstPerson",
					"Now let's return to first person by pressing <<{0}>>.",
					KeyDesc(KeyInputsFtd.FirstPerson)),
				_locFile.Format("Snippet_ReturnToFirstPerson_Completed",
					"Well done- unhooked camera returned by pressing {0}.",
					KeyDesc(KeyInputsFtd.FirstPerson)),
				() => (PlayerInterface.Get_I_world_cCameraControl().GetCameraState() ==
				       enumCameraState.firstPerson));
				s.VoiceOver = new VoiceOver(vo, "return to 1st person");

				//Taking control	
			var sInfo = AddInfo(_locFile.Get("Step_TakingControl",
				"Our avatar can take control of vehicle weapons or leave it to the AI. We know we are in control when the 'ME' in the bottom left is highlighted. This is highlighted on the HUD now, and is the bottom left of the screen."));
			// On start, reapplies the MeToStart slot option and slot reset used during setup, then
			// highlights the HUD's Me slot.
			sInfo.OnStart = delegate
			{
				ProfileManager.Instance.GetModule<MGameplay_Ftd>().WeaponSlotOption = WeaponSlotOptions.MeToStart;
				ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(-1);
				TutorialSettings.Flag.ThisObject(HUD.me.Weapons.SlotMe);
			};
			sInfo.VoiceOver = new VoiceOver(vo, "me");
			// Completes when the weapon slot is 0; from then on RunUpdate forces slot 0 every
			// update.
			_slotChangeStep = AddStep(_locFile.Format("Snippet_TakeControl",
					"Let's make sure we are in this slot now. Use <<mouse wheel>> or <<{0}>> and <<{1}>> to select this slot",
					KeyDesc(KeyInputsFtd.ToggleWeaponSlotNext), KeyDesc(KeyInputsFtd.ToggleWeaponSlotPrev)),
				_locFile.Get("Snippet_TakeControl_Completed",
					"Well done, you're now going to control any weapons that are in range of your avatar."),
				() => { return PlayerInterface.Get_I_world_cControl().GetWeaponSlot() == 0; });
				_slotChangeStep.VoiceOver = new VoiceOver(vo, "slot me");
				// Clears the Me slot highlight set when the info snippet started.
				_slotChangeStep.OnFinish = delegate { TutorialSettings.Flag.None(); };

				//FCC
			FireControlComputer fcc = null;
			// The fire control computer is only looked up when the fortress exists; otherwise fcc
			// stays null.
			if(!JustScript)
			{
				fcc = ConstructOfInterest.BlockTypeStorage.FireControlComputerStore.Blocks.FirstOrDefault();
			}
			
			TutorialSnippet fccInfo = AddInfo(_locFile.Get("Step_FCC",
				"Now lets head towards the <<Fire Control Computer>>. Being close to this block will allow our avatar to control all the weapons on the vehicle."));
			if(!JustScript)
			{
				// Points the snippet's marker at the computer's local position on the fortress.
				fccInfo.MarkerPosition =
					fcc.LocalPosition;
			}
			fccInfo.VoiceOver = new VoiceOver(vo, "fire control computer");
			// Builds a step that completes when the player is near the fcc block.
			MakeSnippetForProximityOfPlayerToBlock(
				_locFile.Get("Snippet_AreYouApproachingFCC",
					"Get close to the <<Fire Control Computer>>."),
				_locFile.Get("Snippet_AreYouApproachingFCC_Completed",
					"Well done you are in position, note that a weapon is registered in the bottom left of the HUD"),
				fcc);
				fccInfo.VoiceOver = new VoiceOver(vo, "get close");

				//Fire!
			var sFire = AddInfo(_locFile.Get("Step_TestFire",
				"Let's test fire the gun..."));
				sFire.VoiceOver = new VoiceOver(vo, "test fire");
			// Completes while the weapon's last shot is less than 1 second old, so a shot must be
			// fired after this step becomes active.
			var fFire =
				AddStep(
					_locFile.Format("Snippet_Fire",
						"Look out towards the horizon and notice the gun follows you... press <<{0}>> to fire the gun",
						KeyDesc(KeyInputsFtd.Fire)),
					_locFile.Get("Snippet_Fire_Completed",
						"Well done, you fired the weapon"),
					() => _weapon._lastFireTime.Since < 1f);
				fFire.VoiceOver = new VoiceOver(vo, "horizon");

			//Controls mastered (just in time)
			var sEnd = AddInfo(_locFile.Get("Step_MasteredBasics",
				"We've mastered the basics just in time!"));
			sEnd.VoiceOver = new VoiceOver(vo, "just in time");

			//Duster incoming!
			var sDuster = AddInfo(_locFile.Get("Step_EnemyApproaching",
				"The enemy is approaching from the East!"));
			sDuster.VoiceOver = new VoiceOver(vo, "east");
			// The wrappers are created empty now and filled when the enemy snippet starts. This
			// lets the kill snippets below reference planes that do not exist yet.
			ConstructWrap _dusterWrap1 = new ConstructWrap();
			ConstructWrap _dusterWrap2 = new ConstructWrap();
			if(!JustScript)
			{
				sDuster.OnStart = delegate
				{
					// Both planes spawn 800 m along +x and 100 m up, at z = 100 and z = -100. A
					// -90° yaw turns their forward axis to -x, pointing them back toward the
					// fortress at the origin. They belong to the faction at index 1 rather than
					// the player's team.
					var firstDuster = SpawnFromBuiltInFolder("Guides/Duster Tutorial",
						new Vector3(800.0f, 100.0f, 100.0f),
						Quaternion.Euler(0.0f, -90f, 0.0f),
						FactionSpecifications.i.GetFactionByIndex(1).Id, false);
					_dusterWrap1.Construct = firstDuster;
				
					var secondDuster = SpawnFromBuiltInFolder("Guides/Duster Tutorial",
						new Vector3(800.0f, 100.0f, -100.0f),
						Quaternion.Euler(0.0f, -90f, 0.0f),
						FactionSpecifications.i.GetFactionByIndex(1).Id, false);
					_dusterWrap2.Construct = secondDuster;
				};
			}

			//Shoot em' down!
			var sKill = AddInfo(_locFile.Get("Step_DestroyAircraft",
				"Let's use the turret on this fort to destroy those aircraft!"));
				sKill.VoiceOver = new VoiceOver(vo, "destroy");
			// Each kill snippet watches one wrapper; the lambda tests whether the plane's centre
			// of mass is less than 2 above sea wave level.
			var fKillDuster = MakeSnippetForKillingConstruct(
				_locFile.Format("Snippet_KillPlanes_1",
					"To kill the planes we just need to look at one of them (a lock-on crosshair will appear) and hold {0}. Keep shooting until it's destroyed!",
					KeyDesc(KeyInputsFtd.Fire)),
				_locFile.Get("Snippet_KillPlanes_Completed_1", "Well done you nailed one of them!"),
				_dusterWrap1, 0.8f, c => c.AltitudeOfComAboveSeaWaveLevel < 2);
				fKillDuster.VoiceOver = new VoiceOver(vo, "keep shooting");
			var fKillDuster2 = MakeSnippetForKillingConstruct(
				_locFile.Format("Snippet_KillPlanes_2",
					"To kill the planes we just need to look at one of them (a lock-on crosshair will appear) and hold {0}. Keep shooting until it's destroyed!",
					KeyDesc(KeyInputsFtd.Fire)),
				_locFile.Get("Snippet_KillPlanes_Completed_2", "Well done you nailed one of them!"),
				_dusterWrap2, 0.8f, c => c.AltitudeOfComAboveSeaWaveLevel < 2);
			// Do-it-for-me actions scrap the matching plane through KillThis.
			fKillDuster.FnDoItForMe = delegate { KillThis(_dusterWrap1); };
			fKillDuster2.FnDoItForMe = delegate { KillThis(_dusterWrap2); };
			
			//Completed
			var sReward = AddInfo(_locFile.Get("Step_Completed",
				"Well done! You have learned the basic controls and have fended off the Deepwater Guard attack. This will surely not be the last of them so we need to get you prepared for battle with your own ship!"));
				sReward.VoiceOver = new VoiceOver(vo, "own ship");
				// Starting the reward snippet tries to grant the FAST_LEARNER achievement.
				sReward.OnStart = delegate { AchievementLogger.TrySetAchievement("FAST_LEARNER"); };
			
			//Next steps
			var sNext = AddInfo(_locFile.Get("Step_NextTutorial",
				"In the next tutorial you'll learn about building a basic boat."));
				sNext.VoiceOver = new VoiceOver(vo, "next tutorial");
		}

		/// <summary>
		/// Does nothing when the wrapper is still empty, the construct is already destroyed, or it
		/// is already scrapping. Otherwise it starts a destroy-type scrap with no dumping, so
		/// repeated calls never restart a scrap in progress.
		/// </summary>
		private void KillThis(ConstructWrap construct)
		{
			if(construct.Construct != null && !construct.Construct.Destroyed)
			{
				if(construct.Construct.State != enumConstructableState.scrapping)
					construct.Construct.Scrapping.StartScrap(enumScrapType.destroy, enumDumpType.DontDump);
			}
		}
		
		/// <summary>
		/// Runs the base update first, then applies three corrections: weapon slot, fall-off
		/// teleport and mouse cursor.
		/// </summary>
		public override void RunUpdate()
		{
			// The base update runs before the checks below read step completion state.
			base.RunUpdate();
			//Force control of the weapon turning, because we need it for tutorial visuals
			if (_slotChangeStep.IsCompleted)
			{
				// Any slot other than 0 after the slot step is reset, and the player gets a red
				// message and a failure sound.
				if (PlayerInterface.Get_I_world_cControl().GetWeaponSlot() != 0)
				{
					PlayerInterface.Get_I_world_cControl().SetWeaponSlot(0);
					InfoStore.Add(_locFile.Get("Update_ControlsOff",
						"<color=red>You turned off vehicle weapon control- I've turned it back on for you</color>"));
					GUISoundManager.GetSingleton().PlayFailure();
				}
			}

			//Make sure they don't escape the protective fort
			var v = PlayerInterface.Get_I_All_Movement().GetRootTransform();
			// Skipped when the avatar has no root transform or the fortress has no teleport pad.
			if (v != null && _pad != null)
			{
				//NEW VERSION- we now calculate a rough bounds and allow you to move about on the fortress, but not far beyond it
				if (!ConstructOfInterest.AllBasics.InBoundsGlobalMargin(v.position, -15))
				{
					// Leaving the fortress bounds, checked with a -15 margin, sends the avatar
					// back to the cached pad with a warning.
					PlayerInterface.Get_I_world_cMovement().RequestTeleport(_pad);
					InfoStore.Add(_locFile.Get("Update_FellOff",
						"<color=red>Looks like you fell off the platform so I teleported you back on.</color>"));
					GUISoundManager.GetSingleton().PlayFailure();
				}
			}

			//Don't let them leave the mouse disabled once they've made it active, in case they enabled mouse lock
			//In case they HAVE turned on the mouse in an unwanted place, this won't break anything too much (though
			//it will re-enable the mouse if they opened it accidentally)
			if (_lookEnabledStep.IsCompleted && !_unpauseStep.IsCompleted)
			{
				// Only runs after mouse look is enabled and before the game is unpaused, while the
				// pause and unpause steps need the cursor.
				if (!StaticOptionsManager.ShowMouseCursor)
				{
					
					// If no strategic menu is open, the cursor is simply turned back on. Otherwise
					// the open menu is closed first, Fleet Control before the world map, and then
					// the cursor is restored.
					if (!FleetControlGUI.Instance.MenuActive && !WorldMap.Instance.MenuActive)
					{
						InfoStore.Add(_locFile.Format("Update_MouseDisabled",
							"<color=red>Looks like you disabled the mouse cursor- I've enabled it again for you for now ({0}).</color>",
							KeyDesc(KeyInputsFtd.StaticOptions)));
						StaticOptionsManager.ShowMouseCursor = true;
						GUISoundManager.GetSingleton().PlayFailure();
					}
					else
					{
						//Close all the menus, enable the mouse
						if (FleetControlGUI.Instance.MenuActive) FleetControlGUI.Instance.DeactivateGui();
						else if (WorldMap.Instance.MenuActive) WorldMap.Instance.DeactivateGui();
						// Each correction in both branches shows a red message and plays a failure
						// sound.
						InfoStore.Add(_locFile.Format("Update_StratControlsOpened",
							"<color=red>Looks like you opened the strategic controls- I've disabled them and enabled the mouse cursor ({0}).</color>",
							KeyDesc(KeyInputsFtd.StaticOptions)));
						StaticOptionsManager.ShowMouseCursor = true;
						GUISoundManager.GetSingleton().PlayFailure();
					}
						
				}
			}
		}
	}
}
