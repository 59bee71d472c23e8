/*
 * Console window for one laser munition defence block's settings. The constructor fills the
 * altitude and target-type drop-downs with the integer codes that LamsJob reads from LmdData.
 * BuildMainPreferences lays out four segments: the drop-downs with the smoke toggle, the
 * engagement sliders, the colour editor and preview, and the copy buttons. The controls write
 * straight into the focused block's LmdData, and all text comes from one localisation file loaded
 * once in the static constructor.
 */
using UnityEngine;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Lasers.MunitionDefences
{
	public class LmdUi : ConsoleUi<LaserMissileDefence>
	{
		/// <summary>
		/// Runs before any instance is built, so _locFile is set before the constructor and the
		/// window builder use it.
		/// </summary>
		static LmdUi()
		{
			LmdUi._locFile = Loc.GetFile("Laser_MissileDefenceUI");
		}

		public LmdUi(LaserMissileDefence focus) : base(focus)
		{
			// These codes must agree with the AltitudeFlag tests in LamsJob: 0 for any height, 1
			// for y >= 0, and -1 for y <= 0.
			this._altitudeDdm.SetItems(new DropDownMenuAltItem<int>[]
			{
				new DropDownMenuAltItem<int>
				{
					Name = LmdUi._locFile.Get("Option_EngageAtAnyAlt", "Engage projectiles at any altitude", true),
					ObjectForAction = 0,
					ToolTip = LmdUi._locFile.Get("Option_EngageAtAnyAlt_Tip", "Engage projectiles at any altitude (above and below water)", true)
				},
				new DropDownMenuAltItem<int>
				{
					Name = LmdUi._locFile.Get("Option_EngageAboveWater", "Engage projectiles above water only", true),
					ObjectForAction = 1,
					ToolTip = LmdUi._locFile.Get("Option_EngageAboveWater_Tip", "Engage projectiles only when they are above water", true)
				},
				new DropDownMenuAltItem<int>
				{
					Name = LmdUi._locFile.Get("Option_EngageBelowWater", "Engage projectiles below water only", true),
					ObjectForAction = -1,
					ToolTip = LmdUi._locFile.Get("Option_EngageBelowWater_Tip", "Engage projectiles only when they are below water", true)
				}
			});
			// TargetFlag codes are 0 for all, 1 for missiles only and 2 for everything but
			// missiles, matching the LamsJob filter.
			this._typeDdm.SetItems(new DropDownMenuAltItem<int>[]
			{
				new DropDownMenuAltItem<int>
				{
					Name = LmdUi._locFile.Get("Option_TargetAllProjectiles", "Target all projectile types", true),
					ObjectForAction = 0,
					ToolTip = LmdUi._locFile.Get("Option_TargetAllProjectiles_Tip", "Target both missiles and shells", true)
				},
				new DropDownMenuAltItem<int>
				{
					Name = LmdUi._locFile.Get("Option_TargetMissiles", "Target missiles only", true),
					ObjectForAction = 1,
					ToolTip = LmdUi._locFile.Get("Option_TargetMissiles_Tip", "Target just missiles", true)
				},
				new DropDownMenuAltItem<int>
				{
					Name = LmdUi._locFile.Get("Option_TargetShells", "Target shells only", true),
					ObjectForAction = 2,
					ToolTip = LmdUi._locFile.Get("Option_TargetShells_Tip", "Target just shells", true)
				}
			});
		}

		/// <summary>
		/// Every build goes through BuildMainPreferences, which passes the suggested name on to the
		/// base builder.
		/// </summary>
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			return this.BuildMainPreferences(suggestedName);
		}

		private ConsoleWindow BuildMainPreferences(string suggestedName)
		{
			// A single window titled from the localisation file, with its text prompt hidden.
			ConsoleWindow consoleWindow = base.NewWindow(0, LmdUi._locFile.Get("WindowTitle", "Laser Munition Defence", true), new CentralRectangle(0.6f, 0.6f));
			consoleWindow.DisplayTextPrompt = false;
			ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = consoleWindow.Screen.CreateStandardHorizontalSegment();
			screenSegmentStandardHorizontal.SpaceAbove = 20f;
			// Each drop-down gets a predicate that marks the item whose code equals the current
			// flag, and a setter that writes the chosen code into the flag's Us value.
			screenSegmentStandardHorizontal.AddInterpretter<DropDown<LmdData, int>>(new DropDown<LmdData, int>(this._focus.Data, this._altitudeDdm, (LmdData I, int b) => I.AltitudeFlag == b, delegate(LmdData I, int b)
			{
				I.AltitudeFlag.Us = b;
			}));
			screenSegmentStandardHorizontal.AddInterpretter<DropDown<LmdData, int>>(new DropDown<LmdData, int>(this._focus.Data, this._typeDdm, (LmdData I, int b) => I.TargetFlag == b, delegate(LmdData I, int b)
			{
				I.TargetFlag.Us = b;
			}));
			// The toggle and sliders name their LmdData setting by a string; these strings match
			// the member names that LamsJob reads.
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveToggle<Var<bool>>>(Quick.Toggle<LmdData>(this._focus.Data, (LmdData I) => "FireUnderSmoke"));
			ScreenSegmentStandard engagementSegment = consoleWindow.Screen.CreateStandardSegment(InsertPosition.LeftMargin);
			engagementSegment.SpaceAbove = 20f;
			// LamsJob compares the diameter limits in whole millimetres, the range against
			// world-space distance and the angle in degrees from the node's forward direction. A
			// DiameterMultiplier of exactly 1 turns size weighting off.
			engagementSegment.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider<LmdData>(this._focus.Data, (LmdData I) => "MinDiameterToEngage", null));
			engagementSegment.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider<LmdData>(this._focus.Data, (LmdData I) => "MaxDiameterToEngage", null));
			engagementSegment.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider<LmdData>(this._focus.Data, (LmdData I) => "DiameterMultiplier", null));
			engagementSegment.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider<LmdData>(this._focus.Data, (LmdData I) => "RangeToEngage", null));
			engagementSegment.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider<LmdData>(this._focus.Data, (LmdData I) => "AngleToEngage", null));
			ScreenSegmentStandard colourSegment = consoleWindow.Screen.CreateStandardSegment(InsertPosition.LeftMargin);
			colourSegment.SpaceAbove = 20f;
			// The RGB controls edit Data.Color, and the preview reads Color.Us through its getter.
			ColorBuilder colorBuilder = new ColorBuilder(colourSegment);
			colorBuilder.RgbAdjust(this._focus.Data.Color, false);
			colourSegment.AddInterpretter<SubjectiveColorDisplay<LaserMissileDefence>>(new SubjectiveColorDisplay<LaserMissileDefence>(this._focus, M.m<LaserMissileDefence>(LmdUi._locFile.Get("Popup_ColorPreview", "Color preview", true)), M.m<LaserMissileDefence>(new ToolTip(LmdUi._locFile.Get("Popup_ColorPreview_Tip", "The color of the light", true), 200f)), M.m<LaserMissileDefence>((LaserMissileDefence I) => I.Data.Color.Us))
			{
				PrescribedHeight = new PixelSizing(60f, Dimension.Y)
			});
			ScreenSegmentStandardHorizontal copyButtonsSegment = consoleWindow.Screen.CreateStandardHorizontalSegment();
			copyButtonsSegment.SqueezeSides = true;
			copyButtonsSegment.SpaceAbove = 20f;
			// Both buttons call CopyToAll on the focused block, the first with true and the second
			// with false. Their labels present these as all settings and colour only.
			copyButtonsSegment.AddInterpretter<SubjectiveButton<LaserMissileDefence>>(SubjectiveButton<LaserMissileDefence>.Quick(this._focus, LmdUi._locFile.Get("Button_CopyToAllOnVic", "Copy to all on vehicle", true), new ToolTip(LmdUi._locFile.Get("Button_CopyToAllOnVic_Tip", "Copy these settings to all Laser Munition Defences on the vehicle", true), 200f), delegate(LaserMissileDefence I)
			{
				I.CopyToAll(true);
			}));
			copyButtonsSegment.AddInterpretter<SubjectiveButton<LaserMissileDefence>>(SubjectiveButton<LaserMissileDefence>.Quick(this._focus, LmdUi._locFile.Get("Button_CopyColorToAllOnVic", "Copy color only to all on vehicle", true), new ToolTip(LmdUi._locFile.Get("Button_CopyColorToAllOnVic_Tip", "Copy these settings to all Laser Munition Defences on the vehicle", true), 200f), delegate(LaserMissileDefence I)
			{
				I.CopyToAll(false);
			}));
			// Once the segments are added, the result of the base builder is returned rather than
			// consoleWindow itself.
			return base.BuildInterface(suggestedName);
		}

		/// <summary>
		/// Static, so every LmdUi shares it; it is set once in the static constructor.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// Per-instance menus, filled in the constructor and bound to controls in
		/// BuildMainPreferences.
		/// </summary>
		private DropDownMenuAlt<int> _altitudeDdm = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);

		private DropDownMenuAlt<int> _typeDdm = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
	}
}
