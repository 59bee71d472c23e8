using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Types.BuildGuides;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Avatar.Build.Guides
{
	/// <summary>
	/// Window shown after a build-guide stage has been captured: the stage's number and its name,
	/// description and extra note, which can be edited there.
	/// </summary>
	public class GuideStageUi : ConsoleUi<GuideElement>
	{
		public static ILocFile _locFile = Loc.GetFile("Avatar_Build_Guides_GuideStageUi");

		/// <summary>
		/// The stage's number in its guide (the count of stages once it was added, so the first is 1).
		/// </summary>
		private readonly int _stageNumber;

		public GuideStageUi(GuideElement focus, int stageNumber) : base(focus)
		{
			_stageNumber = stageNumber;
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, _locFile.Format("WindowTitle", "Guide stage {0}", _stageNumber), new StandardFractional(0.3f, 0.2f, 0.4f, 0.5f));
			window.DisplayTextPrompt = false;
			window.SetMultipleTabs(new GuideStageTab(window, _focus));
			return window;
		}
	}
}
