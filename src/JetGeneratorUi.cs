/*
 * Builds the configuration console for a JetGenerator. The constructor prepares a mode drop-down
 * once, and BuildInterface lays out a window whose controls read and write the generator's Data
 * and PriorityData directly, so a change takes effect as soon as a control is used. All visible
 * text comes from _locFile by key, with the English text given beside each key.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;

internal class JetGeneratorUi : ConsoleUi<JetGenerator>
{
	public JetGeneratorUi(JetGenerator focus) : base(focus)
	{
		// The mode list is filled here rather than in BuildInterface, so the same two items back
		// every window built for this instance.
		if (this._modeSelect == null)
		{
			this._modeSelect = new DropDownMenuAlt<JetGeneratorMode>(TextAnchor.MiddleCenter);
			this._modeSelect.SetItems(new DropDownMenuAltItem<JetGeneratorMode>[]
			{
				new DropDownMenuAltItem<JetGeneratorMode>
				{
					Name = JetGeneratorUi._locFile.Get("DropDown_Mode_Power", "Generates power"),
					ToolTip = JetGeneratorUi._locFile.Get("DropDown_Mode_Power_Tip", "Generator provides raw engine power"),
					ObjectForAction = JetGeneratorMode.Power
				},
				new DropDownMenuAltItem<JetGeneratorMode>
				{
					Name = JetGeneratorUi._locFile.Get("DropDown_Mode_Energy", "Generates energy"),
					ToolTip = JetGeneratorUi._locFile.Get("DropDown_Mode_Energy_Tip", "Generator charges batteries"),
					ObjectForAction = JetGeneratorMode.Energy
				}
			});
		}
	}

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{
		ConsoleWindow consoleWindow = base.NewWindow(0, JetGeneratorUi._locFile.Get("WindowTitle", "Jet generator config"), WindowSizing.GetSizeCentral(0.35f, 0.25f));
		consoleWindow.DisplayTextPrompt = false;
		ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(InsertPosition.ListBack);
		screenSegmentStandard.SpaceAbove = 30f;
		// The lambda ignores its argument and only names the MaxThrustFractionUsed member of the
		// focus's Data for the slider to bind to.
		screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider<JetGeneratorData>(this._focus.Data, (JetGeneratorData t) => "MaxThrustFractionUsed", null));
		// The first delegate marks the entry equal to the current Data.Mode as selected; the
		// second writes the chosen mode back through Mode.Us.
		screenSegmentStandard.AddInterpretter<DropDown<JetGenerator, JetGeneratorMode>>(new DropDown<JetGenerator, JetGeneratorMode>(this._focus, this._modeSelect, (JetGenerator I, JetGeneratorMode f) => I.Data.Mode == f, delegate(JetGenerator I, JetGeneratorMode f)
		{
			I.Data.Mode.Us = f;
		}));
		SubjectiveFloatClampedWithBar<Var<int>> subjectiveFloatClampedWithBar = Quick.SliderInt<PowerCreatorData>(this._focus.PriorityData, (PowerCreatorData x) => "Priority", null);
		// The Priority slider is shown only while Mode is Power and is hidden in Energy mode.
		subjectiveFloatClampedWithBar.SetConditionalDisplayFunction(() => _focus.Data.Mode == JetGeneratorMode.Power);
		screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBar<Var<int>>>(subjectiveFloatClampedWithBar);
		// The button gets its own footer segment below the settings and calls ApplyToAll on the
		// focused generator when pressed.
		ScreenSegmentStandard applyToAllSegment = consoleWindow.Screen.CreateStandardSegment(InsertPosition.Footer);
		applyToAllSegment.SpaceAbove = 30f;
		applyToAllSegment.AddInterpretter<Button>(Button.Quick(JetGeneratorUi._locFile.Get("Button_ApplyToAll", "Apply to all"), new ToolTip(JetGeneratorUi._locFile.Get("Button_ApplyToAll_Tip", "Apply current settings to all jet generators on the vehicle"), 200f), delegate()
		{
			this._focus.ApplyToAll();
		}));
		return consoleWindow;
	}

	public static ILocFile _locFile = Loc.GetFile("LastCompilation_JetGeneratorUI");

	protected DropDownMenuAlt<JetGeneratorMode> _modeSelect;
}
