/*
 * Builds the "Core" settings tab for one weapon. It covers the field-of-fire limits and marker,
 * the flip buttons, the required accuracy, the weapon slots, the resource threshold, the
 * statistics and clipboard copy/paste. Build creates the segments one after another, so their
 * order in code is their order on screen. Many segments get closures that read the weapon or the
 * player profile to decide whether they are shown. The panel shares `_focus` with its controls,
 * writes profile options through `_options` and tells `_weaponUI` after a paste.
 */
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Core;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Avatar.Build.Marker;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using System;
using UnityEngine;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Blocks.Weapons.Uis {
	public class CorePanel : SuperScreen<ConstructableWeapon>
	{
		/// <summary>
		/// Shared by every panel instance; each label passes a key plus an English fallback text to
		/// Get or Format.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// Owning weapon interface; the paste handler calls AfterPasteFromUI on it so it can react
		/// to the replaced settings.
		/// </summary>
		protected IWeaponUI _weaponUI;

		/// <summary>
		/// Player profile module, not per-weapon data: the slot-enabling button writes here and so
		/// changes the option for every weapon.
		/// </summary>
		private MGameplay_Ftd _options;

		public override Content Name => new Content(_locFile.Get("Tab_Core", "Core"), new ToolTip(_locFile.Get("Tab_Core_Tip", "Edit the core weapon settings")), "core");

		public CorePanel(IWeaponUI weaponUI, ConsoleWindow window, ConstructableWeapon focus)
			: base(window, focus)
		{
			_weaponUI = weaponUI;
			// Fetched once per panel; the conditional-display closures read this same instance
			// each time they run.
			_options = ProfileManager.Instance.GetModule<MGameplay_Ftd>();
		}

		static CorePanel()
		{
			// The static constructor runs before any instance or static member is used, so
			// `_locFile` is set before Name or Build read it.
			_locFile = Loc.GetFile("Weapons_CorePanel");
		}

		public override void Build()
		{
			// Master toggle for the arc limits; the arc table, marker segment and flip row below
			// are shown only while LimitationsEnabled is true.
			ScreenSegmentStandard limitsToggleSegment = CreateStandardSegment(InsertPosition.Here);
			((ScreenSegmentAbstract)limitsToggleSegment).AddInterpretter<SubjectiveToggle<ConstructableWeapon>>(new SubjectiveToggle<ConstructableWeapon>(_focus, M.m<ConstructableWeapon>((Func<ConstructableWeapon, string>)((ConstructableWeapon I) =>
			{
				// The label is rebuilt by this closure, so it names the current space, parent
				// construct or vehicle, whenever IsRelativeToParent changes.
				string spaceName = (_focus.FiringArc.IsRelativeToParent.Us ? _locFile.Get("String_ParentConstruct", "parent construct") : _locFile.Get("String_Vehicle", "vehicle"));
				string result = _locFile.Format("Toggle_EnableExtraConstraintsOn", "Enable extra constraints on the field-of-fire [in {0} -space]", (object)spaceName);
				return result;
			})), M.m<ConstructableWeapon>(new ToolTip(_locFile.Get("Toggle_EnableExtraConstraintsOn_Tip", "Enable limitations in azimuth and elevation aiming angles"))), (Action<ConstructableWeapon, bool>)delegate(ConstructableWeapon I, bool b)
			{
				// Writing LimitationsEnabled is the only thing needed to show or hide the
				// dependent segments below, since their closures read it.
				I.FiringArc.LimitationsEnabled.Us = b;
			}, (Func<ConstructableWeapon, bool, string>)null, (Func<ConstructableWeapon, bool>)((ConstructableWeapon I) => I.FiringArc.LimitationsEnabled.Us), new string[0]));
			ScreenSegmentTable arcLimitsTable = CreateTableSegment(2);
			// FiringArc adds its own rows to the two-column table, so the angle fields are defined
			// by the arc, not by this panel.
			_focus.FiringArc.PopulateUiTable(arcLimitsTable);
			arcLimitsTable.SqueezeTable = false;
			((ScreenSegmentAbstract)arcLimitsTable).SetConditionalDisplay((Func<bool>)(() => (bool)_focus.FiringArc.LimitationsEnabled));
			// The marker size slider edits the shared FieldOfFireMarker singleton, not this
			// weapon. Changing it affects the marker display for any weapon. Its bounds are 1 and
			// 10.
			ScreenSegmentStandard markerSegment = CreateStandardSegment(InsertPosition.Here);
			((ScreenSegmentAbstract)markerSegment).SetConditionalDisplay((Func<bool>)(() => (bool)_focus.FiringArc.LimitationsEnabled));
			((ScreenSegmentAbstract)markerSegment).AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<IFieldOfFireMarker>>(SubjectiveFloatClampedWithBarFromMiddle<IFieldOfFireMarker>.Quick(R_Core.FieldOfFireMarker.GetSingleton(), 1f, 10f, 0.1f, 1f, M.m<IFieldOfFireMarker>((Func<IFieldOfFireMarker, float>)((IFieldOfFireMarker I) => I.GetSize())), _locFile.Get("Bar_MarkerSize", "Marker size (display) {0}"), (Action<IFieldOfFireMarker, float>)delegate(IFieldOfFireMarker I, float f)
			{
				I.SetSize(f);
			}, new ToolTip(_locFile.Get("Bar_MarkerSize_Tip", "Adjust the size of the field of fire marker"))));
			((ScreenSegmentAbstract)markerSegment).AddInterpretter<StringDisplay>(StringDisplay.Quick(_locFile.Get("Display_NegativeElevationIsUpwards", "This interface allows control over the direction in which this weapon will aim. Useful for turreted weapons, to stop friendly fire, and missiles, to constrain firing against unreachable targets. The field of fire (FOF) is defined relative to the vehicle forward direction. Negative azimuth is left, positive is right. Negative elevation is upwards, positive is downwards. Flipping the azimuth allows weapons to be constrained to only shoot backwards.")));
			((ScreenSegmentAbstract)markerSegment).AddInterpretter<SubjectiveButton<ConstructableWeapon>>(SubjectiveButton<ConstructableWeapon>.Quick(_focus, _locFile.Get("Button_RemoveConstraints", "Reset and remove constraints"), new ToolTip(_locFile.Get("Button_RemoveConstraints_Tip", "Remove all the constraints")), (Action<ConstructableWeapon>)delegate(ConstructableWeapon I)
			{
				((PrototypeSystem)I.FiringArc).ResetToDefault();
			}));
			((ScreenSegmentAbstract)markerSegment).BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
			// Each flip mirrors the weapon across the plane named by the two axes kept unchanged.
			// Flip X uses the forward-up plane, so left and right are swapped.
			ScreenSegmentStandardHorizontal flipSegment = CreateStandardHorizontalSegment();
			((ScreenSegmentAbstract)flipSegment).SetConditionalDisplay((Func<bool>)(() => (bool)_focus.FiringArc.LimitationsEnabled));
			((ScreenSegmentAbstract)flipSegment).BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
			((ScreenSegmentAbstract)flipSegment).SpaceAbove = 10f;
			((ScreenSegmentAbstract)flipSegment).AddInterpretter<Button>(Button.Quick(_locFile.Get("Button_FlipX", "Flip X"), (ToolTip)_locFile.Get("Button_FlipX_Tip", "Flip along construct left/right axis"), (Action)delegate
			{
				_focus.Flip(MirrorPlane.forwardup);
			}));
			((ScreenSegmentAbstract)flipSegment).AddInterpretter<Button>(Button.Quick(_locFile.Get("Button_FlipY", "Flip Y"), (ToolTip)_locFile.Get("Button_FlipY_Tip", "Flip along construct up/down axis"), (Action)delegate
			{
				// The forward-right plane keeps forward and right, so up and down are swapped.
				_focus.Flip(MirrorPlane.forwardright);
			}));
			((ScreenSegmentAbstract)flipSegment).AddInterpretter<Button>(Button.Quick(_locFile.Get("Button_FlipZ", "Flip Z"), (ToolTip)_locFile.Get("Button_FlipZ_Tip", "Flip along construct forward/back axis"), (Action)delegate
			{
				// The right-up plane keeps right and up, so forward and back are swapped.
				_focus.Flip(MirrorPlane.rightup);
			}));
			CreateSpace(0);
			// The slider spans 0.1 to 180 degrees. A RequiredAccuracy of exactly -1 hides it
			// entirely, so a weapon set to -1 shows no accuracy control here.
			ScreenSegmentStandardHorizontal accuracySegment = CreateStandardHorizontalSegment();
			((ScreenSegmentAbstract)accuracySegment).AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<ConstructableWeapon>>(SubjectiveFloatClampedWithBarFromMiddle<ConstructableWeapon>.Quick(_focus, 0.1f, 180f, 0.1f, 1f, M.m<ConstructableWeapon>((Func<ConstructableWeapon, float>)((ConstructableWeapon I) => ((Var<float>)I.WeaponData.RequiredAccuracy).Us)), _locFile.Get("Bar_Fire", "Req. accuracy before fire {0}°"), (Action<ConstructableWeapon, float>)delegate(ConstructableWeapon I, float f)
			{
				((Var<float>)I.WeaponData.RequiredAccuracy).Us = f;
			}, new ToolTip(_locFile.Get("Bar_Fire_Tip", "The angle between direction of fire and direction to target required before the weapon will fire. Set it to 180 to allow indiscriminate firing of missiles."))))
				.SetConditionalDisplayFunction((Func<bool>)(() => ((Var<float>)_focus.WeaponData.RequiredAccuracy).Us != -1f));
			CreateSpace(0);
			// Shown only while the profile option is DontUse. Clicking sets All, which hides this
			// button and reveals the slot row at the same moment, because both conditions read
			// `_options`.
			ScreenSegmentStandardHorizontal enableSlotsSegment = CreateStandardHorizontalSegment();
			((ScreenSegmentAbstract)enableSlotsSegment).AddInterpretter<Button>(Button.Quick(_locFile.Get("Button_EnableWeaponSlotUsage", "Enable weapon slot usage"), new ToolTip(_locFile.Get("Button_EnableWeaponSlotUsage_Tip", "Enable the assignment and control of weapons in up to five different weapon slots. You can change this option in the options menu.")), (Action)delegate
			{
				_options.WeaponSlotOption = WeaponSlotOptions.All;
			})).SetConditionalDisplayFunction((Func<bool>)(() => _options.WeaponSlotOption == WeaponSlotOptions.DontUse));
			ScreenSegmentNewlineWhenYouWantIt screenSegmentNewlineWhenYouWantIt = CreateNewLineWhenYouWantItSegment();
			screenSegmentNewlineWhenYouWantIt.SqueezeSides = true;
			((ScreenSegmentAbstract)screenSegmentNewlineWhenYouWantIt).SetConditionalDisplay((Func<bool>)(() => _options.WeaponSlotOption != WeaponSlotOptions.DontUse));
			((ScreenSegmentAbstract)screenSegmentNewlineWhenYouWantIt).AddInterpretter<StringDisplay>(StringDisplay.Quick(_locFile.Get("Display_AllIsSelected", "This weapon will respond when any of the enabled slots, or 'All' is selected")));
			// Adds one toggle per slot, numbered 1 to 5; each toggle's label is its slot number.
			for (int i = 1; i <= 5; i++)
			{
				// A C# `for` variable is shared by all iterations. Without this copy every closure
				// would see `i` after the loop ends (6) rather than its own slot.
				int slot = i;
				// A left click resets WeaponSlotMask to 1 before SetSlot. So unlike the
				// right-click handler, it does not keep the slots set before. The toggle shows
				// HasSlot for this slot.
				SubjectiveToggle<WeaponData> slotToggle = ((ScreenSegmentAbstract)screenSegmentNewlineWhenYouWantIt).AddInterpretter<SubjectiveToggle<WeaponData>>(SubjectiveToggle<WeaponData>.Quick(_focus.WeaponData, i.ToString(), (ToolTip)_locFile.Get("Toggle_RightClickToggleThisSlot", "Left click to select only this slot. Right click toggle this slot."), (Action<WeaponData, bool>)delegate(WeaponData I, bool x)
				{
					I.WeaponSlotMask.Us = 1;
					I.SetSlot(slot, x);
				}, (Func<WeaponData, bool>)((WeaponData I) => I.HasSlot(slot))));
				// A right click only sets or clears this one slot and leaves the rest of the mask
				// as it is.
				slotToggle.fnEffectRightClick = delegate(WeaponData I, bool x)
				{
					I.SetSlot(slot, x);
				};
			}
			CreateSpace(0);
			// Shown only when the weapon reports IsStorageRestrictionBeforeFiring. The lambda
			// ignores its argument and returns the name of the WeaponData member the slider is
			// tied to.
			ScreenSegmentStandardHorizontal resourceSegment = CreateStandardHorizontalSegment();
			((ScreenSegmentAbstract)resourceSegment).SetConditionalDisplay((Func<bool>)(() => _focus.IsStorageRestrictionBeforeFiring));
			((ScreenSegmentAbstract)resourceSegment).AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider(_focus.WeaponData, (Func<WeaponData, string>)((WeaponData t) => "MinResorucePercentBeforeFiring")));
			CreateSpace(0);
			// One-column statistics table. The three float rows name DamageLog members the same
			// way as the resource slider, followed by the summary text and a reset button.
			ScreenSegmentTable statisticsTable = CreateTableSegment(1);
			((ScreenSegmentAbstract)statisticsTable).BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			statisticsTable.SqueezeTable = false;
			((ScreenSegmentAbstract)statisticsTable).NameWhereApplicable = _locFile.Get("Table_Statistics", "Statistics");
			((ScreenSegmentAbstract)statisticsTable).AddInterpretter<SubjectiveDisplay<Var<float>>>(Quick.DisplayFloat(_focus.DamageLog, (Func<DamageLog, string>)((DamageLog I) => "MaterialsDestroyed")));
			((ScreenSegmentAbstract)statisticsTable).AddInterpretter<SubjectiveDisplay<Var<float>>>(Quick.DisplayFloat(_focus.DamageLog, (Func<DamageLog, string>)((DamageLog I) => "AmmoExpended")));
			((ScreenSegmentAbstract)statisticsTable).AddInterpretter<SubjectiveDisplay<Var<float>>>(Quick.DisplayFloat(_focus.DamageLog, (Func<DamageLog, string>)((DamageLog I) => "EnergyExpended")));
			((ScreenSegmentAbstract)statisticsTable).AddInterpretter<SubjectiveDisplay<DamageLog>>(SubjectiveDisplay<DamageLog>.Quick(_focus.DamageLog, M.m<DamageLog>((Func<DamageLog, string>)((DamageLog I) => I.Summary))));
			((ScreenSegmentAbstract)statisticsTable).AddInterpretter<SubjectiveButton<DamageLog>>(SubjectiveButton<DamageLog>.Quick(_focus.DamageLog, _locFile.Get("Button_Reset", "Reset"), new ToolTip(_locFile.Get("Button_Reset_Tip", "Reset all the statistics")), (Action<DamageLog>)delegate(DamageLog I)
			{
				// Resets the whole DamageLog, so every statistic in this table returns to its
				// default together.
				I.ResetToDefault();
			}));
			CreateSpace(0);
			ScreenSegmentTable clipboardTable = CreateTableSegment(2, 2);
			clipboardTable.SqueezeTable = false;
			((ScreenSegmentAbstract)clipboardTable).AddInterpretter<SubjectiveButton<ConstructableWeapon>>(SubjectiveButton<ConstructableWeapon>.Quick(_focus, _locFile.Get("Button_Copy", "Copy to clipboard"), new ToolTip(_locFile.Get("Button_Copy_Tip", "Copy all settings to clipboard")), (Action<ConstructableWeapon>)delegate(ConstructableWeapon I)
			{
				// The copy covers the whole weapon's settings, not just the values on this tab.
				RootCopyPaster.Copy<ConstructableWeapon>(I);
			}));
			SubjectiveButton<ConstructableWeapon> pasteButton = ((ScreenSegmentAbstract)clipboardTable).AddInterpretter<SubjectiveButton<ConstructableWeapon>>(SubjectiveButton<ConstructableWeapon>.Quick(_focus, _locFile.Get("Button_Paste", "Paste from clipboard"), new ToolTip(_locFile.Get("Button_Paste_Tip", "Paste all settings from clipboard")), (Action<ConstructableWeapon>)delegate(ConstructableWeapon I)
			{
				// The paste overwrites the weapon's settings first. Only then is `_weaponUI`
				// notified, so it sees the pasted values.
				RootCopyPaster.Paste<ConstructableWeapon>(I);
				_weaponUI.AfterPasteFromUI();
			}));
			// The button and its text both turn grey while ReadyToPaste is false for this weapon.
			// The check runs through the closure, so the colour follows the clipboard state.
			pasteButton.Color = M.m<ConstructableWeapon>((Func<ConstructableWeapon, Color>)((ConstructableWeapon I) => RootCopyPaster.ReadyToPaste<ConstructableWeapon>(I) ? Color.white : Color.grey));
			pasteButton.TextColor = M.m<ConstructableWeapon>((Func<ConstructableWeapon, Color>)((ConstructableWeapon I) => RootCopyPaster.ReadyToPaste<ConstructableWeapon>(I) ? Color.white : Color.grey));
			// Adds a larger trailing space after the clipboard table, which ends the panel.
			CreateSpace(20);
		}
	}
}
