/*
 * Builds the single tab of the guide-stage window: one standard segment that shows how many blocks
 * the stage places and three text inputs bound to the focused GuideElement's name, description and
 * extra note. All text comes from one localisation file, with the English fallbacks given inline.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Types.BuildGuides;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Avatar.Build.Guides
{
	/// <summary>
	/// The one tab of GuideStageUi: the stage's block count and its three texts, as captured from
	/// the construct's text block.
	/// </summary>
	public class GuideStageTab : SuperScreen<GuideElement>
	{
		public static ILocFile _locFile = Loc.GetFile("Avatar_Build_Guides_GuideStageTab");

		public GuideStageTab(ConsoleWindow window, GuideElement focus) : base(window, focus)
		{
			Name = new Content(_locFile.Get("TabTitle", "Stage"), new ToolTip(_locFile.Get("TabTitle_Tip", "The captured build guide stage"), 200f));
		}

		public override void Build()
		{
			ScreenSegmentStandard segment = CreateStandardSegment();
			// The count comes from BlocksToPlace.Count, so a stage of 12 blocks reads "Blocks to
			// place: 12" with the English fallback.
			segment.AddInterpretter(SubjectiveDisplay<GuideElement>.Quick(_focus, I => _locFile.Format("Label_Blocks", "Blocks to place: {0}", I.BlocksToPlace.Count)));
			// Each input pairs a getter and a setter on the same ScrapableEnglish field, so an
			// edit is written straight into the stage's English text.
			segment.AddInterpretter(TextInput<GuideElement>.Quick(_focus, I => I.Name.ScrapableEnglish, _locFile.Get("Input_Name", "Name"), new ToolTip(_locFile.Get("Input_Name_Tip", "Name of the stage")), (I, s) => I.Name.ScrapableEnglish = s));
			segment.AddInterpretter(TextInput<GuideElement>.Quick(_focus, I => I.Description.ScrapableEnglish, _locFile.Get("Input_Description", "Description"), new ToolTip(_locFile.Get("Input_Description_Tip", "What is built in this stage")), (I, s) => I.Description.ScrapableEnglish = s));
			segment.AddInterpretter(TextInput<GuideElement>.Quick(_focus, I => I.ExtraNote.ScrapableEnglish, _locFile.Get("Input_ExtraNote", "Extra note"), new ToolTip(_locFile.Get("Input_ExtraNote_Tip", "A further note shown with the stage")), (I, s) => I.ExtraNote.ScrapableEnglish = s));
		}
	}
}
