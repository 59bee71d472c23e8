/*
 * Runs a scripted tutorial that teaches a player's fleet tactical controls on one friendly boat.
 * `BanOperationsAndFlagCommensurateUis` sets up the restrictions first. `InitialiseTutorial` then
 * spawns the boat and queues info panels and steps, in order. Each step pairs a completion
 * predicate with a delegate that forces the expected state. Enemy constructs are spawned from step
 * `OnStart` handlers into wrapper objects, so predicates built earlier can read them later.
 * `RunUpdate` uses the two snippet fields to keep AI weapon control off until the tutorial asks
 * the player to turn it on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ai;
using SeltaVel.PlayerProfiles;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using TutorialViewer = SeltaVel.Ftd.LearningMaterial.Tutorials.TutorialViewer;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.TacticalControl
{
	/// <summary>
	/// Derives from `TutorialFramework`; the order of `AddInfo` and `AddStep` calls in
	/// `InitialiseTutorial` is the order the player sees the panels.
	/// </summary>
	public class TacticalTutorial : TutorialFramework
	{
		/// <summary>
		/// Shared by every text lookup in this class; each `Get` or `Format` call passes a key and
		/// its English text.
		/// </summary>
		public static ILocFile _locFile = Localisation.Loc.GetFile("Tutorial_Tactical");

		/// <summary>
		/// Info panel whose `OnStart` spawns the two enemies; once it completes, `RunUpdate` begins
		/// forcing weapon control off.
		/// </summary>
		private TutorialSnippet _enemySpawnStep;

		/// <summary>
		/// Info panel that ends the window in which `RunUpdate` forces weapon control off.
		/// </summary>
		private TutorialSnippet _enemySpawnStepFinishedActivateGuns;

		/// <summary>
		/// Registers the fleet and map interfaces as allowed during the tutorial. Blocks
		/// right-click, painting, tools, selection and placing. Turns off avatar damage and the
		/// special resource view.
		/// </summary>
		public override void BanOperationsAndFlagCommensurateUis()
		{
			// Both interfaces are opened by later steps, so they must be in this list.
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(FleetControlGUI));
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(WorldMap));
			TutorialSettings.Stop.This(Operation.RightClick);
			TutorialSettings.Stop.This(Operation.ShiftRightClick);
			TutorialSettings.Stop.This(Operation.Paint);
			TutorialSettings.Stop.This(Operation.Tools);
			TutorialSettings.Stop.This(Operation.Selects);
			TutorialSettings.Stop.This(Operation.Placing);
			// Avatar damage is off, so combat with the spawned enemies cannot hurt the player.
			InstanceSpecification.i.Header.CommonSettings.AvatarDamage = AvatarDamage.Off;
			ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().ViewSpecialResourceView = false;
		}

		/// <summary>
		/// Builds the full step list. When `JustScript` is true, no constructs are spawned,
		/// `voiceOverTrack` stays null and every `VoiceOver` gets a null track.
		/// </summary>
		public override void InitialiseTutorial()
		{
			string boatName = _locFile.Get("BoatName", "our boat");
			string flashingRed = _locFile.Get("Flashing", "<color=red>flashing red</color>");
			VoiceOverTrack voiceOverTrack = null;
			// Spawning and AI setup happen only for a live run, not when just the script is
			// wanted.
			if (!JustScript)
			{
				// Spawns the player's boat at the world origin on the player's team; the last
				// argument is `true` here and `false` for the enemy spawns.
				ConstructOfInterest = SpawnFromBuiltInFolder("Guides/Our Boat", Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam, true);
				// Damage is disallowed and the vehicle is made immortal, so the boat survives the
				// fight the tutorial sets up.
				ConstructOfInterest.SettingsRestricted.AllowDamage = false;
				SpawnPlayer(new Vector3(0f, 20f, -15f));
				ConstructOfInterest.GetForce().ChangeNameAndFlowDown(boatName);
				MakeVehicleImmortal();
				PlacePlayerInNearbyChair(50f);
				// The AI starts with movement and firing off, so the boat neither moves nor shoots
				// before the player is told how.
				SetAiStates(MovementType.Off, FiringType.Off);
				// One audio clip plus a label track; each `VoiceOver` below picks a segment of it
				// by label name.
				voiceOverTrack = new VoiceOverTrack("R_VoiceOvers/TacticalControls/clip", "R_VoiceOvers/TacticalControls/Label Track");
			}
			AddInfo(_locFile.Get("Info_Goal", "In this tutorial you'll learn about tactical controls for your fleet. You'll learn to set movement and attack orders, as well as triggering automatic combat behaviours."), new VoiceOver(voiceOverTrack, "intro"));
			// Completes when the fleet menu is active; the delegate opens it with `Stack`
			// activation.
			TutorialSnippet openFleetStep = AddStep(_locFile.Format("Snippet_OpenFleetInterface", "Tactical controls are given in the <<Fleet interface>> which is accessed by pressing <<{0}>>. Press E now to open it.", KeyDesc(KeyInputsFtd.Fleets)), _locFile.Format("Snippet_OpenFleetInterface_Completed", "Well done, you tapped <<{0}>> to enter the Fleet interface", KeyDesc(KeyInputsFtd.Fleets)), () => FleetControlGUI.Instance.MenuActive, delegate
			{
				FleetControlGUI.Instance.ActivateGui(GuiActivateType.Stack);
			});
			openFleetStep.VoiceOver = new VoiceOver(voiceOverTrack, "fleet interface");
			// Resets the AI to off whenever this step starts, so the later mode buttons start from
			// a known state.
			openFleetStep.OnStart = delegate
			{
				SetAiStates(MovementType.Off, FiringType.Off);
			};
			// Completes once the boat's force is in the selection set; the delegate adds it
			// directly.
			TutorialSnippet selectBoatStep = AddStep(_locFile.Format("Snippet_SelectBoat", "Let's select \"{0}\" by clicking it on the list on the left... or literally left clicking on the boat, or using a click and drag selection to select it.", boatName), _locFile.Format("Snippet_SelectBoat_Completed", "Well done, you selected {0}.", boatName), () => FFSelection.data.SelectedForces.Contains(ConstructOfInterest.GetForce()), delegate
			{
				FFSelection.data.AddToSelectedForces(ConstructOfInterest.GetForce(), AdditionType.Add);
			});
			// Highlights the boat while the player must select it; `OnFinish` clears the highlight
			// so it does not stay on into later steps.
			selectBoatStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject(ConstructOfInterest.GetForce());
			};
			selectBoatStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			selectBoatStep.VoiceOver = new VoiceOver(voiceOverTrack, "select");
			// Completes only when movement mode is `Manual`, which later order steps rely on; the
			// delegate sets `Manual` with firing still off.
			TutorialSnippet manualModeStep = AddStep(_locFile.Format("Snippet_ManualMode", "Now let's put the vehicle into manual mode so that we can issue it orders. To do this click the {0} button.", flashingRed), _locFile.Get("Snippet_ManualMode_Completed", "Well done, you've activated manual mode"), () => IsInMovementMode(MovementType.Manual), delegate
			{
				SetAiStates(MovementType.Manual, FiringType.Off);
			});
			manualModeStep.OnStart = delegate
			{
				// Flags the patrol-movement button, which is the button the text calls flashing
				// red for this step.
				TutorialSettings.Flag.ThisObject(FtdUiDefs._movementPatrol);
			};
			manualModeStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			manualModeStep.VoiceOver = new VoiceOver(voiceOverTrack, "manual mode");
			AddInfo(_locFile.Format("Info_GiveOrders", "Now that {0} is in manual mode we can give it orders. Once you begin giving an order you'll notice you can set the orientation of the order. For planes you will also be able to set the altitude of the order.", boatName), new VoiceOver(voiceOverTrack, "orders"));
			// Any single order given to the boat completes this step.
			TutorialSnippet giveOrderStep = AddStep(_locFile.Get("Snippet_GiveOrder", "Give an order using <<right click>> (or <<right click and drag>> to set the orientation of the order)."), _locFile.Get("Snippet_GiveOrder_Completed", "Well done, the order was given"), () => ConstructOfInterest.Orders.AnOrderHasBeenGiven);
			giveOrderStep.VoiceOver = new VoiceOver(voiceOverTrack, "give order");
			// Uses `>= 3`, so a route that grows past three orders still passes.
			TutorialSnippet threeOrdersStep = AddStep(_locFile.Get("Snippet_ThreeOrders", "Give it a chain of orders using <<shift + right click>>. Let's give it three."), _locFile.Get("Snippet_ThreeOrders_Completed", "Well done, multiple orders have been given"), () => ConstructOfInterest.Orders.Route.Count >= 3);
			threeOrdersStep.VoiceOver = new VoiceOver(voiceOverTrack, "3 orders");
			AddInfo(_locFile.Get("Info_CanOrder", "We now know how to manually order our vehicles around.  A vehicle can be ordered like this as long as it has an AI mainframe on it with a <<manoeuvre>> routine defined within it"), new VoiceOver(voiceOverTrack, "we know orders"));
			// Returns movement to `Off`; firing is kept off by the forcing delegate as well.
			TutorialSnippet stopMovementStep = AddStep(_locFile.Format("Snippet_StopMovement", "Let's turn the movement off now by pressing the {0} button", flashingRed), _locFile.Get("Snippet_StopMovement_Completed", "Well done, movement is disabled"), () => IsInMovementMode(MovementType.Off), delegate
			{
				SetAiStates(MovementType.Off, FiringType.Off);
			});
			stopMovementStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject(FtdUiDefs._movementOff);
			};
			stopMovementStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			stopMovementStep.VoiceOver = new VoiceOver(voiceOverTrack, "movement off");
			AddInfo(_locFile.Get("Info_ControlKeys", "We now know how to disable movement. Note that when you press the vehicle control keys (TGYHUJIKOL etc) it will automatically disable the movement of the vehicle you are manually controlling for a few seconds."), new VoiceOver(voiceOverTrack, "we know disable movement"));
			// The returned snippet is kept in `_enemySpawnStep` so `RunUpdate` can test whether it
			// has completed.
			_enemySpawnStep = AddInfo(_locFile.Get("Info_Spawning", "We will now spawn in two (harmless) enemy units to test out the automatic combat behaviours and targeting commands"), new VoiceOver(voiceOverTrack, "we now spawn 2"));
			// Empty wrappers are created now and captured by later lambdas. The constructs are
			// assigned only when the spawn step starts, so the targeting and kill predicates read
			// whatever is present then.
			ConstructWrap enemyOne = new ConstructWrap();
			ConstructWrap enemyTwo = new ConstructWrap();
			FactionSpecificationFaction enemyFaction = null;
			if (!JustScript)
			{
				// The enemy faction is looked up once and reused by both spawn handlers.
				enemyFaction = FactionSpecifications.i.GetFactionByIndex(1);
				_enemySpawnStep.OnStart = delegate
				{
					// Enemy one is placed 400 units along negative x from the boat's current
					// position (the "left" enemy); enemy two is placed at +400 x (the "right"
					// enemy).
					enemyOne.Construct = SpawnFromBuiltInFolder("Neter/DWG/Rat", ConstructOfInterest.MainThreadPosition + new Vector3(-400f, 0f, 0f), Quaternion.identity, enemyFaction.Id, false);
					enemyTwo.Construct = SpawnFromBuiltInFolder("Neter/DWG/Rat", ConstructOfInterest.MainThreadPosition + new Vector3(400f, 0f, 0f), Quaternion.identity, enemyFaction.Id, false);
				};
			}
			AddInfo(_locFile.Format("Info_DisableControl", "We will disable {0}'s AI weapon control for now...", boatName), new VoiceOver(voiceOverTrack, "disable weapon control"));
			AddInfo(_locFile.Format("Info_PickingTargets", "{0}'s AI will pick which of the two targets to engage.  The currently target has a red box drawn on it.", boatName), new VoiceOver(voiceOverTrack, "it will pick"));
			AddInfo(_locFile.Format("Info_Engage", "We can force {0} to engage a target by left clicking on the target... we will try that now", boatName), new VoiceOver(voiceOverTrack, "force attack"));
			// Completes when the left enemy is the boat's target; the delegate targets it
			// directly.
			TutorialSnippet targetLeftStep = AddStep(_locFile.Get("Snippet_Target", "<<Left click>> on the enemy on the <<left>> to target it"), _locFile.Get("Snippet_Target_Completed", "Well done, you targetted the enemy on the left"), () => IsEnemyTargetted(enemyOne.Construct), delegate
			{
				TargetEnemy(enemyOne.Construct);
			});
			targetLeftStep.VoiceOver = new VoiceOver(voiceOverTrack, "left click left");
			// Same pattern as the left target, using the second wrapper.
			TutorialSnippet targetRightStep = AddStep(_locFile.Get("Snippet_Target_Right", "<<Left click>> on the enemy on the <<right>> to target it"), _locFile.Get("Snippet_Target_Right_Completed", "Well done, you targetted the enemy on the right"), () => IsEnemyTargetted(enemyTwo.Construct), delegate
			{
				TargetEnemy(enemyTwo.Construct);
			});
			targetRightStep.VoiceOver = new VoiceOver(voiceOverTrack, "left click right");
			AddInfo(_locFile.Format("Info_EnableAutomatic", "AI mainframes can hold many automatic combat <<behaviour routines>>. The number they can have depends on the number of AI cards they have in their card slots. We've provided one on the {0} so let's enable <<automatic>> mode now to turn on this <<behaviour routine>>.", boatName), new VoiceOver(voiceOverTrack, "many behaviours"));
			// Completes in `Auto` movement mode; firing stays off so the weapons step that follows
			// still has something to do.
			TutorialSnippet automaticStep = AddStep(_locFile.Format("Snippet_EnableAutomatic", "Begin automatic combat <<behaviours>> by clicking the {0} button", flashingRed), _locFile.Get("Snippet_EnableAutomatic_Completed", "Well done, combat behaviours are engaged"), () => IsInMovementMode(MovementType.Auto), delegate
			{
				SetAiStates(MovementType.Auto, FiringType.Off);
			});
			automaticStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject(FtdUiDefs._movementAuto);
			};
			automaticStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			automaticStep.VoiceOver = new VoiceOver(voiceOverTrack, "begin behaviours");
			// Kept as `_enemySpawnStepFinishedActivateGuns`; completing this panel ends the
			// weapon-off enforcement in `RunUpdate`.
			_enemySpawnStepFinishedActivateGuns = AddInfo(_locFile.Format("Info_ForgotWeapons", "{0} will now automatically begin to engage the enemy vehicles. But we forgot to activate the {0}'s weapons! We will do that next...", boatName, boatName), new VoiceOver(voiceOverTrack, "will begin"));
			// The first step that leaves firing on; both the predicate and the delegate use
			// `FiringType.On` with `Auto` movement.
			TutorialSnippet weaponsOnStep = AddStep(_locFile.Format("Snippet_TurnOnWeapons", "Let's turn the AI weapon control on by pressing the {0} button", flashingRed), _locFile.Get("Snippet_TurnOnWeapons_Completed", "Well done, AI weapon control is enabled."), () => IsInFiringMode(FiringType.On), delegate
			{
				SetAiStates(MovementType.Auto, FiringType.On);
			});
			weaponsOnStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject(FtdUiDefs._firingIsOn);
			};
			weaponsOnStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			weaponsOnStep.VoiceOver = new VoiceOver(voiceOverTrack, "turn weapon control on");
			AddInfo(_locFile.Format("Info_AutoShoot", "{0} will automatically shoot it's weapons at the enemies. This is facilitated by AI detection components and AI Local Weapon Controller blocks that control the weapons.", boatName), new VoiceOver(voiceOverTrack, "autoshoot"));
			AddInfo(_locFile.Get("Info_DoWhatever", "Now do whatever you need to do to destroy those two enemy units!"), new VoiceOver(voiceOverTrack, "destroy units"));
			// Built by `MakeSnippetForKillingConstruct` on the first wrapper, so it tracks the
			// construct spawned into that wrapper.
			TutorialSnippet killLeftStep = MakeSnippetForKillingConstruct(_locFile.Get("Snippet_KillLeft", "Kill the enemy on the left"), _locFile.Get("Snippet_KillLeft_Completed", "One enemy down..."), enemyOne, 0.5f, null);
			killLeftStep.VoiceOver = new VoiceOver(voiceOverTrack, "kill left");
			// Same helper for the right-hand enemy; it follows the left kill step in order.
			TutorialSnippet killRightStep = MakeSnippetForKillingConstruct(_locFile.Get("Snippet_KillRight", "Kill the enemy on the right"), _locFile.Get("Snippet_KillRight_Completed", "two enemies down! We're done!"), enemyTwo, 0.5f, null);
			killRightStep.VoiceOver = new VoiceOver(voiceOverTrack, "kill right");
			AddInfo(_locFile.Get("Info_LotsOfOptions", "This <<Fleet interface>> has loads of other options- many of which will be explained in the <<Strategic controls>> tutorial."), new VoiceOver(voiceOverTrack, "other options"));
			AddInfo(_locFile.Get("Info_FinalThing", "One final thing we will look at here is the tactical options provided in the map...."), new VoiceOver(voiceOverTrack, "tactical map"));
			// Requires the map to be open and at its tactical level. The forcing delegate opens
			// the map and sets the camera height 0.2 below the strategic/tactical threshold, so
			// the view lands on the tactical side.
			TutorialSnippet zoomOutStep = AddStep(_locFile.Format("Snippet_ZoomOut", "Use the <<mouse wheel>> (or <<{0}>> and <<{1}>>) to scroll out until the map opens up, or simply press <<{2} (and zoom in a bit)>>.", KeyDesc(KeyInputsFtd.ZoomIn), KeyDesc(KeyInputsFtd.ZoomOut), KeyDesc(KeyInputsFtd.QuickUiStrategicTactical)), _locFile.Get("Snippet_ZoomOut_Completed", "Well done, the map is open and at it's <<tactical>> level of detail"), () => WorldMap.Instance.IsTactical() && WorldMap.Instance.MenuActive, delegate
			{
				WorldMap.Instance.ActivateGui(GuiActivateType.Force);
				MapCameraControl.Instance.relativeHeight = WorldMap.Instance._stratTactThreshold - 0.2f;
			});
			zoomOutStep.VoiceOver = new VoiceOver(voiceOverTrack, "open map");
			AddInfo(_locFile.Get("Info_Strategic", "Scrolling out even further will bring up the <<Strategic>> map view. This is useful for grand fleet strategy in campaign but we are focusing on the <<Tactical>> controls at the moment."), new VoiceOver(voiceOverTrack, "strategy map"));
			// A third wrapper, filled only when the last-enemy panel starts.
			ConstructWrap enemyThree = new ConstructWrap();
			// Built without a voice-over argument; the voice-over is assigned on the next line.
			TutorialSnippet lastEnemyStep = AddInfo(_locFile.Get("Info_LastEnemy", "I've spawned one final enemy for you to destroy. The map's tactical elements are very similar to those you've just used, so you should have no problems defeating this new enemy whilst in the tactical map"));
			lastEnemyStep.VoiceOver = new VoiceOver(voiceOverTrack, "one final enemy");
			lastEnemyStep.OnStart = delegate
			{
				// Spawns the final enemy 400 units along +z from the boat, with the same design
				// and faction as the first two.
				enemyThree.Construct = SpawnFromBuiltInFolder("Neter/DWG/Rat", ConstructOfInterest.MainThreadPosition + new Vector3(0f, 0f, 400f), Quaternion.identity, enemyFaction.Id, false);
			};
			// Uses the same kill helper as the earlier kill steps, with `0.6f` in place of `0.5f`.
			TutorialSnippet killFinalStep = MakeSnippetForKillingConstruct(_locFile.Get("Snippet_DoWhatever", "Do whatever you need to do to destroy this one final enemy unit!"), _locFile.Get("Snippet_DoWhatever_Completed", "Enemy down!"), enemyThree, 0.6f, null);
			killFinalStep.VoiceOver = new VoiceOver(voiceOverTrack, "kill final unit");
			AddInfo(_locFile.Get("Info_Completed", "Well done this tutorial is complete"), new VoiceOver(voiceOverTrack, "tutorial complete"));
		}

		/// <summary>
		/// Called repeatedly while the tutorial runs. Between the enemy spawn panel completing and
		/// the forgot-weapons panel completing, any switch to firing `On` is undone. For example,
		/// if the player turns weapons on during the targeting steps, the code turns them off,
		/// shows a red notice and plays the failure sound on each such update.
		/// </summary>
		public override void RunUpdate()
		{
			if (_enemySpawnStep.IsCompleted && !_enemySpawnStepFinishedActivateGuns.IsCompleted && IsInFiringMode(FiringType.On))
			{
				// Uses the static overload that changes only the firing state of the given
				// construct.
				TutorialFramework.SetAiStates(ConstructOfInterest, FiringType.Off);
				InfoStore.Add(_locFile.Get("Info_Activated", "<color=red>You activated AI weapon control- I've disabled it for now...</color>"));
				GUISoundManager.GetSingleton().PlayFailure();
			}
		}
	}
}
