/*
 * Builds the knowledge base screen for a KnowledgeGuide. A small links window holds two square
 * buttons: one opens the manual index and the other lists every build guide. A large tutorial
 * window shows the guide's segments in tabs. The first tab lays out the main segments as a snake
 * path. The remaining tabs each filter all segments by one KnowledgeType. Every label and tooltip
 * is looked up by key, with default text, in one localisation file.
 */
using SeltaVel.Ftd.LearningMaterial.Guides;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
	public class KnowledgeGuideUi : ConsoleUi<KnowledgeGuide>
	{
		/// <summary>
		/// The static constructor loads this once, and every instance shares it.
		/// </summary>
		public static ILocFile _locFile;

		static KnowledgeGuideUi()
		{
			_locFile = Localisation.Loc.GetFile("KnowledgeBase_KnowledgeGuideUI");
		}

		public KnowledgeGuideUi(KnowledgeGuide guide) : base(guide)
		{
			// This runs before BuildInterface, so any completion state it sets on the segments is
			// in place when the tabs build their cards.
			ProfileManager.Instance.GetModule<MKnowledgeCompletion>().SetCompletion(guide.AllSegments);
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// Window 0 holds the links, and its placement comes from StandardFractional fractions
			// of the screen. Both windows hide the text prompt and the store-for-later button.
			ConsoleWindow linksWindow = NewWindow(0, _locFile.Get("WindowTitle", "Useful links", true), new StandardFractional(0.01f, 0.4f, 0.2f, 0.2f));
			linksWindow.DisplayTextPrompt = false;
			linksWindow.DisplayStoreForLaterButton = false;
			ScreenSegmentStandard screenSegmentStandard = linksWindow.Screen.CreateStandardSegment();
			screenSegmentStandard.SpaceAbove = 20f;
			SubjectiveButtonWithSeparateIcon<KnowledgeGuide> manualButton = screenSegmentStandard.AddInterpretter(SubjectiveButtonWithSeparateIcon<KnowledgeGuide>.Quick(_focus, _locFile.Get("Button_OpenManual", "Open manual", true), R_Icons.MenuOpenManual.Get(), new ToolTip(_locFile.Get("Button_OpenManual_Tip", "Open the manual to browse all pages", true), 200f), (i =>
			{
				new ManWithIndexUi(new ManSubject()).ActivateGui(GuiActivateType.AddToStory);
			})));
			SubjectiveButtonWithSeparateIcon<KnowledgeGuide> buildGuidesButton = screenSegmentStandard.AddInterpretter(SubjectiveButtonWithSeparateIcon<KnowledgeGuide>.Quick(_focus, _locFile.Get("Button_AllBuildGuides", "All build guides", true), R_Icons.MenuOpenBuildGuide.Get(), new ToolTip(_locFile.Get("Button_AllBuildGuides_Tip", "Browse all build guides", true), 200f), (i => new GuidesUi(new AllGuides()).ActivateGui(GuiActivateType.AddToStory))));
			// Each button's height is 5% of the screen height. Its width is then set to the same
			// pixel count, which makes the button square. Because the width reads the height,
			// these assignments must keep this order.
			manualButton.PrescribedHeight = new FractionalSizing(0.05f, Dimension.Y);
			buildGuidesButton.PrescribedHeight = new FractionalSizing(0.05f, Dimension.Y);
			manualButton.PrescribedWidth = new PixelSizing(manualButton.PrescribedHeight.Pixels, Dimension.X);
			buildGuidesButton.PrescribedWidth = new PixelSizing(buildGuidesButton.PrescribedHeight.Pixels, Dimension.X);
			// Window 1 takes most of the screen and is the window this method returns.
			ConsoleWindow tutorialWindow = NewWindow(1, _locFile.Get("WindowTitle2", "Tutorial content", true), new StandardFractional(0.22f, 0.01f, 0.76f, 0.98f));
			tutorialWindow.DisplayTextPrompt = false;
			tutorialWindow.DisplayStoreForLaterButton = false;
			tutorialWindow.DisplayAnImage = true;
			// The array order is the display order: the essentials path comes first, then one Tab
			// per KnowledgeType. A segment whose Type carries several flags appears in every
			// matching tab.
			tutorialWindow.SetMultipleTabs(new SuperScreen[]
			{
				new TabSerpent(tutorialWindow, _focus, _locFile.Get("Section_Essentials", "Essentials", true), _locFile.Get("Section_Essentials_Tip", "Prioritize these tutorials over everything else.", true)),
				new Tab(tutorialWindow, _focus, KnowledgeType.Basics, _locFile.Get("Section_Basics", "Basics", true), _locFile.Get("Section_Basics_Tip", "View the basic tutorials", true)),
				new Tab(tutorialWindow, _focus, KnowledgeType.Engines, _locFile.Get("Section_Engines", "Engines", true), _locFile.Get("Section_Engines_Tip", "View tutorials about engine design", true)),
				new Tab(tutorialWindow, _focus, KnowledgeType.Weapons, _locFile.Get("Section_Weapons", "Weapons", true), _locFile.Get("Section_Weapons_Tip", "View tutorials about all weapon types", true)),
				new Tab(tutorialWindow, _focus, KnowledgeType.Aps, _locFile.Get("Section_Aps", "APS", true), _locFile.Get("Section_Aps_Tip", "View tutorials about Advanced Projectile System Cannons", true)),
				new Tab(tutorialWindow, _focus, KnowledgeType.Lasers, _locFile.Get("Section_Lasers", "Lasers", true), _locFile.Get("Section_Lasers_Tip", "View tutorials about Lasers and other energy weapons", true)),
				new Tab(tutorialWindow, _focus, KnowledgeType.Missiles, _locFile.Get("Section_Missiles", "Missiles", true), _locFile.Get("Section_Missiles_Tip", "View tutorials about missiles", true)),
				new Tab(tutorialWindow, _focus, KnowledgeType.Vehicles, _locFile.Get("Section_VehicleTypes", "Vehicle types", true), _locFile.Get("Section_VehicleTypes_Tip", "View tutorials about building different vehicle types", true)),
				new Tab(tutorialWindow, _focus, KnowledgeType.GameModes, _locFile.Get("Section_GameModes", "Game modes", true), _locFile.Get("Section_GameModes_Tip", "View tutorials about game mode rules, mechanics and instructions", true)),
				new Tab(tutorialWindow, _focus, KnowledgeType.Mechanics, _locFile.Get("Section_Mechanics", "Mechanics", true), _locFile.Get("Section_Mechanics_Tip", "View tutorials about game mechanics", true))
			});
			return tutorialWindow;
		}
	}
}
