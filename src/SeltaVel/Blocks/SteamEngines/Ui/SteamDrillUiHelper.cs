/*
 * Builds the responder control UI for a steam drill by borrowing the control and response modules
 * of the block that governs the drill's shaft. If the governing block is not a
 * BlockWithControlAndGovernedVariable, null is returned. Otherwise the responder UI receives that
 * block's Responder and Control. It also gets an extra builder that appends a transmission slider
 * from -1 to 1 to the window's first screen.
 */
using System.Runtime.CompilerServices;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core.Help;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamDrillUiHelper
	{
		static SteamDrillUiHelper()
		{
			SteamDrillUiHelper._locFile = Loc.GetFile("Steam_DrillUI");
		}

		public static ResponderUi GetUi(SteamCrankDrill drill)
		{
			// Settings come from the governing block, not from the drill, so callers must handle a
			// null result when the drill's node has no suitable governor.
			BlockWithControlAndGovernedVariable transmissionOrMotor = drill.Node.GoverningBlock as BlockWithControlAndGovernedVariable;
			if (transmissionOrMotor == null)
			{
				return null;
			}
			ResponderUi responderUi = new ResponderUi(drill, drill.MainConstruct.SettingsRestricted, SteamDrillUiHelper._locFile.Get("String_SteamDrillControl", "Steam drill control", true), null);
			responderUi.RespondingModule.Add(new NamedItem<IRespondingModule>(transmissionOrMotor.Responder, SteamDrillUiHelper._locFile.Get("String_RotationSpeedResponse", "Rotation speed Response", true)));
			responderUi.ControlModule.Add(new NamedItem<AdvStimuliiModule>(transmissionOrMotor.Control, SteamDrillUiHelper._locFile.Get("Section_DrillAdvControl", "Control mapping", true)));
			// The delegate receives the built window and indexes AllScreens[0], so the slider is
			// appended at the end of the first screen rather than placed on a new tab.
			responderUi.AddExtraBuilder(delegate(ConsoleWindow window)
			{
				window.AllScreens[0].CreateHeader(SteamDrillUiHelper._locFile.Get("Section_TransmissionSetting", "Transmission setting", true), new ToolTip(SteamDrillUiHelper._locFile.Get("Section_TransmissionSetting_Tip", "Adjust the transmission setting from -1 (reverse) to 1 (forward).", true), 200f), InsertPosition.End);
				ScreenSegmentTable screenSegmentTable = window.AllScreens[0].CreateTableSegment(1, 1);
				screenSegmentTable.SqueezeTable = false;
				// The bar is centred on 0, ranging from -1 to 1 in steps of 0.05, which gives 41
				// positions. The label shows the resting GovernedValue and the live
				// ControlValueNow, each to three decimals, for example resting 0.5, current 0.125.
				screenSegmentTable.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>>(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(-1f), M.m<AdvRespondingModuleVariableGoverner>(1f), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I.GovernedValue), M.m<AdvRespondingModuleVariableGoverner>(0.05f), M.m<AdvRespondingModuleVariableGoverner>(0f), transmissionOrMotor.Responder, M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => SteamDrillUiHelper._locFile.Format("Option_RestingCurrent", "Resting <<transmission>> {0}, current <<transmission>> {1}", new object[]
				{
					Rounding.R3(I.GovernedValue),
					Rounding.R3(I.ControlValueNow)
				})), delegate(AdvRespondingModuleVariableGoverner I, float f)
				{
					// Writes into the governing block's responder rather than the drill, so the
					// new setting is held by that transmission or motor.
					I.GovernedValue.Us = f;
				}, (AdvRespondingModuleVariableGoverner I, float f) => SteamDrillUiHelper._locFile.Format("Option_RestingCurrent_Change", "Set transmission from {0} to {1}", new object[]
				{
					I.GovernedValue,
					f
				}), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(SteamDrillUiHelper._locFile.Get("Option_RestingCurrent_Tip", "Set the transmission (-1 =full reverse) (1 = full ahead)", true), 200f))));
			});
			return responderUi;
		}

		public static ILocFile _locFile;
	}
}
