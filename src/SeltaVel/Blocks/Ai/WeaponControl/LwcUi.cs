/*
 * Builds the console window for an AILocalWeaponControl, binding sliders, statistics and buttons
 * to the focused block's WcData, LwcData and DamageLog. BuildInterface stacks segments from top to
 * bottom: target filters, then fire rate and priority, then a statistics table with a reset
 * button, then a copy and paste row. TargetSelection.GetApprovedTargetArray reads the same LwcData
 * and WcData filter values, so a slider change alters which targets it approves on its next call.
 * All visible text comes from one localisation file, with the English text passed as the fallback.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Ai.WeaponControl
{
	/// <summary>
	/// Takes the block being edited as its focus, and every binding below reads or writes that one
	/// instance through _focus.
	/// </summary>
	public class LwcUi : ConsoleUi<AILocalWeaponControl>
	{
		/// <summary>
		/// Shared by every instance and loaded once in the static constructor; each Get call passes
		/// a key and the English default text.
		/// </summary>
		public static ILocFile _locFile;
		static LwcUi()
		{
			_locFile = Loc.GetFile("AI_LocalWeaponControllerUI");
		}
		public LwcUi(AILocalWeaponControl focus) : base(focus)
		{
		}
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			var console_window = NewWindow(0, LwcUi._locFile.Get("WindowTitle", "Local weapon controller UI", true), WindowSizing.GetCentralLarge());
			console_window.DisplayTextPrompt = false;
			ScreenSegmentStandard screen_segment_standard = console_window.Screen.CreateStandardSegment();
			screen_segment_standard.SpaceAbove = 30f;
			screen_segment_standard.AddInterpretter(StringDisplay.Quick(LwcUi._locFile.Get("Display_LocalWeaponController", "You can stop the local weapon controller from shooting at particular enemies by configuring the sliders below:", true)));
			// Each lambda ignores its parameter and returns only a property name string. Range
			// comes from WcData and the other filters come from LwcData, which is where
			// TargetSelection reads them.
			screen_segment_standard.AddInterpretter(Quick.DoubleNubBar(_focus.Data, (WcData I) => "RangeBracket"));
			screen_segment_standard.AddInterpretter(Quick.DoubleNubBar(_focus.LwcData, (LwcData I) => "AltitudeBracket"));
			screen_segment_standard.AddInterpretter(Quick.SliderNub(_focus.LwcData, (LwcData I) => "MaximumSpeedToEngage"));
			screen_segment_standard.AddInterpretter(Quick.SliderNub(_focus.LwcData, (LwcData I) => "MinimumSizeToEngage"));
			ScreenSegmentStandard screen_segment_standard2 = console_window.Screen.CreateStandardSegment();
			screen_segment_standard2.SpaceAbove = 10f;
			screen_segment_standard2.AddInterpretter(Quick.SliderNub(_focus.LwcData, (LwcData I) => "MaximumDetectionErrorToEngage"));
			// The slider's labels come from DetectionConstants.GetSignatureTypeName, and its text
			// box is hidden. TargetSelection casts this value to DetectionSignatureType to choose
			// which assessment feeds DetectionSignatureBracket.
			screen_segment_standard2.AddInterpretter(Quick.SliderFromMiddle(_focus.LwcData, (LwcData I) => "SignatureType", DetectionConstants.GetSignatureTypeName)).DisplayTextBox = false;
			screen_segment_standard2.AddInterpretter(Quick.DoubleNubBar(_focus.LwcData, (LwcData I) => "DetectionSignatureBracket"));
			console_window.Screen.CreateSpace(0);
			ScreenSegmentStandard screen_segment_standard3 = console_window.Screen.CreateStandardSegment();
			screen_segment_standard3.AddInterpretter(StringDisplay.Quick(LwcUi._locFile.Get("Display_AdjustFireFate", "You can adjust the fire rate and the priority of the local weapon controller using the sliders below:", true)));
			screen_segment_standard3.AddInterpretter(Quick.SliderNub(_focus.Data, (WcData I) => "MaximumFireRate"));
			// Integer slider; the WcData tooltip says it decides which of several controllers aims
			// a shared weapon.
			screen_segment_standard3.AddInterpretter(Quick.SliderNubInt(_focus.Data, (WcData I) => "Priority"));
			console_window.Screen.CreateSpace(0);
			ScreenSegmentTable screen_segment_table = console_window.Screen.CreateTableSegment(1, 10);
			screen_segment_table.BackgroundStyleWhereApplicable = (ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style);
			screen_segment_table.SqueezeTable = false;
			screen_segment_table.NameWhereApplicable = (LwcUi._locFile.Get("Table_Statistics", "Statistics", true));
			screen_segment_table.AddInterpretter<SubjectiveDisplay<Var<float>>>(Quick.DisplayFloat(_focus.DamageLog, (DamageLog I) => "MaterialsDestroyed"));
			screen_segment_table.AddInterpretter<SubjectiveDisplay<Var<float>>>(Quick.DisplayFloat(_focus.DamageLog, (DamageLog I) => "AmmoExpended"));
			screen_segment_table.AddInterpretter<SubjectiveDisplay<Var<float>>>(Quick.DisplayFloat(_focus.DamageLog, (DamageLog I) => "EnergyExpended"));
			// Summary is shown through a display of the whole DamageLog, not through a single
			// float var.
			screen_segment_table.AddInterpretter<SubjectiveDisplay<DamageLog>>(SubjectiveDisplay<DamageLog>.Quick(_focus.DamageLog, M.m<DamageLog>((DamageLog I) => I.Summary)));
			// Reset calls ResetToDefault on the DamageLog, which is the object the statistics rows
			// above display.
			screen_segment_table.AddInterpretter(SubjectiveButton<DamageLog>.Quick(_focus.DamageLog, LwcUi._locFile.Get("Button_Reset", "Reset", true), new ToolTip(LwcUi._locFile.Get("Button_Reset_Tip", "Reset all the statistics", true), 200f), delegate(DamageLog I)
			{
				I.ResetToDefault();
			}));
			console_window.Screen.CreateSpace(0);
			ScreenSegmentStandardHorizontal screen_segment_standard4 = console_window.Screen.CreateStandardHorizontalSegment();
			screen_segment_standard4.SpaceBelow = 30f;
			// Copy and Paste both pass AILocalWeaponControl as the type argument to
			// RootCopyPaster.
			screen_segment_standard4.AddInterpretter(SubjectiveButton<AILocalWeaponControl>.Quick(_focus, LwcUi._locFile.Get("Button_Copy", "Copy", true), new ToolTip(LwcUi._locFile.Get("Button_Copy_Tip", "Copy the LWC settings", true), 200f), delegate(AILocalWeaponControl I)
			{
				RootCopyPaster.Copy<AILocalWeaponControl>(I);
			}));
			SubjectiveButton<AILocalWeaponControl> subjectiveButton = screen_segment_standard4.AddInterpretter(SubjectiveButton<AILocalWeaponControl>.Quick(_focus, LwcUi._locFile.Get("Button_Paste", "Paste", true), new ToolTip(LwcUi._locFile.Get("Button_Paste_Tip", "Paste the LWC settings you copied last", true), 200f), delegate(AILocalWeaponControl I)
			{
				RootCopyPaster.Paste<AILocalWeaponControl>(I);
			}));
			// FadeOut is a delegate over RootCopyPaster.ReadyToPaste, so Paste shows faded while
			// that returns false for this block.
			subjectiveButton.FadeOut = M.m<AILocalWeaponControl>((AILocalWeaponControl I) => !RootCopyPaster.ReadyToPaste<AILocalWeaponControl>(I));
			return console_window;
		}
	}
}
