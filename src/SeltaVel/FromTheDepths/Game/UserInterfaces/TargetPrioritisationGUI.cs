/*
 * Builds the console for an AI target prioritisation card. One window holds sliders over the
 * card's PrioritisationParameters plus reset and zero buttons. A second window lists the targets
 * that the card's node currently ranks. BuildInterface creates the slider window once and reuses
 * it. The ranking window is cleared and refilled by AddVehiclesRanking on every call, so its rows
 * follow the latest target list.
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
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class TargetPrioritisationGUI : ConsoleUi<AITargetPrioritisationCard>
	{
		static TargetPrioritisationGUI()
		{
            // Loads the localisation file that supplies every label and tooltip in this console,
            // each with an English fallback.
            TargetPrioritisationGUI._locFile = Loc.GetFile("AI_Cards_TargetPriority_GUI");
        }
		public TargetPrioritisationGUI(AITargetPrioritisationCard focus) : base(focus)
		{
		}
		protected override float RefreshTime
		{
			get
			{
				return 1f;
			}
		}
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// The slider window is built only on the first call; later calls keep its segments and
			// slider bindings as they are.
			if (this._window == null)
			{
				// Window 0 spans x 20 to 720 and the ranking window starts at x 800, so the two
				// sit side by side without overlapping.
				this._window = base.NewWindow(0, TargetPrioritisationGUI._locFile.Get("Area_AiTargetPrioritisationCard", "AI Target prioritisation card", true), new ScaledRectangle(20f, 20f, 700f, 700f));
				this._window.DisplayTextPrompt = false;
				ScreenSegmentStandard screenSegmentStandard = this._window.Screen.CreateStandardSegment(InsertPosition.AtStart);
				screenSegmentStandard.SpaceAbove = 30f;
				// Each slider gets the card's Data and a lambda that ignores its argument and
				// yields a parameter name as a string, here ValuePerBlock.
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerBlock", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerCrew", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerPropulsion", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerEngine", null));
				// The sliders fall into four segments, each with 30 units of space above. The
				// groups are: block, crew, propulsion and engine; weapon, armour and other part
				// types; range, speed and altitude; and detection error.
				screenSegmentStandard = this._window.Screen.CreateStandardSegment(InsertPosition.AtStart);
				screenSegmentStandard.SpaceAbove = 30f;
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerWeapon", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerArmor", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerMissile", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerAPS", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerCRAM", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerLaser", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerPAC", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerSimpleCannon", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerSimpleLaser", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerMelee", null));
				screenSegmentStandard = this._window.Screen.CreateStandardSegment(InsertPosition.AtStart);
				screenSegmentStandard.SpaceAbove = 30f;
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerRange", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerSpeed", null));
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerAltitude", null));
				screenSegmentStandard = this._window.Screen.CreateStandardSegment(InsertPosition.AtStart);
				screenSegmentStandard.SpaceAbove = 30f;
				screenSegmentStandard.AddInterpretter(Quick.SliderNub(this._focus.Data, (PrioritisationParameters I) => "ValuePerDetectionError", null));
				this._window.Screen.CreateSpace(0);
				ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = this._window.Screen.CreateStandardHorizontalSegment();
				screenSegmentStandardHorizontal.SpaceAbove = 30f;
				// Each button changes the whole Data object of the card in one click, through
				// ResetToDefault or SetToZero.
				screenSegmentStandardHorizontal.AddInterpretter(SubjectiveButton<AITargetPrioritisationCard>.Quick(this._focus, TargetPrioritisationGUI._locFile.Get("Button_Reset", "Reset to default", true), new ToolTip(TargetPrioritisationGUI._locFile.Get("Button_Reset_Tip", "Reset all sliders to their default value", true), 200f), delegate(AITargetPrioritisationCard I)
				{
					I.Data.ResetToDefault();
				}));
				screenSegmentStandardHorizontal.AddInterpretter(SubjectiveButton<AITargetPrioritisationCard>.Quick(this._focus, TargetPrioritisationGUI._locFile.Get("Button_SetTo0", "Set all to zero", true), new ToolTip(TargetPrioritisationGUI._locFile.Get("Button_SetTo0_Tip", "Set all sliders to zero", true), 200f), delegate(AITargetPrioritisationCard I)
				{
					I.Data.SetToZero();
				}));
				screenSegmentStandardHorizontal.SpaceBelow = 30f;
			}
			if (this._rankingWindow == null)
			{
				this._rankingWindow = base.NewWindow(1, TargetPrioritisationGUI._locFile.Get("WindowTitle", "Rankings", true), new ScaledRectangle(800f, 20f, 400f, 500f));
				this._rankingWindow.DisplayTextPrompt = false;
			}
			else
			{
				// On later calls the ranking window is emptied here and refilled below, so the
				// table is rebuilt from the current targets.
				this._rankingWindow.Screen.ClearAndReset();
			}
			this.AddVehiclesRanking(this._rankingWindow);
			// Only the slider window is returned; the ranking window stays reachable through
			// _rankingWindow.
			return this._window;
		}
		protected void AddVehiclesRanking(ConsoleWindow window)
		{
			// The header and table show only while the card is linked up. The condition is a
			// lambda, so it is checked when display is decided rather than once here.
			window.Screen.CreateHeader(TargetPrioritisationGUI._locFile.Get("Label_CurrentRankings", "Current Rankings", true), TargetPrioritisationGUI._locFile.Get("Label_CurrentRankings_Tip", "The ranking of the detected vehicles", true), InsertPosition.AtStart).SetConditionalDisplay(() => this._focus.LinkedUp);
			// The table has three columns and one row per listed target, plus one for the headers;
			// 4 targets give a 3 by 5 table. The list is fetched again for the loop below.
			ScreenSegmentTable screenSegmentTable = window.Screen.CreateTableSegment(3, this._focus.Node.targetManager.GetPrioritisedTargetList().Count + 1);
			screenSegmentTable.SetConditionalDisplay(() => this._focus.LinkedUp);
			screenSegmentTable.SqueezeTable = true;
			// Header cells and data cells share the width constants 80, 400 and 150 pixels, so
			// each column lines up.
			StringDisplay stringDisplay = StringDisplay.Quick(TargetPrioritisationGUI._locFile.Get("TP_Rank", "Rank", true));
			stringDisplay.PrescribedWidth = new PixelSizing(TargetPrioritisationGUI.RANK_WIDTH, Dimension.Horizontal);
			screenSegmentTable.AddInterpretter(stringDisplay);
			StringDisplay nameHeader = StringDisplay.Quick(TargetPrioritisationGUI._locFile.Get("TP_Name", "Vehicle's name", true));
			nameHeader.PrescribedWidth = new PixelSizing(TargetPrioritisationGUI.VEHICLE_NAME_WIDTH, Dimension.Horizontal);
			screenSegmentTable.AddInterpretter(nameHeader);
			StringDisplay priorityHeader = StringDisplay.Quick(TargetPrioritisationGUI._locFile.Get("TP_Priority", "Priority", true));
			priorityHeader.PrescribedWidth = new PixelSizing(TargetPrioritisationGUI.PRIORITY_WIDTH, Dimension.Horizontal);
			screenSegmentTable.AddInterpretter(priorityHeader);
			// Ranks count only non-null targets. For the list A, null, B, A gets rank 1 and B rank
			// 2, while the table was sized for 4 rows.
			int nextRank = 1;
			foreach (TargetObject targetObject in this._focus.Node.targetManager.GetPrioritisedTargetList())
			{
				if (!targetObject.IsNull())
				{
					int rank = nextRank++;
					// The rank text is fixed when the table is built; the name and score cells
					// instead wrap the target with a lambda.
					StringDisplay rankDisplay = StringDisplay.Quick(rank.ToString() ?? "");
					rankDisplay.PrescribedWidth = new PixelSizing(TargetPrioritisationGUI.RANK_WIDTH, Dimension.Horizontal);
					screenSegmentTable.AddInterpretter(rankDisplay);
					// The name falls back to "-" if the target reads as null when the lambda runs.
					SubjectiveDisplay<TargetObject> subjectiveDisplay = new SubjectiveDisplay<TargetObject>(targetObject, M.m<TargetObject>((TargetObject I) => (!I.IsNull()) ? I.C.GetName() : "-"), null);
					subjectiveDisplay.PrescribedWidth = new PixelSizing(TargetPrioritisationGUI.VEHICLE_NAME_WIDTH, Dimension.Horizontal);
					screenSegmentTable.AddInterpretter(subjectiveDisplay);
					// The score is shown between double angle brackets in its ToString form.
					SubjectiveDisplay<TargetObject> scoreDisplay = new SubjectiveDisplay<TargetObject>(targetObject, M.m<TargetObject>((TargetObject I) => "<<" + I.Score.ToString() + ">>"), null);
					scoreDisplay.PrescribedWidth = new PixelSizing(TargetPrioritisationGUI.PRIORITY_WIDTH, Dimension.Horizontal);
					screenSegmentTable.AddInterpretter(scoreDisplay);
				}
			}
		}
		private ConsoleWindow _window;
		private ConsoleWindow _rankingWindow;
		/// <summary>
		/// Pixel widths of the rank, vehicle name and priority columns.
		/// </summary>
		protected const int RANK_WIDTH = 80;
		protected const int VEHICLE_NAME_WIDTH = 400;
		protected const int PRIORITY_WIDTH = 150;
		public static ILocFile _locFile;
    }
}
