/*
 * Builds the console window that configures how a missile's AI picks the block it aims at. The
 * constructor fills a drop-down with three strategies: random, cluster and hot. BuildInterface
 * lays out two water-preference toggles, a slider for the maximum time before retargeting, and
 * that drop-down. Every control reads and writes the AimPointData passed in as the focus.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Blocks.MissileComponents
{
	internal class AIAimPointSelectionUi : ConsoleUi<AimPointData>
	{
		/// <summary>
		/// Built once per window instance, and filled by the constructor before BuildInterface
		/// binds it to the focus.
		/// </summary>
		private DropDownMenuAlt<enumAimpointSelection> _targetingOptions = new DropDownMenuAlt<enumAimpointSelection>(UnityEngine.TextAnchor.MiddleCenter);

		public static ILocFile _locFile;

		/// <summary>
		/// Runs once per type, so every instance shares the same localisation file.
		/// </summary>
		static AIAimPointSelectionUi()
		{
			_locFile = Loc.GetFile("AI_Cards_AimPointSelectionUI");
		}

		public AIAimPointSelectionUi(AimPointData focus)
			: base(focus)
		{
			// Items appear in this order; each item's ObjectForAction is the enum value stored
			// when it is chosen.
			_targetingOptions.SetItems(
				new DropDownMenuAltItem<enumAimpointSelection>
				{
					Name = _locFile.Get("DropDown_TargetRandomBlocks", "Target random blocks"),
					ToolTip = _locFile.Get("DropDown_TargetRandomBlocks_Tip", "No preference for any block type."),
					ObjectForAction = enumAimpointSelection.random
				},
				new DropDownMenuAltItem<enumAimpointSelection>
				{
					Name = _locFile.Get("DropDown_TargetClusters", "Target clusters of blocks"),
					ToolTip = _locFile.Get("DropDown_TargetClusters_Tip", "Attempts to choose concentrations of blocks, rarely (but not never) choosing isolated blocks. Requires recent visual or active radar/sonar detections of the target, or else it will fall back to random block targeting."),
					ObjectForAction = enumAimpointSelection.cluster
				},
				new DropDownMenuAltItem<enumAimpointSelection>
				{
					Name = _locFile.Get("DropDown_TargetHot", "Target hot blocks"),
					ToolTip = _locFile.Get("DropDown_TargetHotBlocks_Tip", "Randomly chooses between hot blocks (as shown on the heat tab of the vehicle menu), weighted by temperature. Requires recent IR detections of the target, or else it will fall back to random block targeting."),
					ObjectForAction = enumAimpointSelection.hot
				});
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, _locFile.Get("WindowTitle", "Aimpoint selection config"), WindowSizing.GetSizeCentral(0.35f, 0.25f));
			window.DisplayTextPrompt = false;
			Ui.Consoles.Segments.ScreenSegmentStandard waterToggleSegment = window.Screen.CreateStandardSegment();
			waterToggleSegment.SpaceAbove = 30f;
			// The above-water and below-water toggles are mutually exclusive: switching one on
			// forces the other off, but both may be off together, which means no water preference.
			waterToggleSegment.AddInterpretter(new Toggle(M.m(_locFile.Get("Toggle_TargetAboveWater", "Try to target blocks above water")), M.m(new ToolTip(_locFile.Get("Toggle_TargetAboveWater_Tip", "Retarget until a block above water is found, or looked 20 times."), 200f)), delegate
				{
					// The toggle flips the stored flag itself; the getter lambda passed later is
					// what the control reads to show its state.
					_focus.AboveWater.Us = !_focus.AboveWater.Us;
					if (_focus.AboveWater.Us)
					{
						_focus.BelowWater.Us = false;
					}
				}, null, () => _focus.AboveWater.Us, new string[0]));
			waterToggleSegment.AddInterpretter(new Toggle(M.m(_locFile.Get("Toggle_TargetBelowWater", "Try to target blocks below water")), M.m(new ToolTip(_locFile.Get("Toggle_TargetBelowWater_Tip", "Retarget until a block below water is found, or looked 20 times."), 200f)), delegate
				{
					_focus.BelowWater.Us = !_focus.BelowWater.Us;
					if (_focus.BelowWater.Us)
					{
						_focus.AboveWater.Us = false;
					}
				}, null, () => _focus.BelowWater.Us, new string[0]));
			Ui.Consoles.Segments.ScreenSegmentStandard retargetSegment = window.Screen.CreateStandardSegment();
			retargetSegment.SpaceAbove = 20f;
			// The slider's range comes from the focus's own MaxTimeBeforeReTargeting Min and Max,
			// so changing those bounds on the data changes the slider with no edit here.
			retargetSegment.AddInterpretter(new SubjectiveFloatClampedWithBar<AimPointData>(M.m<AimPointData>((AimPointData I) => I.MaxTimeBeforeReTargeting.Min), M.m<AimPointData>((AimPointData I) => I.MaxTimeBeforeReTargeting.Max), M.m<AimPointData>((AimPointData I) => I.MaxTimeBeforeReTargeting.Us), M.m<AimPointData>(0.1f), _focus, M.m<AimPointData>((AimPointData I) => _locFile.Format("Option_ChangingTargetedBlock", "Max time before changing targeted block : {0}s", I.MaxTimeBeforeReTargeting)), delegate (AimPointData I, float f)
				{
					I.MaxTimeBeforeReTargeting.Us = f;
				}, (AimPointData I, float f) => _locFile.Format("Option_ChangingTargetedBlock_Change", "Max lock time from {0}s to {1}s", I.MaxTimeBeforeReTargeting, f), M.m<AimPointData>(new ToolTip(_locFile.Get("Option_ChangingTargetedBlock_Tip", "No new block will be targeted until the current one is destroyed or the given time is up."), 200f)), "locktime"));
			// The drop-down shows as selected whichever item satisfies the equality check against
			// AimPointType, and writes the chosen value straight back to it.
			retargetSegment.AddInterpretter(new DropDown<AimPointData, enumAimpointSelection>(_focus, _targetingOptions, (AimPointData I, enumAimpointSelection f) => I.AimPointType.Us == f, delegate (AimPointData I, enumAimpointSelection f)
				{
					I.AimPointType.Us = f;
				}));
			return window;
		}
	}
}
