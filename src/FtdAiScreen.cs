/*
 * Console screen for a mainframe node. A text input edits the name of the block governing the
 * node. Under a header, a table of buttons reruns or trims the automatic assignment of propulsion
 * and control-surface roles. Each button only forwards to a method on the platform interface
 * reached through the node's master, so the screen keeps no state beyond its focus.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

public class FtdAiScreen : SuperScreen<AiNode>
{
	public FtdAiScreen(ConsoleWindow window, AiNode focus) : base(window, focus)
	{
	}

	public override Content Name
	{
		get
		{
			return new Content(_locFile.Get("Section_BasicSettings", "Basic settings"), new ToolTip(_locFile.Get("Section_BasicSettings_Tip", "Set the name of the mainframe"), 200f));
		}
	}

	public override void Build()
	{
		ScreenSegmentStandard screenSegmentStandard = CreateStandardSegment();
		// Getter and setter both go through GoverningBlock.IdSet.Name, so an edit lands on the
		// governing block, not the node. The string transform returns its input unchanged and the
		// other delegate always returns null.
		screenSegmentStandard.AddInterpretter(new TextInput<AiNode>(_focus, M.m<AiNode>(I => I.GoverningBlock.IdSet.Name.Us), M.m<AiNode>(_locFile.Get("Input_Mainframe", "Mainframe name:")), M.m<AiNode>(new ToolTip(_locFile.Get("Input_Mainframe_Tip", "The name of the mainframe"), 200f)), delegate(AiNode I, string s)
		{
			I.GoverningBlock.IdSet.Name.Us = s;
		}, null, (string s) => s, (AiNode I, string s) => null, new string[0]));
		// SpaceAbove separates the configuration header from the name field above it.
		base.CreateHeader(_locFile.Get("Header_ControlSurfaceConfiguration", "Automatic propulsion and control surface configuration"), new ToolTip(_locFile.Get("Header_ControlSurfaceConfiguration_Tip", "Assigns roles to movement components based on their position and orientation within the vehicle"), 200f)).SpaceAbove = 30f;
		// The 3-by-6 size matches the 18 interpretters added below: six buttons, each flanked by
		// an Empty on both sides. Adding or removing a button means keeping that pattern and the
		// table size in step.
		ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(3, 6);
		screenSegmentTable.AddInterpretter(new Empty());
		screenSegmentTable.AddInterpretter(Button.Quick(_locFile.Get("Button_BasicConfiguration", "Basic configuration"), new ToolTip(_locFile.Get("Button_BasicConfiguration_Tip", "Assigns roles to movement components based on their position and orientation within the vehicle"), 200f), delegate()
		{
			// Resolved through _focus at click time, so it acts on whichever construct the node
			// belongs to then.
			_focus.Master.Common.PlatformInterface.ResetThrusters();
		}));
		screenSegmentTable.AddInterpretter(new Empty());
		screenSegmentTable.AddInterpretter(new Empty());
		screenSegmentTable.AddInterpretter(Button.Quick(_locFile.Get("Button_AddDifferentialYaw", "Add differential yaw"), new ToolTip(_locFile.Get("Button_AddDifferentialYaw_Tip", "Makes forward/backwards propulsion that's left or right of the center of mass help in yawing"), 200f), delegate()
		{
			_focus.Master.Common.PlatformInterface.AddDifferentialYaw();
		}));
		screenSegmentTable.AddInterpretter(new Empty());
		screenSegmentTable.AddInterpretter(new Empty());
		// The remove buttons act at once with no confirmation, each stripping one preset type from
		// propulsion as their tips describe.
		screenSegmentTable.AddInterpretter(Button.Quick(_locFile.Get("Button_RemoveHoverControl", "Remove hover control"), new ToolTip(_locFile.Get("Button_RemoveHoverControl_Tip", "Removes pusher preset from all up/down propulsion. Use this if you want a plane that only uses pitch to control altitude"), 200f), delegate()
		{
			_focus.Master.Common.PlatformInterface.RemoveHoverControl();
		}));
		screenSegmentTable.AddInterpretter(new Empty());
		screenSegmentTable.AddInterpretter(new Empty());
		screenSegmentTable.AddInterpretter(Button.Quick(_locFile.Get("Button_RemoveStrafeControl", "Remove strafe control"), new ToolTip(_locFile.Get("Button_RemoveStrafeControl_Tip", "Removes pusher preset from all left/right propulsion."), 200f), delegate()
		{
			_focus.Master.Common.PlatformInterface.RemoveStrafeControl();
		}));
		screenSegmentTable.AddInterpretter(new Empty());
		screenSegmentTable.AddInterpretter(new Empty());
		screenSegmentTable.AddInterpretter(Button.Quick(_locFile.Get("Button_RemoveRollControl", "Remove roll control"), new ToolTip(_locFile.Get("Button_RemoveRollControl_Tip", "Removes roller preset from all propulsion."), 200f), delegate()
		{
			_focus.Master.Common.PlatformInterface.RemoveRollControl();
		}));
		screenSegmentTable.AddInterpretter(new Empty());
		screenSegmentTable.AddInterpretter(new Empty());
		screenSegmentTable.AddInterpretter(Button.Quick(_locFile.Get("Button_RemovePitchControl", "Remove pitch control"), new ToolTip(_locFile.Get("Button_RemovePitchControl_Tip", "Removes pitcher preset from all propulsion."), 200f), delegate()
		{
			_focus.Master.Common.PlatformInterface.RemovePitchControl();
		}));
		// Final Empty completes the sixth row.
		screenSegmentTable.AddInterpretter(new Empty());
	}

	public static ILocFile _locFile = Loc.GetFile("AI_Mainframe_Screen");
}
