/*
 * Builds and runs the editor window for a controller block seen through IPidBlock. The constructor
 * fills the input drop-down once. BuildInterface then lays out a graph tab and an info tab. It
 * adds further tabs only when the block has a stimulus module or is of the Gp kind. For blocks
 * that are not of the Ai kind, it also adds an input selector and output toggles bound to the
 * block's PidGpData. Each frame UpdateWhenActive drives the graph tab and sets the fake set point
 * range from the current input type. The VariableControllerMaster overload wraps the controller in
 * an adapter of the Ai kind, so only graph and info are shown.
 */
using System;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core.Control;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Blocks_AI;
using SeltaVel.Ai.Uis;

namespace SeltaVel.Blocks.Ai
{
	/// <summary>
	/// The base class holds the block being edited in _focus, which BuildInterface and the update
	/// methods read.
	/// </summary>
	public class VariableControllerUi : ConsoleUi<IPidBlock>
	{
		/// <summary>
		/// Set from the constructor's name argument and used as the {0} in the window title.
		/// </summary>
		public string TypeDescription { get; set; }

		/// <summary>Which of the AI's movement controllers this editor is open on (tutorials look for it).</summary>
		public UiPidType PidType { get; private set; }

		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			// Set after the base call so that the base defaults cannot overwrite it.
			base.GuiSettings.QGui = true;
		}

		/// <summary>
		/// Chains to the name-only constructor so the drop-down is built first; with that other
		/// constructor PidType keeps its default value.
		/// </summary>
		public VariableControllerUi(string name, UiPidType pidType) : this(name)
		{
			PidType = pidType;
		}

		public VariableControllerUi(string name)
		{
			TypeDescription = name;
			// Built once per editor instance; the item order here is the order shown in the menu,
			// and each item carries the GpPidInput value it selects.
			_dropDownMenuGeneralPurposeInput = new DropDownMenuAlt<GpPidInput>(TextAnchor.MiddleCenter);
			_dropDownMenuGeneralPurposeInput.SetItems(new DropDownMenuAltItem<GpPidInput>[]
			{
				new DropDownMenuAltItem<GpPidInput>
				{
					// The static _locFile is initialised before the first instance is constructed,
					// so it is ready here.
					Name = _locFile.Get("DropDown_NoInputSignal", "No input signal", true),
					ToolTip = _locFile.Get("DropDown_NoInputSignal_Tip", "The controller is currently inactive- it has no input signal", true),
					ObjectForAction = GpPidInput.None
				},
				new DropDownMenuAltItem<GpPidInput>
				{
					Name = _locFile.Get("DropDown_AltitudeAbove", "Altitude above mean sea level", true),
					ToolTip = _locFile.Get("DropDown_AltitudeAbove_Tip", "Use altitude of the PID above the average sea level as your input.", true),
					ObjectForAction = GpPidInput.AltitudeAboveSeaLevel
				},
				new DropDownMenuAltItem<GpPidInput>
				{
					Name = _locFile.Get("DropDown_AltitudeAboveTerrain", "Altitude above terrain", true),
					ToolTip = _locFile.Get("DropDown_AltitudeAboveTerrain_Tip", "Use the altitude of the PID above terrain as the input.", true),
					ObjectForAction = GpPidInput.AltitudeAboveTerrain
				},
				new DropDownMenuAltItem<GpPidInput>
				{
					Name = _locFile.Get("DropDown_AltitudeAboveTerrain2", "Altitude above terrain or waves", true),
					ToolTip = _locFile.Get("DropDown_AltitudeAboveTerrain2_Tip", "Uses altitude of the PID above the terrain or sea waves as the input.", true),
					ObjectForAction = GpPidInput.AltitudeAboveTerrainAndWaves
				},
				new DropDownMenuAltItem<GpPidInput>
				{
					Name = _locFile.Get("DropDown_AltitudeAboveWaves", "Altitude above waves", true),
					ToolTip = _locFile.Get("DropDown_AltitudeAboveWaves_Tip", "Uses the altitude of the PID above waves as the input.", true),
					ObjectForAction = GpPidInput.AltitudeAboveWaves
				},
				new DropDownMenuAltItem<GpPidInput>
				{
					Name = _locFile.Get("DropDown_Roll", "Roll", true),
					ToolTip = _locFile.Get("DropDown_Roll_Tip", "Use the roll of the vehicle (measured in degrees) as the input.", true),
					ObjectForAction = GpPidInput.Roll
				},
				new DropDownMenuAltItem<GpPidInput>
				{
					Name = _locFile.Get("DropDown_Pitch", "Pitch", true),
					ToolTip = _locFile.Get("DropDown_Pitch_Tip", "use the pitch of the vehicle (measured in degrees) as the input", true),
					ObjectForAction = GpPidInput.Pitch
				},
				new DropDownMenuAltItem<GpPidInput>
				{
					Name = _locFile.Get("DropDown_Yaw", "Yaw", true),
					ToolTip = _locFile.Get("DropDown_Yaw_Tip", "Use the yaw of the vehicle (measured in degrees) as the input", true),
					ObjectForAction = GpPidInput.Yaw
				}
			});
		}

