/*
 * Builds the PID tab for an AI mainframe node, where the player picks which of six control modules
 * (yaw, pitch, roll, forward/back, strafe, hover) use PID logic and opens an editor for each one.
 * A PID is assigned by scanning the node's connected blocks for AIPID components and rewriting
 * their PidData type. Enabling claims the first block whose type is None, and disabling resets
 * every block of that type back to None. The toggle labels, toggle states and fade-out rules are
 * lambdas that repeat these block scans instead of keeping stored counts.
 */
using System;
using SeltaVel.Ai;
using SeltaVel.Ai.Uis;
using SeltaVel.Core.Control;
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Blocks.Ai;


namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	/// <summary>
	/// A screen whose subject is an AiNode; the base class keeps the focus node as _focus, and
	/// Master and every interpretter below read from it.
	/// </summary>
	public class PidTab : SuperScreen<AiNode>
	{
		public PidTab(ConsoleWindow window, AiNode focus) : base(window, focus)
		{
		}


		/// <summary>
		/// Turns a toggle's new state into an action: true tries to claim a free block for the
		/// type, false releases every block of that type.
		/// </summary>
		private static void TrySetPid( AiNode I, PidType type, bool onoff )
		{
			if ( onoff )
				TryEnablePid( I, type );
			else
				DisablePid( I, type );
		}


		/// <summary>
		/// When no block has type None, nothing changes. The toggle then reads HasPidOfType as
		/// false and stays off, and its label and fade-out show this case.
		/// </summary>
		private static void TryEnablePid( AiNode I, PidType type )
		{
			if ( FindFreePid( I, out AIPID aiPid ) )
				aiPid.PidData.Type.Us = type;
		}


		private static void DisablePid( AiNode I, PidType type )
		{
			// Each pass clears the first block that still has the type, so the set of matches
			// shrinks by one every pass and the loop ends once none is left; duplicates are all
			// released.
			while ( FindPidOfType( I, type, out AIPID aiPid ) )
				aiPid.PidData.Type.Us = PidType.None;
		}


		/// <summary>
		/// A free block is one whose type is PidType.None, so freeing a block and claiming one both
		/// just rewrite that field.
		/// </summary>
		private static bool FindFreePid( AiNode I, out AIPID freeAiPid ) =>
			FindPidOfType( I, PidType.None, out freeAiPid );


		/// <summary>
		/// Returns the first match in ComponentList.Blocks order, so which block gets claimed or
		/// cleared depends on that order. pid is null whenever the result is false.
		/// </summary>
		private static bool FindPidOfType( AiNode I, PidType type, out AIPID pid )
		{
			foreach ( BlockComponentBase b in I.ComponentList.Blocks )
			{
				if ( b is AIPID aipid && aipid.PidData.Type.Us == type )
				{
					pid = aipid;

					return true;
				}
			}
			
			pid = null;

			return false;
		}


		/// <summary>
		/// The three count wrappers each do a full scan through CountPids and drop the outputs they
		/// don't need.
		/// </summary>
		private static int CountTotalPids( AiNode I )
		{
			CountPids( I, out int total, out _, out _ );

			return total;
		}


		private static int CountFreePids( AiNode I )
		{
			CountPids( I, out _, out int free, out _ );

			return free;
		}


		private static int CountAssignedPids( AiNode I )
		{
			CountPids( I, out _, out _, out int assigned );

			return assigned;
		}


		/// <summary>
		/// total always equals free + assigned. For example, three AIPID blocks with one set to Yaw
		/// and two set to None give total 3, free 2 and assigned 1.
		/// </summary>
		private static void CountPids( AiNode I, out int total, out int free, out int assigned )
		{
			// The outputs are zeroed before the guard, so a deleted node reports 0/0/0 instead of
			// leaving them unassigned.
			total = 0;
			free = 0;
			assigned = 0;
			
			if ( I.IsNotDeleted )
			{
				foreach ( BlockComponentBase b in I.ComponentList.Blocks )
				{
					// Blocks that are not AIPID components are skipped and count toward nothing.
					if ( b is AIPID aipid )
					{
						total++;

						if ( aipid.PidData.Type.Us == PidType.None )
							free++;
						else
							assigned++;
					}
				}
			}
		}


		private static bool HasPidOfType( AiNode I, PidType type )
		{
			return FindPidOfType( I, type, out _ );
		}


		/// <summary>
		/// Builds the toggle label for one type: "enabled" takes priority, then "no free PIDs",
		/// then "disabled".
		/// </summary>
		private static string GetToggleString( AiNode I, PidType type )
		{
			CountPids( I, out _, out int free, out _ );

			// An enabled type reads "enabled" even when free is 0, so a toggle that holds the last
			// block still shows its true state.
			if ( HasPidOfType( I, type ) )
				return _locFile.Get( "Return_Enabled", "enabled");
			else
			{
				// For example, with two blocks already set to Yaw and Pitch, the Roll label reads
				// "no free PIDs" instead of "disabled".
				if ( free == 0 )
					return _locFile.Get("Return_FreePids", "no free PIDs");
				else
					return _locFile.Get( "Return_Disabled", "disabled");
			}
		}
		
		
		/// <summary>
		/// The edit-button delegates open controller objects from Master.Common, reached through
		/// the focus node.
		/// </summary>
		public AiMaster Master => _focus.Master;
		public override Content Name
		{
			// The tab title and tooltip come from the loc file; "PIDTAB" is passed as the
			// content's third argument.
			get => new Content(_locFile.Get("WindowTitle", "PIDs"), new ToolTip(_locFile.Get("WindowTitle_Tip", "Adjust the PIDs used by the manoeuvre routines."), 200f), "PIDTAB");
		}
		
		
		/// <summary>
		/// Static, so it is loaded once per type and shared by all instances and static helpers.
		/// Every Get call passes a default text used with its key.
		/// </summary>
		public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = Localisation.Loc.GetFile("Control_PidTab");


		public override void Build()
		{
			ScreenSegmentStandard infoSegment = this.CreateStandardSegment();
			
			// Fixed explanatory text at the top of the tab.
			infoSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("InfoText", "Each AI has 6 control modules. Each of those control modules <b>can</b> use PID logic if you assign an <<AI PID Block>> (and leave the control module with PID type selected). Each  manoeuvre can use these 6 control modules in slightly different ways (or not at all). The control module can be turned off in it's editor by setting its type to \"None\". Do this if you want a general purpose PID, breadboard or lua script to take over that function. ")));

			this.CreateHeader(_locFile.Get("Header_PidControllers", "Control modules and PID enable"), new ToolTip(_locFile.Get("Header_PidControllers_Tip", "Enable/disable the use of PID control for the control modules, and edit each control module."), 200f));

			SubjectiveToggle<AiNode> subjectiveBoolChoice;

			// Two columns by six rows: each row pairs a module's edit button with its enable
			// toggle, one row per module in the order below.
			ScreenSegmentTable screenSegmentStandardTable = this.CreateTableSegment(2, 6);

			// The delegate ignores its AiNode argument and opens the yaw controller through
			// Master. The UiPidType value sets which editor layout VariableControllerUi uses.
			screenSegmentStandardTable.AddInterpretter(new SubjectiveButton<AiNode>(_focus, M.m<AiNode>(_locFile.Get("Button_EditYawController", "Edit <<Yaw>> Controller")), M.m<AiNode>(new ToolTip(_locFile.Get("Button_EditYawController_Tip", "Edit the controller for yaw"), 200f)), M.m<AiNode>(_locFile.Get("Button_EditYawController_Desc", "Open the Yaw Controller Editor")), delegate(AiNode I)
				{
					new VariableControllerUi( _locFile.Get("Button_EditYawController_Title", "Yaw Controller"), UiPidType.Yaw ).ActivateGui( Master.Common.YawControl, GuiActivateType.Wait );
				}, new string[]{"Yaw"})
			{
				ToolTipCode = "yaw edit"
			});

			// The label comes from GetToggleString, a click goes to TrySetPid, and the on/off
			// state is read back from HasPidOfType, so the shown state follows the blocks and not
			// the click.
			subjectiveBoolChoice = screenSegmentStandardTable.AddInterpretter(new SubjectiveToggle<AiNode>(_focus, M.m<AiNode>(new Func<AiNode, string>((AiNode I) => GetToggleString( I, PidType.Yaw))), M.m<AiNode>(new ToolTip(_locFile.Get("Button_EnableYawController", "Enable the controller for yaw"), 200f)), delegate(AiNode I, bool b)
			{
				TrySetPid( I, PidType.Yaw, b );
			
			}, null, (AiNode I) => HasPidOfType( I, PidType.Yaw ) ));

			// Faded only when no block is free and none holds Yaw. An enabled toggle stays active
			// so it can be switched off: with 0 free and Yaw held, HasPidOfType is true and the
			// expression is false.
			subjectiveBoolChoice.FadeOut = M.m<AiNode>(new Func<AiNode, bool>((AiNode I ) => ( CountFreePids( I ) == 0 && !HasPidOfType( I, PidType.Yaw ) )));

			subjectiveBoolChoice.ToolTipCode = "yaw enable";
			
			// The pitch row repeats the yaw pattern with PitchControl and PidType.Pitch.
			screenSegmentStandardTable.AddInterpretter(new SubjectiveButton<AiNode>(_focus, M.m<AiNode>(_locFile.Get("Button_EditPitchController", "Edit <<Pitch>> Controller")), M.m<AiNode>(new ToolTip(_locFile.Get("Button_EditPitchController_Tip", "Edit the controller for pitch"), 200f)), M.m<AiNode>(_locFile.Get("Button_EditPitchController_Desc", "Open the pitch Controller Editor")), delegate(AiNode I)
				{
					new VariableControllerUi( _locFile.Get("Button_EditPitchController_Title", "Pitch Controller"), UiPidType.Pitch ).ActivateGui( Master.Common.PitchControl, GuiActivateType.Wait );
				}, new string[]{"Pitch"})
			{
				ToolTipCode = "pitch edit"
			});

			subjectiveBoolChoice = screenSegmentStandardTable.AddInterpretter(new SubjectiveToggle<AiNode>(_focus, M.m<AiNode>(new Func<AiNode, string>((AiNode I) => GetToggleString( I, PidType.Pitch ))), M.m<AiNode>(new ToolTip(_locFile.Get("Button_EnablePitchController", "Enable the controller for pitch"), 200f)), delegate(AiNode I, bool b)
			{
				TrySetPid( I, PidType.Pitch, b );
			
			}, null, (AiNode I) => HasPidOfType( I, PidType.Pitch ) ));

			subjectiveBoolChoice.FadeOut = M.m<AiNode>(new Func<AiNode, bool>((AiNode I ) => ( CountFreePids( I ) == 0 && !HasPidOfType( I, PidType.Pitch ) )));

			subjectiveBoolChoice.ToolTipCode = "pitch enable";
			
			// The roll row repeats the same pattern with RollControl and PidType.Roll.
			screenSegmentStandardTable.AddInterpretter(new SubjectiveButton<AiNode>(_focus, M.m<AiNode>(_locFile.Get("Button_EditRollController", "Edit <<Roll>> Controller")), M.m<AiNode>(new ToolTip(_locFile.Get("Button_EditRollController_Tip", "Edit the controller for roll"), 200f)), M.m<AiNode>(_locFile.Get("Button_EditRollController_Desc", "Open the roll Controller Editor")), delegate(AiNode I)
				{
					new VariableControllerUi( _locFile.Get("Button_EditRollController_Title", "Roll Controller"), UiPidType.Roll ).ActivateGui( Master.Common.RollControl, GuiActivateType.Wait );
				}, new string[]{"Roll"})
			{
				ToolTipCode = "roll edit"
			});

			subjectiveBoolChoice = screenSegmentStandardTable.AddInterpretter(new SubjectiveToggle<AiNode>(_focus, M.m<AiNode>(new Func<AiNode, string>((AiNode I) => GetToggleString( I, PidType.Roll ))), M.m<AiNode>(new ToolTip(_locFile.Get("Button_EnableRollController", "Enable the controller for roll"), 200f)), delegate(AiNode I, bool b)
			{
				TrySetPid( I, PidType.Roll, b );
			}, null, (AiNode I) => HasPidOfType( I, PidType.Roll )));

			subjectiveBoolChoice.FadeOut = M.m<AiNode>(new Func<AiNode, bool>((AiNode I ) => ( CountFreePids( I ) == 0 && !HasPidOfType( I, PidType.Roll ) )));

			subjectiveBoolChoice.ToolTipCode = "roll enable";
			
			// The editor uses UiPidType.Forward while the toggle below uses
			// PidType.ForwardBackward; both refer to the same forward/back module.
			screenSegmentStandardTable.AddInterpretter(new SubjectiveButton<AiNode>(_focus, M.m<AiNode>(_locFile.Get("Button_EditForwardbackController", "Edit <<ForwardBack>> Controller")), M.m<AiNode>(new ToolTip(_locFile.Get("Button_EditForwardbackController_Tip", "Edit the controller for forward backwards thrusting"), 200f)), M.m<AiNode>(_locFile.Get("Button_EditForwardBackController_Desc", "Open the Forwards Backwards Controller Editor")), delegate(AiNode I)
				{
					new VariableControllerUi( _locFile.Get("Button_EditForwardBackController_Title", "Forward/Back Controller"), UiPidType.Forward ).ActivateGui( Master.Common.ForwardBackwardControl, GuiActivateType.Wait );
				}, new string[]{"ForwardBack"}));

			subjectiveBoolChoice = screenSegmentStandardTable.AddInterpretter(new SubjectiveToggle<AiNode>(_focus, M.m<AiNode>(new Func<AiNode, string>((AiNode I) => GetToggleString( I, PidType.ForwardBackward ))), M.m<AiNode>(new ToolTip(_locFile.Get("Button_EnableForwardBackController", "Enable the controller for forwards backwards thrusting"), 200f)), delegate(AiNode I, bool b)
			{
				TrySetPid( I, PidType.ForwardBackward, b );
			
			}, null, (AiNode I) => HasPidOfType( I, PidType.ForwardBackward ) ));

			// Same fade rule as the other rows, checked against ForwardBackward.
			subjectiveBoolChoice.FadeOut = M.m<AiNode>(new Func<AiNode, bool>((AiNode I ) => ( CountFreePids( I ) == 0 && !HasPidOfType( I, PidType.ForwardBackward ) )));
			
			// The strafe row opens StrafeControl and toggles PidType.Strafe.
			screenSegmentStandardTable.AddInterpretter(new SubjectiveButton<AiNode>(_focus, M.m<AiNode>(_locFile.Get("Button_EditStrafeController", "Edit <<Strafe>> Controller")), M.m<AiNode>(new ToolTip(_locFile.Get("Button_EditStrafeController_Tip", "Edit the controller for strafing"), 200f)), M.m<AiNode>(_locFile.Get("Button_EditStrafeController_Desc", "Open the strafing Controller Editor")), delegate(AiNode I)
				{
					new VariableControllerUi( _locFile.Get("Button_EditStrafeController_Title", "Strafe Controller"), UiPidType.Strafe ).ActivateGui( Master.Common.StrafeControl, GuiActivateType.Wait );
				}, new string[]{"Strafe"}));

			subjectiveBoolChoice = screenSegmentStandardTable.AddInterpretter(new SubjectiveToggle<AiNode>(_focus, M.m<AiNode>(new Func<AiNode, string>((AiNode I) => GetToggleString( I, PidType.Strafe))), M.m<AiNode>(new ToolTip(_locFile.Get("Button_EnableStrafeController", "Enable the controller for strafing"), 200f)), delegate(AiNode I, bool b)
			{
				TrySetPid( I, PidType.Strafe, b );
			}, null, (AiNode I) => HasPidOfType( I, PidType.Strafe )));

			subjectiveBoolChoice.FadeOut = M.m<AiNode>(new Func<AiNode, bool>((AiNode I ) => ( CountFreePids( I ) == 0 && !HasPidOfType( I, PidType.Strafe ) )));

			// The hover row opens HoverControl and toggles PidType.Hover, completing the six table
			// rows.
			screenSegmentStandardTable.AddInterpretter(new SubjectiveButton<AiNode>(_focus, M.m<AiNode>(_locFile.Get("Button_EditHoverController", "Edit <<Hover>> Controller")), M.m<AiNode>(new ToolTip(_locFile.Get("Button_EditHoverController_Tip", "Edit the controller for hovering"), 200f)), M.m<AiNode>(_locFile.Get("Button_EditHoverController_Desc", "Open the hover Controller Editor")), delegate(AiNode I)
				{
					new VariableControllerUi( _locFile.Get("Button_EditHoverController_Title", "Hover Controller"), UiPidType.Hover ).ActivateGui( Master.Common.HoverControl, GuiActivateType.Wait );
				}, new string[]{"Hover"}));

			subjectiveBoolChoice = screenSegmentStandardTable.AddInterpretter(new SubjectiveToggle<AiNode>(_focus, M.m<AiNode>(new Func<AiNode, string>((AiNode I) => GetToggleString( I, PidType.Hover ))), M.m<AiNode>(new ToolTip(_locFile.Get("Button_EnableHoverController", "Enable the controller for hovering"), 200f)), delegate(AiNode I, bool b)
			{
				TrySetPid( I, PidType.Hover, b );
			
			}, null, (AiNode I) => HasPidOfType( I, PidType.Hover ) ));

			subjectiveBoolChoice.FadeOut = M.m<AiNode>(new Func<AiNode, bool>((AiNode I ) => ( CountFreePids( I ) == 0 && !HasPidOfType( I, PidType.Hover ) )));

			// A separate segment under the table reports how many PID blocks are connected, which
			// is the most toggles that can be on at once.
			ScreenSegmentStandard connectedCountSegment = this.CreateStandardSegment();

			// The text comes from FirstDescriptionString through a lambda, so it is computed from
			// the blocks and not stored in the tab.
			connectedCountSegment.AddInterpretter(new SubjectiveDisplay<AiNode>(_focus, M.m<AiNode>(new Func<AiNode, string>((AiNode I) => FirstDescriptionString( I ))), M.m<AiNode>(new ToolTip(_locFile.Get("Display_AiPidControllerBlocksConnected","The number of AI PID controller blocks connected to this mainframe. Each connected PID block allows one more PID to be enabled."), 200f))));
		}


		/// <summary>
		/// Only total is used: with three AIPID blocks this formats "3 PIDs connected", and a
		/// deleted node shows 0.
		/// </summary>
		private static string FirstDescriptionString( AiNode I )
		{
			CountPids( I, out int total, out _, out _ );
			
			return _locFile.Format("Return_PidsConnected","{0} PIDs connected",total);
		}
	}
}
