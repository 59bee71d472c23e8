/*
 * Console window for a PID block. It lets the player pick which motion the block controls:
 * forwards/backwards, hover, strafe, roll, pitch or yaw. The choice is written straight into the
 * block's PidData.Type. When the block is linked up, the window also lists how many PID blocks the
 * master has assigned to each of the six motions. Each count is shown green when that motion's
 * availability is okay and red when it is not.
 */
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Tips;
using System;
using System.Runtime.CompilerServices;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Layouts.DropDowns;
using UnityEngine;

public class AiPidUi : ConsoleUi<AIPID>
{
	public static ILocFile _locFile = Loc.GetFile("AI_PIDUI");

	/// <summary>
	/// The dropdown is built once per UI instance and filled in the constructor, before
	/// BuildInterface can use it.
	/// </summary>
	private readonly DropDownMenuAlt<PidType> _ddm = new DropDownMenuAlt<PidType>(TextAnchor.MiddleCenter);

	public AiPidUi(AIPID focus) : base(focus)
	{
		// Each entry pairs a PidType with localised text. The order of this array is the order the
		// entries appear in.
		_ddm.SetItems(new DropDownMenuAltItem<PidType>[]
		{
			new DropDownMenuAltItem<PidType>
			{
				ObjectForAction = PidType.ForwardBackward,
				Name = _locFile.Get("DropDown_Forwards/Backwards", "Forwards / backwards"),
				ToolTip = _locFile.Get("DropDown_Forwards/Backwards_Tip", "Allows PID control of forwards and backwards movement")
			},
			new DropDownMenuAltItem<PidType>
			{
				ObjectForAction = PidType.Hover,
				Name = _locFile.Get("DropDown_Up/Down", "Up / down (hover)"),
				ToolTip = _locFile.Get("DropDown_Up/Down_Tip", "Allows PID control of up and down hovering movement")
			},
			new DropDownMenuAltItem<PidType>
			{
				ObjectForAction = PidType.Strafe,
				Name = _locFile.Get("DropDown_Left/Right", "Left / right (strafe)"),
				ToolTip = _locFile.Get("DropDown_Left/Right_Tip", "Allows PID control of left/right strafing movement")
			},
			new DropDownMenuAltItem<PidType>
			{
				ObjectForAction = PidType.Roll,
				Name = _locFile.Get("DropDown_Roll", "Roll"),
				ToolTip = _locFile.Get("DropDown_Roll_Tip", "Allows PID control of rolling movement and roll correction.")
			},
			new DropDownMenuAltItem<PidType>
			{
				ObjectForAction = PidType.Pitch,
				Name = _locFile.Get("DropDown_Pitch", "Pitch"),
				ToolTip = _locFile.Get("DropDown_Pitch_Tip", "Allows PID control of pitching movement (nose up and nose down)")
			},
			new DropDownMenuAltItem<PidType>
			{
				ObjectForAction = PidType.Yaw,
				Name = _locFile.Get("DropDown_Yaw", "Yaw"),
				ToolTip = _locFile.Get("DropDown_Yaw_Tip", "Allows PID control of yawing movements (turning left and right)")
			}
		});
	}

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{
		ConsoleWindow consoleWindow = NewWindow(0, _locFile.Get("WindowTitle2", "PID Type"), new CentralRectangle(0.4f, 0.5f));
		consoleWindow.DisplayTextPrompt = false;
		IScreenSegment screen = consoleWindow.Screen;
		ScreenSegmentStandard screenSegmentStandard = screen.CreateStandardSegment(0);
		screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_Select", "Select the type of motion this PID controller will allow.")));
		// The first lambda marks the entry whose PidType equals the current Type, so the dropdown
		// shows the stored selection. The second lambda writes the picked value through Type.Us.
		screenSegmentStandard.AddInterpretter(new DropDown<AiPidData, PidType>(_focus.PidData, _ddm, (AiPidData I, PidType e) => I.Type == e, delegate(AiPidData I, PidType e)
		{
			I.Type.Us = e;
		}));
		// Every status lambda below dereferences I.Node.Master, so the lines are only added when
		// the block is linked up. Otherwise the window shows just the prompt and dropdown.
		if (_focus.LinkedUp)
		{
			// Text, tooltip and colour are passed as functions of the focus rather than fixed
			// values. This lets them read the master's current PidAvailability when they are
			// evaluated. For example, Level 0 with Okay false shows "0 Forwards/Backwards PID
			// controller(s) assigned." in red.
			screenSegmentStandard.AddInterpretter(new SubjectiveDisplay<AIPID>(_focus, M.m<AIPID>(I => _locFile.Format("Display_Forwards/BackwardsPidController", "{0} Forwards/Backwards PID controller(s) assigned.", new object[]
			{
				I.Node.Master.Common.ForwardBackwardControl.PidAvailability.Level
			})), M.m<AIPID>(new ToolTip(_locFile.Get("Display_Forwards/BackwardsPidController_Tip", "The number of PID blocks assigned to forwards/backwards motions. Once one or more are assigned the PID is available for use.")))))
			.TextColor = M.m<AIPID>(I => (!I.Node.Master.Common.ForwardBackwardControl.PidAvailability.Okay) ? Color.red : Color.green);
			screenSegmentStandard.AddInterpretter(new SubjectiveDisplay<AIPID>(_focus, M.m<AIPID>(I => _locFile.Format("Display_Up/Down", "{0} Up/down (hover) PID controller(s) assigned.", new object[]
			{
				I.Node.Master.Common.HoverControl.PidAvailability.Level
			})), M.m<AIPID>(new ToolTip(_locFile.Get("Display_Up/Down_Tip", "The number of PID blocks assigned to up/down (hover) motions. Once one or more are assigned the PID is available for use.")))))
			.TextColor = M.m<AIPID>(I => (!I.Node.Master.Common.HoverControl.PidAvailability.Okay) ? Color.red : Color.green);
			screenSegmentStandard.AddInterpretter(new SubjectiveDisplay<AIPID>(_focus, M.m<AIPID>(I => _locFile.Format("DropDown_Left/Right2", "{0} Left/right (strafing) PID controller(s) assigned.", new object[]
			{
				I.Node.Master.Common.StrafeControl.PidAvailability.Level
			})), M.m<AIPID>(new ToolTip(_locFile.Get("DropDown_Left/Right2_Tip", "The number of PID blocks assigned to left/right (strafe) motions. Once one or more are assigned the PID is available for use.")))))
			.TextColor = M.m<AIPID>(I => (!I.Node.Master.Common.StrafeControl.PidAvailability.Okay) ? Color.red : Color.green);
			screenSegmentStandard.AddInterpretter(new SubjectiveDisplay<AIPID>(_focus, M.m<AIPID>(I => _locFile.Format("DropDown_RollingPidController", "{0} Rolling PID controller(s) assigned.", new object[]
			{
				I.Node.Master.Common.RollControl.PidAvailability.Level
			})), M.m<AIPID>(new ToolTip(_locFile.Get("DropDown_RollingPidController_Tip", "The number of PID blocks assigned to rolling motion control. Once one or more are assigned the PID is available for use.")))))
			.TextColor = M.m<AIPID>(I => (!I.Node.Master.Common.RollControl.PidAvailability.Okay) ? Color.red : Color.green);
			screenSegmentStandard.AddInterpretter(new SubjectiveDisplay<AIPID>(_focus, M.m<AIPID>(I => _locFile.Format("DropDown_PitchingPidController", "{0} Pitching PID controller(s) assigned.", new object[]
			{
				I.Node.Master.Common.PitchControl.PidAvailability.Level
			})), M.m<AIPID>(new ToolTip(_locFile.Get("DropDown_PitchingPidController_Tip", "The number of PID blocks assigned to pitching motion control. Once one or more are assigned the PID is available for use.")))))
			.TextColor = M.m<AIPID>(I => (I.Node.Master.Common.PitchControl.PidAvailability.Okay) ? Color.green : Color.red);
			// The yaw line follows the same pattern as the five above. It is the last of six
			// lines, one per PidType in the dropdown.
			screenSegmentStandard.AddInterpretter(new SubjectiveDisplay<AIPID>(_focus, M.m<AIPID>(I => _locFile.Format("DropDown_YawingPidController", "{0} Yawing PID controller(s) assigned.", new object[]
			{
				I.Node.Master.Common.YawControl.PidAvailability.Level
			})), M.m<AIPID>(new ToolTip(_locFile.Get("DropDown_YawingPidController_Tip", "The number of PID blocks assigned to yawing (left turns/right turns) motion control. Once one or more are assigned the PID is available for use.")))))
			.TextColor = M.m<AIPID>(I => (!I.Node.Master.Common.YawControl.PidAvailability.Okay) ? Color.red : Color.green);
		}
		return consoleWindow;
	}
}
