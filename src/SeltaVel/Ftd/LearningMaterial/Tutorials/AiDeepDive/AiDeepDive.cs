/*
 * Scripts a guided tutorial that spawns a small aircraft construct with no AI settings and walks
 * the player through configuring the first AI mainframe node on it: a bombing behaviour, altitude
 * adjustments, a plane manoeuvre routine and the roll, pitch and yaw PID controllers.
 * BanOperationsAndFlagCommensurateUis locks down menus and clipboard operations before the run.
 * InitialiseTutorial builds the ordered list of info and step snippets, where each step has a
 * completion predicate that reads the live AI settings or the set of open GUIs, and most have
 * OnStart and OnFinish hooks that highlight one UI element and then clear the highlight. The
 * helper properties AiNodeOfInterest, BombingRun, Manoeuvre and MainUi are re-evaluated on every
 * read, so predicates always see current state. RunUpdate pins the popped-up editor window and,
 * until the _ended snippet completes, holds the camera behind the construct and closes the map and
 * fleet menus.
 */
using System.Linq;
using SeltaVel.Ai;
using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ai.Modules.Behaviour.Examples.Ftd;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ai.Modules.Manoeuvre.Examples.Ftd;
using SeltaVel.Ai.Uis;
using SeltaVel.Core.Help;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Effects.Cameras;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.HUD;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;
using SeltaVel.Blocks.Ai;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.AiDeepDive
{
	/// <summary>
	/// Overrides three TutorialFramework hooks; RunUpdate dereferences _ended and
	/// ConstructOfInterest without checks, so InitialiseTutorial must have run, and in non-script
	/// mode spawned the construct, before RunUpdate is first called.
	/// </summary>
	public class AiDeepDive : TutorialFramework
	{
		/// <summary>
		/// Localisation file shared by every snippet text below; each Get or Format call passes a
		/// key together with English text, so renaming a key changes which entry is looked up
		/// rather than the wording shown in code.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Tutorial_AIDeepDive");

		/// <summary>
		/// Holds the step that moves the player to the PID tab; its OnStart closes any popped-up
		/// window and resizes the main AI window.
		/// </summary>
		private TutorialSnippet _controlTab;

		/// <summary>
		/// Info snippet that marks the end of the guided part; RunUpdate stops taking over the
		/// camera and closing menus once this snippet reports IsCompleted.
		/// </summary>
		private TutorialSnippet _ended;

		/// <summary>
		/// Blocks the game menu, grid menu, block selection and the copy, cut, paste and
		/// select-my-blocks operations, turns avatar damage off, and adds the six AI-related GUI
		/// types to the tutorial viewer's ComensurateUiTypes list.
		/// </summary>
		public override void BanOperationsAndFlagCommensurateUis()
		{
			TutorialSettings.Stop.This(Operation.GameMenuAccess);
			TutorialSettings.Stop.This(Operation.GridMenu);
			TutorialSettings.Stop.This(Operation.BlockSelection);
			TutorialSettings.Stop.This(Operation.SelectMyBlocks);
			TutorialSettings.Stop.This(Operation.Paste);
			TutorialSettings.Stop.This(Operation.Cut);
			TutorialSettings.Stop.This(Operation.Copy);
			// This changes the common settings on the instance header, so it applies to the whole
			// instance for this run, not only to the spawned construct.
			InstanceSpecification.i.Header.CommonSettings.AvatarDamage = AvatarDamage.Off;
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(FleetControlGUI));
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(AiControlUi));
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(VehicleAiUi));
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(AddBehaviourWindow));
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(AddManeouvre));
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(VariableControllerUi));
		}

		/// <summary>
		/// Returns the first AI node on the construct of interest, or null when it has none; none
		/// of the callers test for null before reading Master, so the spawned blueprint must carry
		/// at least one AI mainframe node.
		/// </summary>
		public AiNode AiNodeOfInterest
		{
			get
			{
				return base.ConstructOfInterest.NodeSets.AiNodes.Nodes.FirstOrDefault();
			}
		}

		public FtdAerial BombingRun
		{
			get
			{
				// The selected behaviour comes back through the out parameter; both "nothing
				// selected" and "a behaviour of another type" give null here, so predicates
				// written as BombingRun?.X == value read false in either case.
				AiNodeOfInterest.Master.Pack.GetSelectedBehaviour(out IBehaviour value);
				if (value != null)
				{
					if (value is FtdAerial result)
					{
						return result;
					}
					return null;
				}
				return null;
			}
		}

		/// <summary>
		/// Same pattern as BombingRun, but for the selected manoeuvre: null unless the selection is
		/// an FtdAerialMovement.
		/// </summary>
		public FtdAerialMovement Manoeuvre
		{
			get
			{
				AiNodeOfInterest.Master.Pack.GetSelectedManoeuvre(out IManoeuvre value);
				if (value != null)
				{
					if (value is FtdAerialMovement result)
					{
						return result;
					}
					return null;
				}
				return null;
			}
		}

		private VehicleAiUi MainUi
		{
			get
			{
				// Scans the active GUIs for one whose runtime type is exactly VehicleAiUi, so a
				// subclass would not match; yields null while that window is closed, which is why
				// the tab predicates test MainUi before indexing its Windows.
				return GuiDisplayer.GetSingleton().ActiveGuis.FirstOrDefault(t => ((object)t).GetType() == typeof(VehicleAiUi)) as VehicleAiUi;
			}
		}

		/// <summary>
		/// Appends snippets in the order the player sees them, so moving a block of AddInfo or
		/// AddStep calls changes the running order. Most steps follow one pattern: AddStep takes
		/// the instruction text, the completion text and a predicate, then OnStart flags a UI
		/// object by id, OnFinish calls Flag.None, and VoiceOver names a label on the shared track.
		/// </summary>
		public override void InitialiseTutorial()
		{
			VoiceOverTrack voiceOverTrack = null;
			TutorialSnippet info;
			// In JustScript mode nothing is spawned, ConstructOfInterest is not assigned here and
			// voiceOverTrack stays null, so every VoiceOver below is built with a null track.
			if (!JustScript)
			{
				// Spawns the built-in blueprint at the origin for the player's team and marks it
				// as the player's; every AI property read in this class goes through this
				// construct.
				base.ConstructOfInterest = base.SpawnFromBuiltInFolder("Guides/Duster for AI", Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam, makeMine: true);
				// Both MakeVehicleImmortal and AllowDamage = false are applied, which matches the
				// later info telling the player the plane will be made invincible during the
				// fight.
				MakeVehicleImmortal();
				base.ConstructOfInterest.SettingsRestricted.AllowDamage = false;
				// Resource ring at the origin; the player avatar is placed 50 units above the same
				// point.
				SpawnResourceRing(new Vector3(0f, 0f, 0f));
				PlayerSetupBase playerSetup = SpawnPlayer(new Vector3(0f, 50f, 0f));
				// One shared voice-over track; each VoiceOver below passes this track with a label
				// string such as "cam" or "intro".
				voiceOverTrack = new VoiceOverTrack("R_VoiceOvers/AiDeepDive/clip", "R_VoiceOvers/AiDeepDive/Label Track");
			}
			AddInfo(_locFile.Get("Info_DurationOfThisTutorial", "I've taken control of the camera for the duration of this tutorial."), new VoiceOver(voiceOverTrack, "cam"));
			AddInfo(_locFile.Get("Info_UnderstandTheseFundamentalsYoull", "In this tutorial we will learn about setting up an AI for a fighter plane from scratch. If you understand these fundamentals you'll have no problem using these skills to automate any vehicle type you like"), new VoiceOver(voiceOverTrack, "intro"));
			AddInfo(_locFile.Get("Info_DeepwaterGuardDusterHas", "A version of the Deepwater Guard Duster has been spawned. I've stripped out it's AI behaviours, AI maneouvres and PID controls. We're going to add them back in."), new VoiceOver(voiceOverTrack, "duster"));
			// Completes as soon as an AiControlUi window is showing, whichever way it was opened.
			TutorialSnippet controlInterfaceStep = AddStep(_locFile.Get("Step_AiMainframeInterfaceIs", "One easy way to access the AI mainframe interface is via the  <<AI Control>> interface. We can open this by pressing C. Press C now."), _locFile.Get("Step_AiMainframeInterfaceIs_Completed", "AI Control interface opened using C"), () => GuiDisplayer.GetSingleton().IsTypeShowing(typeof(AiControlUi)));
			controlInterfaceStep.VoiceOver = new VoiceOver(voiceOverTrack, "control interface");
			TutorialSnippet openMainframeStep = AddStep(_locFile.Get("Step_InThisInterface", "In this interface we have a quick way of toggling between AI behaviours, or toggling weapons on and off, that kind of thing. We want to transition into the AI mainframe interface and we do that by clicking  the <<on Duster for AI(Husk)>> button."), _locFile.Get("Step_InThisInterface_Completed", "Main AI interface brought up"), () => GuiDisplayer.GetSingleton().IsTypeShowing(typeof(VehicleAiUi)));
			// Highlights the object with id "AI0" while the player looks for the mainframe button;
			// OnFinish clears all flags so the highlight does not carry into the next step.
			openMainframeStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("AI0");
			};
			openMainframeStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			openMainframeStep.VoiceOver = new VoiceOver(voiceOverTrack, "open mainframe");
			AddInfo(_locFile.Get("Info_OpensUpIsCalledBehaviours", "The first tab that opens up is called <<Behaviours>>. It's here we add behaviours to the AI. A behaviour can be very complex but fundamentally all it does is tell the manoeuvre where to go, and what direction to face when it gets there. A position, and a direction."), new VoiceOver(voiceOverTrack, "behaviours"));
			AddInfo(_locFile.Get("Info_OneFreeBehaviourSlot", "Each mainframe gives one free behaviour slot. We have the ability to add up to 3 behaviours as we have two <<Additional Routine Cards>> placed into card slots on the the mainframe."), new VoiceOver(voiceOverTrack, "slots"));
			TutorialSnippet addBehaviourStep = AddStep(_locFile.Get("Step_LetsAddABehaviour", "Let's add a behaviour now. Click the Add behaviour button"), _locFile.Get("Step_LetsAddABehaviour_Completed", "We're in the add behaviour menu now."), () => GuiDisplayer.GetSingleton().IsTypeShowing(typeof(AddBehaviourWindow)));
			addBehaviourStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("add behaviour");
			};
			addBehaviourStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			addBehaviourStep.VoiceOver = new VoiceOver(voiceOverTrack, "add behaviour");
			// EnsureSomethingSelected runs before the selection is read, so the check looks at the
			// pack's selection after that call; the step completes only when the selected
			// behaviour is an FtdAerial.
			TutorialSnippet aerialBombingStep = AddStep(_locFile.Get("Step_AerialBombingBehaviourIn", "Let's add the <<Aerial bombing>> behaviour in"), _locFile.Get("Step_AerialBombingBehaviourIn_Completed", "Aerial bombing added"), delegate
			{
				AiNodeOfInterest.Master.Pack.EnsureSomethingSelected();
				AiNodeOfInterest.Master.Pack.GetSelectedBehaviour(out IBehaviour value);
				if (value != null)
				{
					return value is FtdAerial;
				}
				return false;
			});
			aerialBombingStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("23c0085f-5daf-4056-856f-3afd3d6ecd3d");
			};
			aerialBombingStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			aerialBombingStep.VoiceOver = new VoiceOver(voiceOverTrack, "aerial bombing");
			AddInfo(_locFile.Get("Info_ALoadOfSettings", "You'll notice that the <<Aerial UI editor>> has opened up with a load of settings you can chose from."), new VoiceOver(voiceOverTrack, "behaviour settings window"));
			// Exact float comparison: the flyover height must hold 50 exactly. If no FtdAerial is
			// selected, BombingRun is null, the lifted comparison null == 50f is false, and the
			// step stays open.
			TutorialSnippet flyoverHeightStep = AddStep(_locFile.Get("Step_LetsSetFlyoverHeight", "The key to success with AI is taking the time to adjust at each step. Let's set <<Flyover height to 50m>>. This will mean we always pass over at least 50m above the target."), _locFile.Get("Step_LetsSetFlyoverHeight_Completed", "Flyover height set"), () => BombingRun?.FlyoverHeight.Us == 50f);
			flyoverHeightStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("flyover");
			};
			flyoverHeightStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			flyoverHeightStep.VoiceOver = new VoiceOver(voiceOverTrack, "flyover");
			// Only the Upper end of BombingRunRangeBracket is checked; the Lower end is left at
			// whatever value it already has.
			TutorialSnippet beginAttackRunStep = AddStep(_locFile.Get("Step_FlyHalfAKilometer", "Now set the <<Begin attack run when beyond>> to <<500m>>. That means we will disengage and fly half a kilometer away before we return for another pass. That'll give us time to reload our missiles and bomb."), _locFile.Get("Step_FlyHalfAKilometer_Completed", "Attack run distance set"), () => BombingRun?.BombingRunRangeBracket.Upper == 500f);
			beginAttackRunStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("begin attack");
			};
			beginAttackRunStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			beginAttackRunStep.VoiceOver = new VoiceOver(voiceOverTrack, "begin attack run");
			// The adjustments tab is detected by comparing the first window's current screen with
			// the screen at index 1 of AllScreens, so this check depends on the order of that
			// list; a closed main window reads as not done.
			TutorialSnippet adjustmentsTabStep = AddStep(_locFile.Get("Step_LetsMoveOn", "That'll do for now. Let's move on to the adjustments tab."), _locFile.Get("Step_LetsMoveOn_Completed", "Adjustments tab opened..."), delegate
			{
				if (MainUi != null)
				{
					return MainUi.Windows[0].Screen == MainUi.Windows[0].AllScreens[1];
				}
				return false;
			});
			adjustmentsTabStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("ADJTAB");
			};
			adjustmentsTabStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			adjustmentsTabStep.VoiceOver = new VoiceOver(voiceOverTrack, "adjustments tab");
			AddInfo(_locFile.Get("Info_EnsureASubmarineStaysUnderwater", "The importance of the adjustments tab cannot be overstated. It's here that the waypoints from the behaviour are adjusted before they reach the manoeuvre phase. If you want to ensure a submarine stays underwater, or a plane stays away from land, water and space then this is where you must do that."), new VoiceOver(voiceOverTrack, "adjustments info"));
			// Compares the adjustment's altitude reference type with AltRefType.Air; this reads
			// AiNodeOfInterest directly, with no null guard.
			TutorialSnippet inAirStep = AddStep(_locFile.Get("Step_UnderSelectVehicleType", "First let's ensure that under <<Select vehicle type>> we put it to <<In Air>>. This is extremely important that we do this for planes, or they will try and course correct to avoid land and shipping, rather than flying over it."), _locFile.Get("Step_UnderSelectVehicleType_Completed", "Air type selected"), () => AiNodeOfInterest.Master.Pack.Adjustments.AltReferenceType.Us == AltRefType.Air);
			inAirStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("vehicle type");
			};
			inAirStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			inAirStep.VoiceOver = new VoiceOver(voiceOverTrack, "in air");
			// The info text gives the order the adjuster applies: clamp to maximum altitude first,
			// then raise above land, then raise above water. The next three steps set those limits
			// to 400, 50 and 30.
			AddInfo(_locFile.Get("Info_MetersAboveLand", "Now let's set the altitude preferences. One of the most important things we need to do. The AI takes the position that the behaviour gives it and adjusts it to be no higher than maximum altitude X. Then we adjust that position be at least Y meters above land, then further adjusts the position to ensure it is at least Z meters above water."), new VoiceOver(voiceOverTrack, "alt preferences"));
			// Exact equality on MaximumAltitude.Us, so 400 must be entered exactly; the two
			// following steps check MinimumAltitudeAboveLand for 50 and MinimumAltitudeAboveWater
			// for 30 in the same way.
			TutorialSnippet maxAltitudeStep = AddStep(_locFile.Get("Step_PlaneBelow400M", "Let's keep the plane <<below 400m>>... set maximum altitude to 400."), _locFile.Get("Step_PlaneBelow400M_Completed", "...less than 400m"), () => AiNodeOfInterest.Master.Pack.Adjustments.MaximumAltitude.Us == 400f);
			maxAltitudeStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("max alt");
			};
			maxAltitudeStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			maxAltitudeStep.VoiceOver = new VoiceOver(voiceOverTrack, "max alt");
			TutorialSnippet minAltitudeOverLandStep = AddStep(_locFile.Get("Step_LetsNotFly50AboveLand", "Let's not fly less than <<50m above land>>... Set Min. altitude above land to 50"), _locFile.Get("Step_LetsNotFly50AboveLand_Completed", "...50m above land"), () => AiNodeOfInterest.Master.Pack.Adjustments.MinimumAltitudeAboveLand.Us == 50f);
			minAltitudeOverLandStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("above land");
			};
			minAltitudeOverLandStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			minAltitudeOverLandStep.VoiceOver = new VoiceOver(voiceOverTrack, "min land");
			TutorialSnippet minAltitudeOverWaterStep = AddStep(_locFile.Get("Step_LetsNotFly30AboveWater", "Let's not fly less than <<30m above water>>... Set Min. altitude above water to 30"), _locFile.Get("Step_LetsNotFly30AboveWater_Completed", "...30m above water"), () => AiNodeOfInterest.Master.Pack.Adjustments.MinimumAltitudeAboveWater.Us == 30f);
			minAltitudeOverWaterStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("above water");
			};
			minAltitudeOverWaterStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			minAltitudeOverWaterStep.VoiceOver = new VoiceOver(voiceOverTrack, "min water");
			// Same screen test as the adjustments tab, using AllScreens index 2 for the manoeuvre
			// tab.
			TutorialSnippet manoeuvreTabStep = AddStep(_locFile.Get("Step_LetsMoveOn2", "Now let's move on to the manoeuvre tab"), _locFile.Get("Step_LetsMoveOn2_Completed", "...manoeuvre tab"), delegate
			{
				if (MainUi != null)
				{
					return MainUi.Windows[0].Screen == MainUi.Windows[0].AllScreens[2];
				}
				return false;
			});
			manoeuvreTabStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("MANTAB");
			};
			manoeuvreTabStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			manoeuvreTabStep.VoiceOver = new VoiceOver(voiceOverTrack, "man tab");
			AddInfo(_locFile.Get("Info_YawLeft/RightPropulsionAxesOf", "On the manoeuvre tab we select the manoeuvre routine we want the vehicle to use. Each type of vehicle has a manoeuvre routine which is most appropriate for it. The manoeuvre routine takes the adjusted waypoint coming from the behaviour via the adjuster and tries to manoeuvre the vehicle to that waypoint by making calls to the forward/backward, strafe left/right, hover up/down, roll left/right, pitch up/down and yaw left/right propulsion axes of the vehicle. The jets/control surfaces/propellers etc can be set up to respond when these axes are stimulated by the AI (or by the player)."), new VoiceOver(voiceOverTrack, "man info"));
			AddInfo(_locFile.Get("Info_NoBehaviourRoutine", "You can have as many maneouvres as you like. A vehicle without a manoeuvre routine will not move at all. A vehicle with a manovure routine but no behaviour routine can be manually ordered around, but will never fight autonomously."), new VoiceOver(voiceOverTrack, "man count"));
			// Detects the add-manoeuvre window by its type, AddManeouvre, which is also registered
			// in BanOperationsAndFlagCommensurateUis.
			TutorialSnippet addManoeuvreStep = AddStep(_locFile.Get("Step_AddAManoeuvreRoutine", "We will add a manoeuvre routine. Click the <<Add maneouvre>> button."), _locFile.Get("Step_AddAManoeuvreRoutine_Completed", "Add maneouvre interface opened"), () => GuiDisplayer.GetSingleton().IsTypeShowing(typeof(AddManeouvre)));
			addManoeuvreStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("add manoeuvre");
			};
			addManoeuvreStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			addManoeuvreStep.VoiceOver = new VoiceOver(voiceOverTrack, "add manoeuvre button");
			// Same pattern as the behaviour check: selection is ensured first, then the step
			// completes only when the selected manoeuvre is an FtdAerialMovement.
			TutorialSnippet planeManoeuvreStep = AddStep(_locFile.Get("Step_AirplaneMovementRoutineWritten", "Add the <<Plane>> manoeuvre routine. There is also an <<Airplane movement>> routine written by another developer but we will use <<Plane>> for this example."), _locFile.Get("Step_AirplaneMovementRoutineWritten_Completed", "Plane maneouvre added"), delegate
			{
				AiNodeOfInterest.Master.Pack.EnsureSomethingSelected();
				AiNodeOfInterest.Master.Pack.GetSelectedManoeuvre(out IManoeuvre value);
				if (value != null)
				{
					return value is FtdAerialMovement;
				}
				return false;
			});
			planeManoeuvreStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("e5968a61-59a3-428b-87f4-ef9fff7fc1b3");
			};
			planeManoeuvreStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			planeManoeuvreStep.VoiceOver = new VoiceOver(voiceOverTrack, "plane man");
			AddInfo(_locFile.Get("Info_InAutoMode", "The plane now springs into action. It's in AUTO mode which means it's executing it's behaviour. But because there are no enemies the behaviour is bypassed and it will just circle it's last waypoint, which is it's spawn point."), new VoiceOver(voiceOverTrack, "springs"));
			AddInfo(_locFile.Get("Info_LotsOfSettings", "Now we see the customisation for the manoeuvre routine... like the behaviour there are lots of settings we want to get right."), new VoiceOver(voiceOverTrack, "man editor"));
			// AngleBeforeTurnAndRollUse is a range; this step requires its Lower end to be 0, and
			// the next step requires its Upper end to be 30 on the same field.
			TutorialSnippet alwaysTurnStep = AddStep(_locFile.Get("Step_AntiSurfacePlane", "We are an anti-surface plane, with missiles and a large bomb. So we want to point directly at our target. Set <<Start turning when the angle deviation is over>> to 0° to ensure that we are constantly maintaining the bearing to the target."), _locFile.Get("Step_AntiSurfacePlane_Completed", "Always turning..."), () => Manoeuvre?.AngleBeforeTurnAndRollUse.Lower == 0f);
			alwaysTurnStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("lower angle");
			};
			alwaysTurnStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			alwaysTurnStep.VoiceOver = new VoiceOver(voiceOverTrack, "always turn");
			TutorialSnippet bankingStep = AddStep(_locFile.Get("Step_ContinueABankingTurn", "As we are an agile plane with ailerons and a rudder we want to be able to do banking turns, but only when we need to turn by a large angle. Set <<Roll to turn if angle deviation is over>> to 30° to ensure that if we are more than 30° away from our desired heading we start (or continue) a banking turn."), _locFile.Get("Step_ContinueABankingTurn_Completed", "Roll to turn above 30°..."), () => Manoeuvre?.AngleBeforeTurnAndRollUse.Upper == 30f);
			bankingStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("upper angle");
			};
			bankingStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			bankingStep.VoiceOver = new VoiceOver(voiceOverTrack, "banking");
			// RollToExtremeAngle must be exactly 85 for the step to complete.
			TutorialSnippet maxBankAngleStep = AddStep(_locFile.Get("Step_ClimbABitWhilst", "We don't want to ditch when we do a banking turn, so limit the maximum roll angle to 85°, which will mean we climb a bit whilst doing a turn."), _locFile.Get("Step_ClimbABitWhilst_Completed", "Never rolling more than 85°..."), () => Manoeuvre?.RollToExtremeAngle.Us == 85f);
			maxBankAngleStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("max roll");
			};
			maxBankAngleStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			maxBankAngleStep.VoiceOver = new VoiceOver(voiceOverTrack, "max bank angle");
			// With no plane manoeuvre selected, Manoeuvre?.IsUsingVelocityInsteadOfForward.Us is a
			// null bool?, and null == false is false in C#. The step therefore completes only when
			// a plane manoeuvre exists and the option is off.
			TutorialSnippet useVelocityStep = AddStep(_locFile.Get("Step_KeepingAHeavyVehicle", "Our plane is nimble and we want to be sure we are pointing directly at our target, so untoggle the <<use velocity instead of forward>> option. This option can be useful for keeping a heavy vehicle without natural lift on track, but you should only use it if you are sure it is helping."), _locFile.Get("Step_KeepingAHeavyVehicle_Completed", "Using forward only"), () => Manoeuvre?.IsUsingVelocityInsteadOfForward.Us == false);
			useVelocityStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("use velocity instead");
			};
			useVelocityStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			useVelocityStep.VoiceOver = new VoiceOver(voiceOverTrack, "use velocity");
			// WanderDistance must be exactly 250; the following step checks OrderReachedThreshold
			// for exactly 50 in the same way.
			TutorialSnippet wanderDistanceStep = AddStep(_locFile.Get("Step_OurPlaneIsIdling", "When our plane is idling before or after combat it will typically try to reach the last position it was ordered to, or the position it was spawned in at. When doing this, or when following manual waypoints, we don't want the plane to perform endless really tight spirals around these waypoints. Increase <<wander distance>> to 250m to allow the plane to spread it's wings a bit."), _locFile.Get("Step_OurPlaneIsIdling_Completed", "Wander distance 250m"), () => Manoeuvre?.WanderDistance.Us == 250f);
			wanderDistanceStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("wander distance");
			};
			wanderDistanceStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			wanderDistanceStep.VoiceOver = new VoiceOver(voiceOverTrack, "wander distance");
			TutorialSnippet orderCompleteStep = AddStep(_locFile.Get("Step_OrderCompleteDistance", "The order complete distance can be adjusted to 50m to stop the plane needing to directly hit the waypoints it's moving to. This isn't essential, but it will help a bit when following a long chain of manual waypoints."), _locFile.Get("Step_OrderCompleteDistance_Completed", "Order complete distance set to 50m"), () => Manoeuvre?.OrderReachedThreshold.Us == 50f);
			orderCompleteStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("order reached");
			};
			orderCompleteStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			orderCompleteStep.VoiceOver = new VoiceOver(voiceOverTrack, "order complete");
			// PID tab detection uses AllScreens index 4 on the first window of the main AI UI.
			_controlTab = AddStep(_locFile.Get("Step_PidTab", "Now we head to the PID tab. I'm going to re-arrange the UI for you a bit now."), _locFile.Get("Step_PidTab_Completed", "... PID tab"), delegate
			{
				if (MainUi != null)
				{
					return MainUi.Windows[0].Screen == MainUi.Windows[0].AllScreens[4];
				}
				return false;
			});
			// MainUi is dereferenced without a null check, so the main AI window must still be
			// open when this step starts, as it is after the manoeuvre steps. The main window is
			// shrunk to 500 by 300 at (10, 10), spanning x 10 to 510; RunUpdate places any
			// popped-up window at x 660, width 600, so the two panels sit side by side without
			// overlapping.
			_controlTab.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("PIDTAB");
				if (MainUi._poppedUp != null)
				{
					MainUi._poppedUp.Windows[0].CloseWindow();
				}
				MainUi.Windows[0].SetSizeAndPosition(new ScaledRectangle(10f, 10f, 500f, 300f));
			};
			_controlTab.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			_controlTab.VoiceOver = new VoiceOver(voiceOverTrack, "PID tab");
			AddInfo(_locFile.Get("Info_PlaneGoingBerserk", "The plane is going pretty berserk. It's struggling to control itself, constantly overcompensating and oscillating. The PID tab is where we fix this."), new VoiceOver(voiceOverTrack, "pid tab info"));
			AddInfo(_locFile.Get("Info_SolutionIs", "The solution is to enable the use of our 3 AI PID blocks for roll, pitch and yaw. Note that I've already placed the 3 required AI PID blocks on the plane for us."), new VoiceOver(voiceOverTrack, "3 blocks"));
			AddInfo(_locFile.Get("Info_ProportionalIntegralDerivative", "A PID system stands for <<proportional>>, <<integral>> and <<derivative>>. These systems allow the plane to compensate not just for the current error in, for example, roll, but also the future error (derivative) and the accumulated past error (integral). We will not be using the integral term in this tutorial. It's never strictly essential to stable flight and often makes things worse."), new VoiceOver(voiceOverTrack, "pid defintion"));
			// Completes when the roll controller's PidAvailability reports Okay; the pitch and yaw
			// steps that follow test their own controllers the same way.
			TutorialSnippet rollControllerOnStep = AddStep(_locFile.Get("Step_EnableRollController", "Toggle the enabled button for the <<Roll controller>> and watch as the plane becomes a bit more steady"), _locFile.Get("Step_EnableRollController_Completed", "roll PID active"), () => AiNodeOfInterest.Master.Common.RollControl.PidAvailability.Okay);
			rollControllerOnStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("roll enable");
			};
			rollControllerOnStep.VoiceOver = new VoiceOver(voiceOverTrack, "roll on");
			TutorialSnippet pitchControllerOnStep = AddStep(_locFile.Get("Step_EnablePitchController", "Toggle the enabled button for the <<Pitch controller>> and watch as the plane becomes a bit more steady"), _locFile.Get("Step_EnablePitchController_Completed", "pitch PID active"), () => AiNodeOfInterest.Master.Common.PitchControl.PidAvailability.Okay);
			pitchControllerOnStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("pitch enable");
			};
			pitchControllerOnStep.VoiceOver = new VoiceOver(voiceOverTrack, "pitch on");
			TutorialSnippet yawControllerOnStep = AddStep(_locFile.Get("Step_EnableYawController", "Toggle the enabled button for the <<Yaw controller>> and watch as the plane becomes a bit more steady"), _locFile.Get("Step_EnableYawController_Completed", "yaw PID active"), () => AiNodeOfInterest.Master.Common.YawControl.PidAvailability.Okay);
			yawControllerOnStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("yaw enable");
			};
			yawControllerOnStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			yawControllerOnStep.VoiceOver = new VoiceOver(voiceOverTrack, "yaw on");
			// Completes only when a PID editor window for the pitch axis is open; an editor for
			// another axis does not count.
			TutorialSnippet editPidsStep = AddStep(_locFile.Get("Step_PlaneIsJerkingUp", "Now we are going to go into these PIDs and edit them to increase the stability. We will start with the pitch controller as the plane is jerking up and down."), _locFile.Get("Step_PlaneIsJerkingUp_Completed", "Pitch controller open"), () => PidTabOpen(UiPidType.Pitch));
			editPidsStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("pitch edit");
			};
			editPidsStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			editPidsStep.VoiceOver = new VoiceOver(voiceOverTrack, "edit pids");
			// The defaults described here (gain 0.1, derivative time 1.5 s) are what the player
			// sees before the tuning steps below change them.
			AddInfo(_locFile.Get("Info_ADerivativeTimeOf1", "PIDs default to a gain of 0.1, an integral time so high that the integral is effectively ignored, and a derivative time of 1.5 seconds."), new VoiceOver(voiceOverTrack, "default pid"));
			AddInfo(_locFile.Get("Info_StartingWithDerivative", "Starting with the derivative.. that means we predict what the pitch will be in 1.5 seconds and correct for that. If set correctly this will avoid us overshooting. If we over-do it, it will stop us reaching our target in a timely manner."), new VoiceOver(voiceOverTrack, "derivative 1"));
			AddInfo(_locFile.Get("Info_PitchUp/DownControlAxis", "We can see from the graph that the blue line, which is the output sent to the pitch up/down control axis, is spiking between maximum and minimum very quickly. This isn't good. it's making us quite unstable and if we were using jets then we'd be wasting a lot of materials running them on full power. So the blue line is showing us that we have an issue."), new VoiceOver(voiceOverTrack, "pitch blue line"));
			AddInfo(_locFile.Get("Info_PerformABankingTurn", "The green line is showing error in pitch between the pitch the vehicle is at, and the pitch it wants to be at. We want the green line to always be zero. When it jumps away from zero that means the aircraft is demanding a different pitch, to control altitude or perform a banking turn. We need to tune the system so that the green line returns to zero as quickly as possible with the minimum of fuss."), new VoiceOver(voiceOverTrack, "pitch green line"));
			// kD is the field the text calls the derivative time; the check is exact, so it must
			// hold 0.1f.
			TutorialSnippet pitchDerivativeStep = AddStep(_locFile.Get("Step_OurPitchingMotionVeryQuickly", "This little plane is so nimble that we can start or stop our pitching motion very quickly. That means we only need to correct for the predicted pitch a very short time in the future to avoid overshooting the desired pitch and oscillating. Let's set the derivative time to 0.1 seconds."), _locFile.Get("Step_OurPitchingMotionVeryQuickly_Completed", "pitch derivative time to 0.1s"), () => AiNodeOfInterest.Master.Common.PitchControl.Pid.kD.Us == 0.1f);
			pitchDerivativeStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("kD");
			};
			pitchDerivativeStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			pitchDerivativeStep.VoiceOver = new VoiceOver(voiceOverTrack, "pitch 0.1");
			AddInfo(_locFile.Get("Info_OutputHugelyReducing", "We should now see the blue line (the output) hugely reducing and the green line should stay at zero far better."), new VoiceOver(voiceOverTrack, "pitch result"));
			AddInfo(_locFile.Get("Info_PreviousAccumulatedErrors", "The integral term can usually be ignored. It corrects for previous accumulated errors, and as such might be good for helping to stabilize a plane that is unbalanced and constantly pulling up or down, or correcting the hovering altitude of a vehicle falling due to gravity."), new VoiceOver(voiceOverTrack, "integral ignored"));
			AddInfo(_locFile.Get("Info_GainTermIsAMultiplier", "The gain term is a multiplier for the output. It's fine on 0.1 for this vehicle but for some other vehicles you might want to reduce it even further"), new VoiceOver(voiceOverTrack, "gain"));
			// Uses the same predicate as the step that first opened the main AI window: it
			// completes once VehicleAiUi is reported as showing.
			TutorialSnippet closePitchPidStep = AddStep(_locFile.Get("Step_CloseThisPID", "Let's close this PID UI down for now..."), _locFile.Get("Step_CloseThisPID_Completed", "Pitch PID UI closed"), () => GuiDisplayer.GetSingleton().IsTypeShowing(typeof(VehicleAiUi)));
			closePitchPidStep.VoiceOver = new VoiceOver(voiceOverTrack, "close pid 1");
			closePitchPidStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("close");
			};
			closePitchPidStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			// Same check as the pitch editor step, but for UiPidType.Yaw.
			TutorialSnippet openYawEditorStep = AddStep(_locFile.Get("Step_YawPidEditor", "Now open up the yaw PID editor"), _locFile.Get("Step_YawPidEditor_Completed", "Yaw controller open"), () => PidTabOpen(UiPidType.Yaw));
			openYawEditorStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("yaw edit");
			};
			openYawEditorStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			openYawEditorStep.VoiceOver = new VoiceOver(voiceOverTrack, "open yaw editor");
			AddInfo(_locFile.Get("Info_TakesAVeryLongTime", "Once again we find that the derivative time is too high. When the AI wants to perform a significant yawing motion a large derivative time will dampen the response and increase the time it takes to turn. A vehicle can be ruined by having a derivative time that is too high. We can see that the derivative time is too high because every time the plane turns around the green line, which is the yaw error, builds jumps up and takes a very long time to go back to zero. Whilst this is happening we can see the output, which is the blue line, spiking high and low."), new VoiceOver(voiceOverTrack, "yaw derivative 1"));
			AddInfo(_locFile.Get("Info_GoalOfAPid", "What we want to see is the green line jump as the AI requests a new yaw angle, and then the blue output should jump to correct that error. The green line should move quickly to zero, possibly overshooting slightly, and then return to zero and stay there. That's the goal of a PID."), new VoiceOver(voiceOverTrack, "yaw derivative 2"));
			// The yaw derivative time is first set to 0 and then to 0.3 in the next step; each
			// step has its own exact check on YawControl.Pid.kD.Us.
			TutorialSnippet yawZeroStep = AddStep(_locFile.Get("Step_On0Seconds", "Let's try it on 0 seconds just to see what happens."), _locFile.Get("Step_On0Seconds_Completed", "yaw derivative time to 0"), () => AiNodeOfInterest.Master.Common.YawControl.Pid.kD.Us == 0f);
			yawZeroStep.OnStart = delegate
			{
				// The id "kD" is reused by the pitch, yaw and roll derivative steps, so each one
				// highlights the derivative field of whichever PID editor is open.
				TutorialSettings.Flag.ThisObject("kD");
			};
			yawZeroStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			yawZeroStep.VoiceOver = new VoiceOver(voiceOverTrack, "yaw 0");
			AddInfo(_locFile.Get("Info_BasicallyDisabledAll", "On zero seconds the derivative term is ignored and we see oscillations in the green line (which is the yaw error). Those oscillations will never go away as we have basically disabled all the useful functions of the PID.. so let's try another value."), new VoiceOver(voiceOverTrack, "yaw 0 result"));
			TutorialSnippet yawPointThreeStep = AddStep(_locFile.Get("Step_LetsTry03", "Let's try it on 0.3 seconds"), _locFile.Get("Step_LetsTry03_Completed", "yaw derivative time to 0.3"), () => AiNodeOfInterest.Master.Common.YawControl.Pid.kD.Us == 0.3f);
			yawPointThreeStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("kD");
			};
			yawPointThreeStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			yawPointThreeStep.VoiceOver = new VoiceOver(voiceOverTrack, "yaw 0.3");
			AddInfo(_locFile.Get("Info_QuicklyBroughtUnderControl", "On 0.3 seconds the oscillation is quite quickly brought under control. We're happy with that. Spend a while inspecting the graphs as the plane does turns to check you are happy with how to interpret the graphs..."), new VoiceOver(voiceOverTrack, "yaw 0.3 results"));
			// Completes once VehicleAiUi is reported as showing, the same test used after the
			// pitch editor.
			TutorialSnippet closeYawPidStep = AddStep(_locFile.Get("Step_CloseThisYawPID", "When you are ready let's close this yaw PID UI down..."), _locFile.Get("Step_CloseThisYawPID_Completed", "Yaw PID UI closed"), () => GuiDisplayer.GetSingleton().IsTypeShowing(typeof(VehicleAiUi)));
			closeYawPidStep.VoiceOver = new VoiceOver(voiceOverTrack, "close PID 2");
			closeYawPidStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("close");
			};
			closeYawPidStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			// Completes when a PID editor for UiPidType.Roll is open.
			TutorialSnippet rollEditorStep = AddStep(_locFile.Get("Step_RollPidEditor", "Now open up the roll PID editor"), _locFile.Get("Step_RollPidEditor_Completed", "Roll controller open"), () => PidTabOpen(UiPidType.Roll));
			rollEditorStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("roll edit");
			};
			rollEditorStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			rollEditorStep.VoiceOver = new VoiceOver(voiceOverTrack, "roll editor");
			AddInfo(_locFile.Get("Info_ActualRollOfOurAircraft", "The roll PID is being used in a different way. We now see a red line representing the roll angle the AI we want to go to. The green line is now the actual roll of our aircraft. The goal is for the green line to follow the red line. With a derivative time of 1 second we can see that the green line is not very good at following the red line, and the output, in blue, is all over the place."), new VoiceOver(voiceOverTrack, "roll 1"));
			// Exact check for 0.1 on RollControl.Pid.kD.Us.
			TutorialSnippet rollDerivativeStep = AddStep(_locFile.Get("Step_DerivativeTime", "Set the derivative time to 0.1 seconds"), _locFile.Get("Step_DerivativeTime_Completed", "roll derivative time to 0.1s"), () => AiNodeOfInterest.Master.Common.RollControl.Pid.kD.Us == 0.1f);
			rollDerivativeStep.VoiceOver = new VoiceOver(voiceOverTrack, "roll 0.1");
			rollDerivativeStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("kD");
			};
			rollDerivativeStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			AddInfo(_locFile.Get("Info_LetsMoveOn3", "The green line more much more closely follows the red request, and the blue output is nicely under control. Let's move on."), new VoiceOver(voiceOverTrack, "roll 0.1 result"));
			// Completes only when no GUI at all is showing, not just the AI windows.
			TutorialSnippet closeAllInterfacesStep = AddStep(_locFile.Get("Step_CloseDownAll", "Now close down down all the UIs "), _locFile.Get("Step_CloseDownAll_Completed", "UIs closed"), () => !GuiDisplayer.GetSingleton().IsAnyGUIShowing());
			closeAllInterfacesStep.VoiceOver = new VoiceOver(voiceOverTrack, "close all interfaces");
			closeAllInterfacesStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject("close");
			};
			closeAllInterfacesStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			AddInfo(_locFile.Get("Info_ActivatePathView", "In order to better understand what our AI is doing we can activate path view."), new VoiceOver(voiceOverTrack, "path view"));
			// Both texts substitute the key description of KeyInputsFtd.PoseAndDisplayPaths into
			// {0}. The fourth argument sets ShowMouseCursor to true, and that value alone
			// satisfies this step's completion predicate.
			TutorialSnippet middleClickStep = AddStep(_locFile.Format("Step_AllowActivationOfPathView", "To show the mouse cursor and allow activation of <<Path View>> you should press <<{0}>>. ", KeyDesc(KeyInputsFtd.PoseAndDisplayPaths)), _locFile.Format("Step_AllowActivationOfPathView_Completed", "Well done! Pressing <<{0}>> has shown your mouse cursor and extra options.", KeyDesc(KeyInputsFtd.PoseAndDisplayPaths)), () => StaticOptionsManager.ShowMouseCursor, delegate
			{
				StaticOptionsManager.ShowMouseCursor = true;
			});
			middleClickStep.VoiceOver = new VoiceOver(voiceOverTrack, "middle click");
			// Flags the object by the FtdUiDefs.Paths constant instead of a literal id; completes
			// when CommonUiThings.DisplayingPaths is true.
			TutorialSnippet activatePathViewStep = AddStep(_locFile.Get("Step_ActivatePathView", "Now activate path view"), _locFile.Get("Step_ActivatePathView_Completed", "Path view activated"), () => CommonUiThings.DisplayingPaths);
			activatePathViewStep.OnStart = delegate
			{
				TutorialSettings.Flag.ThisObject(FtdUiDefs.Paths);
			};
			activatePathViewStep.OnFinish = delegate
			{
				TutorialSettings.Flag.None();
			};
			activatePathViewStep.VoiceOver = new VoiceOver(voiceOverTrack, "activate path view");
			AddInfo(_locFile.Get("Info_PathViewActive", "With path view active we see the waypoint the plane is moving to, in purple, and we also see in green the exact point that the behaviour and adjuster has told the manoeuvre to go to"), new VoiceOver(voiceOverTrack, "path view info"));
			AddInfo(_locFile.Get("Info_WatchOurPlaneInAction", "Now we're going to spawn in an enemy and watch our plane in action. It's missiles are configured to fire when it is at close range. It has a focus on forwards detection to help it aim those missiles. It also has a bomb that it launches up and over when it is within range. It might take a few passed to score a direct hit on our target, but the plane should control itself well."), new VoiceOver(voiceOverTrack, "enemy spawn"));
			AddInfo(_locFile.Get("Info_APlanePerfectlyControls", "Note that when a plane perfectly controls itself it becomes a bit of an easy target... you'll be made invincible!"), new VoiceOver(voiceOverTrack, "invincible"));
			// This text is passed directly rather than looked up through _locFile.
			info = AddInfo("Here it comes!", new VoiceOver(voiceOverTrack, "here it comes"));
			// The wrapper is created now but filled only when the info snippet starts, so the kill
			// snippet, built during initialisation, can refer to an enemy that does not exist yet.
			ConstructWrap nessieWrap = new ConstructWrap();
			info.OnStart = delegate
			{
				// Spawn point: take the construct's forward, drop its vertical part, go 700 times
				// that vector ahead, then set height to 0. For a forward of (0, 0.6, 0.8) at (0,
				// 100, 0), the flattened forward is (0, 0, 0.8) and the enemy appears at (0, 0,
				// 560), so a climbing plane gets a shorter horizontal gap.
				Vector3 mainThreadPosition = base.ConstructOfInterest.MainThreadPosition;
				Vector3 mainThreadForward = base.ConstructOfInterest.MainThreadForward;
				mainThreadForward.y = 0f;
				mainThreadPosition += mainThreadForward * 700f;
				mainThreadPosition.y = 0f;
				// Spawns the Vanguard blueprint with a -90 degree yaw for the faction at index 1
				// and stores it in the wrapper used by the kill step.
				MainConstruct construct = SpawnFromBuiltInFolder("Neter/DWG/Vanguard", mainThreadPosition, Quaternion.Euler(0f, -90f, 0f), FactionSpecifications.i.GetFactionByIndex(1).Id);
				nessieWrap.Construct = construct;
			};
			// The predicate treats the enemy as killed once its centre of mass is below y = -15: a
			// centre at -20 passes, one at -10 does not.
			TutorialSnippet killVanguardStep = MakeSnippetForKillingConstruct(_locFile.Get("Snippet_Kill", "Kill the <<Vanguard>>"), _locFile.Get("Snippet_Kill_Completed", "Vanguard killed"), nessieWrap, 0.8f, (MainConstruct c) => c.CentreOfMass.y < -15f);
			killVanguardStep.VoiceOver = new VoiceOver(voiceOverTrack, "kill the vanguard");
			// Marks the end of the guided part; RunUpdate checks this snippet, so the camera is
			// released before the closing info snippets that follow.
			_ended = AddInfo(_locFile.Get("Info_EndOfTutorial", "We've reached the end of the tutorial now. I hope you've learned how the behaviour, the adjuster and the maneouvre parts of the AI interact and learned that the PID controllers can be used to stabilise your vehicles."), new VoiceOver(voiceOverTrack, "outcomes"));
			AddInfo(_locFile.Get("Info_ManoeuvreRoutine", "I recommend you learn to configure every manoeuvre routine so that you can pick the best one for your vehicle. Then learn what each of the behaviour routines do and how to configure them."), new VoiceOver(voiceOverTrack, "learn this"));
			AddInfo(_locFile.Get("Info_ThisIsAllTooComplex", "If this is all too complex for you you can always fall back on the simple plug and play AI cards which will get any vehicle going pretty easily."), new VoiceOver(voiceOverTrack, "plug and play"));
			AddInfo(_locFile.Get("Info_TheseWorkInBuildMode", "Note also that you can copy the settings from AI mainframe in a vehicle that has good AI and paste it into your own vehicle. CTRL+C and CTRL+V are the copy and paste keys, and these work in build mode."), new VoiceOver(voiceOverTrack, "copy paste"));
			AddInfo(_locFile.Get("Info_ThisTutorialIsComplete", "Well done, this tutorial is complete"), new VoiceOver(voiceOverTrack, "well done"));
		}

		/// <summary>
		/// First asks whether any VariableControllerUi is showing, then scans the active GUIs for
		/// one whose PidType matches; returns false when no editor is open or only editors for
		/// other axes are open.
		/// </summary>
		private bool PidTabOpen(UiPidType thePidType)
		{
			if (GuiDisplayer.GetSingleton().IsTypeShowing(typeof(VariableControllerUi)))
			{
				foreach (IGui_GuiSystem activeGui in GuiDisplayer.GetSingleton().ActiveGuis)
				{
					if (activeGui is VariableControllerUi variableControllerUi && variableControllerUi.PidType == thePidType)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The popped-up window is re-placed on every call, even after the tutorial ends;
		/// everything inside the _ended check stops once that snippet is completed.
		/// </summary>
		public override void RunUpdate()
		{
			if (MainUi != null && MainUi._poppedUp != null)
			{
				MainUi._poppedUp.Windows[0].SetSizeAndPosition(new ScaledRectangle(660f, 350f, 600f, 420f));
			}
			if (!_ended.IsCompleted)
			{
				// Closes the world map and fleet control menus immediately whenever they become
				// active, so the player cannot leave the scripted view before the end.
				if (WorldMap.Instance.MenuActive)
				{
					WorldMap.Instance.DeactivateGui(GuiDeactivateType.Immediate);
				}
				if (FleetControlGUI.Instance.MenuActive)
				{
					FleetControlGUI.Instance.DeactivateGui(GuiDeactivateType.Immediate);
				}
				// Sets the weapon slot to -1 on every call, overriding any slot the player selects
				// while the camera is held.
				ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(-1);
				// The camera is detached so its transform can be placed directly below, without
				// another controller moving it.
				ClientInterface.GetInterface().Get_I_world_cCameraControl().DetachCameraCompletely();
				Transform transformToMove = CameraManager.GetSingleton().TransformToMove;
				Vector3 mainThreadPosition = base.ConstructOfInterest.MainThreadPosition;
				Quaternion mainThreadRotation = base.ConstructOfInterest.MainThreadRotation;
				// Only the construct's heading is kept, so the camera offset does not swing
				// sideways or tip when the plane rolls into an 85 degree bank or pitches.
				mainThreadRotation = Angles.RemoveRollAndPitch(mainThreadRotation);
				// Camera sits 40 units behind and 20 above the construct in that heading-only
				// frame: a construct at (0, 100, 0) heading along +z puts the camera at (0, 120,
				// -40), looking back at (0, 100, 0).
				transformToMove.position = mainThreadPosition + mainThreadRotation * Vector3.back * 40f + mainThreadRotation * Vector3.up * 20f;
				transformToMove.LookAt(mainThreadPosition);
				// MouseLook is fetched from the camera transform and may be absent, so it is only
				// paused when present; pausing it on every call keeps mouse input from fighting
				// the placement above.
				MouseLook mouseLook = transformToMove.GetComponent<MouseLook>();
				if (mouseLook != null)
				{
					mouseLook.DisableForAFewFrames.Now();
				}
			}
		}
	}
}
