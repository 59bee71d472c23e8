/*
 * Runs a scripted tutorial on fleet controls: it spawns three boats that cannot be damaged, names
 * their forces and fleets, and then queues an ordered list of info pages and steps. Most steps
 * wait on a predicate that reads live game state, such as fleet membership, flagship status, force
 * state or game speed. The force fields and two snippet fields are set during InitialiseTutorial
 * and read later by the step closures and by RunUpdate. RunUpdate keeps Gamma selected while the
 * steps that reposition it and make it flagship are running.
 */
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.StrategicControls
{
	public class StrategicControlTutorial : TutorialFramework
	{
		/// <summary>
		/// Localisation file for every string in this tutorial; the second argument of each Get or
		/// Format call is the fallback text used with its key.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// The static constructor runs once per type before first use, so _locFile is loaded before
		/// any instance method reads it.
		/// </summary>
		static StrategicControlTutorial()
		{
			_locFile = Loc.GetFile("Tutorial_StrategicControl");
		}

		/// <summary>
		/// Marks the fleet interface and world map UI types in the viewer's commensurate list and
		/// stops the listed operations for the tutorial's start; Zoom is released again later by
		/// the step that introduces in-play and out-of-play forces.
		/// </summary>
		public override void BanOperationsAndFlagCommensurateUis()
		{
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(FleetControlGUI));
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(WorldMap));
			TutorialSettings.Stop.This(Operation.CreateFleets);
			TutorialSettings.Stop.This(Operation.Zoom);
			TutorialSettings.Stop.This(Operation.Camera);
			TutorialSettings.Stop.This(Operation.OrbitCam);
			TutorialSettings.Stop.This(Operation.FleetMove);
			TutorialSettings.Stop.This(Operation.EngineAccess);
			// Avatar damage is switched off in the common settings of the current instance header,
			// alongside the per-vehicle AllowDamage flags set when the boats are spawned.
			Planets.Instances.InstanceSpecification.i.Header.CommonSettings.AvatarDamage = Planets.Instances.Headers.AvatarDamage.Off;
		}

		/// <summary>
		/// Together with _gammaSelectedStart this marks a window of steps; RunUpdate enforces the
		/// Gamma selection only while the start snippet is completed and this end snippet is not.
		/// </summary>
		private TutorialSnippet _gammaSelectedEnd;

		/// <summary>
		/// The step that puts Gamma into fleet move mode; its completion opens the window in which
		/// Gamma must stay selected.
		/// </summary>
		private TutorialSnippet _gammaSelectedStart;

		/// <summary>
		/// force1, force2 and force3 hold the forces of Alpha, Beta and Gamma; they are assigned
		/// only in the !JustScript branch and are dereferenced by the step predicates and actions.
		/// </summary>
		private Force force1;

		private Force force2;

		private Force force3;

		/// <summary>
		/// Builds the whole tutorial in display order; each AddStep gets the instruction text, the
		/// completion text, a predicate polled to decide completion and, in some cases, a delegate
		/// that makes the same change directly.
		/// </summary>
		public override void InitialiseTutorial()
		{
			// Coloured localised phrase inserted through Format into each instruction that points
			// at a highlighted button.
			string FlasingRed = _locFile.Get("String_Flashing", "<color=red>flashing red</color>");
			// These stay null when JustScript is set, so only the text and voice-over cues are
			// built and VoiceOver receives a null track.
			VoiceOverTrack track = null;
			MainConstruct alpha = null;
			MainConstruct beta = null;
			MainConstruct gamma = null;
			if (!JustScript)
			{
				// Alpha spawns at the origin, Beta at (-50, 0, -50) and Gamma at (50, 0, -50), so
				// the other two sit 50 units to each side of and behind Alpha.
				alpha = SpawnFromBuiltInFolder("Guides/Our Boat", UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, GAME_STATE.MyTeam);
				beta = SpawnFromBuiltInFolder("Guides/Our Boat", new UnityEngine.Vector3(-50f, 0f, -50f), UnityEngine.Quaternion.identity, GAME_STATE.MyTeam);
				gamma = SpawnFromBuiltInFolder("Guides/Our Boat", new UnityEngine.Vector3(50f, 0f, -50f), UnityEngine.Quaternion.identity, GAME_STATE.MyTeam);
				alpha.SettingsRestricted.AllowDamage = false;
				beta.SettingsRestricted.AllowDamage = false;
				gamma.SettingsRestricted.AllowDamage = false;
				// Each force name is set through ChangeNameAndFlowDown, using a localised name.
				alpha.GetForce().ChangeNameAndFlowDown(_locFile.Get("ShipName_Alpha", "Alpha"));
				beta.GetForce().ChangeNameAndFlowDown(_locFile.Get("ShipName_Beta", "Beta"));
				gamma.GetForce().ChangeNameAndFlowDown(_locFile.Get("ShipName_Gamma", "Gamma"));
				// Forces are cached here so that later closures compare fleets and states without
				// going through the constructs again.
				force1 = alpha.GetForce();
				force2 = beta.GetForce();
				force3 = gamma.GetForce();
				// Each boat's fleet gets its own custom name; the merge steps later depend on
				// Alpha, Beta and Gamma starting in separate fleets, since their predicates
				// compare fleet references.
				alpha.GetFleet().NameStuff.SetCustomName(_locFile.Get("FleetName_Alpha", "Alpha Fleet"));
				beta.GetFleet().NameStuff.SetCustomName(_locFile.Get("FleetName_Beta", "Beta Fleet"));
				gamma.GetFleet().NameStuff.SetCustomName(_locFile.Get("FleetName_Gamma", "Gamma Fleet"));
				// The player spawns at (0, 20, -15), above and behind Alpha, and is then placed in
				// a chair found within 50 units.
				SpawnPlayer(new UnityEngine.Vector3(0, 20f, -15f));
				PlacePlayerInNearbyChair(50f);
				// Single audio clip plus label track; each VoiceOver below picks its segment by
				// the label name passed as the second argument.
				track = new VoiceOverTrack("R_VoiceOvers/StrategicControls/clip", "R_VoiceOvers/StrategicControls/Label Track");
			}
			AddInfo(_locFile.Get("Info_Goal", "In this tutorial we will learn the strategic controls of the game. How to make fleets, how to split them apart. How to set flagships. How to position forces within a fleet, and how to give an order to a fleet."), new VoiceOver(track, "intro"));
			// Completes once the fleet GUI menu is active; the action opens it directly with the
			// Direct activation type.
			var openFleetInterface = AddStep(_locFile.Format("Snippet_OpenFleetInterface", "Many strategic controls can be given in the <<Fleet interface>> which is accessed by pressing <<{0}>>. Tap this key now.", KeyDesc(PlayerProfiles.KeyInputsFtd.FleetInterface)), _locFile.Format("Snippet_OpenFleetInterface_Completed", "Well done, you tapped <<{0}>> to enter the Fleet interface", KeyDesc(PlayerProfiles.KeyInputsFtd.FleetInterface)), () => { return FleetControlGUI.Instance.MenuActive; }, () => { FleetControlGUI.Instance.ActivateGui(Ui.Displayer.GuiActivateType.Direct); });
			openFleetInterface.VoiceOver = new VoiceOver(track, "fleet interface");
			AddInfo(_locFile.Get("Info_CombineForces", "The first thing we will do is combine all of these three <<forces>> into the same <<fleet>>..."), new VoiceOver(track, "same fleet"));
			var selectGamma = AddSelectForceSnippet(gamma, _locFile.Get("Snippet_SelectGamma", "Let's select <<Gamma>> by clicking it on the list on the left... or literally left clicking on the boat"), _locFile.Get("Snippet_SelectGamma_Completed", "Well done, you selected <<Gamma>>."));
			selectGamma.VoiceOver = new VoiceOver(track, "select gamma");
			// Completes when Alpha's and Gamma's forces share the same fleet object; the action
			// adds force3 to force1's fleet with the ifempty flagship choice.
			var mergeGamma = AddStep(_locFile.Format("Snippet_MergeGammaAndAlpha", "Let's put <<Gamma>> into the same fleet as <<Alpha>> by clicking the {0} merge button (next to <<Alpha Fleet>> in the fleet list).", FlasingRed), _locFile.Get("Snippet_MergeGammaAndAlpha_Completed", "Well done, you added <<Gamma>> to the same fleet as <<Alpha>>."), () => { return force1.Fleet == force3.Fleet; }, () => { force1.Fleet.AddForce(force3, enumFlagshipCreationChoice.ifempty); });
			// OnStart flags Alpha's fleet so the merge button next to it is highlighted, and
			// OnFinish clears the flag so it does not carry into the next step.
			mergeGamma.OnStart = () => { TutorialSettings.Flag.ThisObject(force1.Fleet); };
			mergeGamma.OnFinish = () => { TutorialSettings.Flag.None(); };
			mergeGamma.VoiceOver = new VoiceOver(track, "gamma in alpha");
			var selectBeta = AddSelectForceSnippet(beta, _locFile.Get("Snippet_SelectBeta", "Let's select <<Beta>> by clicking it on the list on the left... or literally left clicking on the boat"), _locFile.Get("Snippet_SelectBeta_Completed", "Well done, you selected <<Beta>>."));
			selectBeta.VoiceOver = new VoiceOver(track, "select beta");
			// Same pattern as the Gamma merge: it checks force1.Fleet against force2.Fleet, so
			// Beta joins the fleet that already holds Alpha and Gamma.
			var mergeBeta = AddStep(_locFile.Format("Snippet_MergeBetaAndOthers", "Let's put <<Beta>> into the same fleet as <<Alpha>> and <<Gamma>> by clicking the {0} merge button (next to Alpha's name in the fleet list).", FlasingRed), _locFile.Get("Snippet_MergeBetaAndOthers_Completed", "Well done, you added <<Beta>> to the same fleet as <<Alpha>> and <<Gamma>>."), () => { return force1.Fleet == force2.Fleet; }, () => { force1.Fleet.AddForce(force2, enumFlagshipCreationChoice.ifempty); });
			mergeBeta.OnStart = () => { TutorialSettings.Flag.ThisObject(force1.Fleet); };
			mergeBeta.OnFinish = () => { TutorialSettings.Flag.None(); };
			mergeBeta.VoiceOver = new VoiceOver(track, "beta in gamma");
			AddInfo(_locFile.Get("Info_SelectAlpha", "Now we will give a fleet movement order to <<Alpha Fleet>>... we'll start by selecting <<Alpha>>."), new VoiceOver(track, "select alpha"));
			var selectAlpha = AddSelectForceSnippet(alpha, _locFile.Get("Snippet_SelectAlpha", "Select the flagship (<<Alpha>>) by clicking on the vehicle, on it's name in the list or on the fleet name (<<Alpha Fleet>>)"), _locFile.Get("Snippet_SelectAlpha_Completed", "Well done, the flagship is selected"));
			selectAlpha.VoiceOver = new VoiceOver(track, "click alpha");
			// CheckMovementMode takes the construct, both texts, MovementType.move and the fleet
			// movement UI definition.
			var alphaFm = CheckMovementMode(alpha, _locFile.Get("Snippet_AlphaFleetMove", "Now put <<Alpha>> into <<Fleet Move>> mode"), _locFile.Get("Snippet_AlphaFleetMove_Completed", "Well done, <<Alpha>> is in fleet move mode"), SeltaVel.Ai.MovementType.move, FtdUiDefs._movementFleet);
			alphaFm.VoiceOver = new VoiceOver(track, "alpha move mode");
			// Completes when Alpha's fleet reports any order; no action delegate is given for this
			// step.
			var giveOrder = AddStep(_locFile.Get("Snippet_OrderWithRightClick", "With the flagship selected we can give an order with <<right click and drag>>."), _locFile.Get("Snippet_OrderWithRightClick_Completed", "Well done, an order has been provided"), () => { return force1.Fleet.Get_I_fleetOrders().Orders.HasOrder; });
			giveOrder.VoiceOver = new VoiceOver(track, "can give order");
			AddInfo(_locFile.Get("Info_EnsureFleetMove", "It's likely that <<Beta>> and <<Gamma>> are now moving with the flagship but to make sure let's put them into Fleet Move mode"), new VoiceOver(track, "likely"));
			var selectBetaAgain = AddSelectForceSnippet(beta, _locFile.Get("Snippet_SelectBetaAgain", "Select <<Beta>>..."), _locFile.Get("Snippet_SelectBetaAgain_Completed", "Well done. <<Beta>> selected..."));
			selectBetaAgain.VoiceOver = new VoiceOver(track, "sb");
			var betaFm = CheckMovementMode(beta, _locFile.Get("Snippet_BetaFleetMove", "Now put <<Beta>> into <<Fleet Move>> mode"), _locFile.Get("Snippet_BetaFleetMove_Completed", "Well done, <<Beta>> is in fleet move mode"), SeltaVel.Ai.MovementType.move, FtdUiDefs._movementFleet);
			betaFm.VoiceOver = new VoiceOver(track, "bfmm");
			var selectGammaAgain = AddSelectForceSnippet(gamma, _locFile.Get("Snippet_SelectGammaAgain", "Select <<Gamma>>..."), _locFile.Get("Snippet_SelectGammaAgain_Completed", "Well done. <<Gamma>> selected..."));
			selectGammaAgain.VoiceOver = new VoiceOver(track, "sg");
			_gammaSelectedStart = CheckMovementMode(gamma, _locFile.Get("Snippet_GammaFleetMove", "Now put <<Gamma>> into <<Fleet Move>> mode"), _locFile.Get("Snippet_GammaFleetMove_Completed", "Well done, <<Gamma>> is in fleet move mode"), SeltaVel.Ai.MovementType.move, FtdUiDefs._movementFleet);
			_gammaSelectedStart.VoiceOver = new VoiceOver(track, "gfmm");
			AddInfo(_locFile.Get("Info_MoveGamma", "With <<Gamma>> selected and in fleet move mode we can now issue an order that will move <<Gamma>> relative to the fleet..."), new VoiceOver(track, "gamma reposition"));
			// Baseline for the repositioning check, captured by the closure below and filled on
			// its first call rather than here.
			UnityEngine.Vector3? gammaInitialPosition = null;
			var repositionGamma = AddStep(_locFile.Get("Snippet_RightClickDragGamma", "<<Right click and drag>> to position <<Gamma>> relative to the rest of the fleet"), _locFile.Get("Snippet_RightClickDragGamma_Completed", "Well done, Gamma has been repositioned"), () =>
			{
				// The first poll only records Gamma's IdealPositionInFleet and returns false;
				// later polls complete once it differs. For example, a baseline of (10, 0, 0) that
				// becomes (20, 0, 5) after a drag completes the step, while an unchanged position
				// keeps it open.
				if (!gammaInitialPosition.HasValue)
				{
					gammaInitialPosition = gamma.GetForce().IdealPositionInFleet;
					return false;
				}
				return gammaInitialPosition != gamma.GetForce().IdealPositionInFleet;
			});
			repositionGamma.VoiceOver = new VoiceOver(track, "position gamma");
			AddInfo(_locFile.Get("Info_ChangeFlagship", "Now we'll learn how to change flagship... keep Gamma selected..."), new VoiceOver(track, "learn flagship"));
			// Completes as soon as Gamma's force reports being flagship, whichever way that came
			// about; the flagship button is flagged only while this step runs.
			var stepSetFlagship = AddStep(_locFile.Format("Snippet_MakeGammaFlagship", "Press the {0} set flagship button to make <<Gamma>> the flagship of the fleet...", FlasingRed), _locFile.Get("Snippet_MakeGammaFlagship_Completed", "Well done, <<Gamma>> is now a flagship"), () => { return force3.IsFlagship; });
			stepSetFlagship.OnStart = () => TutorialSettings.Flag.ThisObject(FtdUiDefs.MAKE_FLAGSHIP);
			stepSetFlagship.OnFinish = () => TutorialSettings.Flag.None();
			stepSetFlagship.VoiceOver = new VoiceOver(track, "set flagship");
			// Stored as _gammaSelectedEnd; when this info page completes, RunUpdate stops forcing
			// Gamma to be selected.
			_gammaSelectedEnd = AddInfo(_locFile.Get("Info_OrdersDripDown", "With <<Gamma>> as the flagship orders given to <<Gamma>> will affect the whole fleet."), new VoiceOver(track, "flagship info"));
			AddInfo(_locFile.Get("Info_DivideAndConquer", "We will now learn how to separate forces out of fleets, which can be done in a number of different ways."), new VoiceOver(track, "separate forces"));
			// Completes when the fleet manager holds at least three fleets; this counts every
			// fleet the manager has, not only these three.
			var splitFleet = AddStep(_locFile.Format("Snippet_SplitFleet", "Separate <<Alpha>>, <<Beta>> and <<Gamma>> back into three individual fleets by selecting the forces individually and pressing the {0} button.", FlasingRed), _locFile.Get("Snippet_SplitFleet_Completed", "Well done- you have three fleets again"), () => { return FleetManager.Instance.fleets.Count >= 3; });
			splitFleet.VoiceOver = new VoiceOver(track, "separate");
			splitFleet.OnStart = () => TutorialSettings.Flag.ThisObject(FtdUiDefs.SPLIT_FORCES);
			splitFleet.OnFinish = () => TutorialSettings.Flag.None();
			var pullAndPlay = AddInfo(_locFile.Get("Info_PullAndPlay", "Now we will learn about <<Out of play>> and <<In play>> forces."));
			// Zoom is unblocked when this page starts, so the player can zoom out while in-play
			// and out-of-play forces are explained.
			pullAndPlay.OnStart = () => TutorialSettings.Stop.NotThis(Operation.Zoom);
			pullAndPlay.VoiceOver = new VoiceOver(track, "out of play learn");
			AddInfo(_locFile.Get("Info_OutOfPlay", "<<Out of play>> forces are enabled in campaign and they are <<essential>> to campaign play. An out of play force is an abstract representation of your force and can still gather materials, create energy, produce commodities and can require materials or energy to move. Just like a normal <<In Play>> force."), new VoiceOver(track, "essential in campaign"));
			AddInfo(_locFile.Get("Info_OutOfPlay_Speed", "<<Out of play>> vehicles go where you tell them to go using the <<recorded top speed>> and <<recorded maximum altitude>> of the in play vehicle"), new VoiceOver(track, "go where you tell them"));
			AddInfo(_locFile.Get("Info_OutOfPlay_FPS", "You can have hundreds of out of play vehicles and still have a smooth frame rate. This is why they exist. They allow epic large scale strategy in campaign."), new VoiceOver(track, "hundreds"));
			// All three states must read OutOfPlay at the same poll; the pull button is flagged
			// for the duration of the step.
			var pullAll = AddStep(_locFile.Format("Snippet_PullAllOut", "Let's put <<all three>> of our vehicles <<out of play>> by pressing the {0} buttons", FlasingRed), _locFile.Get("Snippet_PullAllOut_Completed", "Well done, all three forces are out of play"), () => { return force1.State == enumForceState.OutOfPlay && force2.State == enumForceState.OutOfPlay && force3.State == enumForceState.OutOfPlay; });
			pullAll.VoiceOver = new VoiceOver(track, "all out");
			pullAll.OnStart = () => TutorialSettings.Flag.ThisObject(FtdUiDefs.PULL_FORCE);
			pullAll.OnFinish = () => TutorialSettings.Flag.None();
			AddInfo(_locFile.Get("Info_TravelLongDistances", "With our vehicles out of play we can order them to travel long distances on the map and not have to worry too much about them..."), new VoiceOver(track, "long distances"));
			AddInfo(_locFile.Get("Info_SpeedUp", "With all vehicles <<out of play>> we can speed up time to x10 speed..."), new VoiceOver(track, "can speed up"));
			// Exact float comparison against 10f; the action sets the same value, so the two
			// always agree.
			var speedup = AddStep(_locFile.Get("Snippet_x10", "Press the <<x10>> button in the bottom right corner of the screen"), _locFile.Get("Snippet_x10_Completed", "Well done, speed is now x10"), () => { return GameSpeedManager.Instance.gameSpeedFactor == 10f; }, () => { GameSpeedManager.Instance.gameSpeedFactor = 10f; });
			speedup.VoiceOver = new VoiceOver(track, "x10 now");
			var end = AddInfo(_locFile.Get("Info_Completed", "Well done, this tutorial is complete."));
			end.VoiceOver = new VoiceOver(track, "well done");
		}

		/// <summary>
		/// Runs the selection check only inside the window from the Gamma fleet-move step to the
		/// flagship info page; EnforceSelection returning true posts the red message that Gamma was
		/// selected again.
		/// </summary>
		public override void RunUpdate()
		{
			if (this._gammaSelectedStart.IsCompleted && !this._gammaSelectedEnd.IsCompleted && TutorialFramework.EnforceSelection(this.force3))
			{
				InfoStore.Add(_locFile.Get("Error_Deselected_Gamma", "<color=red>You de-selected Gamma. I've selected Gamma again for you.</color>"));
			}
		}
	}
}
