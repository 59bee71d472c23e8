/*
 * Builds a settings tab for spinner blocks. The constructor fills a per-instance drop-down with
 * spin modes: the two continuous modes are always offered, and the two rotate-to-angle modes are
 * added only when AllowRotation returns true. Build then lays out a text prompt with that
 * drop-down, followed by a table of sliders and a lock toggle. AllowRotation is checked in both
 * places with opposite effects: it adds the rotate modes when true, and it adds the UpFraction
 * slider only when false.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Blocks.StatesAndTriggers;

namespace SeltaVel.Blocks
{
	public class SpinnerTab : SuperScreen<Spinners>
	{
		//Localisation

		public static ILocFile _locFile;

		//Constructors

		static SpinnerTab()
		{
			_locFile = Loc.GetFile("Subobjects_Spinner_Tab");
		}
		
		//State

		private DropDownMenuAlt<enumSpinBlockMode> _ddm = new DropDownMenuAlt<enumSpinBlockMode>(TextAnchor.MiddleCenter);
		
		//Constructors

		public SpinnerTab(ConsoleWindow window, Spinners focus) : base(window, focus)
		{
			var items = new List<DropDownMenuAltItem<enumSpinBlockMode>>
			{
				new DropDownMenuAltItem<enumSpinBlockMode>
				{
					ObjectForAction = enumSpinBlockMode.continuous,
					Name = _locFile.Get("DropDown_Continuous", "Continuous"),
					ToolTip = _locFile.Get("DropDown_Continuous_Tip", "Continuously rotate clockwise (if the speed is positive) at a constant rate")
				},
				new DropDownMenuAltItem<enumSpinBlockMode>
				{
					ObjectForAction = enumSpinBlockMode.continuousbackwards,
					Name = _locFile.Get("DropDown_ContinuousReverse", "Continuous (reverse)"),
					ToolTip = _locFile.Get("DropDown_ContinuousReverse_Tip", "Continuously rotate ANTI-clockwise (if the speed is positive) at a constant rate")
				}
			};

			// The rotate-to-angle entries are appended after the continuous ones, so their menu
			// order depends on this check.
			if (focus.AllowRotation())
			{
				items.Add(new DropDownMenuAltItem<enumSpinBlockMode>
				{
					ObjectForAction = enumSpinBlockMode.rotatable,
					Name = _locFile.Get("DropDown_Rotate", "Rotate to angle"),
					ToolTip = _locFile.Get("DropDown_Rotate_Tip", "This mode allows fine control over the angle of the spin block. The spin block will turn slowly to reach this angle.")
				});
				items.Add(new DropDownMenuAltItem<enumSpinBlockMode>
				{
					ObjectForAction = enumSpinBlockMode.rotatablebackwards,
					Name = _locFile.Get("DropDown_RotateReverse", "Rotate to angle (reverse)"),
					ToolTip = _locFile.Get("DropDown_RotateReverse_Tip", "This mode allows fine control over the angle of the spin block. The spin block will turn slowly to reach this angle. The controls for changing the angle are reversed.")
				});
			}
			
			_ddm.SetItems(items.ToArray());
		}

		/// <summary>
		/// Each get builds a new Content from the localised name and tooltip strings.
		/// </summary>
		public override Content Name
		{
			get
			{
				return new Content(_locFile.Get("SpecialName", "Spinner Data"), new ToolTip(_locFile.Get("SpecialDescription", "Data for the spinners")));
			}
		}

		public override void Build()
		{
			var standardSegment = CreateStandardSegment();
			standardSegment.SpaceAbove = 20f;
			standardSegment.SpaceBelow = 20f;
			standardSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_ModeOfOperation", "Chose the mode of operation. The spin block can either point at a certain angle, spin at a single rate, or spin very quickly when the input is triggered")));
			// The predicate marks an item as selected when the cast Mode equals it. The setter
			// saves Mode.Locked, clears it to write the chosen value into Us, and then restores
			// it, so choosing a mode leaves the lock flag exactly as it was.
			standardSegment.AddInterpretter(new DropDown<Spinners, enumSpinBlockMode>(_focus, _ddm, (I, e) => (enumSpinBlockMode)I.P.Mode == e, delegate (Spinners I, enumSpinBlockMode e)
			{
				bool locked = I.P.Mode.Locked;
				I.P.Mode.Locked = false;
				I.P.Mode.Us = e;
				I.P.Mode.Locked = locked;
			}));

			var tableSegment = CreateTableSegment(2, 10);
			tableSegment.SqueezeTable = false;
			tableSegment.SpaceAbove = 20f;
			tableSegment.SpaceBelow = 20f;
			
			tableSegment.AddInterpretter(Quick.Slider(_focus.P, I => "MotorFactor"));
			tableSegment.AddInterpretter(Quick.SliderFromMiddle(_focus.P, I => "AdvControllerInstaSpinFactor"));
			
			// UpFraction is shown only for spinners that do not allow rotation, which is the
			// reverse of the menu check in the constructor.
			if (!_focus.AllowRotation())
			{
				tableSegment.AddInterpretter(Quick.Slider(_focus.P, I => "UpFraction"));			
			}

			// The toggle reads its state from IsLocked and writes the new bool into IsLocked.Us.
			// The null argument is left as the toggle's default.
			tableSegment.AddInterpretter(new SubjectiveToggle<SpinnerParams>(_focus.P,
				M.m<SpinnerParams>(_locFile.Get("Toggle_LockInputs", "Lock inputs")), M.m<SpinnerParams>(new ToolTip(_locFile.Get("Toggle_LockInputs_Tip", "Disallow changes to angle and rotation speed. You'll still be able to manually edit them using the other tabs of this UI."), 200f)),
				delegate (SpinnerParams I, bool b)
				{
					I.IsLocked.Us = b;
				}, null, (SpinnerParams I) => I.IsLocked));
			
			var tableSegmentAnother = CreateTableSegment(2, 10);
			tableSegmentAnother.SqueezeTable = false;
			tableSegmentAnother.SpaceAbove = 20f;
			tableSegmentAnother.SpaceBelow = 20f;
		}
	}
}
