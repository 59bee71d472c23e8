/*
 * Builds the settings window for a Spinners block. A static constructor loads one localisation
 * file that every text lookup uses, each lookup with an inline default text. BuildInterface
 * creates a tabbed window and puts a rate slider on the rate-control tab. Only when the spinner
 * allows rotation does it add an angle slider and a toggle on an angle-control tab. Both sliders
 * edit the governed value of the spinner's responding modules through a setter that keeps their
 * lock state.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Blocks.StatesAndTriggers;

namespace SeltaVel.Blocks
{
	public class SpinnerUi : ConsoleUi<Spinners>
	{
		public static ILocFile _locFile;

		public SpinnerUi(Spinners focus) : base(focus)
		{
		}

		static SpinnerUi()
		{
			// Runs once for the type before first use, so every instance and every lambda below
			// shares the same file.
			SpinnerUi._locFile = Loc.GetFile("Subobjects_SpinnerUI");
		}

		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			// Set after the base call, so the base defaults do not overwrite it.
			base.GuiSettings.QGui = true;
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, _locFile.Get("WindowTitle", "Spinner UI", true), new CentralRectangle(0.5f, 0.9f));
			consoleWindow.DisplayTextPrompt = false;

			RespondingModuleTab respondingModuleTab = new RespondingModuleTab(
				consoleWindow,
				_focus.MainConstruct.SettingsRestricted,
				_focus.RateControl,
				_locFile.Get("Tab_SpinRateControl", "Spin rate control", true)
			);
			RespondingModuleTab angleControlTab = null;
			// Without rotation, angleControlTab stays null. That skips the whole angle section
			// below and leaves slot 2 of the tab array null.
			bool allowsRotation = _focus.AllowRotation();
			if (allowsRotation)
			{
				angleControlTab = new RespondingModuleTab(
					consoleWindow,
					_focus.MainConstruct.SettingsRestricted,
					_focus.AngleControl,
					_locFile.Get("Tab_AngleControl", "Angle control", true)
				);
			}
			ConsoleWindow tabbedWindow = consoleWindow;
			// Four slots in fixed order: spinner, rate control, angle control (null when rotation
			// is not allowed), advanced controller options.
			SuperScreen[] tabs = new SuperScreen[4];
			tabs[0] = new SpinnerTab(consoleWindow, _focus);
			tabs[1] = respondingModuleTab;
			tabs[2] = angleControlTab;
			tabs[3] = new ControlUiTab(consoleWindow, _focus.Control, _locFile.Get("Tab_AdvControlllerOptions", "Adv Controlller Options", true), null);
			tabbedWindow.SetMultipleTabs(tabs);

			respondingModuleTab.CreateHeader(
				_locFile.Get("Header_RotationRateController", "Rotation rate controller", true),
				new ToolTip(_locFile.Get("Header_RotationRateController_Tip", "Adjust the rate of rotation when in continuous or continuous (reverse) modes", true), 200f),
				InsertPosition.ZeroCursor
			);

			// One table segment holds the rate slider. The interpreter reads its bounds from the
			// governor's _min and _max and its value from GovernedValue.
			ScreenSegmentTable screenSegmentTable = respondingModuleTab.CreateTableSegment(1, 1);
			screenSegmentTable.SqueezeTable = false;
			screenSegmentTable.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(
				M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I._min),
				M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I._max),
				M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I.GovernedValue),
				M.m<AdvRespondingModuleVariableGoverner>(0.05f),
				M.m<AdvRespondingModuleVariableGoverner>(0f),
				_focus.RateControl,
				M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingRateRad/Sec", "Resting <<rate>> {0}rad/sec, current <<rate>> {1}rad/sec", new object[]
				{
					Rounding.R3(I.GovernedValue),
					Rounding.R3(I.ControlValueNow)
				})),
				delegate(AdvRespondingModuleVariableGoverner I, float f)
				{
					// The write bypasses the lock: the flag is saved and cleared, the value is
					// written to Us, and then the saved flag is put back. A locked value (Locked
					// true) therefore takes the slider value and is still locked afterwards.
					bool locked = I.GovernedValue.Locked;
					I.GovernedValue.Locked = false;
					I.GovernedValue.Us = f;
					I.GovernedValue.Locked = locked;
				},
				(AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingRateRad/Sec_Desc", "Set rate from {0}rad/sec to {1}rad/sec", new object[]
				{
					I.GovernedValue,
					f
				}),
				M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingRateRad/Sec_Tip", "Set the rate of rotation in radians per second. The resting rate is affected by the manually changing the slider value and 'non instantaneous' inputs. The current rate can be overriden by 'instantaneous' inputs.", true), 200f)),
				new string[]
				{
					"rate"
				}
			));

			// Built only when the angle tab exists. The slider repeats the rate slider's wiring
			// against AngleControl, with degree texts and the <<angle>> tag.
			if (angleControlTab != null)
			{
				angleControlTab.CreateHeader(
					_locFile.Get("Header_AngleController", "Angle controller", true),
					new ToolTip(_locFile.Get("Header_AngleController_Tip", "Adjust the angle the spin block points to in Rotation or Rotation (reverse) modes.", true), 200f),
					InsertPosition.ZeroCursor
				);

				ScreenSegmentTable angleTable = angleControlTab.CreateTableSegment(1, 2);
				angleTable.SqueezeTable = false;
				angleTable.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(
					M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I._min),
					M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I._max),
					M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I.GovernedValue),
					M.m<AdvRespondingModuleVariableGoverner>(0.05f),
					M.m<AdvRespondingModuleVariableGoverner>(0f),
					_focus.AngleControl,
					M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingAngle", "Resting <<angle>> {0}°, current <<angle>> {1}°", new object[]
					{
						Rounding.R3(I.GovernedValue),
						Rounding.R3(I.ControlValueNow)
					})),
					delegate(AdvRespondingModuleVariableGoverner I, float f)
					{
						// Same lock-preserving write as the rate setter.
						bool locked = I.GovernedValue.Locked;
						I.GovernedValue.Locked = false;
						I.GovernedValue.Us = f;
						I.GovernedValue.Locked = locked;
					},
					(AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingAngle_Desc", "Set angle from {0}° to {1}°", new object[]
					{
						I.GovernedValue,
						f
					}),
					M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingAngle_Tip", "Set the angle of rotation in degrees. The resting angle is affected by the manually changing the slider value and 'non instantaneous' inputs. The current angle can instantaneously be overriden by 'instantaneous' inputs.", true), 200f)),
					new string[]
					{
						"angle"
					}
				));
				ScreenSegmentTable toggleTable = angleTable;
				SpinnerParams focus = _focus.P;
				// Adds, after the angle slider in the same table, a toggle that Quick.Toggle
				// builds from _focus.P and the member name RotateAtRateControllerSpeed.
				toggleTable.AddInterpretter(Quick.Toggle<SpinnerParams>(focus, (SpinnerParams t) => "RotateAtRateControllerSpeed"));
			}

			return consoleWindow;
		}
	}
}
