/*
 * Builds the console tab that filters which blocks a control block affects and shows the colour
 * legend of its view. The range and search-pattern inputs edit the block's Data object. The count
 * display reads AllBlocksToActivate from the block itself. The localisation file is loaded once,
 * by the static constructor.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using static SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using SubjectiveDisplay = SeltaVel.Ui.Consoles.Interpretters.Subjective.SubjectiveDisplay<global::ControlBlock>;


namespace SeltaVel.Blocks.ACB
{
	public class UiViewTab : SuperScreen<ControlBlock>
	{
		static UiViewTab()
		{
			_locFile = Loc.GetFile("ACB_UI_UIViewTab");
		}

		public UiViewTab(ConsoleWindow window, ControlBlock focus) : base(window, focus)
		{
		}

		public override void Build()
		{
			CreateHeader(_locFile.Get("Header_FilterAffectedComponents", "Filter affected components"), new ToolTip(_locFile.Get("Header_FilterAffectedComponents_Tip", "Customise some filters based on distance from the Automatic Control Block and name"), 200f), InsertPosition.Append);
			ScreenSegmentTable tableSegment = CreateTableSegment(2, 2);
			tableSegment.SqueezeTable = false;
			// Bound by the setting name that the lambda returns.
			tableSegment.AddInterpretter(SliderInt(_focus.Data, I => "AffectRange"));
			// This input targets ControlBlockData, so its getter and setter work on
			// SearchPattern.Us of the data object.
			tableSegment.AddInterpretter(new TextInput<ControlBlockData>(_focus.Data, M.m<ControlBlockData>(I => I.SearchPattern.Us), M.m<ControlBlockData>(I => _locFile.Get("Input_SearchPattern", "Search pattern")), M.m<ControlBlockData>(new ToolTip(_locFile.Get("Input_SearchPattern_Tip", "Will select all blocks in range whose name contains this 'Search Pattern'. Leave blank if you don't want to use it."), 200f)), delegate (ControlBlockData I, string s)
			{
				I.SearchPattern.Us = s;
			}, null, s => s, (I, s) => null));
			ScreenSegmentStandard screenSegmentStandard = CreateStandardSegment(InsertPosition.Append);
			// The count fills {0} and the suffix fills {1}. A count of 1 gives "1 block
			// controlled", while 0 or 3 give "0 blocks" or "3 blocks controlled".
			screenSegmentStandard.AddInterpretter(new SubjectiveDisplay(_focus, M.m<ControlBlock>(I => _locFile.Format("Display_BlocksController", "{0} block{1} controlled", I.AllBlocksToActivate.Count.ToString(), (1 == I.AllBlocksToActivate.Count) ? "" : "s")), M.m<ControlBlock>(new ToolTip(_locFile.Get("Display_BlocksController_Tip", "The number of bocks controlled by this ACB"), 200f))));
			screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_ColorKeyCode", "COLOR KEY CODE:")));
			// The legend text carries rich-text colour and bold tags; a translation that drops
			// them loses the colours.
			screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_CurrentAcb", "<color=red><b>Current ACB</b></color>\n<color=cyan>Controlled blocks</color>")));
			screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_SlavedAcbs", "<color=orange><b>Slaved ACBs</b></color>\n<color=#00c000ff>Blocks controlled by the slaved ACBs</color>")));
			screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_ClosestBlock", "<color=blue><b>Closest block used for the ACB condition</b></color>\n<color=#ffff66ff>Closests blocks used for the ACB condition of the slaved ACBs</color>")));
		}

        public static ILocFile _locFile;
	}
}
