/*
 * Sets up a helicopter tutorial: it spawns a prebuilt helicopter and the player, then queues info
 * panels and steps whose texts come from the "Tutorial_Helicopters" localisation file. Each step
 * pairs a prompt and a completion message with a predicate over game state, and the steps run in
 * the order they are added. Most predicates read ConstructOfInterest, so the spawn must come
 * before any step is queued. The last step measures flight distance from a position recorded the
 * first time its check runs.
 */
using System;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials;

/// <summary>
/// Tutorial whose setup is split between the operation ban and InitialiseTutorial, which builds the
/// scene and the ordered list of info entries and steps.
/// </summary>
public class HelicopterTutorial : TutorialFramework
{
	/// <summary>
	/// Localisation file shared by every instance; each text is fetched by key, with the English
	/// wording passed alongside the key.
	/// </summary>
	public static ILocFile _locFile;

	/// <summary>
	/// Runs once before the type is first used, so _locFile is loaded before InitialiseTutorial
	/// reads any key.
	/// </summary>
	static HelicopterTutorial()
	{
		_locFile = Loc.GetFile("Tutorial_Helicopters");
	}

	/// <summary>
	/// Applies Operation.TotalBan through TutorialSettings.Stop and lifts no operation afterwards.
	/// </summary>
	public override void BanOperationsAndFlagCommensurateUis()
	{
		TutorialSettings.Stop.This(Operation.TotalBan);
	}

