/*
 * Builds the general-information console tab for one construct, with sections for name and author,
 * cost and size, out-of-play movement and power, firepower, combat history, physics, STL export,
 * misc options and paint colours. Build calls one builder per section in a fixed order. Each
 * builder makes a segment (CreateSegment, or a table for the colours) and adds display, input and
 * button interpretters bound to the focused ConstructInfo, its force, or its owner's DamageLog.
 * Most displays get delegates that read live values whenever they run. A few figures are worked
 * out once during Build and captured: munitions and energy cost, STL vertex count, lift-off speed
 * and jet elevation angle. All text is fetched through the static _locFile, which pairs a key with
 * fallback English.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using SeltaVel.Ftd.Constructs.Modules.Main.Settings;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Ftd.Constructs.Modules.Main.Weapons;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Ftd.Constructs.Modules.All.Wings;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.Custom;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Ftd.Constructs.UI
{
	/// <summary>
	/// A console screen whose focus is a ConstructInfo; every section builder reads the construct,
	/// force and stats through the inherited _focus.
	/// </summary>
	public class GeneralTab : SuperScreen<ConstructInfo>
	{
		/// <summary>
		/// Loads the localisation file once per type, before any instance exists, so every section
		/// builder can call _locFile.Get or Format without a null check.
		/// </summary>
		static GeneralTab()
		{
			GeneralTab._locFile = Loc.GetFile("Constructs_UI_GeneralTab");
		}

		/// <summary>
		/// Only the tab's name and tooltip are set here; no segments exist until Build runs.
		/// </summary>
		public GeneralTab(ConsoleWindow window, ConstructInfo focus) : base(window, focus)
		{
			// The third Content argument is passed as the fixed string "general" next to the
			// localised title and its 200-wide tooltip.
			base.Name = new Content(GeneralTab._locFile.Get("Tab_GeneralInfo", "General info", true), new ToolTip(GeneralTab._locFile.Get("Tab_GeneralInfo_Tip", "General info about the vehicle", true), 200f), "general");
		}

		/// <summary>
		/// Sections are created in exactly this call order. Adding a section means writing a
		/// builder and calling it here in the position it should take.
		/// </summary>
		public override void Build()
		{
			this.NameAndAuthor();
			this.SizeAndVolume();
			this.MovmentAndPower();
			this.PerformanceFigures();
			this.CombatStats();
			this.Physics();
			this.Mesh();
			this.MiscOptions();
			this.Colors();
		}

		private void Colors()
		{
			// Unlike the other sections, this table segment is set up by hand rather than through
			// CreateSegment, which is why it also sets SpaceBelow and turns off squeezing.
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(8, 6);
			screenSegmentTable.SqueezeTable = false;
			screenSegmentTable.SpaceAbove = 30f;
			screenSegmentTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			screenSegmentTable.NameWhereApplicable = GeneralTab._locFile.Get("Table_PaintColorPalette", "Paint color palette", true);
			screenSegmentTable.SpaceBelow = 30f;
			// Both GUIDs are lookup keys: the first picks the UI element layered onto every
			// swatch, the second is the background style given to each UiDef.
			Guid guid = new Guid("2349b49b-74ba-4ba1-986d-ea0ce6db383e");
			Guid bgStyle = new Guid("d1d370f1-f5c8-47cc-9471-15274e4c474c");
			IColors colors = this._focus.Construct.Colors;
			UiElementDefinition uiElementDefinition;
			// If the element definition isn't found, the table is left empty and no colour buttons
			// appear.
			if (Configured.i.UiElements.Find(guid, out uiElementDefinition))
			{
				// One button per palette index, 0 through 31, each tinted with that index's colour
				// at build time.
				for (int i = 0; i < 32; i++)
				{
					// The copy gives each click delegate its own index. The for loop's variable is
					// shared across iterations, so a lambda that captured i directly would see its
					// final value, 32, on every button.
					int iii = i;
					UiDef spriteDefinition = new UiDef("brush" + i, bgStyle);
					spriteDefinition.AddLayer(uiElementDefinition);
					// The tint is read once here, so a swatch doesn't follow later palette edits
					// until the tab is built again.
					spriteDefinition.ForegroundTint = colors.GetColor(i);
					screenSegmentTable.AddInterpretter(new SubjectiveButtonSpecialUiDefinition<IColors>(colors, M.m<IColors>(new ToolTip(GeneralTab._locFile.Get("Button_EditThisColor_Tip", "Edit this color", true), 200f)), null, delegate(IColors I)
					{
						// Opens the editor for the palette slot this button was made for, using
						// the copied index iii.
						FtdColorHelp.BringUpColorEditor(this._focus.Construct, iii);
					}, M.m<IColors>(spriteDefinition), Array.Empty<string>()));
				}
			}
		}

		private void MiscOptions()
		{
			// Holds the water-removal toggle and, offline only, the connection-protection button.
			ScreenSegmentStandard segment = this.CreateSegment(GeneralTab._locFile.Get("Section_Misc", "Misc. options", true));
			// The toggle reads and writes DisableWaterRemoval on the construct's settings
			// directly, so the box always shows the stored flag.
			segment.AddInterpretter<SubjectiveToggle<ConstructInfo>>(SubjectiveToggle<ConstructInfo>.Quick(this._focus, GeneralTab._locFile.Get("Toggle_DisablePumpWaterRemovalEffect", "Disable air pump water removal visual effect", true), new ToolTip(GeneralTab._locFile.Get("Toggle_DisablePumpWaterRemovalEffect_Tip", "Air pumps create square holes in the water surface so that you can see inside your vehicle. You can disable this effect here.", true), 200f), delegate(ConstructInfo I, bool b)
			{
				I.Construct.Settings.DisableWaterRemoval = b;
			}, (ConstructInfo I) => I.Construct.Settings.DisableWaterRemoval));
			// The protection button is only added when the game is disconnected from a network
			// session; in a networked game the section has just the toggle.
			if (Net.IsDisconnected)
			{
				SubjectiveButton<ConstructInfo> subjectiveButton = segment.AddInterpretter<SubjectiveButton<ConstructInfo>>(SubjectiveButton<ConstructInfo>.Quick(this._focus, GeneralTab._locFile.Get("Button_ProtectionOfBlocks", "Cancel the protection of blocks from v3.1.0 connection logic", true), new ToolTip(GeneralTab._locFile.Get("Button_ProtectionOfBlocks_Tip", "v3.1.0 introduced some new connection logic. Blocks placed before this version maintain their old logic. Click here to remove the protection, if you want to. Connection rules will be turned off to stop blocks immediately falling off but there might be some blocks you need to re-connect before turning connection rules back on (backspace in build mode).", true), 200f), delegate(ConstructInfo I)
				{
					// Clearing protection goes through ConstructInfo.RemoveConnectionProtection
					// rather than editing blocks here.
					I.RemoveConnectionProtection();
				}));
				// Once protection has been removed, HasConnectionProtection goes false and the
				// button hides itself.
				subjectiveButton.SetConditionalDisplayFunction(() => this._focus.HasConnectionProtection());
			}
		}

		private void Balancing()
		{
		}

		private void Mesh()
		{
			ScreenSegmentStandard screenSegmentStandard = this.CreateSegment(GeneralTab._locFile.Get("Section_StlFileCreator", "STL file creator", true));
			// Filled by GetSubConstructsBelowUs so that sub-construct meshes count toward the
			// total.
			List<SubConstruct> subConstructs = new List<SubConstruct>();
			this._focus.Construct.AllBasicsRestricted.GetSubConstructsBelowUs(subConstructs);
			// The count is the main chunks' vertices plus each sub-construct's, summed once at
			// build. Example: 12000 on the hull plus subs with 3000 and 500 gives 15500 in the
			// label, and the label doesn't change as blocks are added later.
			int vertexCount = this._focus.Construct.Chunks.VertexCount + subConstructs.Sum((SubConstruct t) => t.Chunks.VertexCount);
			screenSegmentStandard.AddInterpretter<SubjectiveButton<ConstructInfo>>(SubjectiveButton<ConstructInfo>.Quick(this._focus, GeneralTab._locFile.Format("Button_StlFileOfThisVehicle", "Create a STL file of this vehicle ({0} vertices)", new object[]
			{
				vertexCount
			}), new ToolTip(GeneralTab._locFile.Get("Button_StlFileOfThisVehicle_Tip", "Save an STL file for this vehicle to the root of your From the Depths folder in My Documents. The STL file is viewable in 3D modelling software and is, in theory, 3D printable. There is no guarantee that 3D printing would be successful.", true), 200f), delegate(ConstructInfo I)
			{
				// The click uses this._focus.Construct, not the delegate's I, to choose which
				// construct is exported.
				FtDStlWrapper.CreateStl(this._focus.Construct);
			}));
		}

		private void Physics()
		{
			ScreenSegmentStandard screenSegmentStandard = this.CreateSegment(GeneralTab._locFile.Get("Section_Physics", "Physics", true));
			// Velocity magnitude is read each time the display is evaluated, so it tracks the
			// construct while the tab is open.
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>((ConstructInfo I) => GeneralTab._locFile.Format("Display_Velocity", "Velocity {0} m/s", new object[]
			{
				Rounding.R1(I.Construct.PartPhysics.iVelocities.VelocityMagnitude)
			}))));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>((ConstructInfo I) => GeneralTab._locFile.Format("Display_Altitude", "Altitude {0} m", new object[]
			{
				Rounding.R0(I.Construct.AltitudeOfComAboveMeanSeaLevel)
			}))));
			// AltitudeThrustModifier is a fraction scaled to a percent. Example: 0.8 shows as 80%.
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>((ConstructInfo I) => GeneralTab._locFile.Format("Display_AirDensity", "Air density at this altitude {0}%", new object[]
			{
				Rounding.R0(100f * I.Construct.PlatformPhysics.AltitudeThrustModifier)
			})), GeneralTab._locFile.Get("Display_AirDensity_Tip", "Adjusts the thrust / lift of propulsion such as jets, control surfaces, wings and helicopter blades.", true)));
			// Gravity is taken at the centre of mass's altitude and shown as a percent. Example: a
			// factor of 0.95 shows 95%.
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>((ConstructInfo I) => GeneralTab._locFile.Format("Display_Gravity", "Gravity at this altitude {0}%", new object[]
			{
				Rounding.R0(100f * StaticPhysics.GetGravityFactorForAltitde(I.Construct.AltitudeOfComAboveMeanSeaLevel))
			}))));
			// Everything below, covering lift-off speed, jet angle and drag, is added only for
			// constructs of the vehicle type.
			if (this._focus.Construct.GetConstructableType() == enumConstructableTypes.vehicle)
			{
				// Mass is scaled by gravity at altitude 0 and the configured mass factor, so the
				// figures below describe sea level whatever the current altitude. Example:
				// simulation mass 10, gravity y -9.81 and factor 1 give -98.1. This value and the
				// two derived from it are fixed at build time.
				float weight = (float)this._focus.Construct.PartPhysicsRestricted.TotalMassInterface.TotalMass.UnitySimulationMass * StaticPhysics.GetGravityForAltitude(0f).y * ConfigurableConstantsNow.Instance.FinalConstants.GetValue<MassFactorAttribute>();
				float liftSum = this._focus.Construct.Wings.CurrentLiftSum[0];
				// Without positive lift there is no speed line, which also keeps the next division
				// away from zero or negative lift.
				if (liftSum > 0f)
				{
					// weight holds the weight, which is negative because gravity's y is negative.
					// Dividing it by the current lift sum and negating gives a positive speed.
					// Example: weight -5000 and lift sum 50 give 100 m/s. This treats lift as
					// growing linearly with speed, using the first entry of CurrentLiftSum.
					float requiredSpeed = -weight / liftSum;
					screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(GeneralTab._locFile.Format("Display_WingsToCancel", "A speed of {0}m/s is required for your vehicle's wings to cancel your vehicle's mass at an altitude just above sea level.", new object[]
					{
						Rounding.R0(requiredSpeed)
					})));
				}
				// Only jet and ion thrusters facing Forwards count toward the lift-off thrust. Each
				// one adds its nominal maximum force scaled by its power scale, and the total is
				// then multiplied by the configured propulsion force factor.
				float forwardThrust = this._focus.Construct.Thrusters.Modules.Sum((IPropulsionModule t) => ((t.Type != PropulsionBlockType.Jet && t.Type != PropulsionBlockType.RcsIon) || t.OrientationWithRespectToConstruct != Orientations.Forwards) ? 0f : (t.NominalMaxForce * t.PowerScale)) * ConfigurableConstantsNow.Instance.FinalConstants.GetValue<PropulsionForceFactorAttribute>();
				// Without forward jet/ion thrust the angle line is left out, which also keeps the
				// Asin from dividing by zero.
				if (forwardThrust > 0f)
				{
					// Asin returns radians and 57.29578 converts them to degrees. The ratio -weight /
					// forwardThrust has to lie between -1 and 1 for Asin to give a number, so a construct
					// whose jet/ion thrust cannot carry its weight gets NaN here. Example: weight
					// -1000 with jet/ion thrust 2000 gives Asin(0.5), which is 30 degrees.
					float elevationAngle = Mathf.Asin(-weight / forwardThrust) * 57.29578f;
					screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(GeneralTab._locFile.Format("Display_Jet/IonThrustToCancel", "An elevation angle of of {0}{1} is required for your vehicle's jet/ion thrust to cancel your vehicle's mass at an altitude just above sea level- if you had no wings.", new object[]
					{
						Rounding.R2(elevationAngle),
						"°"
					})));
				}
				// Each axis picks a direction label from the sign of the local drag force and
				// shows its magnitude. Example: x = -12 shows as "Drag (left) 12" and z = 40 as
				// "Drag (forward) 40". The delegate reads LocalDragForce on every evaluation, so
				// these lines stay live.
				screenSegmentStandard.AddInterpretter<StringDisplay>(new StringDisplay(M.m<string>(delegate()
				{
					Vector3 localDragForce = this._focus.Construct.PlatformPhysics.LocalDragForce;
					// Each axis goes on its own line, in the order x, y, z.
					return string.Format("{0}\n{1}\n{2}", new object[]
					{
						(localDragForce.x >= 0f) ? GeneralTab._locFile.Format("Display_DragRight", "Drag (right)\t{0}", new object[]
						{
							localDragForce.x.PadLeftSpace("0", 5)
						}) : GeneralTab._locFile.Format("Display_DragLeft", "Drag (left)\t{0}", new object[]
						{
							(-localDragForce.x).PadLeftSpace("0", 5)
						}),
						(localDragForce.y >= 0f) ? GeneralTab._locFile.Format("Display_DragUp", "Drag (up)\t{0}", new object[]
						{
							localDragForce.y.PadLeftSpace("0", 5)
						}) : GeneralTab._locFile.Format("Display_DragDown", "Drag (down)\t{0}", new object[]
						{
							(-localDragForce.y).PadLeftSpace("0", 5)
						}),
						(localDragForce.z >= 0f) ? GeneralTab._locFile.Format("Display_DragForward", "Drag (forward)\t{0}", new object[]
						{
							localDragForce.z.PadLeftSpace("0", 5)
						}) : GeneralTab._locFile.Format("Display_DragBack", "Drag (back)\t{0}", new object[]
						{
							(-localDragForce.z).PadLeftSpace("0", 5)
						})
					});
				}), null));
				// Joins the forward drag string, the rigidbody's angularDrag to two decimals and
				// PlatformPhysics' angular drag string through a localisable pattern, which is
				// re-evaluated each time.
				screenSegmentStandard.AddInterpretter<StringDisplay>(new StringDisplay(M.m<string>(() => string.Format(GeneralTab._locFile.Get("Display_AngularDrag", "{0}\nAngular Drag : {1} {2}", true), new object[]
				{
					this._focus.Construct.PlatformPhysics.GetDragString(Vector3i.forward, true),
					this._focus.Construct.MyRigidbody.angularDrag.ToString("0.00"),
					this._focus.Construct.PlatformPhysics.GetAngularDragString()
				})), null));
			}
		}

		private void Drag()
		{
		}

		private void NameAndAuthor()
		{
			ScreenSegmentStandard screenSegmentStandard = this.CreateSegment(GeneralTab._locFile.Get("Section_NameAndAuthor", "Name and author", true));
			// The name field reads and writes the force's name. Writing goes through
			// ChangeNameAndFlowDown rather than assigning the name.
			screenSegmentStandard.AddInterpretter<TextInput<ConstructInfo>>(TextInput<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>((ConstructInfo I) => I.Force.Name), GeneralTab._locFile.Get("Input_ConstructName", "Construct name", true), new ToolTip(GeneralTab._locFile.Get("Input_ConstructName_Tip", "Name your construct", true), 200f), delegate(ConstructInfo I, string s)
			{
				I.Force.ChangeNameAndFlowDown(s);
			}));
			// The creator description is turned into a fixed string at build time.
			screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(this._focus.Construct.CreatorDetails.Describe()));
			// The hashtag text is stored exactly as typed in the construct settings; nothing is
			// parsed here.
			screenSegmentStandard.AddInterpretter<TextInput<ConstructInfo>>(TextInput<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>((ConstructInfo I) => I.Construct.Settings.SongHashtags), GeneralTab._locFile.Get("Input_SongHashtags", "Music hashtags", true), new ToolTip(GeneralTab._locFile.Get("Input_SongHashtags_Tip", "Define the music you want your vehicle to play. #DWG[0.5] #SS[2] will create a x0.5 preference for Deep Water Guard music and a x2 preference for Steel Striders music. The game will chose music based on the preference of all spawned vehicles and many other contextual events.", true), 200f), delegate(ConstructInfo I, string s)
			{
				I.Construct.Settings.SongHashtags = s;
			}));
			// Three auto-save choices are offered, one per AutosaveOptIn value, in the order
			// opt-out, default, opt-in.
			DropDownMenuAlt<AutosaveOptIn> dropDownMenuAlt = new DropDownMenuAlt<AutosaveOptIn>(TextAnchor.MiddleCenter);
			dropDownMenuAlt.SetItems(new DropDownMenuAltItem<AutosaveOptIn>[]
			{
				new DropDownMenuAltItem<AutosaveOptIn>
				{
					ObjectForAction = AutosaveOptIn.Optout,
					Name = GeneralTab._locFile.Get("DropDown_OptoutOfAutosaving", "Opt-out of auto-saving", true),
					ToolTip = GeneralTab._locFile.Get("DropDown_OptoutOfAutosaving_Tip", "This blueprint will never be auto-saved again", true)
				},
				new DropDownMenuAltItem<AutosaveOptIn>
				{
					ObjectForAction = AutosaveOptIn.Default,
					Name = GeneralTab._locFile.Get("DropDown_DefaultAutosaveRules", "Default auto-save rules", true),
					ToolTip = GeneralTab._locFile.Get("DropDown_DefaultAutosaveRules_Tip", "This blueprint will be auto-saved if you have auto-save turned on in the options menu", true)
				},
				new DropDownMenuAltItem<AutosaveOptIn>
				{
					ObjectForAction = AutosaveOptIn.OptOptin,
					Name = GeneralTab._locFile.Get("DropDown_OptingIn", "Opting in to auto-save", true),
					ToolTip = GeneralTab._locFile.Get("DropDown_OptingIn_Tip", "This blueprint will be auto-saved even if your global preferences are to only auto-save specific vehicles via an opt in method.", true)
				}
			});
			// The selected item is the one whose value equals the stored AutosaveOptIn. Picking an
			// item writes it straight back to the settings.
			screenSegmentStandard.AddInterpretter<DropDown<ConstructInfo, AutosaveOptIn>>(new DropDown<ConstructInfo, AutosaveOptIn>(this._focus, dropDownMenuAlt, (ConstructInfo I, AutosaveOptIn f) => I.Construct.Settings.AutosaveOptIn == f, delegate(ConstructInfo I, AutosaveOptIn f)
			{
				I.Construct.Settings.AutosaveOptIn = f;
			}));
		}

		private void MovmentAndPower()
		{
			// All figures here come from the focus's ZENLELIX values and the TopSpeedAndAltitude
			// sync data, not from the live simulation.
			ScreenSegmentStandard screenSegmentStandard = this.CreateSegment(GeneralTab._locFile.Get("Section_OutOfPlay", "Out-of-play performance stats", true));
			screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(GeneralTab._locFile.Get("Display_DisplayedInThisSection", "<i>The \"out of play\" performance figures are displayed in this section.</i>", true)));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
			{
				object[] formatArgs = new object[1];
				formatArgs[0] = Rounding.R0(this._focus.ZENLELIX.MaxAltitude);
				return string.Format(GeneralTab._locFile.Get("Display_MaxAltitude", "Max altitude out of play {0} m.", true), formatArgs);
			})));
			// Used as format argument {4} so each sub-figure starts on a new line with two tabs
			// and a dash.
			string arg = "\n\t\t-";
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
			{
				object[] formatArgs = new object[6];
				formatArgs[0] = Rounding.R0(this._focus.ZENLELIX.TopSpeed);
				formatArgs[1] = Rounding.R2(this._focus.ZENLELIX.PowerPerStepUsedToAchieveTopSpeed);
				// Fuel per second is divided by MaterialToFuelRatio so the line reads in
				// materials. The same conversion is used for cruise speed below.
				formatArgs[2] = Rounding.R2(this._focus.ZENLELIX.FuelPerSecondUsedToAchieveTopSpeed / GameConstants.MaterialToFuelRatio);
				formatArgs[3] = Rounding.R2(this._focus.ZENLELIX.MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets);
				formatArgs[4] = arg;
				formatArgs[5] = this._focus.Construct.TopSpeedAndAltitude.SyncData.DescribeTopSpeedLosses();
				return string.Format(GeneralTab._locFile.Get("Display_MaxSpeed", "Speed mode \"Top speed\":{4}<<{0} m/s>> {5}{4}Power use at max speed <<{1}>>{4}Custom jet material burn <<{2} per second>>{4}Steam propellers/jets material burn <<{3} per second>>", true), formatArgs);
			}))).Justify = new TextAnchor?(TextAnchor.UpperLeft);
			if (this._focus.Construct.GetConstructableType() == enumConstructableTypes.vehicle)
			{
				// The cruise block mirrors the top-speed block field for field, with the cruise
				// values and losses.
				SubjectiveDisplay<ConstructInfo> subjectiveDisplay = screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
				{
					object[] formatArgs = new object[6];
					formatArgs[0] = Rounding.R0(this._focus.ZENLELIX.CruiseSpeed);
					formatArgs[1] = Rounding.R2(this._focus.ZENLELIX.PowerPerStepUsedToAchieveCruiseSpeed);
					formatArgs[2] = Rounding.R2(this._focus.ZENLELIX.FuelPerSecondUsedToAchieveCruiseSpeed / GameConstants.MaterialToFuelRatio);
					formatArgs[3] = Rounding.R2(this._focus.ZENLELIX.MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets);
					formatArgs[4] = arg;
					formatArgs[5] = this._focus.Construct.TopSpeedAndAltitude.SyncData.DescribeCruiseSpeedLosses();
					return string.Format(GeneralTab._locFile.Get("Display_CruiseSpeed", "Speed mode \"Cruise speed\":{4}<<{0} m/s>> {5}{4}Power use at cruise speed <<{1}>>{4}Custom jet material burn <<{2} per second>>{4}Steam propellers/jets material burn <<{3} per second>>", true), formatArgs);
				})));
				// A negative CruiseSpeed marks it as not measured. The two conditions, >= 0 and <
				// 0, make sure exactly one of this display and the next is shown.
				subjectiveDisplay.SetConditionalDisplayFunction(() => this._focus.ZENLELIX.CruiseSpeed >= 0f);
				subjectiveDisplay.Justify = new TextAnchor?(TextAnchor.UpperLeft);
				SubjectiveDisplay<ConstructInfo> notMeasuredDisplay = screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(GeneralTab._locFile.Get("Display_MeasureCruiseSpeedNow", "Cruise speed not yet measured- press 'Measure cruise speed now'", true))));
				notMeasuredDisplay.SetConditionalDisplayFunction(() => this._focus.ZENLELIX.CruiseSpeed < 0f);
				// The button's label and tooltip both switch on GrabACruiseSpeedMeasurement, so
				// while a request is pending it shows the waiting text.
				SubjectiveButton<ConstructInfo> subjectiveButton = screenSegmentStandard.AddInterpretter<SubjectiveButton<ConstructInfo>>(new SubjectiveButton<ConstructInfo>(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
				{
					bool grabACruiseSpeedMeasurement = I.Construct.TopSpeedAndAltitude.SyncData.GrabACruiseSpeedMeasurement;
					if (!grabACruiseSpeedMeasurement)
					{
						return GeneralTab._locFile.Get("Button_MeasureCruiseSpeed_Now", "Measure cruise speed now", true);
					}
					return GeneralTab._locFile.Get("Button_MeasureCruiseSpeed_Waiting", "<i>Waiting to measure cruise speed</i>", true);
				}), M.m<ConstructInfo>(delegate(ConstructInfo I)
				{
					bool grabACruiseSpeedMeasurement = I.Construct.TopSpeedAndAltitude.SyncData.GrabACruiseSpeedMeasurement;
					if (grabACruiseSpeedMeasurement)
					{
						return new ToolTip(GeneralTab._locFile.Get("Button_MeasureCruiseSpeed_Tip", "The vehicle will measure it's cruise speed at the next available time", true), 200f);
					}
					return new ToolTip(GeneralTab._locFile.Get("Button_MeasureCruiseSpeed_Tip2", "Click to measure the cruise speed of the vehicle. When you measure cruise speed it allows you to activate cruise mode for movement of out of play units (e.g. on the map). When the cruise speed measurement is done it will also measure the power use, fuel use and material use of all propulsion. By lowering the speed and resource use of the vehicle whilst capturing cruise speed you can enable the vehicle to move more efficiently on the map.", true), 200f);
				}), null, delegate(ConstructInfo I)
				{
					// Clicking only sets the request flag; the measurement is taken elsewhere, and
					// this tab just reflects the flag and the resulting CruiseSpeed.
					I.Construct.TopSpeedAndAltitude.SyncData.GrabACruiseSpeedMeasurement.Us = true;
				}, Array.Empty<string>()));
			}
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
			{
				// With no fuel engine power, a plain "no fuel engine power" line is shown instead
				// of the figures.
				if (this._focus.ZENLELIX.EnginePower > 0f)
				{
					return GeneralTab._locFile.Format("Display_MaxPowerCreation", "Fuel engine power creation {0} and power per material burned is {1}. Out of play priority {2}.", new object[]
					{
						Rounding.R0(I.ZENLELIX.EnginePower),
						Rounding.R0(I.ZENLELIX.FuelEngineEfficiency * GameConstants.MaterialToFuelRatio),
						I.ZENLELIX.FuelEnginePriority,
						Rounding.R0(100f * I.ZENLELIX.FuelEngineBatteryChargeFactor)
					});
				}
				return GeneralTab._locFile.Get("Display_MaxPowerCreation_Tip", "No fuel engine power", true);
			})));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
			{
				// The steam line works the same way: figures when SteamPower is positive,
				// otherwise a fallback line.
				if (this._focus.ZENLELIX.SteamPower > 0f)
				{
					return GeneralTab._locFile.Format("Display_SteamPower", "Steam engine power creation {0} and power per material burned is {1}. Out of play priority {2}. {3}% (max) used for battery charging out of play.", new object[]
					{
						Rounding.R0(I.ZENLELIX.SteamPower),
						Rounding.R0(I.ZENLELIX.AverageMaterialToSteamPower),
						I.ZENLELIX.SteamEnginePriority,
						Rounding.R0(100f * I.ZENLELIX.SteamEngineBatteryChargeFactor)
					});
				}
				return GeneralTab._locFile.Get("Display_SteamPower_Tip", "No steam power", true);
			})));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
			{
				// The electric line is shown only when ElectricPower is positive.
				if (this._focus.ZENLELIX.ElectricPower > 0f)
				{
					return GeneralTab._locFile.Format("Display_ElectricPower", "Electric engine power creation {0} from {1} electric engine connected battery capacity being {2}% full. Out of play priority {3}.", new object[]
					{
						Rounding.R0(I.ZENLELIX.ElectricPower),
						Rounding.R0(I.ZENLELIX.MaximumElectricEngineBatterySupply),
						Rounding.R0(100f * I.ZENLELIX.Energy / I.ZENLELIX.EnergyCapacity),
						I.ZENLELIX.ElectricEnginePriority
					});
				}
				return GeneralTab._locFile.Get("Display_ElectricPower_Tip", "No electric power", true);
			})));
		}

		private void PerformanceFigures()
		{
			ScreenSegmentStandard screenSegmentStandard = this.CreateSegment(GeneralTab._locFile.Get("Section_PerformanceFigures", "Performance figures", true));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
			{
				// All seven weapon families are queried each time the display runs, so the line
				// follows weapons being added or removed.
				float missileFirePower = I.Construct.GetMissileFirePower();
				float apsFirePower = I.Construct.GetApsFirePower();
				float cramFirePower = I.Construct.GetCramFirePower();
				float laserFirePower = I.Construct.GetLaserFirePower();
				float pacFirePower = I.Construct.GetPacFirePower();
				float simpleCannonFirePower = I.Construct.GetSimpleCannonFirePower();
				float simpleLaserFirePower = I.Construct.GetSimpleLaserFirePower();
				// A family with exactly zero firepower gives an empty part, so only families the
				// construct has are listed after the total.
				string missilePart = (missileFirePower == 0f) ? "" : GeneralTab._locFile.Format("String_Missile", ", Missile: <b><color=green>{0}</color></b>", new object[] { Rounding.R2(missileFirePower) });
				string apsPart = (apsFirePower == 0f) ? "" : GeneralTab._locFile.Format("String_Aps", ", APS: <b><color=green>{0}</color></b>", new object[] { Rounding.R2(apsFirePower) });
				string cramPart = (cramFirePower == 0f) ? "" : GeneralTab._locFile.Format("String_Cram", ", CRAM: <b><color=green>{0}</color></b>", new object[] { Rounding.R2(cramFirePower) });
				string laserPart = (laserFirePower == 0f) ? "" : GeneralTab._locFile.Format("String_Laser", ", Laser: <b><color=green>{0}</color></b>", new object[] { Rounding.R2(laserFirePower) });
				string pacPart = (pacFirePower == 0f) ? "" : GeneralTab._locFile.Format("String_ParticleCannon", ", Particle cannon: <b><color=green>{0}</color></b>", new object[] { Rounding.R2(pacFirePower) });
				string simpleCannonPart = (simpleCannonFirePower == 0f) ? "" : GeneralTab._locFile.Format("String_SimpleCannon", ", Simple cannon: <b><color=green>{0}</color></b>", new object[] { Rounding.R2(simpleCannonFirePower) });
				string simpleLaserPart = (simpleLaserFirePower == 0f) ? "" : GeneralTab._locFile.Format("String_SimpleLaser", ", Simple laser: <b><color=green>{0}</color></b>", new object[] { Rounding.R2(simpleLaserFirePower) });
				// The total sums all seven families before rounding. Example: missile 10 and APS
				// 5, the rest zero, gives "Total firepower: 15, Missile: 10, APS: 5". In the
				// format arguments the simple laser part comes before the simple cannon part.
				return string.Format(GeneralTab._locFile.Get("String_TotalFirepower", "Total firepower: <b><color=cyan>{0}</color></b>{1}{2}{3}{4}{5}{6}{7}", true), new object[]
				{
					Rounding.R2(missileFirePower + apsFirePower + cramFirePower + laserFirePower + pacFirePower + simpleCannonFirePower + simpleLaserFirePower),
					missilePart,
					apsPart,
					cramPart,
					laserPart,
					pacPart,
					simpleLaserPart,
					simpleCannonPart
				});
			})));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
			{
				object[] formatArgs = new object[2];
				// Armour cost is shown as a share of total material cost. Example: armour 300 of
				// 1200 materials shows 25.0%.
				formatArgs[0] = Rounding.R1(100f * I.Costs.ArmorCost / I.Costs.MaterialCost);
				formatArgs[1] = Rounding.R0(I.Costs.ArmorCost);
				return string.Format(GeneralTab._locFile.Get("String_ArmorCost", "Armor cost: <b><color=cyan>{0}%</color></b> ({1} materials)", true), formatArgs);
			})));
		}

		private void CombatStats()
		{
			// Every control here is bound to the owning force's DamageLog rather than to the
			// ConstructInfo, so the figures are the owner's records.
			ScreenSegmentStandard screenSegmentStandard = this.CreateSegment(GeneralTab._locFile.Get("Section_HistoricCombatStatistics", "Historic combat statistics", true));
			// Each lambda ignores its argument and returns a fixed statistic name, which
			// Quick.DisplayFloat receives together with the DamageLog.
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<Var<float>>>(Quick.DisplayFloat<DamageLog>(this._focus.Construct.Owner.DamageLog, (DamageLog I) => "MaterialsDestroyed"));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<Var<float>>>(Quick.DisplayFloat<DamageLog>(this._focus.Construct.Owner.DamageLog, (DamageLog I) => "AmmoExpended"));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<Var<float>>>(Quick.DisplayFloat<DamageLog>(this._focus.Construct.Owner.DamageLog, (DamageLog I) => "EnergyExpended"));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<Var<float>>>(Quick.DisplayFloat<DamageLog>(this._focus.Construct.Owner.DamageLog, (DamageLog I) => "MaterialLost"));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<DamageLog>>(SubjectiveDisplay<DamageLog>.Quick(this._focus.Construct.Owner.DamageLog, M.m<DamageLog>((DamageLog I) => I.Summary)));
			screenSegmentStandard.AddInterpretter<SubjectiveButton<DamageLog>>(SubjectiveButton<DamageLog>.Quick(this._focus.Construct.Owner.DamageLog, GeneralTab._locFile.Get("Button_Reset", "Reset", true), new ToolTip(GeneralTab._locFile.Get("Button_Reset_Tip", "Reset all the statistics", true), 200f), delegate(DamageLog I)
			{
				// Reset clears the whole log through ResetToDefault; there is no per-statistic
				// reset.
				I.ResetToDefault();
			}));
		}

		private void SizeAndVolume()
		{
			ScreenSegmentStandard screenSegmentStandard = this.CreateSegment(GeneralTab._locFile.Get("Section_Cost", "Cost, size and volume", true));
			// The cost covers alive blocks on the hull, sub-constructs and drones, through the
			// AliveSubsAndDrones query.
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>((ConstructInfo I) => GeneralTab._locFile.Format("Display_CostMaterials", "Cost <b><color=green>{0}</color></b> materials", new object[]
			{
				Rounding.R0(I.Construct.MainBasicsRestricted.GetResourceCost(ValueQueryType.AliveSubsAndDrones).Material).ToLargeReadable()
			})), GeneralTab._locFile.Get("Display_CostMaterials_Tip", "The total material cost of alive blocks (but not their contents) on the hull, all sub objects and all drones.", true)));
			// The energy cost starts from the force's stored energy converted to materials through
			// EnergyPerMaterial. Multipurpose laser storage is added below.
			IResourceStore resourceStore = this._focus.Force.ResourceStore;
			float ammoCost = 0f;
			float energyCost = resourceStore.iEnergy.fQuantity / FuelConstants.EnergyPerMaterial;
			// Munitions cost is summed once here at build time. Each weapon is checked against
			// four types in order, the first match adds its loaded cost, and weapons of any other
			// type add nothing.
			foreach (ConstructableWeapon constructableWeapon in this._focus.Construct.MainWeapons.GetAllWeapons())
			{
				ConstructableWeapon t = constructableWeapon;
				AdvCannonFiringPiece advCannonFiringPiece = t as AdvCannonFiringPiece;
				MissileControl missileControl = t as MissileControl;
				WorldWarCannon worldWarCannon = t as WorldWarCannon;
				WorldWarCannonCustomShells worldWarCannonCustomShells = t as WorldWarCannonCustomShells;
				if (advCannonFiringPiece != null)
				{
					ammoCost += advCannonFiringPiece.LoadedShellCost();
				}
				else if (missileControl != null)
				{
					ammoCost += missileControl.MissileMaterialCost();
				}
				else if (worldWarCannon != null)
				{
					ammoCost += worldWarCannon.GetContentMaterialCostForBlueprint();
				}
				else if (worldWarCannonCustomShells != null)
				{
					ammoCost += worldWarCannonCustomShells.GetContentMaterialCostForBlueprint();
				}
			}
			// Adds each multipurpose laser's stored energy, already given in materials, to the
			// energy total.
			foreach (LaserMultipurpose laserMultipurpose in this._focus.Construct.iBlockTypeStorage.LaserMultipurposeStore.Blocks)
			{
				energyCost += laserMultipurpose.StoredEnergyMaterialCost();
			}
			// The delegate shows the ammoCost captured at build time, so it doesn't follow later
			// reloading or firing until the tab is rebuilt. The energy cost display further down
			// behaves the same way.
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
			{
				object[] formatArgs = new object[1];
				formatArgs[0] = Rounding.R0(ammoCost).ToLargeReadable();
				return GeneralTab._locFile.Format("Display_AmmoCost", "Munitions cost: <b><color=green>{0}</color></b> materials", formatArgs);
			}), GeneralTab._locFile.Get("Display_AmmoCost_Tip", "The total material cost of the ammunition stored in gun and missile clips/racks/etc", true)));
			// Usage per minute is compared with the ammo storage's MaxCapacity, which is shown as
			// the per-minute allowance.
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>((ConstructInfo I) => GeneralTab._locFile.Format("Display_AmmoUsage", "Weapon material usage <b><color=green>{0}</color></b> materials per minute. Ammo boxes allow a usage of {1} per minute.", new object[]
			{
				I.ZENLELIX.MaterialsAsAmmoPerMinute.ToLargeReadable(),
				I.Construct.Storage.Ammo.Cap.MaxCapacity.ToLargeReadable()
			})), GeneralTab._locFile.Get("Display_AmmoUsage_Tip", "An estimate of maximum material-as-ammo usage when all weapons are firing", true)));
			// The same comparison for fuel: estimated engine and CJE material use per minute
			// against the fuel storage's MaxCapacity.
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>((ConstructInfo I) => GeneralTab._locFile.Format("Display_FuelUsage", "Engine/CJE material usage <b><color=green>{0}</color></b> materials per minute. Fuel tanks allow a usage of {1} per minute.", new object[]
			{
				I.ZENLELIX.MaterialsAsFuelPerMinute.ToLargeReadable(),
				I.Construct.Storage.Fuel.Cap.MaxCapacity.ToLargeReadable()
			})), GeneralTab._locFile.Get("Display_FuelUsage_Tip", "An estimate of maximum material-as-fuel usage per minute when all engines / custom jet engines are running at maximum", true)));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
			{
				object[] formatArgs = new object[1];
				formatArgs[0] = Rounding.R0(energyCost).ToLargeReadable();
				return GeneralTab._locFile.Format("Display_EnergyCost", "Energy cost: <b><color=green>{0}</color></b> materials", formatArgs);
			})));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
			{
				object[] formatArgs = new object[1];
				// The rigidbody mass is multiplied by 100 before display. Example: a mass of 12.5
				// shows 1,250 after rounding and ToLargeReadable.
				formatArgs[0] = Rounding.R0(I.Construct.MyRigidbody.mass * 100f).ToLargeReadable();
				return GeneralTab._locFile.Format("Display_Weight", "Weight: <b><color=green>{0}</color></b>", formatArgs);
			})));
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>((ConstructInfo I) => GeneralTab._locFile.Format("Display_LengthWidthHeight", "Length: <b><color=green>{0}</color></b>, width: <b><color=green>{1}</color></b>, height: <b><color=green>{2}</color></b>", new object[]
			{
				I.Construct.AllBasicsRestricted.GetActualLength().ToString(),
				I.Construct.AllBasicsRestricted.GetActualWidth().ToString(),
				I.Construct.AllBasicsRestricted.GetActualHeight().ToString()
			}))));
			// Counts include sub-constructables. The alive count can be below the total when
			// blocks are dead, and the volume is that of alive blocks.
			screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ConstructInfo>>(SubjectiveDisplay<ConstructInfo>.Quick(this._focus, M.m<ConstructInfo>(delegate(ConstructInfo I)
			{
				object[] formatArgs = new object[4];
				formatArgs[0] = I.Construct.AllBasicsRestricted.GetNumberAliveBlocksIncludingSubConstructables().ToLargeReadable();
				formatArgs[1] = I.Construct.AllBasicsRestricted.GetNumberBlocksIncludingSubConstructables().ToLargeReadable();
				formatArgs[2] = I.Construct.AllBasicsRestricted.GetVolumeOfAloveBlocksIncludingSubConstructable().ToLargeReadable();
				formatArgs[3] = I.Construct.AllBasicsRestricted.GetVolumeOfFullAliveBlocksUsedIncludingSubConstructable().ToLargeReadable();
				return GeneralTab._locFile.Format("Display_Blocks", "Blocks: <b><color=green>{0}</color></b> alive of a total of <b><color=green>{1}</color></b>. Volume {2}m³ (array elements used {3})", formatArgs);
			})));
		}

		/// <summary>
		/// Shared setup for every standard section: it is inserted with the existing segments,
		/// given 30 units of space above and the dark header background, and titled with the given
		/// name.
		/// </summary>
		private ScreenSegmentStandard CreateSegment(string name)
		{
			ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment(InsertPosition.WithExisting);
			screenSegmentStandard.SpaceAbove = 30f;
			screenSegmentStandard.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			screenSegmentStandard.NameWhereApplicable = name;
			return screenSegmentStandard;
		}

		/// <summary>
		/// Set once by the static constructor and read by every label and tooltip lookup.
		/// Reassigning it would change the text of tabs built afterwards.
		/// </summary>
		public static ILocFile _locFile;
	}
}