		/// <summary>
		/// Opens the editor on one of an AI's movement controllers, which is edited as an Ai
		/// controller block would be: graph, info and the optional extra tabs.
		/// </summary>
		public bool ActivateGui(VariableControllerMaster controller, GuiActivateType activateType = GuiActivateType.Standard)
		{
			// A new adapter is made on each call. Because its Control is null and its type is Ai,
			// BuildInterface adds neither the advanced-options tab nor the input and output
			// controls.
			return ActivateGui(new AiController(controller), activateType);
		}

		/// <summary>
		/// An AI's movement controller seen as a controller block of the Ai kind, with no
		/// stimulus module and no input of its own.
		/// </summary>
		private class AiController : IPidBlock
		{
			/// <summary>
			/// Adapter that lets a bare VariableControllerMaster stand where a controller block is
			/// expected.
			/// </summary>
			public AiController(VariableControllerMaster controller)
			{
				Controller = controller;
			}

			public VariableControllerMaster Controller { get; }

			public PidBlockType GetPidBlockType()
			{
				return PidBlockType.Ai;
			}

			/// <summary>
			/// Null, so BuildInterface skips the advanced controller options tab.
			/// </summary>
			public AdvStimuliiModule Control => null;

			/// <summary>
			/// None, so UpdateMinMaxValues gives the widest range: -10000 to 10000 in steps of
			/// 0.001.
			/// </summary>
			public GpPidInput PidInputType => GpPidInput.None;
		}

