/*
 * Builds a scripted boat tutorial from an ordered list of snippets, each pairing instruction text
 * with an optional completion test. BanOperationsAndFlagCommensurateUis registers UI types with
 * the tutorial viewer and stops two operations. InitialiseTutorial spawns the training boat and
 * player, then appends snippets covering movement, camera, ship controls, building and a final
 * drive. Most completion tests are lambdas that read live game state (camera state, construct
 * controls, build marker, open GUIs) later, when they are evaluated. Some lambdas close over
 * locals (a rotation set, a logged position) that keep state between evaluations.
 * ConstructOfInterest is set first because later snippets read it both while the list is built and
 * when their tests run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;

using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;



namespace SeltaVel.Ftd.LearningMaterial.Tutorials
{
	/// <summary>
	/// Any code that references this class gets an obsolete warning at compile time; the class
	/// itself still compiles and can run.
	/// </summary>
	[Obsolete("No longer used- tutorial split into different parts")]
	public class SimpleTutorial : TutorialFramework
	{
		/// <summary>
		/// Runs setup separate from the snippet list. It adds three UI types to the viewer's
		/// ComensurateUiTypes list and stops the extended HUD and mouse cursor operations through
		/// TutorialSettings.Stop.
		/// </summary>
		public override void BanOperationsAndFlagCommensurateUis()
		{
			//Always open to you
			TutorialViewer.i.ComensurateUiTypes.Add(typeof (ResponderUi));
			// The inventory is opened in the building section, so its UI type is registered here
			// with the others.
			TutorialViewer.i.ComensurateUiTypes.Add(typeof (InventoryGUI));
			// Fleet Control is entered and left in the camera section, which is why its GUI type
			// is listed.
			TutorialViewer.i.ComensurateUiTypes.Add(typeof (FleetControlGUI));
			// The extended HUD and mouse cursor are both stopped here at setup, although several
			// later steps wait for ShowMouseCursor to become true or false.
			TutorialSettings.Stop.This(Operation.ExtendedHud);
			TutorialSettings.Stop.This(Operation.MouseCursor);
		}

		/// <summary>
		/// Appends every snippet in order. Lambdas assigned to FnTrueWhenCompleted, OnStart or
		/// OnFinish only run later. MarkerPosition initialisers and the values passed to AddStep or
		/// AddInfo are evaluated right now.
		/// </summary>
		public override void InitialiseTutorial()
		{
			//===============Training vehicle
			ConstructOfInterest = this.SpawnFromBuiltInFolder("Neter/Player/TutorialBasicsBoat", Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam, true);

			// Called after the spawn so that it acts on the construct just stored in
			// ConstructOfInterest.
			MakeVehicleImmortal();
			// The boat is spawned at the origin, so the player starts 20 units above it and 15
			// units behind it along z.
			SpawnPlayer(new Vector3(0, 20, -15));

			// Writes straight into the player's profile module. The change therefore lives in the
			// profile rather than in this tutorial's state.
			MVehicleInfo vp = ProfileManager.Instance.GetModule<MVehicleInfo>();
			// Set before any snippet runs, so the main prop drive flag is already true when the
			// drive steps begin.
			vp.MainPropDrive = true;
			

			//===============Pre-training
			TutorialSnippet ts1 = this.AddInfo ("Before we start, I want to make sure everything is configured correctly for you.");
			// AddInfo adds a text-only snippet and returns it, which is how later calls attach
			// OnStart hooks to the result.
			this.AddInfo("Is the <<font size>> too big, or too small? If it is then adjust it in the <<UI tab>> of the <<options menu>>. Press Escape. Hit \"Options\". Hit \"UI\" tab. Adjust the <<font size slider>>.");
			// Refers back to the previous snippet's directions ("see above"), so these two
			// snippets must stay in this order.
			this.AddInfo("Are the elements of the user interface (buttons and lines of information) too big, or too small? Adjust <<HUD text size>> and <<HUD button size>> sliders in the <<UI Tab>> (see above)");
			// The snippet list is built in this order: setup advice comes before any step that
			// waits for player input.
			this.AddInfo("Is the framerate a bit slow? Decrease the graphics options on the first tab of the options menu. I recommend you start by disabling the advanced \"GPU Ocean\" and adjusting the level of bloom to suit your personal tastes.");
			
			//===============Basic movement
			this.Snippets.Add(new TutorialSnippet { Text = "Now let's move on and master the basics of player movement and control." });


			// KeyDesc supplies the key's label for the text and KeyRemap supplies the key for the
			// check. Both take the same KeyInputsFtd value, so the wording and the test follow the
			// same binding.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text = $"Press <<{KeyDesc (KeyInputsFtd.Forward)}>> to move forwards.",
				CompletedText = $"Well done! (<<{KeyDesc (KeyInputsFtd.Forward)}>> to move forwards.)",
				FnTrueWhenCompleted = () =>
					KeypressCheck(KeyRemap (KeyInputsFtd.Forward))
			});

			// Like the forward step, this one only tests that the Back key registers. It does not
			// test whether the player actually moved.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text = $"Press <<{KeyDesc (KeyInputsFtd.Back)}>> to move backwards.",
				CompletedText = $"Well done! (<<{KeyDesc (KeyInputsFtd.Back)}>> to move backwards.)",
				FnTrueWhenCompleted = () =>
					KeypressCheck(KeyRemap (KeyInputsFtd.Back))
			});

			// Completion depends only on the remapped StrafeLeft key being detected by
			// KeypressCheck.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text = $"Press <<{KeyDesc (KeyInputsFtd.StrafeLeft)}>> to stafe left.",
				CompletedText = $"Well done! (<<{KeyDesc (KeyInputsFtd.StrafeLeft)}>> to stafe left.)",
				FnTrueWhenCompleted = () =>
					KeypressCheck(KeyRemap (KeyInputsFtd.StrafeLeft))
			});

			// The StrafeRight step is built the same way as the three before it, differing only in
			// which key it reads.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text = $"Press <<{KeyDesc (KeyInputsFtd.StrafeRight)}>> to stafe right.",
				CompletedText = $"Well done! (<<{KeyDesc (KeyInputsFtd.StrafeRight)}>> to stafe right.)",
				FnTrueWhenCompleted = () =>
					KeypressCheck(KeyRemap (KeyInputsFtd.StrafeRight))
			});

			// MoveUp is the key checked here; the same key is reused later to raise the build
			// marker.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text = $"Press <<{KeyDesc (KeyInputsFtd.MoveUp)}>> to Jump!.",
				CompletedText = $"Well done! (<<{KeyDesc (KeyInputsFtd.MoveUp)}>> to Jump!)",
				FnTrueWhenCompleted = () =>
					KeypressCheck(KeyRemap (KeyInputsFtd.MoveUp))
			});

			//=================Camera
			this.Snippets.Add(new TutorialSnippet { Text = "Master the camera controls." });

			// Completes when the camera reports the detached state, however the player got there.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text = $"Press <<{KeyDesc (KeyInputsFtd.ChangeCameraMode)}>> to switch to a movable third person flying camera.",
				CompletedText = $"Well done! (3rd person view with <<{KeyDesc (KeyInputsFtd.ChangeCameraMode)}>>.)",
				FnTrueWhenCompleted = () =>
					PlayerInterface.Get_I_world_cCameraControl().GetCameraState() == enumCameraState.detached
			});

			// Kept in a local before it is added, but it is added just like the others. Its test
			// measures the straight-line distance from the player's root transform to the camera;
			// for example, a camera at (0, 20, 15) relative to the root is 25 m away and passes,
			// since the test is >= 25.
			TutorialSnippet ts = new TutorialSnippet()
			{
				Text = "Move the camera 25 metres from your player's body.",
				CompletedText = "Well done! (You moved the camera around.)",
				FnTrueWhenCompleted = () =>
					Vector3.Distance(PlayerInterface.Get_I_All_Movement().GetRootTransform().position,
						CameraManager.GetSingleton().Position) >= 25
			};
			// Its position in the list is what places it between the two camera-mode steps.
			this.Snippets.Add(ts);

			// Waits for the firstPerson state; any other state, including unparented, keeps the
			// step open.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text = $"Press <<{KeyDesc (KeyInputsFtd.ChangeCameraMode)}>> again to go back to first person camera.",
				CompletedText = "Well done! (you're back in first person.)",
				FnTrueWhenCompleted = () =>
					PlayerInterface.Get_I_world_cCameraControl().GetCameraState() == enumCameraState.firstPerson
			});

			//==================Unparenting
			this.Snippets.Add(new TutorialSnippet()
			{
				Text =
					$"You can also totally decouple the camera from your player by entering and exiting the Fleet Control UI by double tapping <<{KeyDesc (KeyInputsFtd.StartFleetControl)}>>."
			});

			// Three-argument AddStep: instruction, completion text and test. Both conditions must
			// hold at once, so a single tap that leaves the Fleet Control menu open does not pass;
			// the menu has to be closed while the camera stays unparented.
			this.AddStep($"Let's do that now. Press <<{KeyDesc (KeyInputsFtd.StartFleetControl)}>> twice to find your camera satisfyingly free.",
				$"Well done! Double tapping <<{KeyDesc (KeyInputsFtd.StartFleetControl)}>> to unhook the camera from your head.",
				() => PlayerInterface.Get_I_world_cCameraControl().GetCameraState() == enumCameraState.unparented
					&& FleetControlGUI.Instance.MenuActive == false);

			// Passes as soon as StaticOptionsManager.ShowMouseCursor reads true.
			this.AddStep($"To show the mouse cursor and access lots of different options you can press <<{KeyDesc (KeyInputsFtd.ExtendHudAndMouse)}>>. This is also very useful in build mode.",
				$"Well done! Pressing <<{KeyDesc (KeyInputsFtd.ExtendHudAndMouse)}>> has shown your mouse cursor and extra options.",
				() => StaticOptionsManager.ShowMouseCursor);

			// Reads the global user-input flag rather than a key press, so mouse look enabled by
			// any route completes it.
			this.AddStep($"When the mouse cursor is present you can actually still move the camera by holding <<{KeyDesc (KeyInputsFtd.ActivateMouseLookWithMouse)}>>. This actually activates mouse look in any user interface, which is a great thing to remember.",
				$"Well done! Holding <<{KeyDesc (KeyInputsFtd.ActivateMouseLookWithMouse)}>> has activated mouse look whilst keeping the extended HUD active.",
				() => Constants.Get.UserInput.MouseLookEnabled);

			// AddStep returns the snippet, so OnStart can be set inline. The hook flags the Pause
			// UI object while the step is active.
			this.AddStep(
				$"Whilst we are here... let's use the extended HUD to pause the game by clicking the <<Pause>> symbol on the left (or pressing <<{KeyDesc(KeyInputsFtd.Pause)}>>).",
				"Well done, you paused the game.",
				() => GameSpeedManager.Instance.GamePaused).OnStart = () =>
			{
				// The flag set here is not cleared in this step. It stays up through the next step
				// and is removed only by that step's OnFinish.
				TutorialSettings.Flag.ThisObject(FtdUiDefs.Pause);
			};

			// Completes when GamePaused turns false. Its OnFinish clears the flag, so one
			// highlight covers both the pause and the un-pause steps.
			this.AddStep(
				$"Okay, now we know where these extra options are let's un-pause and continue the tutorial by clicking the icon again or pressing <<{KeyDesc(KeyInputsFtd.Pause)}>>.",
				"Well done, you un-paused the game.",
				() => GameSpeedManager.Instance.GamePaused == false).OnFinish = () =>
			{
				// Clears every flagged object, not just the Pause one.
				TutorialSettings.Flag.None();
			};

			// The reverse of the step at 138: it waits for the cursor flag to become false.
			this.AddStep(
				$"Okay, let's disable the extended HUD and hide the mouse by pressing <<{KeyDesc (KeyInputsFtd.ExtendHudAndMouse)}>> once more.",
				$"Well done! Pressing <<{KeyDesc (KeyInputsFtd.ExtendHudAndMouse)}>> has disabled the extended HUD and re-hidden the mouse cursor.",
				() => StaticOptionsManager.ShowMouseCursor == false);

			// Leaving the unparented state is tested the same way as at 118, by waiting for
			// firstPerson.
			this.AddStep(
				$"Now let's return to first person by pressing <<{KeyDesc (KeyInputsFtd.ChangeCameraMode)}>>.",
				$"Well done- unhooked camera returned by pressing {KeyDesc (KeyInputsFtd.ChangeCameraMode)}.",
				() => PlayerInterface.Get_I_world_cCameraControl().GetCameraState() == enumCameraState.firstPerson);


			//===============Ship controls
			this.Snippets.Add(new TutorialSnippet { Text = "Now let's master ship controls." });

			// A text-only snippet with no completion test, like the other object-initialiser
			// snippets that set only Text.
			this.Snippets.Add(new TutorialSnippet
			{
				Text =
					"Vehicles are controlled using <<controllers>>. The one we have on this boat is a <<Ship's wheel>>. It uses a key layout that is appropriate for controlling a boat."
			});

			// This AddStep overload takes a ready-made snippet. MarkerPosition reads the first
			// chair's local position at build time, and the test later asks whether that same
			// chair has an inhabitant. Both rely on ChairStore holding at least one chair.
			this.AddStep(new TutorialSnippet()
			{
				Text = $"Before we get started moving the boat you should sit in the boats <<chair>> by pressing <<{KeyDesc (KeyInputsFtd.Interact)}>> while you look at it. Lets do that now.",
				CompletedText = "Well done! (You're sitting in the chair and wont fall out!)",
				MarkerPosition = ConstructOfInterest.BlockTypeStorage.ChairStore[0].LocalPosition,
				FnTrueWhenCompleted = () =>
					ConstructOfInterest.BlockTypeStorage.ChairStore[0].HasInhabitant()
			});



			// Uses a 0.999 threshold rather than an exact 1, so a drive value that is slightly
			// under full due to floating-point error still counts.
			this.Snippets.Add(new TutorialSnippet
			{
				Text = $"Tell the <<Ships Wheel>> to <<increase>> <<primary drive>> by holding <<{KeyDesc (KeyInputsForVehicles.IncreaseMainSpeed)}>>.",
				CompletedText = $"Well done! (you increased primary drive using <<{KeyDesc (KeyInputsForVehicles.IncreaseMainSpeed)}>>.)",
				FnTrueWhenCompleted = () => ConstructOfInterest.Controls.GetDrive(Drive.Main) >= 0.999
			});

			// The OnStart hook flags the main-drive entry of the HUD's extra vehicle info. That
			// flag stays on through the next snippet and is cleared when the snippet at 210
			// starts.
			this.AddInfo(
				"You'll see that <<main drive>> is listed as 100% on the right hand side of the HUD, yet the boat is not moving anywhere.").OnStart
				=
				() =>
				{
					// The HUD is reached through its static me instance, which must exist when
					// this snippet starts.
					TutorialSettings.Flag.ThisObject(
						Ftd.Avatar.HUD.HUD.me.ExtraVehicleInfo.MainDrive);
				};
			// Text only; it sits between the snippet that sets the flag and the one that clears
			// it, so the HUD entry stays highlighted while it shows.
			this.AddInfo(
				"That is because the propeller has not been configured to respond to the primary drive yet. Let's fix that now...");
			// Its OnStart clears the HUD highlight, which is why the clear is on start rather than
			// on finish.
			this.AddInfo(
				"(Note that you can configure what vehicle information is displayed on the right hand side of the screen from the <<Vehicle Info>> tab of the <<Options Menu>>.)")
				.OnStart = () =>
				{
					// Flag.None() removes any flagged object, leaving nothing highlighted while
					// this note is shown.
					TutorialSettings.Flag.None();
				};

			// Same detached-camera test as at 100. It is needed so the player can reach the
			// propeller in the next step.
			this.AddStep($"Press <<{KeyDesc (KeyInputsFtd.ChangeCameraMode)}>> to swap to third person camera again",
				"Well done, you are in third person view now",
				() => PlayerInterface.Get_I_world_cCameraControl().GetCameraState() == enumCameraState.detached);

			// Its completion text still asks for the Pusher Preset press, because this step only
			// waits for the editor window to open. The preset itself is tested by the following
			// step.
			this.Snippets.Add(new TutorialSnippet
			{
				Text =
					$"Now move the camera to the back of the boat and press <<{KeyDesc (KeyInputsFtd.Interact)}>> to interact with the propeller. Once the interface opens up press the <<\"Pusher Preset\">> button at the top of the screen. This will tell the propeller to respond to <<Forwards/Backwards>> commands (that the AI sends) and also <<Primary Drive>>, which is what we have just set to full.",
				CompletedText =
					"Well done the interface has been brought up, now press the <<\"Pusher Preset\">> button at the top of the screen. This will tell the propeller to respond to <<Forwards/Backwards>> commands (that the AI sends) and also <<Primary Drive>>, which is what we have just set to full.",
				GifIdentifier = "Gifs/Propeller",
				FnTrueWhenCompleted = () =>
				{
					// Scans every active GUI and passes if any one matches, so other open GUIs do
					// not block completion.
					return GuiDisplayer.GetSingleton().ActiveGuis.Any(
						t =>
						{
							// The type test keeps the cast below from failing on GUIs of other
							// types.
							if (t is ResponderUi )
							{
								// A pattern match would do the same; an explicit cast is used
								// after the type test.
								ResponderUi uo = (ResponderUi) t;

								// Only the first window's name is compared, and the match is exact
								// and case-sensitive.
								if (uo.Windows[0].Name == "Propulsion Editor")
								{
									// Returning true stops Any at this GUI.
									return true;
								}
							}

							// Any non-matching GUI makes the lambda return false, and Any moves on
							// to the next one.
							return false;
						});
				},
				MarkerPosition =
					ConstructOfInterest.Controls.RespondingModules.FirstOrDefault(
						t => t.User is Propeller).User.LocalPosition,
			});

			// Reads MainScale from the first responding module whose user is a Propeller, the same
			// module lookup the marker above uses. The step passes once that scale reaches 0.8 or
			// more.
			TutorialSnippet pusherStep = this.AddStep(
					"Now that the interface has been brought up press the <<\"Pusher Preset\">> button at the top of the screen. This will tell the propeller to respond to <<Forwards/Backwards>> commands (that the AI sends) and also <<Primary Drive>>, which is what we have just set to full.",
					"Well done the propeller is responding to <<Main Drive>>. The boat still start to move now.",
					() =>
				ConstructOfInterest.Controls.RespondingModules.FirstOrDefault(
					t => t.User is Propeller).MainScale >= 0.8f);
			// The flag target is given by a string name here, rather than by an object reference
			// as at 151 and 205.
			pusherStep.OnStart =
				() => TutorialSettings.Flag.ThisObject("Pusher Preset");
			// Clearing the flag in OnFinish leaves nothing highlighted for the info snippets that
			// follow.
			pusherStep.OnFinish =
				() => TutorialSettings.Flag.None();

			// Text only, giving the player context after the propeller has been configured.
			this.AddInfo(
					"Fantastic, the boat will start to move now. Note that a freshly placed propeller (or jet engine) has default settings so that it can help you move forwards/backwards or roll, pitch or yaw (turn left/right) the vehicle. Note that you can manually adjust the response to any and all axes and combine them in different ways.");


			// Text only; it marks the move from configuring equipment back to the control keys.
			this.AddInfo("Now that the equipment is configured, let's continue working through the controls.");


			// Only tests that the key registers. Whether speed actually dropped is not checked.
			this.Snippets.Add(new TutorialSnippet
			{
				Text = $"Slow down using <<{KeyDesc (KeyInputsForVehicles.DecreaseMainSpeed)}>>.",
				CompletedText = $"Well done! (You slowed down using <<{KeyDesc (KeyInputsForVehicles.DecreaseMainSpeed)}>>.)",
				FnTrueWhenCompleted = () =>
					KeypressCheck(KeyRemap (KeyInputsForVehicles.DecreaseMainSpeed))
			});

			// Unlike the previous step, this checks the result: Controls.MainSpeed must be
			// strictly below zero, so a speed of exactly 0 does not pass.
			this.Snippets.Add(new TutorialSnippet
			{
				Text = $"Hold down <<{KeyDesc (KeyInputsForVehicles.DecreaseMainSpeed)}>> to enter reverse.",
				CompletedText = $"Well done! (You entered reverse <<{KeyDesc (KeyInputsForVehicles.DecreaseMainSpeed)}>>.)",
				FnTrueWhenCompleted = () =>
					ConstructOfInterest.Controls.MainSpeed < 0
			});

			// Both KeypressCheck calls must be true in the same evaluation, so pressing the two
			// keys at different times does not complete the step.
			this.Snippets.Add(new TutorialSnippet
			{
				Text = $"Now stop the propellers by tapping <<{KeyDesc (KeyInputsForVehicles.IncreaseMainSpeed)}>> and <<{KeyDesc (KeyInputsForVehicles.DecreaseMainSpeed)}>> together.",
				CompletedText =
					$"Well done! (You stopped the propellers by pressing <<{KeyDesc (KeyInputsForVehicles.IncreaseMainSpeed)}>> and <<{KeyDesc (KeyInputsForVehicles.DecreaseMainSpeed)}>> together.)",
				FnTrueWhenCompleted = () =>
					KeypressCheck(KeyRemap (KeyInputsForVehicles.IncreaseMainSpeed))
					&& KeypressCheck(KeyRemap (KeyInputsForVehicles.DecreaseMainSpeed))
			});

			// Reads Controls.MainSpeed with a strict > 0.99f test, whereas the step at 193 used
			// GetDrive(Drive.Main) >= 0.999.
			this.Snippets.Add(new TutorialSnippet
			{
				Text = $"Now let's get back to full speed by holding <<{KeyDesc (KeyInputsForVehicles.IncreaseMainSpeed)}>> to bring Primary Drive to 100%.",
				CompletedText =
					"Well done! (You are at full primary drive.)",
				FnTrueWhenCompleted =
					() => ConstructOfInterest.Controls.MainSpeed > 0.99f
			});

			// Text only, introducing the rudder and the yaw axis before the two yaw steps.
			this.AddInfo(
				"Now let's turn. The <<rudder>> is already configured to listen to the <<yaw axis>>. Yawing left and yawing right is another way of saying turning left and turning right. Now we need to press the appropriate buttons to send the <<yaw left>> and <<yaw right>> signal to the rudder...");

			// Passes on the YawRight key alone; the boat's heading is not read.
			this.Snippets.Add(new TutorialSnippet
			{
				Text =
					$"Let's turn right using <<{KeyDesc (KeyInputsForVehicles.YawRight)}>> to to send a <<yaw right>> command (which the rudder will respond to).",
				CompletedText =
					$"Well done! (You turned right using the rudder by pressing <<{KeyDesc (KeyInputsForVehicles.YawRight)}>>.)",
				FnTrueWhenCompleted =
					() => KeypressCheck(KeyRemap (KeyInputsForVehicles.YawRight))
			});
			// Passes on the YawLeft key alone, just like the previous step does for YawRight.
			this.Snippets.Add(new TutorialSnippet
			{
				Text =
					$"Now let's turn left using <<{KeyDesc (KeyInputsForVehicles.YawLeft)}>> to send a <<yaw left>> command (which the rudder will respond to).",
				CompletedText =
					$"Well done! (You turned left using the rudder by pressing <<{KeyDesc (KeyInputsForVehicles.YawLeft)}>>.)",
				FnTrueWhenCompleted =
					() => KeypressCheck(KeyRemap (KeyInputsForVehicles.YawLeft))
			});

			//=================Building
			this.Snippets.Add(new TutorialSnippet
			{
				Text =
					"The object in the middle of the boat is the engine. It's crank shaft is broken and we are going to fix it. Once fixed the engine will provide the boat with more power, and our propeller will be able to drive us faster."
			});

			// Text only; the settings it mentions are written by the next snippet's test, not
			// here.
			this.Snippets.Add(new TutorialSnippet
			{
				Text =
					"Building is done in <<Build Mode>>. For this tutorial we will use the <<From the Depth's>> special <<Keyboard-Based>> system and default controls. These settings have been activated but you can revert them later, if you wish in the options menu. These changes will apply now."
			});

			// Its test always returns true after writing the build settings. The step therefore
			// completes on its first evaluation, and the profile is changed at that moment rather
			// than during initialisation.
			this.Snippets.Add(new TutorialSnippet
			{
				Text = "Setting your build mode settings...",
				CompletedText = "Okay, your building settings have been standardised...",
				FnTrueWhenCompleted = () =>
				{
					// Fetches the build settings module from the profile, so the values written
					// below persist there.
					MBuild_Ftd bSettings = ProfileManager.Instance.GetModule<MBuild_Ftd>();
					// Simple build mode is turned off at the same time as the key-based layout is
					// chosen below.
					bSettings.SimpleBuildMode = false;
					// Selects the Classic_KeyboardControls layout that the build-marker key steps
					// assume.
					bSettings.BuildMouseButtons = enumBuildMouseButtons.Classic_KeyboardControls;
					// Unconditional, so the only effect of this test is its side effect.
					return true;
				}
			});


			// Passes when the build interface reports that it is active.
			this.Snippets.Add(new TutorialSnippet
			{
				Text = $"Press <<{KeyDesc (KeyInputsFtd.ToggleBuildMode)}>> to enter build mode.",
				CompletedText =
					$"Well done! (<<{KeyDesc (KeyInputsFtd.ToggleBuildMode)}>> to enter/leave build mode.)",
				FnTrueWhenCompleted = () =>
					PlayerInterface.Get_I_All_cBuild().IsActive()
			});

			// Text only; it prepares the player for the freeze step.
			this.AddInfo("Before we begin we will <<Freeze>> the vehicle to make it easier to build on");

			// Compares the construct's State with frozen. Per the completion text, that state ends
			// again on a second key press or on leaving build mode.
			this.AddStep(
				$"Press <<{KeyDesc (KeyInputsFtd.FreezeMovement)}>> to freeze and levitate the vehicle out of the water",
				$"Well done, you used <<{KeyDesc (KeyInputsFtd.FreezeMovement)}>> to freeze the vehicle. It'll stay frozen until you press <<{KeyDesc (KeyInputsFtd.FreezeMovement)}>> again, or leave build mode.",
				() => ConstructOfInterest.State == enumConstructableState.frozen);

			this.AddInfo(
				"We want to add a new crank shaft block to fix the engine. First, we select it from the inventory.");

			// Passes as soon as the inventory is open; choosing the tab and the block is left to
			// the next two steps.
			this.Snippets.Add(new TutorialSnippet
			{
				Text = $"Press <<{KeyDesc (KeyInputsFtd.OpenInventory)}>> for inventory. Select <<Fuel Engines Tab>>. Select <<Crank shaft>>.",
				CompletedText =
					"Well done! You opened the inventory- now select the fuel engines tab and then select the crank shaft.",
				FnTrueWhenCompleted = () =>
					PlayerInterface.Get_I_All_cBuild().IsActiveInventory()
			});


			// Passes when the active inventory tab matches the fixed Guid passed here. The same
			// Guid is used again at 551.
			this.Snippets.Add(new TutorialSnippet
			{
				Text =
					$"Select <<Fuel Engines Tab>>. Select <<Crank shaft>>.",
				CompletedText =
					"Well done! You opened the fuel engines tab- now select the <<crank shaft>>.",
				FnTrueWhenCompleted = () => IsInInventoryTab(new Guid("d7cd17a5-ca85-4437-a57b-029fb27c794b"))
			});
			// Passes when the selected block's identifier equals the Guid given.
			this.Snippets.Add(new TutorialSnippet
			{
				Text =
					$"Select <<Crank shaft>> in the <<engines tab>>.",
				CompletedText =
					"Well done! The crank shaft has been selected.",
				FnTrueWhenCompleted = () => IsBlockSelected(new Guid("01a87958-93cf-4efa-857f-10913b0573d9"))
			});

			// Only the Forward key is tested. Whether the marker actually moved is not checked.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text =
					$"Press <<{KeyDesc (KeyInputsFtd.Forward)}>> to move the <<Build Marker>> forwards. Use the mouse to rotate the camera around the build marker and change which direction is forwards. The build marker will always move in the direction the camera is facing, just like in an First Person Shooter.",
				CompletedText =
					$"Well done. <<{KeyDesc (KeyInputsFtd.Forward)}>> moves the build marker forwards- and the mouse controls what direction forwards is.",
				FnTrueWhenCompleted = () => KeypressCheck(KeyRemap (KeyInputsFtd.Forward))
			});

			// Tests the Back key, just as the walking step at 65 does.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text =
					$"Press <<{KeyDesc (KeyInputsFtd.Back)}>> to move the <<Build Marker>> backwards. Use the mouse to rotate the camera around the build marker and change which direction is backwards.",
				CompletedText =
					$"Well done! <<{KeyDesc (KeyInputsFtd.Back)}>> moves the build marker backwards- and the mouse controls what direction backwards is.",
				FnTrueWhenCompleted = () => KeypressCheck(KeyRemap (KeyInputsFtd.Back))
			});

			// Completion rests only on StrafeLeft registering.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text =
					$"Press <<{KeyDesc (KeyInputsFtd.StrafeLeft)}>> to move the <<Build Marker>> left. Use the mouse to rotate the camera around the build marker and change which direction is left.",
				CompletedText =
					$"Well done! <<{KeyDesc (KeyInputsFtd.StrafeLeft)}>> moves the build marker left- and the mouse controls what direction left is.",
				FnTrueWhenCompleted = () => KeypressCheck(KeyRemap (KeyInputsFtd.StrafeLeft))
			});

			// Completion rests only on StrafeRight registering.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text =
					$"Press <<{KeyDesc (KeyInputsFtd.StrafeRight)}>> to move the <<Build Marker>> right. Use the mouse to rotate the camera around the build marker and change which direction is right.",
				CompletedText =
					$"Well done! <<{KeyDesc (KeyInputsFtd.StrafeRight)}>> moves the build marker right- and the mouse controls what direction right is.",
				FnTrueWhenCompleted = () => KeypressCheck(KeyRemap (KeyInputsFtd.StrafeRight))
			});

			// Same MoveUp key test as the jump step at 89.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text =
					$"Press <<{KeyDesc (KeyInputsFtd.MoveUp)}>> to move the <<Build Marker>> up. Use the mouse to rotate the camera around the build marker and change which direction is up.",
				CompletedText =
					$"Well done! <<{KeyDesc (KeyInputsFtd.MoveUp)}>> moves the build marker up- and the mouse controls what direction up is.",
				FnTrueWhenCompleted = () =>  KeypressCheck(KeyRemap (KeyInputsFtd.MoveUp))
			});

			// MoveDown is the only key here that the movement section did not test.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text =
					$"Press <<{KeyDesc (KeyInputsFtd.MoveDown)}>> to move the <<Build Marker>> down. Use the mouse to rotate the camera around the build marker and change which direction is down.",
				CompletedText =
					$"Well done! <<{KeyDesc (KeyInputsFtd.MoveDown)}>> moves the build marker down- and the mouse controls what direction down is.",
				FnTrueWhenCompleted = () => KeypressCheck(KeyRemap (KeyInputsFtd.MoveDown))
			});

			// One local holds the target, so the marker shown and the position tested stay the
			// same.
			Vector3i crankPos = new Vector3i(0, 3, 0);
			// Uses exact integer equality of the marker's local position, so being one block off
			// on any axis does not pass.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text =
					"Move the build marker between the two parts of the engine's crank shaft, as indicated.",
				CompletedText =
					"Well done! The build marker is in position.",
				FnTrueWhenCompleted = () => PlayerInterface.Get_I_All_cBuild().GetBuildMarkerLocalPosition() == crankPos,
				MarkerPosition = crankPos
			});

			// Only the Rotate key press is tested; the next step checks the resulting orientation.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text =
					$"Your build marker is probably facing the correct rotation but make sure by facing towards the front of the boat and pressing <<{KeyDesc (KeyInputsFtd.Rotate)}>>. This will rotate the build marker to face the direction you are looking.",
				CompletedText =
					$"Well done! <<{KeyDesc (KeyInputsFtd.Rotate)}>> rotates the build marker. Your crank shaft should now be green and ready to place.",
				FnTrueWhenCompleted = () => KeypressCheck(KeyRemap (KeyInputsFtd.Rotate)),
				MarkerPosition = crankPos
			});

			// Compares the marker's local rotation with Quaternion.identity. Unity's == operator
			// on quaternions tests near-equality through their dot product rather than exact
			// component matches.
			this.AddStep(
				$"Okay let's check whether the build marker is now facing the correct direction... seems like it isn't... <<look towards the front of the boat and press {KeyDesc (KeyInputsFtd.Rotate)}>>.",
				$"Yep- build marker correctly orientated. Well done!",
				() => PlayerInterface.Get_I_All_cBuild().GetBuildMarkerLocalRotation() == Quaternion.identity);

			// Counts FuelEngineCrankBlock components in the first fuel-engine node and needs at
			// least six. This relies on the construct having at least one fuel-engine node.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text = "Place the crank shaft to connect the two halves of the engine with <<Left Click>>.",
				CompletedText = "Well done! The engine is reconnected.",
				FnTrueWhenCompleted = () => ConstructOfInterest.NodeSetsRestricted.FuelEngineNodes.Nodes[0].ComponentList.GetTypeCount<FuelEngineCrankBlock>() >= 6
			});

			// Text only; it separates the crank-shaft task from the free-rotation steps.
			this.AddInfo("Now that the crank shaft has been placed we are free to dive into some more complex building commands.");

			// Passes as soon as the EditMode key registers; holding it is not verified.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text =
					$"In order to freely rotate the build marker to place blocks in all different orientations (24 in total!) we want to hold <<{KeyDesc (KeyInputsFtd.EditMode)}>>",
				CompletedText = $"Well done, you've found the button that allows the build marker to be rotated <<{KeyDesc (KeyInputsFtd.EditMode)}>>",
				FnTrueWhenCompleted = () => KeypressCheck(KeyRemap (KeyInputsFtd.EditMode))
			});

			// Lives outside the lambda below, so orientations found in earlier evaluations are
			// kept across calls.
			HashSet<int> foundRotations = new HashSet<int>();

			// Counts distinct marker orientations, not key presses. Returning to an orientation
			// already seen adds nothing.
			this.AddStep(
				$"Now we want to press <<{KeyDesc (KeyInputsFtd.Forward)}>>, <<{KeyDesc (KeyInputsFtd.Back)}>>, <<{KeyDesc (KeyInputsFtd.StrafeLeft)}>>, <<{KeyDesc (KeyInputsFtd.StrafeRight)}>>, <<{KeyDesc (KeyInputsFtd.RollLeft)}>>, or <<{KeyDesc (KeyInputsFtd.RollRight)}>> to actually rotate the block (whilst holding <<{KeyDesc (KeyInputsFtd.EditMode)}>>). Continue rotating until you discover at least 12 different orientations.",
				$"Well done, you found twelve different orientations",
				() =>
				{
					// Converts the marker's local rotation to an integer index, so orientations
					// can be collected in a set of ints.
					int groundIndex =
						Quats.QuaternionToIndex(PlayerInterface.Get_I_All_cBuild().GetBuildMarkerLocalRotation());

					// HashSet.Add ignores duplicates; for example, switching back and forth
					// between two orientations keeps Count at 2 however often it runs.
					foundRotations.Add(groundIndex);

					// Twelve distinct indices are needed, out of the 24 orientations the text
					// mentions.
					if (foundRotations.Count >= 12)
					{
						// Once reached the step stays complete, since nothing ever removes items
						// from the set.
						return true;
					}

					// Returning false keeps the step open while the set fills up.
					return false;
				});

			// Both conditions are required, so showing the cursor outside build mode does not
			// pass.
			this.AddStep(
				$"Now let's bring back the mouse cursor and extended HUD by pressing <<{KeyDesc (KeyInputsFtd.ExtendHudAndMouse)}>> (whilst in build mode)",
				$"Well done, extended HUD is active",
				() => StaticOptionsManager.ShowMouseCursor && PlayerInterface.Get_I_All_cBuild().IsActive());

			// Reads the construct's ShrinkMeshes flag, so the key, the top-row button and the key
			// prompt all complete it.
			this.AddStep(
				$"Okay, let's shrink all the blocks to get a better look. Press <<{KeyDesc (KeyInputsFtd.ToggleShrinkinkMeshes)}>> or use the mouse to click the <<Shrink>> button on the top row of buttons just to the left of here. Alternatively you can click the Shrink key prompt in the bottom left.",
				$"Nice one, the blocks have shrunk and it's possible to get a good look through the vehicle",
				() => ConstructOfInterest.ChunkControls.ShrinkMeshes);

			// Any mirror mode other than off passes, whichever tap position the player lands on.
			this.AddStep(
				$"Okay, now let's experiment with adding a mirror. Press <<{KeyDesc (KeyInputsFtd.ToggleMirror)}>> or use the mouse to click the <<Mirror>> button on the top row of buttons just to the left of here. Alternatively you can click the Mirror key prompt in the bottom left.",
				$"Nice one a mirror has been added.",
				() => cBuild.GetSingleton().buildMarker.mirror.MirrorMode != SeltaVel.Ftd.Avatar.Build.Marker.MirrorMode.off);

			// Text only, describing mirror placement and taps; no test follows.
			this.AddInfo(
				"Mirrors are crucial. They are placed in the orientation that you are looking when you place them. Anything placed on the left hand side of the mirror is also placed on the right hand side of the mirror, and visa versa. You by tapping the mirror button you can move the mirror from the centre of the block (for building vehicles which are an <<odd>> width) to the edge of the block (for building vehicles with an <<even>> width (very uncommon)). Two or three taps will get rid of the mirror.");

			// Text only, pointing to the other build commands shown on screen.
			this.AddInfo(
				"There are another dozen or so build commands that you can experiment with. Their key codes are written on the left of the screen during build mode, or they are listed on the extended HUD");

			// Text only, introducing prefabs before the inventory steps.
			this.AddInfo(
				"As a new player, you'll want to familiarise yourself with the game's <<Prefabs>>. These are fully functioning subassemblies and exist for every major subsystem of the game. Let's have a look at the simplest of these now.");

			// Same test as at 372: it passes once the inventory is open.
			this.Snippets.Add(new TutorialSnippet
			{
				Text =
					$"Press <<{KeyDesc (KeyInputsFtd.OpenInventory)}>> for inventory. Select <<Fuel Engines Tab>>. Select <<Outback Family Pro Edition>>.",
				CompletedText =
					"Well done! You opened the inventory- now select the fuel engines tab and then select the crank shaft.",
				FnTrueWhenCompleted = () =>
					PlayerInterface.Get_I_All_cBuild().IsActiveInventory()
			});


			// Reuses the tab Guid from 382, so both selection sequences test the same tab.
			this.Snippets.Add(new TutorialSnippet
			{
				Text =
					$"Select <<Fuel Engines Tab>>. Select <<Outback Family Pro Edition>>.",
				CompletedText =
					"Well done! You opened the fuel engines tab- now select the <<Outback Family Pro Edition>>.",
				FnTrueWhenCompleted = () => IsInInventoryTab(new Guid("d7cd17a5-ca85-4437-a57b-029fb27c794b"))
			});
			// Checks prefab selection rather than block selection, unlike the step at 390.
			this.Snippets.Add(new TutorialSnippet
			{
				Text =
					$"Select <<Outback Family Pro Edition>> in the <<engines tab>>.",
				CompletedText =
					"Well done! The <<Outback Family Pro Edition>> engine has been selected.",
				FnTrueWhenCompleted =
					() => IsPrefabSelected(new Guid("c809e6e0-1221-41d4-a7a6-c98cd35215f5"))
			});

			// Text only; placing the engine is optional, and no step tests for it.
			this.AddInfo(
				"The <<Outback Family Pro Edition>> is the an example of the smallest and simplest (and worst) engine you can make that will actually produce power. if you want, you can place one somewhere on the boat to add 10 units of power (and some fuel) to the boat. In your own time, experiment with the larger engines and other prefabs.");

			// Uses IsInactive rather than negating IsActive.
			this.Snippets.Add(new TutorialSnippet
			{
				Text =
					$"Leave build mode with <<{KeyDesc (KeyInputsFtd.ToggleBuildMode)}>>.",
				CompletedText =
					$"Well done! Build mode left with <<{KeyDesc (KeyInputsFtd.ToggleBuildMode)}>>.",
				FnTrueWhenCompleted = () =>
					PlayerInterface.Get_I_All_cBuild().IsInactive()
			});

			// Declared outside the lambda so the starting position survives between evaluations.
			// Null means no position has been logged yet.
			Vector3? loggedPosition = null;
			// The distance is measured from wherever the boat is when the test first runs, not
			// from where it was spawned.
			this.Snippets.Add(new TutorialSnippet()
			{
				Text =
					$"Your boat now has much more power. Drive the boat 100 metres from here. (<<{KeyDesc (KeyInputsForVehicles.IncreaseMainSpeed)}>> <<{KeyDesc (KeyInputsForVehicles.DecreaseMainSpeed)}>> <<{KeyDesc (KeyInputsForVehicles.YawLeft)}>> <<{KeyDesc (KeyInputsForVehicles.YawRight)}>>).",
				CompletedText =
					"Well done! You drove the boat away.",
				FnTrueWhenCompleted = () =>
				{
					// Only the first evaluation records a position; after that the stored value is
					// never replaced.
					if (!loggedPosition.HasValue)
					{
						// Reads the construct's transform position in world space.
						loggedPosition = ConstructOfInterest.myTransform.position;
					}

					// Strictly greater than 100. For example, a logged origin and a boat at (60,
					// 0, 80) give exactly 100 and do not pass yet.
					return Vector3.Distance(ConstructOfInterest.myTransform.position, loggedPosition.Value) > 100;
				}
			});



			//====================TUTORIAL COMPLETE
			this.Snippets.Add(new TutorialSnippet()
			{
				Text = "Well done! This tutorial is over. Press escape to choose another or return to main menu."
			});
		}
	}
}
