/*
 * Builds a scripted tutorial that teaches the player to move material between their own forces
 * using supply types and procurement levels. InitialiseTutorial queues a linear list of info and
 * step snippets. Each step carries a completion predicate and usually a delegate that brings about
 * that same condition. Several snippets use OnStart to spawn and configure forces, or to flag a UI
 * element that OnFinish then clears. Forces are spawned partway through the script, so each is
 * reached through a ForceWrap that exists from construction and is filled in when its snippet
 * starts; any predicate that reads a raw Force field must come after that snippet. RunUpdate runs
 * alongside the script: it reselects a unit the player drops inside a start/stop selection window,
 * and it steers the harvester back into a resource zone once it has first arrived there.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.Ftd.Pathfinding;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.StrategicControls
{
	/// <summary>
	/// All display text comes from one localisation file. The bracketed strings are inserted into
	/// on-screen text, while the unbracketed ones become real unit and fleet names, comparison
	/// targets and RunUpdate error text.
	/// </summary>
	public class LocalisedResourceTutorial : TutorialFramework
	{
		/// <summary>
		/// Shared by every instance and set once by the static constructor, which runs before any
		/// of the instance field initialisers below read it.
		/// </summary>
		public static ILocFile _locFile;

		static LocalisedResourceTutorial()
		{
			LocalisedResourceTutorial._locFile = Loc.GetFile("Tutorial_LocalisedResources");
		}

		/// <summary>
		/// Each Get call passes a key, an English fallback and true. The &lt;&lt;...&gt;&gt;
		/// variants feed snippet text, and the _NoBrackets variants feed ChangeNameAndFlowDown,
		/// SetCustomName, the rename check and the RunUpdate messages.
		/// </summary>
		private string _materialGatherer = LocalisedResourceTutorial._locFile.Get("String_MaterialGatherer", "<<material gatherer>>", true);

		private string _materialGathererNoBrackets = LocalisedResourceTutorial._locFile.Get("String_MaterialGatherer_NoBrackets", "material gatherer", true);

		private string _supply = LocalisedResourceTutorial._locFile.Get("String_SupplyBoat", "<<supply boat>>", true);

		private string _supplyNoBrackets = LocalisedResourceTutorial._locFile.Get("String_SupplyBoat_NoBrackets", "supply boat", true);

		private string _guard = LocalisedResourceTutorial._locFile.Get("String_Guard", "<<guard boat>>", true);

		private string _guardNoBrackets = LocalisedResourceTutorial._locFile.Get("String_Guard_NoBrackets", "guard boat", true);

		private string _combat = LocalisedResourceTutorial._locFile.Get("String_CombatBoat", "<<combat boat>>", true);

		private string _combatNoBrackets = LocalisedResourceTutorial._locFile.Get("String_CombatBoat_NoBrackets", "combat boat", true);

		private string _processingFleet = LocalisedResourceTutorial._locFile.Get("String_ProcFleet", "<<processing fleet>>", true);

		private string _supplyFleet = LocalisedResourceTutorial._locFile.Get("String_SuppFleet", "<<supply fleet>>", true);

		private string _combatFleet = LocalisedResourceTutorial._locFile.Get("String_CombatFleet", "<<combat fleet>>", true);

		private string _supplyFleetNoBrackets = LocalisedResourceTutorial._locFile.Get("String_SuppFleet_NoBrackets", "supply fleet", true);

		private string _combatFleetNoBrackets = LocalisedResourceTutorial._locFile.Get("String_CombatFleet_NoBrackets", "combat fleet", true);

		private string _processingFleetNoBrackets = LocalisedResourceTutorial._locFile.Get("String_ProcFleet_NoBrackets", "processing fleet", true);

		/// <summary>
		/// Wrapped in the material resource colour, so every sentence that inserts this value shows
		/// the word in that colour.
		/// </summary>
		private string _material = Strings.ColorThisString(LocalisedResourceTutorial._locFile.Get("String_Material", "material", true), ResourceParameters.GetColor(enumResourceType.material));

		/// <summary>
		/// Each wrapper is created empty so that snippets built in InitialiseTutorial can hold it
		/// before its force exists. The matching Force field and the wrapper's Force are assigned
		/// together inside a snippet's OnStart.
		/// </summary>
		private ForceWrap harvesterWrap = new ForceWrap();

		/// <summary>
		/// Stays null until the fortress info snippet starts. Predicates and RunUpdate code that
		/// read it directly depend on that snippet having run first.
		/// </summary>
		private Force harvester = null;

		private ForceWrap guardWrap = new ForceWrap();

		private Force guard = null;

		private ForceWrap supplyWrap = new ForceWrap();

		private Force supply = null;

		private ForceWrap combatWrap = new ForceWrap();

		private Force combat = null;

		/// <summary>
		/// Throttles RunUpdate's move-back orders: Now() restarts it, and Since gives the time
		/// elapsed since that restart.
		/// </summary>
		private GameTime _orderedBackIntoPosition = new GameTime();

		/// <summary>
		/// The start/stop pairs bound the windows in which RunUpdate keeps a unit selected. A
		/// window is open once its start snippet is completed and until its stop snippet is
		/// completed.
		/// </summary>
		private TutorialSnippet _materialGathererSelectStart;

		private TutorialSnippet _materialGathererSelectStop;

		private TutorialSnippet _guardSelectStart;

		private TutorialSnippet _guardSelectStop;

		private TutorialSnippet _supplySelectStart;

		private TutorialSnippet _supplySelectStop;

		private TutorialSnippet _combatSelectStart;

		private TutorialSnippet _combatSelectStop;

		/// <summary>
		/// Once this step completes, RunUpdate checks on every update whether the harvester has
		/// left a resource zone.
		/// </summary>
		private TutorialSnippet _harvesterInZone;

		/// <summary>
		/// Registers the fleet GUI and world map as UI types commensurate with the tutorial viewer.
		/// It also blocks six operations, so renaming, resource-view toggling and the other listed
		/// actions are unavailable through their normal routes while the tutorial runs.
		/// </summary>
		public override void BanOperationsAndFlagCommensurateUis()
		{
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(FleetControlGUI));
			TutorialViewer.i.ComensurateUiTypes.Add(typeof(WorldMap));
			TutorialSettings.Stop.This(Operation.FleetPullInterface);
			TutorialSettings.Stop.This(Operation.OpenFleetDetailsWithoutAutoselect);
			TutorialSettings.Stop.This(Operation.Rename);
			TutorialSettings.Stop.This(Operation.ShowResourceView);
			TutorialSettings.Stop.This(Operation.HideResourceView);
			TutorialSettings.Stop.This(Operation.CTab);
			// Zeroes the player faction's shared material store. The forces spawned later are each
			// given their own Material value in their OnStart blocks.
			InstanceSpecification.i.Factions.GetFaction(GAME_STATE.MyTeam).ResourceStore.Material.SetQuantity(0.0);
		}

		public override void InitialiseTutorial()
		{
			// Stays null when JustScript is set, so every VoiceOver built below then wraps a null
			// track.
			VoiceOverTrack voiceOverTrack = null;
			// Coloured marker text, inserted into the instructions of steps whose OnStart flags
			// the UI element being pointed at.
			string flashing = LocalisedResourceTutorial._locFile.Get("String_Flashing", "<color=red>flashing red</color>", true);
			// When JustScript is set, the world-side setup is skipped: no player spawn, no change
			// to the graphic option and no voice-over track. The snippet list is still built the
			// same way.
			if (!base.JustScript)
			{
				base.SpawnPlayer(new Vector3(0f, 600f, 0f));
				MGraphicOptions_Ftd module = ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>();
				// Resource view starts switched off, so the later resource-view step, whose
				// predicate reads this same profile flag, starts from false.
				module.ViewSpecialResourceView = false;
				// The clip and label-track resources are loaded by path. The string passed with
				// each VoiceOver below names a label within this track.
				voiceOverTrack = new VoiceOverTrack("R_VoiceOvers/ResourceManagement/clip", "R_VoiceOvers/ResourceManagement/Label Track");
			}
			base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_Goal", "We're going to learn about moving material around and resupplying our units. This tutorial will be of most help in preparing for campaign play.", true), new VoiceOver(voiceOverTrack, "intro"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_AllOutOfPlay", "We're going to do the entire tutorial with <<Out of play>> forces (first introduced in the <<Strategic Control>> tutorial).", true), new VoiceOver(voiceOverTrack, "out of play"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_OpenFleetInterface", "We will do everything from the <<Fleet Interface>>... let's open it now", true), new VoiceOver(voiceOverTrack, "fleet interface"));
			// AddStep takes the instruction text, the completion text, a predicate that marks the
			// step done and an optional fourth delegate. In every step here that has one, the
			// fourth delegate acts to produce the condition its predicate tests; here it opens the
			// fleet GUI in Switch mode.
			TutorialSnippet openFleetSnippet = base.AddStep(LocalisedResourceTutorial._locFile.Format("Snippet_OpenFleetInterface", "Open the <<Fleet Interface>> by pressing <<{0}>>.", new object[]
			{
				base.KeyDesc(KeyInputsFtd.Plankton)
			}), LocalisedResourceTutorial._locFile.Format("Snippet_OpenFleetInterface_Completed", "Well done, you opened the Fleet Interface by pressing {0}", new object[]
			{
				base.KeyDesc(KeyInputsFtd.Plankton)
			}), () => FleetControlGUI.Instance.MenuActive, delegate()
			{
				FleetControlGUI.Instance.ActivateGui(GuiActivateType.Switch);
			});
			openFleetSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "press e");
			// The OnStart spawns the harvester when this info appears, so the harvester fields are
			// non-null only from this point in the script onward.
			TutorialSnippet fortressSnippet = base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_CreatedFortress", "I've created a resource harvesting fortress for you. It has <<Resource Gatherers>> on it, powered by <<Fuel Engines>> (which burn some material). It generates <<Material>> when in a <<Resource Zone>>.", true), new VoiceOver(voiceOverTrack, "fortress"));
			fortressSnippet.OnStart = delegate()
			{
				// Spawned at the world origin. The resource ring is later placed relative to
				// wherever the harvester stands at that moment.
				this.harvester = this.MakeForce(Vector3.zero, "Neter/Player/Forlorn_Outpost");
				this.harvesterWrap.Force = this.harvester;
				this.harvester.ChangeNameAndFlowDown(this._materialGathererNoBrackets);
				// The fleet name is the unbracketed unit name plus a localised suffix; with the
				// English fallbacks that gives "material gatherer fleet".
				this.harvester.Fleet.NameStuff.SetCustomName(this._materialGathererNoBrackets + LocalisedResourceTutorial._locFile.Get("String_MaterialFleetSuffix", " fleet", true));
				// Production is zeroed, while ten gatherers and 500 engine power are set. Material
				// 100 matches the amount the next info text tells the player to look for, and
				// SupplyType Off keeps the harvester out of sharing until the Creator step.
				this.harvester.ZENLELIX.CommodityProductionPerSecond = 0f;
				this.harvester.ZENLELIX.CommodityProductionEfficiency = 0f;
				this.harvester.ZENLELIX.MaterialCapacity = 10000f;
				this.harvester.ZENLELIX.Material = 100f;
				this.harvester.ZENLELIX.EngineFuelBurnPerPower = 0.01f;
				this.harvester.ZENLELIX.EnginePower = 500f;
				this.harvester.ZENLELIX.SupplyType = SupplyType.Off;
				this.harvester.ZENLELIX.ResourceGatherers = 10f;
			};
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_MouseOver", "If you mouse over the {0} unit you'll see it has spawned with <<100 Material>>. These numbers will not change until it enters a <<Resource Zone>> and begins to harvest.", new object[]
			{
				this._materialGatherer
			}), new VoiceOver(voiceOverTrack, "100 mats"));
			TutorialSnippet moveIntoZoneSnippet = base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_MoveIntoZone", "Let's move the {0} into the resource zone now.. I've made a resource zone for you just to the East (left) of the {1}", new object[]
			{
				this._materialGatherer,
				this._materialGatherer
			}), new VoiceOver(voiceOverTrack, "move harvester"));
			moveIntoZoneSnippet.OnStart = delegate()
			{
				// The ring centre is the harvester's current game position shifted by -100 on x,
				// the direction the text calls East (left). With the harvester still at its spawn
				// point, that is (-100, 0, 0).
				base.SpawnResourceRing(this.harvester.GetGamePositionOfForce() + new Vector3(-100f, 0f, 0f));
			};
			this._harvesterInZone = base.AddStep(LocalisedResourceTutorial._locFile.Format("Snippet_MoveIntoZone", "Move the {0} into the resource zone (select the unit and right click in the green resource zone ring).", new object[]
			{
				this._materialGatherer
			}), LocalisedResourceTutorial._locFile.Format("Snippet_MoveIntoZone_Completed", "Well done, {0} is in the resource zone now", new object[]
			{
				this._materialGatherer
			}), delegate()
			{
				IResourceZone resourceZone;
				// The step completes as soon as the harvester's position lies in any resource
				// zone; the zone that was found is discarded.
				return StaticResourceZoneHelper.AmIInResourceZone(this.harvester.GetGamePositionOfForce(), out resourceZone, true);
			});
			this._harvesterInZone.VoiceOver = new VoiceOver(voiceOverTrack, "move now");
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_FuelToMaterials", "With the {0} in the zone it will start to <<burn some materials>> to <<gather more material>>.", new object[]
			{
				this._materialGatherer
			}), new VoiceOver(voiceOverTrack, "starts to gather"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_Guard", "We will need to <<defend>> {0} in order to survive. I will create a guard vehicle for you.", new object[]
			{
				this._materialGatherer
			}), new VoiceOver(voiceOverTrack, "defend"));
			TutorialSnippet guardCreatedSnippet = base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_GuardCreated", "Okay- a guard has been created for you", true), new VoiceOver(voiceOverTrack, "guard made"));
			// The guard starts with no material, no engine power and no gatherers, so any material
			// it gets must arrive by transfer once the supply types are set.
			guardCreatedSnippet.OnStart = delegate()
			{
				this.guard = this.MakeForce(Vector3.zero, "Neter/Player/Rapier");
				this.guardWrap.Force = this.guard;
				this.guard.ChangeNameAndFlowDown(this._guardNoBrackets);
				this.guard.Fleet.NameStuff.SetCustomName(this._guardNoBrackets + LocalisedResourceTutorial._locFile.Get("String_RefineryFleetSuffix", " fleet", true));
				this.guard.ZENLELIX.CommodityProductionPerSecond = 0f;
				this.guard.ZENLELIX.CommodityProductionEfficiency = 0f;
				this.guard.ZENLELIX.MaterialCapacity = 10000f;
				this.guard.ZENLELIX.Material = 0f;
				this.guard.ZENLELIX.EngineFuelBurnPerPower = 0f;
				this.guard.ZENLELIX.EnginePower = 0f;
				this.guard.ZENLELIX.ResourceGatherers = 0f;
				this.guard.ZENLELIX.SupplyType = SupplyType.Off;
			};
			// Compares fleet object references, so the step passes whichever unit the player moves
			// into the other's fleet. It has a predicate only and no fourth delegate.
			TutorialSnippet sameFleetSnippet = base.AddStep(LocalisedResourceTutorial._locFile.Get("Snippet_PutFacilitiesIntoSameFleet", "Let's put both of these two units into the same fleet (you were shown how to do this in the <<Strategic Controls Tutorial>>)", true), LocalisedResourceTutorial._locFile.Get("Snippet_PutFacilitiesIntoSameFleet_Completed", "Well done, the <<Material Gatherer>> and the <<Refinery>> are in the same fleet", true), () => this.guard.Fleet == this.harvester.Fleet);
			sameFleetSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "same fleet");
			// The instruction shows the bracketed name, but the predicate compares the fleet name
			// to the unbracketed one using InvariantCultureIgnoreCase. Typing "Processing Fleet"
			// therefore matches the English fallback "processing fleet". The predicate reads the
			// fleet through harvesterWrap, which by this point holds the harvester.
			TutorialSnippet renameSnippet = base.AddStep(LocalisedResourceTutorial._locFile.Format("Snippet_RenameFleet", "Now let's rename the fleet to \"{0}\" by pressing the {1} button and typing the new name in...", new object[]
			{
				this._processingFleet,
				flashing
			}), LocalisedResourceTutorial._locFile.Format("Snippet_RenameFleet_Completed", "Well done- the fleet is named \"{0}\"", new object[]
			{
				this._processingFleetNoBrackets
			}), () => this.harvesterWrap.Force.Fleet.Name.Equals(this._processingFleetNoBrackets, StringComparison.InvariantCultureIgnoreCase), delegate()
			{
				this.harvesterWrap.Force.Fleet.NameStuff.SetCustomName(this._processingFleetNoBrackets);
			});
			// Flags the fleet-name widget for the length of the step. OnFinish clears every flag
			// with Flag.None, and later UI-highlighting steps repeat this same OnStart/OnFinish
			// pair.
			renameSnippet.OnStart = delegate()
			{
				TutorialSettings.Flag.ThisObject(FtdUiDefs.FLEET_NAME);
			};
			renameSnippet.OnFinish = delegate()
			{
				TutorialSettings.Flag.None();
			};
			renameSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "rename");
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_GiveRefineryMats", "What we want to achieve is the {0} giving {1} to the {2}.", new object[]
			{
				this._materialGatherer,
				this._material,
				this._guard
			}), new VoiceOver(voiceOverTrack, "achieve"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_UsingSupplyGroups", "We will do this using <<Supply Types>>...", true), new VoiceOver(voiceOverTrack, "supply types"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_ActivateResView", "First we activate <<Resource View>> (which shows loads of extra logistical options)", true), new VoiceOver(voiceOverTrack, "resource view info"));
			// The predicate reads the profile flag that InitialiseTutorial set to false, and the
			// fourth delegate sets that flag to true.
			TutorialSnippet resourceViewSnippet = base.AddStep(LocalisedResourceTutorial._locFile.Format("Snippet_ActivateResView", "Activate <<Resource View>> by pressing the {0} buttons or pressing <<{1}>>.", new object[]
			{
				flashing,
				base.KeyDesc(KeyInputsFtd.CtrlR)
			}), LocalisedResourceTutorial._locFile.Get("Snippet_ActivateResView_Completed", "Well done, <<Resource View>> activated", true), () => ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().ViewSpecialResourceView, delegate()
			{
				ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().ViewSpecialResourceView = true;
			});
			resourceViewSnippet.OnStart = delegate()
			{
				TutorialSettings.Flag.ThisObject(FtdUiDefs.COMMODITIES_MAP);
			};
			resourceViewSnippet.OnFinish = delegate()
			{
				TutorialSettings.Flag.None();
			};
			resourceViewSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "activate resource view");
			// When completed, this opens the gatherer's selection window for RunUpdate. The window
			// closes when the guard-selection snippet completes.
			this._materialGathererSelectStart = base.AddSelectForceSnippet(this.harvesterWrap, LocalisedResourceTutorial._locFile.Format("Snippet_SelectForce", "Now select the {0} force", new object[]
			{
				this._materialGatherer
			}), LocalisedResourceTutorial._locFile.Format("Snippet_SelectForce_Completed", "Well done- keep {0} selected until told otherwise", new object[]
			{
				this._materialGatherer
			}));
			this._materialGathererSelectStart.VoiceOver = new VoiceOver(voiceOverTrack, "select material gatherer");
			base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_ProcurementLevels", "We're now going to set <<procurement levels>>. These are the <<MINIMUM>> amount of the different resources we will keep. Resources above these levels can be given away to other forces but we will never give so much away that we drop below these <<procurement levels>>.", true), new VoiceOver(voiceOverTrack, "procurement info"));
			// CheckProcurementMaterial receives the wrapper, the two texts, the target
			// ResourceProcurement level and the UI definition of the matching button. Minimal is
			// set here because the text wants the gatherer to give most of its material away.
			TutorialSnippet gathererProcurementSnippet = base.CheckProcurementMaterial(this.harvesterWrap, LocalisedResourceTutorial._locFile.Format("Snippet_KeepSmallAmountOfMats", "Set the {0} to only keep a small amount of {1} (so it can give a lot to the {2}) (look for the {3} button).", new object[]
			{
				this._materialGatherer,
				this._material,
				this._guard,
				flashing
			}), LocalisedResourceTutorial._locFile.Format("Snippet_KeepSmallAmountOfMats_Completed", "Well done- the {0} is now free to give away lots of it's {1}", new object[]
			{
				this._materialGatherer,
				this._material
			}), ResourceProcurement.Minimal, FtdUiDefs.MATERIAL_MINIMUM);
			gathererProcurementSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "set material gatherer low");
			// One snippet serves as both the gatherer's stop and the guard's start, so enforcement
			// hands straight over from one unit to the other.
			this._materialGathererSelectStop = (this._guardSelectStart = base.AddSelectForceSnippet(this.guardWrap, LocalisedResourceTutorial._locFile.Format("Snippet_SelectRefinery", "Now select the {0} force", new object[]
			{
				this._guard
			}), LocalisedResourceTutorial._locFile.Format("Snippet_SelectRefinery_Completed", "Well done- keep {0} selected until told otherwise", new object[]
			{
				this._guard
			})));
			// Sets the voice-over on the guard-selection snippet, which both fields refer to.
			this._materialGathererSelectStop.VoiceOver = new VoiceOver(voiceOverTrack, "select guard");
			// High procurement makes the guard the side that wants material, the receiving end of
			// the transfer the text describes.
			TutorialSnippet guardProcurementSnippet = base.CheckProcurementMaterial(this.guardWrap, LocalisedResourceTutorial._locFile.Format("Snippet_RefineryKeepsLotsOfMats", "Set the {0} to keep a loads of {1} (look for the {2} button).", new object[]
			{
				this._guard,
				this._material,
				flashing
			}), LocalisedResourceTutorial._locFile.Format("Snippet_RefineryKeepsLotsOfMats_Completed", "Well done- the {0} will accept a lot of {1}", new object[]
			{
				this._guard,
				this._material
			}), ResourceProcurement.High, FtdUiDefs.MATERIAL_HIGH);
			guardProcurementSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "set guard high");
			// Completing this info closes the guard's selection window, so the guard stays
			// selected throughout its procurement step.
			this._guardSelectStop = base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_NeedToAssign", "The desired levels are now set... but nothing is happening... that's because we need to assign the <<Supply Type>> of these two forces.", true), new VoiceOver(voiceOverTrack, "desired levels set"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_FiveSupplyGroups", "There are 3 <<Supply Types>>: <<Creator>>, <<Cargo>> and <<User>>. The settings determine how <<Energy>> and <<Material>> are shared between vehicles.", true), new VoiceOver(voiceOverTrack, "supply types list"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_PutBothIn1", "Let's arrange our forces into types now....", true), new VoiceOver(voiceOverTrack, "arrange types now"));
			// Creator on the gatherer and User on the guard are the pair of settings the text ties
			// to the transfer. Both predicates read the raw force fields assigned by earlier
			// OnStart blocks.
			TutorialSnippet creatorSnippet = base.AddStep(LocalisedResourceTutorial._locFile.Format("Snippet_PutHarvesterInCreator", "Put {0} into <<Creator>> type by selecting it and left clicking the {1} button", new object[]
			{
				this._materialGatherer,
				flashing
			}), LocalisedResourceTutorial._locFile.Format("Snippet_PutHarvesterInCreator_Completed", "Well done- {0} is marked as a <<Creator>>", new object[]
			{
				this._materialGatherer
			}), () => this.harvester.ZENLELIX.SupplyType == SupplyType.Creator, delegate()
			{
				this.harvesterWrap.Force.ZENLELIX.SupplyType = SupplyType.Creator;
			});
			creatorSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "material gatherer creator");
			creatorSnippet.OnStart = delegate()
			{
				TutorialSettings.Flag.ThisObject(FtdUiDefs.SUPPLY_CREATOR);
			};
			creatorSnippet.OnFinish = delegate()
			{
				TutorialSettings.Flag.None();
			};
			TutorialSnippet guardUserSnippet = base.AddStep(LocalisedResourceTutorial._locFile.Format("Snippet_PutGuardInUser", "Put {0} into <<User>> type by selecting it and left clicking the {1} button", new object[]
			{
				this._guard,
				flashing
			}), LocalisedResourceTutorial._locFile.Format("Snippet_PutGuardInUser_Completed", "Well done- {0} is marked as a <<User>>.", new object[]
			{
				this._guard
			}), () => this.guard.ZENLELIX.SupplyType == SupplyType.User, delegate()
			{
				this.guardWrap.Force.ZENLELIX.SupplyType = SupplyType.User;
			});
			guardUserSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "guard user");
			guardUserSnippet.OnStart = delegate()
			{
				TutorialSettings.Flag.ThisObject(FtdUiDefs.SUPPLY_USER);
			};
			guardUserSnippet.OnFinish = delegate()
			{
				TutorialSettings.Flag.None();
			};
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_FlowOfStuff", "You will now see numbers flying around on the screen representing the flow of {0} between these two forces", new object[]
			{
				this._material
			}), new VoiceOver(voiceOverTrack, "flow"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_GreenBubble", "You will also see a green bubble outline that shows the forces sharing {0}.", new object[]
			{
				this._material
			}), new VoiceOver(voiceOverTrack, "bubble"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_DistantFleets", "<<Supply groups>> are useful for keeping all forces in a fleet well stocked.. but what about supplying distant fleets?", true), new VoiceOver(voiceOverTrack, "useful"));
			// The OnStart spawns two forces together: the combat boat far out on the x-z diagonal
			// and the supply boat close to the origin. Both start with SupplyType Off and no
			// material.
			TutorialSnippet spawnedBoatsSnippet = base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_SpawnedBoat", "I've spawned in a distant boat ({0}) with no {1}, and a supply vessel ({2}) with lots of storage capacity for {3}.", new object[]
			{
				this._combat,
				this._material,
				this._supply,
				this._material
			}), new VoiceOver(voiceOverTrack, "spawned distant"));
			spawnedBoatsSnippet.OnStart = delegate()
			{
				// The distance is 1.5 × CampaignConstants.SupplyGroupDistance along the normalised
				// (1, 0, 1) direction. For a hypothetical distance of 1000, that is about (1060.7,
				// 0, 1060.7). The later move step brings the supply boat over to it.
				this.combat = this.MakeForce(new Vector3(1f, 0f, 1f).normalized * CampaignConstants.SupplyGroupDistance * 1.5f, "Neter/Player/Rapier");
				this.combatWrap.Force = this.combat;
				this.combat.ChangeNameAndFlowDown(this._combatNoBrackets);
				this.combat.Fleet.NameStuff.SetCustomName(this._combatFleetNoBrackets);
				this.combat.ZENLELIX.CommodityProductionPerSecond = 0f;
				this.combat.ZENLELIX.CommodityProductionEfficiency = 0f;
				this.combat.ZENLELIX.ResourceGatherers = 0f;
				// Capacity is 5000 with zero material, so the combat boat starts empty; the supply
				// boat below is given twice that capacity.
				this.combat.ZENLELIX.MaterialCapacity = 5000f;
				this.combat.ZENLELIX.Material = 0f;
				this.combat.ZENLELIX.EngineFuelBurnPerPower = 0.001f;
				this.combat.ZENLELIX.EnginePower = 500f;
				this.combat.ZENLELIX.FuelPerStepUsedToAchieveTopSpeed = 0.1f;
				this.combat.ZENLELIX.SupplyType = SupplyType.Off;
				// Placed at (40, 0, 40), close to the origin where the gatherer was spawned.
				this.supply = this.MakeForce(new Vector3(40f, 0f, 40f), "Neter/Player/Rapier");
				this.supplyWrap.Force = this.supply;
				this.supply.ChangeNameAndFlowDown(this._supplyNoBrackets);
				this.supply.Fleet.NameStuff.SetCustomName(this._supplyFleetNoBrackets);
				this.supply.ZENLELIX.CommodityProductionPerSecond = 0f;
				this.supply.ZENLELIX.CommodityProductionEfficiency = 0f;
				this.supply.ZENLELIX.ResourceGatherers = 0f;
				this.supply.ZENLELIX.MaterialCapacity = 10000f;
				this.supply.ZENLELIX.Material = 0f;
				this.supply.ZENLELIX.EngineFuelBurnPerPower = 0.001f;
				this.supply.ZENLELIX.EnginePower = 500f;
				this.supply.ZENLELIX.FuelPerStepUsedToAchieveTopSpeed = 0.1f;
				this.supply.ZENLELIX.SupplyType = SupplyType.Off;
			};
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_ForceGive", "We will start by setting {0} to be a <<Cargo>> type. This will mean the {1} tries to fill it up with {2}", new object[]
			{
				this._supply,
				this._materialGatherer,
				this._material
			}), new VoiceOver(voiceOverTrack, "set supply boat cargo"));
			// The supply boat's selection window opens here. It closes when the move-order step
			// completes, because _supplySelectStop holds that later snippet once
			// InitialiseTutorial returns.
			this._supplySelectStart = base.AddSelectForceSnippet(this.supplyWrap, LocalisedResourceTutorial._locFile.Format("Snippet_SelectSupplyForce", "Select the {0} force", new object[]
			{
				this._supply
			}), LocalisedResourceTutorial._locFile.Format("Snippet_SelectSupplyForce_Completed", "Well done- the {0} force is selected", new object[]
			{
				this._supply
			}));
			this._supplySelectStart.VoiceOver = new VoiceOver(voiceOverTrack, "select supply boat");
			TutorialSnippet cargoSnippet = base.AddStep(LocalisedResourceTutorial._locFile.Format("Snippet_PutSupplyInCargo", "Put {0} into <<Cargo>> type by pressing the {1} button", new object[]
			{
				this._supply,
				flashing
			}), LocalisedResourceTutorial._locFile.Format("Snippet_PutSupplyInCargo_Completed", "Well done- {0} is marked as <<Cargo>>.", new object[]
			{
				this._supply
			}), () => this.supply.ZENLELIX.SupplyType == SupplyType.Cargo, delegate()
			{
				this.supplyWrap.Force.ZENLELIX.SupplyType = SupplyType.Cargo;
			});
			cargoSnippet.OnStart = delegate()
			{
				TutorialSettings.Flag.ThisObject(FtdUiDefs.SUPPLY_CARGO);
			};
			cargoSnippet.OnFinish = delegate()
			{
				TutorialSettings.Flag.None();
			};
			cargoSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "supply boat cargo");
			// This camera snippet is first stored in _supplySelectStop, and the move-order step
			// below then overwrites the field. The VoiceOver and OnStart set here stay attached to
			// this snippet object.
			this._supplySelectStop = base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_MoveCamera", "I'm now going to move the camera a bit so you can see everything...", true));
			this._supplySelectStop.VoiceOver = new VoiceOver(voiceOverTrack, "camera");
			this._supplySelectStop.OnStart = delegate()
			{
				// The midpoint between the gatherer's fleet and the combat boat's fleet, with y
				// flattened to 0. For example, fleets at (0, 0, 0) and (1000, 20, 1000) give (500,
				// 0, 500).
				Vector3 midpoint = (this.harvester.Fleet.CurrentPosition + this.combat.Fleet.CurrentPosition) / 2f;
				midpoint.y = 0f;
				// The 3D camera is moved when the fleet GUI is active or in the stack, and the map
				// camera when the world map is open. The two checks are independent, so both can
				// run.
				if (FleetControlGUI.Instance.MenuActiveOrInStack)
				{
					I_world_cCameraControl cameraControl = PlayerInterface.Get_I_world_cCameraControl();
					cameraControl.FocusExternalCameraOnThis(new FocusCameraSettings(new PositionReturnConstantPosition(midpoint), DistanceChangeMethod.DoingStrategicFocus));
					ViewportGUI.TopDownViewAltitude = ViewportGUI.TransitionToMapAboveThisAltitude - 200f;
				}
				if (WorldMap.Instance.MenuActive)
				{
					MapCameraControl.Instance.CentreOnGameWorldPosition(midpoint);
					MapCameraControl.Instance.relativeHeight = 10f;
				}
			};
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_WaitUntilFull", "We will now wait here until the {0} is <<full>> of {1}...", new object[]
			{
				this._supply,
				this._material
			}), new VoiceOver(voiceOverTrack, "wait"));
			// Compares gameSpeedFactor with 10f exactly, and the fourth delegate sets that same
			// value.
			TutorialSnippet speedSnippet = base.AddStep(LocalisedResourceTutorial._locFile.Get("Snippet_x10", "Press the <<x10>> button in the bottom right corner of the screen to speed up time!", true), LocalisedResourceTutorial._locFile.Get("Snippet_x10_Completed", "Well done, speed is now x10", true), () => GameSpeedManager.Instance.gameSpeedFactor == 10f, delegate()
			{
				GameSpeedManager.Instance.gameSpeedFactor = 10f;
			});
			speedSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "x10");
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_WillGiveOnExcess", "{0} will give {1} to the {2} once they have an excess.", new object[]
			{
				this._materialGatherer,
				this._material,
				this._supply
			}), new VoiceOver(voiceOverTrack, "excess"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_RefineryWantsLotsOfStuff", "Because we set the {0} to demand high amounts of {1}, this will take some time.", new object[]
			{
				this._guard,
				this._material
			}), new VoiceOver(voiceOverTrack, "some time"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_SetProcLevelsToMin", "Whilst we wait we will configure the {0} <<procurement levels>>. We want to set the <<procurement levels>> to the bare minimum so that most of the supplies are given away to the {1} we are supplying.", new object[]
			{
				this._supply,
				this._combat
			}), new VoiceOver(voiceOverTrack, "whilst we wait"));
			// Minimal procurement on the supply boat matches the gatherer's setting, since both
			// are the giving sides of their transfers.
			TutorialSnippet supplyProcurementSnippet = base.CheckProcurementMaterial(this.supplyWrap, LocalisedResourceTutorial._locFile.Format("Snippet_SupplyKeepsSmallAmountOfMats", "Set the {0} to only keep a small amount of {1} (so it can give a lot to the {2}) (look for the {3} button).", new object[]
			{
				this._supply,
				this._material,
				this._combat,
				flashing
			}), LocalisedResourceTutorial._locFile.Format("Snippet_SupplyKeepsSmallAmountOfMats_Completed", "Well done- the {0} is now free to give away lots of it's {1}", new object[]
			{
				this._supply,
				this._material
			}), ResourceProcurement.Minimal, FtdUiDefs.MATERIAL_MINIMUM);
			supplyProcurementSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "set supply boat low");
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_MoveSupplyFleet", "Now we will move {0} near {1} to allow the resupply.", new object[]
			{
				this._supply,
				this._combat
			}), new VoiceOver(voiceOverTrack, "now move supply boat"));
			// Completes when the supply fleet's current order position is within 300 units of the
			// combat fleet's current universal position, measured in Vector3d doubles. An order
			// 250 units away passes, while one 350 units away does not. The fourth delegate orders
			// the supply fleet to move to the combat fleet itself, with FlushAndRun priority.
			this._supplySelectStop = base.AddStep(LocalisedResourceTutorial._locFile.Format("Snippet_MoveSupplyFleet", "Order {0} to move near {1}", new object[]
			{
				this._supply,
				this._combat
			}), LocalisedResourceTutorial._locFile.Get("Snippet_MoveSupplyFleet_Completed", "Well done- order given!", true), delegate()
			{
				Vector3d orderPosition = this.supplyWrap.Force.Fleet.movement.Get_I_fleetOrders().GetOrderUniversalPosition();
				Vector3d combatPosition = this.combatWrap.Force.Fleet.Get_I_fleetCurrentPosition().GetUniversalPosition();
				return (orderPosition - combatPosition).magnitude < 300.0;
			}, delegate()
			{
				this.supplyWrap.Force.Fleet.movement.Get_I_fleetOrders().IssueMoveOrder(this.combatWrap.Force.Fleet, enumFleetOrderIssueType.single, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, default(ObjectId));
			});
			this._supplySelectStop.VoiceOver = new VoiceOver(voiceOverTrack, "order supply boat");
			// This window is closed by the closing summary snippet, so the combat boat stays
			// selected through its User and procurement steps.
			this._combatSelectStart = base.AddSelectForceSnippet(this.combatWrap, LocalisedResourceTutorial._locFile.Format("Snippet_SelectCombat", "Select {0}...", new object[]
			{
				this._combat
			}), LocalisedResourceTutorial._locFile.Format("Snippet_SelectCombat_Completed", "Well done, {0} selected. Keep it selected for the rest of the tutorial.", new object[]
			{
				this._combat
			}));
			this._combatSelectStart.VoiceOver = new VoiceOver(voiceOverTrack, "select combat boat");
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_CombatExplanation", "Now we will make the {0} unit a <<User>> type so that the {1} provides it with loads of {2}", new object[]
			{
				this._combat,
				this._supply,
				this._material
			}), new VoiceOver(voiceOverTrack, "combat user"));
			TutorialSnippet combatUserSnippet = base.AddStep(LocalisedResourceTutorial._locFile.Format("Snippet_PutCombatInUser", "Put {0} into <<User>> type by pressing the {1} button", new object[]
			{
				this._combat,
				flashing
			}), LocalisedResourceTutorial._locFile.Format("Snippet_PutCombatInUser_Completed", "Well done- {0} is marked as a <<User>>.", new object[]
			{
				this._combat
			}), () => this.combat.ZENLELIX.SupplyType == SupplyType.User, delegate()
			{
				this.combatWrap.Force.ZENLELIX.SupplyType = SupplyType.User;
			});
			combatUserSnippet.OnStart = delegate()
			{
				TutorialSettings.Flag.ThisObject(FtdUiDefs.SUPPLY_USER);
			};
			combatUserSnippet.OnFinish = delegate()
			{
				TutorialSettings.Flag.None();
			};
			combatUserSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "put combat into user type");
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_SetCombatProcLevels", "Now we will set the <<procurement levels>> of {0} so that it can be fully resupplied by the {1}. Let's set the procurement for {2} to it's maximum levels.", new object[]
			{
				this._combat,
				this._supplyFleet,
				this._material
			}), new VoiceOver(voiceOverTrack, "procurement levels of combat"));
			// Sets Full, the level the instruction text calls MAXIMUM, on the unit the supply boat
			// feeds.
			TutorialSnippet combatProcurementSnippet = base.CheckProcurementMaterial(this.combatWrap, LocalisedResourceTutorial._locFile.Format("Snippet_CombatKeepsMaxMats", "Set the {0} to keep MAXIMUM {1} (so it is always combat ready) (look for the {2} button).", new object[]
			{
				this._combat,
				this._material,
				flashing
			}), LocalisedResourceTutorial._locFile.Format("Snippet_CombatKeepsMaxMats_Completed", "Well done- the {0} is now going to fill up on {1} ready for combat repairs, providing ammo for weapons and powering engines.", new object[]
			{
				this._combat,
				this._material
			}), ResourceProcurement.Full, FtdUiDefs.MATERIAL_FULL);
			combatProcurementSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "do it");
			this._combatSelectStop = base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_Review", "Over the course of this tutorial we've learned how to use <<supply types>> to share and deliver supplies.", true), new VoiceOver(voiceOverTrack, "what we learned"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Format("Info_CheckFleets", "If you move {0} back and forth between {1} and {2} you'll see {3} refill and empty it's supplies (until {4} is full).", new object[]
			{
				this._supplyFleet,
				this._processingFleet,
				this._combatFleet,
				this._supplyFleet,
				this._combatFleet
			}), new VoiceOver(voiceOverTrack, "if you move"));
			base.AddInfo(LocalisedResourceTutorial._locFile.Get("Info_Completed", "The tutorial is now complete!", true), new VoiceOver(voiceOverTrack, "well done"));
		}

		/// <summary>
		/// Spawns a built-in prefab by folder path at the given position with identity rotation on
		/// the player's team. It takes the construct's Force and pulls it through
		/// ForcePlayingAndPulling before returning it. Callers then wrap, rename and configure the
		/// returned force.
		/// </summary>
		private Force MakeForce(Vector3 position, string name)
		{
			MainConstruct mainConstruct = base.SpawnFromBuiltInFolder(name, position, Quaternion.identity, GAME_STATE.MyTeam, true);
			Force force = mainConstruct.GetForce();
			ForcePlayingAndPulling.PullForce(force, PlayPullRequestSource.Game);
			return force;
		}

		/// <summary>
		/// Each selection block acts only inside its start/stop window, and it posts to InfoStore
		/// when EnforceSelection returns true, which its message treats as the unit having been
		/// reselected. Every field read here is assigned in InitialiseTutorial, so that method must
		/// have run first. The four checks are independent and can all fire in the same update.
		/// </summary>
		public override void RunUpdate()
		{
			if (this._materialGathererSelectStart.IsCompleted && !this._materialGathererSelectStop.IsCompleted && TutorialFramework.EnforceSelection(this.harvester))
			{
				InfoStore.Add(LocalisedResourceTutorial._locFile.Format("Error_DeselectedGatherer", "<color=red>You de-selected {0}. I've selected it again for you.</color>", new object[]
				{
					this._materialGathererNoBrackets
				}));
			}
			if (this._guardSelectStart.IsCompleted && !this._guardSelectStop.IsCompleted && TutorialFramework.EnforceSelection(this.guard))
			{
				InfoStore.Add(LocalisedResourceTutorial._locFile.Format("Error_DeselectedRefinery", "<color=red>You de-selected {0}. I've selected it again for you.</color>", new object[]
				{
					this._guardNoBrackets
				}));
			}
			if (this._supplySelectStart.IsCompleted && !this._supplySelectStop.IsCompleted && TutorialFramework.EnforceSelection(this.supply))
			{
				InfoStore.Add(LocalisedResourceTutorial._locFile.Format("Error_DeselectedSupply", "<color=red>You de-selected {0}. I've selected it again for you.</color>", new object[]
				{
					this._supplyNoBrackets
				}));
			}
			if (this._combatSelectStart.IsCompleted && !this._combatSelectStop.IsCompleted && TutorialFramework.EnforceSelection(this.combat))
			{
				InfoStore.Add(LocalisedResourceTutorial._locFile.Format("Error_DeselectedCombat", "<color=red>You de-selected {0} I've selected it again for you.</color>", new object[]
				{
					this._combatNoBrackets
				}));
			}
			// The zone watchdog starts after the move-into-zone step completes and stays active
			// for the rest of the tutorial.
			if (this._harvesterInZone.IsCompleted)
			{
				// The zone test and any new order happen only once the timer shows more than 10
				// since its last Now(), which limits the harvester to one move-back order per
				// interval.
				if (this._orderedBackIntoPosition.Since > 10f)
				{
					IResourceZone resourceZone;
					if (!StaticResourceZoneHelper.AmIInResourceZone(this.harvester.GetGamePositionOfForce(), out resourceZone, true))
					{
						// The timer is restarted before the order is issued, which gives the
						// harvester that interval to travel before it is tested again.
						this._orderedBackIntoPosition.Now();
						// The target is the first entry in StaticResourceZoneHelper's full list,
						// not necessarily the zone the harvester last occupied.
						Vector3d zonePosition = StaticResourceZoneHelper.GetFullList()[0].GlobalPosition.GetCoord().UniversalPosition;
						this.harvester.Fleet.Get_I_fleetOrders().IssueMoveOrder(zonePosition, Quaternion.identity, enumFleetOrderIssueType.single, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity);
						// The move order goes to the harvester's fleet. When the harvester is not
						// the flagship, its ideal in-fleet position and rotation are reset to zero
						// and identity, so its slot coincides with the fleet's reference point.
						if (!this.harvester.IsFlagship)
						{
							this.harvester.SetIdealPositionAndRotationInFleet(Vector3.zero, Quaternion.identity);
						}
						InfoStore.Add(LocalisedResourceTutorial._locFile.Format("Error_GathererLeftZone", "<color=red>Your {0} left the resource zone- I've given it an order to move back in.</color>", new object[]
						{
							this._materialGathererNoBrackets
						}));
					}
				}
			}
		}
	}
}