		/// <summary>
		/// The window opens at a scaled rectangle of 10,10 with size 650 by 700, and cannot be
		/// resized below 400 by 600.
		/// </summary>
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, _locFile.Format("WindowTitle", "{0} Editor", new object[]
			{
				TypeDescription
			}), new ScaledRectangle(10f, 10f, 650f, 700f));
			consoleWindow.MinimumWindowWidth = new ScaledSizing(400f, Dimension.Width);
			consoleWindow.MinimumWindowHeight = new ScaledSizing(600f, Dimension.Height);
			consoleWindow.BackgroundType = BackgroundType.BlackOnScreen;
			consoleWindow.DisplayTextPrompt = false;
			// Needs _focus.Controller, so the focus must already be set when the window is built.
			_pidTab = new PidGraphTab(consoleWindow, base._focus.Controller);
			// Clears whatever screens the window already holds, so the graph tab becomes the first
			// screen and is shown by default.
			consoleWindow.AllScreens.Clear();
			consoleWindow.AllScreens.Add(_pidTab);
			consoleWindow.AllScreens.Add(new PidInfoTab(consoleWindow, 0));
			consoleWindow.Screen = _pidTab;
			// Only blocks that carry a stimulus module get the advanced options tab.
			if (base._focus.Control != null)
			{
				consoleWindow.AllScreens.Add(new ControlUiTab(consoleWindow, base._focus.Control, _locFile.Get("Tab_AdvControllerOptions", "Adv. Controller Options", true), null));
			}
			if (base._focus.GetPidBlockType() == PidBlockType.Gp)
			{
				// A Gp-type block is cast to PIDGP to reach its Responder.
				consoleWindow.AllScreens.Add(new RespondingModuleTab(consoleWindow, null, (base._focus as PIDGP).Responder, _locFile.Get("Tab_FakeSetPointResponder", "Fake set point responder", true)));
			}
			// Ai blocks stop here with just an empty dark segment on the left, since the adapter
			// has no PidGpData to bind input or output controls to.
			if (base._focus.GetPidBlockType() == PidBlockType.Ai)
			{
				ScreenSegmentStandard screenSegmentStandard = this._pidTab.CreateStandardSegment(InsertPosition.Left);
				screenSegmentStandard.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
				return consoleWindow;
			}
			// Any block that reaches this point must be a PIDGP, because pidgp.Data is used below
			// with no null check.
			PIDGP pidgp = base._focus as PIDGP;
			ScreenSegmentStandard inputSegment = this._pidTab.CreateStandardSegment(InsertPosition.Right);
			inputSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			inputSegment.NameWhereApplicable = _locFile.Get("Table_Input", "Input", true);
			inputSegment.SpaceBelow = 20f;
			inputSegment.SpaceAbove = 20f;
			// The selected item is the one equal to Data.InputType, and picking an item writes
			// that value to InputType.Us; the next UpdateWhenActive then picks the matching set
			// point range.
			inputSegment.AddInterpretter(new DropDown<PidGpData, GpPidInput>(pidgp.Data, this._dropDownMenuGeneralPurposeInput, (PidGpData I, GpPidInput f) => I.InputType == f, delegate(PidGpData I, GpPidInput f)
			{
				I.InputType.Us = f;
			}));
			// Outputs are flags, so several toggles can be on at once and each toggle works on the
			// same PidGpData.
			ScreenSegmentTable screenSegmentTable = this._pidTab.CreateTableSegment(2, 10);
			screenSegmentTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			screenSegmentTable.NameWhereApplicable = _locFile.Get("Table_SelectMultiple", "Outputs(s) (you can select multiple)", true);
			screenSegmentTable.SpaceBelow = 20f;
			// The clicked state b is ignored; clicking "None" always replaces the whole output
			// with GpPidOutput.None, and it shows as on only when the output equals None exactly.
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_None", "None", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_None_Tip", "Don't send messages to anything, for now.", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Us = GpPidOutput.None;
			}, null, (PidGpData I) => I.OutputType.Us == GpPidOutput.None, Array.Empty<string>()));
			// Each flag toggle flips its own bit with Toggle and shows as on while HasFlag reports
			// that bit, so a click never disturbs the other selected outputs. For example, with
			// Roll and A set, clicking B leaves Roll, A and B set.
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_PropulsionRoll", "Propulsion Roll", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_PropulsionRoll_Tip", "Send messages to all devices listening to the roll axis", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.PropulsionRoll);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.PropulsionRoll), Array.Empty<string>()));
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_PropulsionPitch", "Propulsion Pitch", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_PropulsionPitch_Tip", "Send messages to all devices listening to the pitch axis", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.PropulsionPitch);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.PropulsionPitch), Array.Empty<string>()));
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_PropulsionVertical", "Propulsion Vertical", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_PropulsionVertical_Tip", "Send messages to all devices listening to the vertical axis", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.PropulsionVertical);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.PropulsionVertical), Array.Empty<string>()));
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_AirpumpFractionControl", "Airpump fraction control", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_AirpumpFractionControl_Tip", "Send messages to all air pumps (regardless of their settings)", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.AirpumpFraction);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.AirpumpFraction), Array.Empty<string>()));
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_HydrofoilAngleControl", "Hydrofoil angle control", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_HydrofoilAngleControl_Tip", "Send messages to all hydrofoils (regardless of their settings)", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.HydrofoilAngle);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.HydrofoilAngle), Array.Empty<string>()));
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_A", "A", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_A_Tip", "Send messages all devices listening to the misc 'A' axis", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.A);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.A), Array.Empty<string>()));
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_B", "B", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_B_Tip", "Send messages all devices listening to the misc 'B' axis", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.B);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.B), Array.Empty<string>()));
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_C", "C", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_C_Tip", "Send messages all devices listening to the misc 'C' axis", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.C);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.C), Array.Empty<string>()));
			// The three stim drive toggles work like the axis toggles, each flipping its own
			// GpPidOutput bit.
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_StimPrimary", "First stim drive", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_StimPrimary_Tip", "Set the Adv Controller first stim drive", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.StimPrimary);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.StimPrimary), Array.Empty<string>()));
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_StimSecondary", "Second stim drive", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_StimSecondary_Tip", "Set the Adv Controller second stim drive", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.StimSecondary);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.StimSecondary), Array.Empty<string>()));
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_StimTertiary", "Third stim drive", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_StimTertiary_Tip", "Set the Adv Controller third stim drive", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.StimTertiary);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.StimTertiary), Array.Empty<string>()));
			// The primary, secondary and tertiary drive toggles follow the same flag pattern.
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_PrimaryDrive", "Primary drive", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_PrimaryDrive_Tip", "Send messages all devices listening to the primary drive", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.PrimaryDrive);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.PrimaryDrive), Array.Empty<string>()));
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_SecondaryDrive", "Secondary drive", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_SecondaryDrive_Tip", "Send messages all devices listening to the secondary drive", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.SecondaryDrive);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.SecondaryDrive), Array.Empty<string>()));
			screenSegmentTable.AddInterpretter(new SubjectiveToggle<PidGpData>(pidgp.Data, M.m<PidGpData>(_locFile.Get("Toggle_TertiaryDrive", "Tertiary drive", true)), M.m<PidGpData>(new ToolTip(_locFile.Get("Toggle_TertiaryDrive_Tip", "Send messages all devices listening to the tertiary drive", true), 200f)), delegate(PidGpData I, bool b)
			{
				I.OutputType.Toggle(GpPidOutput.TertiaryDrive);
			}, null, (PidGpData I) => I.OutputType.Us.HasFlag(GpPidOutput.TertiaryDrive), Array.Empty<string>()));
			return consoleWindow;
		}

		/// <summary>
		/// The graph tab counts as active only while it is the current screen of the first window.
		/// While it is, the background is black; otherwise it is coloured by screen and mouse. The
		/// range refresh runs every frame, so it follows input changes made in the drop-down.
		/// </summary>
		public override void UpdateWhenActive(ITimeStep dt)
		{
			bool isActiveTab = this._pidTab == base.Windows[0].Screen;
			this._pidTab.UpdateWhenActive(dt, isActiveTab);
			base.Windows[0].BackgroundType = (isActiveTab ? BackgroundType.BlackOnScreen : BackgroundType.ColouredByScreenAndMouse);
			this.UpdateMinMaxValues();
		}

		/// <summary>
		/// Fixed-step updates go to the graph tab whether or not it is the visible screen.
		/// </summary>
		public override void FixedUpdateWhenActive(ITimeStep t)
		{
			this._pidTab.FixedUpdateWhenActive(t);
		}

		/// <summary>
		/// Picks a range and step for the fake set point from the block's input type and writes
		/// them to the controller. For example, Roll gives -180 to 180 in steps of 0.01, and any
		/// altitude input gives -1000 to 3000 in steps of 0.1.
		/// </summary>
		private void UpdateMinMaxValues()
		{
			float minimumOfFakeSetPoint;
			float maximumOfFakeSetPoint;
			float incrementOfFakeSetPoint;
			switch (base._focus.PidInputType)
			{
			case GpPidInput.AltitudeAboveSeaLevel:
			case GpPidInput.AltitudeAboveWaves:
			case GpPidInput.AltitudeAboveTerrain:
			case GpPidInput.AltitudeAboveTerrainAndWaves:
				minimumOfFakeSetPoint = -1000f;
				maximumOfFakeSetPoint = 3000f;
				incrementOfFakeSetPoint = 0.1f;
				break;
			// None and the default case share the widest range, so input values without a listed
			// case fall back to it.
			case GpPidInput.None:
			{
				minimumOfFakeSetPoint = -10000f;
				maximumOfFakeSetPoint = 10000f;
				incrementOfFakeSetPoint = 0.001f;
				break;
			}
			case GpPidInput.Roll:
			case GpPidInput.Pitch:
			case GpPidInput.Yaw:
				minimumOfFakeSetPoint = -180f;
				maximumOfFakeSetPoint = 180f;
				incrementOfFakeSetPoint = 0.01f;
				break;
			default:
				minimumOfFakeSetPoint = -10000f;
				maximumOfFakeSetPoint = 10000f;
				incrementOfFakeSetPoint = 0.001f;
				break;
			}
			// Written on every call, even when the values have not changed.
			base._focus.Controller.MinimumOfFakeSetPoint = minimumOfFakeSetPoint;
			base._focus.Controller.MaximumOfFakeSetPoint = maximumOfFakeSetPoint;
			base._focus.Controller.IncrementOfFakeSetPoint = incrementOfFakeSetPoint;
		}

		/// <summary>
		/// One localisation file shared by all instances, for the window title, menu items, tabs
		/// and toggles.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("AI_VariableControllerUI");

		/// <summary>
		/// Kept for the life of the editor and reused each time BuildInterface adds the input
		/// drop-down.
		/// </summary>
		private readonly DropDownMenuAlt<GpPidInput> _dropDownMenuGeneralPurposeInput;

		/// <summary>
		/// Assigned only in BuildInterface; both update methods use it directly, so they depend on
		/// the window having been built.
		/// </summary>
		private PidGraphTab _pidTab;
	}
}