	public override void InitialiseTutorial()
	{
		// ConstructOfInterest is assigned first because the step predicates and the marker
		// position below all read it.
		ConstructOfInterest = SpawnFromBuiltInFolder("Neter/Player/TutorialHelicopter", Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam);
		// The player spawns 20 units above the origin and is then placed in a chair within 50
		// units, so they start seated on the helicopter rather than falling.
		SpawnPlayer(new Vector3(0f, 20f, 0f));
		StaticPlayers.PlacePlayerInNearbyChair(50f);
		AddInfo(_locFile.Get("Info_BladeConstruction", "Helicopter blades are made from <<Helicopter Blade>> blocks on <<Spin Blocks>>."));
		AddInfo(_locFile.Get("Info_SpinBlocks", "<<Spin Blocks>> Operate in many modes : <<Continuous>>, <<Rotatable>>, <<Continuous Reversed>>, <<Insta-Spin>> and <<Insta-Spin Reverse>>."));
		AddInfo(_locFile.Get("Info_Rotateable", "<<Rotatable>> is for things like a ships' masts or fold out wings. "));
		AddInfo(_locFile.Get("Info_Continuous", "<<Continuous>> and <<Continuous Reversed>> are for things like helicopters or spinning melee weaponry. "));
		AddInfo(_locFile.Get("Info_Contra", "For helicopters the concenpt of <<Counter Rotating Blades>> is important for balancing out all unwanted <<Torque>>."));
		// The check reads SpinnersStore[0], so the spawned design must contain at least one
		// spinner. The step passes once that first stored spinner's mode is continuous.
		TutorialSnippet val = AddStep(_locFile.Format("Snippet_Continuous", "Use <<{0}>> to swap the rear vertical spin block into <<Continuous>> mode.", KeyDesc(KeyInputsFtd.SpinBlockControl)), _locFile.Format("Snippet_Continuous_Completed", "Well done! One blade is in continuous reverse mode and this one is continuous mode."), () => ((IBlockToConstructBlockTypeStorage)ConstructOfInterest.BlockTypeStorage).SpinnersStore[0].P.Mode == enumSpinBlockMode.continuous);
		// The marker position is read once, here at setup, from the same spinner as the check
		// above.
		val.MarkerPosition = ((IBlockToConstructBlockTypeStorage)ConstructOfInterest.BlockTypeStorage).SpinnersStore[0].SubConstruct.SpawnedLocalPosition;
		// Format fills the {0} placeholder with KeyDesc of the build-mode input, and the same
		// value is used in both the prompt and the completion text.
		AddStep(_locFile.Format("Snippet_BuildMode", "<<Spin blocks>> are controlled by <<Spin Block Controllers>>. Enter <<Build Mode>> with <<{0}>>", KeyDesc(KeyInputsFtd.BuildMode)), _locFile.Format("Snippet_BuildMode_Completed", "Well done! Build mode was activated with {0}.", KeyDesc(KeyInputsFtd.BuildMode)), () => PlayerInterface.Get_I_All_cBuild().IsActive());
		AddStep(_locFile.Format("Snippet_OpenInventory", "Press <<{0}>> to open the inventory. Go to <<Controls Tab>> and select <<Spin Block Controller>>.", KeyDesc(KeyInputsFtd.Inventory)), _locFile.Get("Snippet_OpenInventory_Completed", "... in the inventory."), () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());
		AddStep(_locFile.Get("Snippet_ControlTab", "Go to <<Control Tab>> and select <<Spin Block Controller>>."), _locFile.Get("Snippet_ControlTab_Completed", "... in the control tab."), () => IsInInventoryTab(new Guid("79ed106f-2691-4b49-8994-e7127b396ee0")));
		AddStep(_locFile.Get("Snippet_SelectSBC", "Select <<Spin Block Controller>>."), _locFile.Get("Snippet_SelectSBC_Completed", "Well done! Spin Block Controller selected."), () => IsBlockSelected(new Guid("042cfada-38db-4af5-a1c8-13ddce0da29c")));
		// Any entry in ControllerStore satisfies this check, so it counts the number of
		// controllers and not their type.
		AddStep(_locFile.Get("Snippet_PlaceSBC", "Place a <<Spin Block Controller>> somewhere central."), _locFile.Get("Snippet_PlaceSCB_Completed", "Well done! The controller was placed."), () => ((IBlockToConstructBlockTypeStorage)ConstructOfInterest.BlockTypeStorage).ControllerStore.Count > 0);
		AddStep(_locFile.Format("Snippet_LeaveBuildMode", "Now leave build mode by pressing <<{0}>>.", KeyDesc(KeyInputsFtd.BuildMode)), _locFile.Format("Snippet_LeaveBuildMode_Completed", "Great job leaving build mode by pressing {0}.", KeyDesc(KeyInputsFtd.BuildMode)), () => PlayerInterface.Get_I_All_cBuild().IsInactive());
		// Passes once the camera state reports detached, which is the third-person view the prompt
		// asks for.
		AddStep(_locFile.Format("Snippet_ThirdPerson", "Press <<{0}>> to go into third person and get a better view. At this point it is also advisable to sit in the chair so you don't fall out.", KeyDesc(KeyInputsFtd.ThirdPerson)), _locFile.Get("Snippet_ThirdPerson_Completed", "Nice work getting into third person view."), () => PlayerInterface.Get_I_world_cCameraControl().GetCameraState() == enumCameraState.detached);
		// KeyRemap maps the vehicle input and KeypressCheck tests the result, so the check follows
		// the input rather than one fixed key.
		AddStep(_locFile.Format("Snippet_PitchDown", "Press <<{0}>> to speed up the vertical spin blocks.", KeyDesc(KeyInputsForVehicles.PrimaryAlt)), _locFile.Format("Snippet_PitchDown_Completed", "{0} to go up...", KeyDesc(KeyInputsForVehicles.PrimaryAlt)), () => KeypressCheck(KeyRemap(KeyInputsForVehicles.PrimaryAlt)));
		AddStep(_locFile.Format("Snippet_PitchUp", "Press <<{0}>> to slow down and reverse the vertical spin blocks.", KeyDesc(KeyInputsForVehicles.Primary)), _locFile.Format("Snippet_PitchUp_Completed", "{0} to go down...", KeyDesc(KeyInputsForVehicles.Primary)), () => KeypressCheck(KeyRemap(KeyInputsForVehicles.Primary)));
		AddStep(_locFile.Format("Snippet_AirUp", "Press <<{0}>> to speed up the forwards facing spin blocks and move forward.", KeyDesc(KeyInputsForVehicles.Forwards)), _locFile.Format("Snippet_AirUp_Completed", "{0} to move forwards.", KeyDesc(KeyInputsForVehicles.Forwards)), () => KeypressCheck(KeyRemap(KeyInputsForVehicles.Forwards)));
		AddStep(_locFile.Format("Snippet_AirDown", "Press <<{0}>> to slow down the forwards facing spin blocks and slow down or reverse.", KeyDesc(KeyInputsForVehicles.Backwards)), _locFile.Format("Snippet_AirDown_Completed", "{0} to slow down or move backwards.", KeyDesc(KeyInputsForVehicles.Backwards)), () => KeypressCheck(KeyRemap(KeyInputsForVehicles.Backwards)));
		AddStep(_locFile.Format("Snippet_AirRight", "Press <<{0}>> to speed up the left and right facing blades (and turn).", KeyDesc(KeyInputsForVehicles.Right)), _locFile.Format("Snippet_AirRight_Completed", "{0} to increase turn speed.", KeyDesc(KeyInputsForVehicles.Right)), () => KeypressCheck(KeyRemap(KeyInputsForVehicles.Right)));
		AddStep(_locFile.Format("Snippet_AirLeft", "Press <<{0}>> to slow down the left and right facing blades (and slow the turn or reverse it).", KeyDesc(KeyInputsForVehicles.Left)), _locFile.Format("Snippet_AirLeft_Completed", "{0} to decrease/reverse the turn speed.", KeyDesc(KeyInputsForVehicles.Left)), () => KeypressCheck(KeyRemap(KeyInputsForVehicles.Left)));
		// Both keypress checks must be true in the same evaluation, so pressing the two keys one
		// after the other does not complete the step.
		AddStep(_locFile.Format("Snippet_AirPrimaryUp", "Press <<{0} and {1} together>> to stop all blades.", KeyDesc(KeyInputsForVehicles.Forwards), KeyDesc(KeyInputsForVehicles.Backwards)), _locFile.Get("Snippet_AirPrimaryUp_Completed", "Well done! All blades stopped."), () => KeypressCheck(KeyRemap(KeyInputsForVehicles.Forwards)) && KeypressCheck(KeyRemap(KeyInputsForVehicles.Backwards)));
		AddStep(_locFile.Format("Snippet_AirPrimaryRight", "Press <<{0}>> to turn RIGHT.", KeyDesc(KeyInputsForVehicles.Right)), _locFile.Get("Snippet_AirPrimaryRight_Completed", "Isn't that better?"), () => KeypressCheck(KeyRemap(KeyInputsForVehicles.Right)));
		AddStep(_locFile.Format("Snippet_AirPrimaryLeft", "Press <<{0}>> to turn LEFT.", KeyDesc(KeyInputsForVehicles.Left)), _locFile.Get("Snippet_AirPrimaryLeft_Completed", "So much better!"), () => KeypressCheck(KeyRemap(KeyInputsForVehicles.Left)));
		// Captured by the delegate below and shared across all of its calls. It stays null until
		// the check first runs.
		Vector3? loggedPosition = default(Vector3?);
		// Added straight to Snippets rather than through AddStep, so this step carries a stateful
		// delegate and has no marker position.
		base.Snippets.Add(new TutorialSnippet
		{
			Text = _locFile.Get("Snippet_Goal", "Now try and fly the helicopter 200 meters away!"),
			CompletedText = _locFile.Get("Snippet_Goal_Completed", "Well done! You flew 200 meters."),
			FnTrueWhenCompleted = delegate
			{
				// The first evaluation records the current position. Distance is therefore
				// measured from where the helicopter is when this check starts, not from the spawn
				// point.
				if (!loggedPosition.HasValue)
				{
					loggedPosition = ConstructOfInterest.myTransform.position;
				}
				// Completes only when the distance is strictly greater than 200. For example, a
				// start of (0,20,0) and a current position of (150,20,150) give about 212.1, which
				// completes the step.
				return !(Vector3.Distance(ConstructOfInterest.myTransform.position, loggedPosition.Value) <= 200f);
			}
		});
		AddInfo(_locFile.Get("Info_Heli", "Also check out the dedicated heli-spinners which serve as a great alternative to spin blocks and are better in many situations."));
		AddInfo(_locFile.Get("Info_Complete", "Well done! This tutorial is now over."));
	}
}
