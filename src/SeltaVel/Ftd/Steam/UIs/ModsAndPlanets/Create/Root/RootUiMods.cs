/*
 * Builds the mod uploading and management window from two tabs. New picks a local mod header to
 * upload, and Manage is a SelectionTab over the player's own uploads. The window never reads its
 * RootSubjectMods focus, and each tab gets a new subject of its own.
 */
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection.Specific;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificManage;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.Root
{
	public class RootUiMods : ConsoleUi<RootSubjectMods>
	{
		public static ILocFile _locFile = Loc.GetFile("Modding_Create_RootUIMods");

		public RootUiMods(RootSubjectMods focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, RootUiMods._locFile.Get("WindowTitle", "Mod uploading and management", true), WindowSizing.GetLhs());
			consoleWindow.DisplayTextPrompt = false;
			consoleWindow.DisplayStoreForLaterButton = false;
			// The edit subject sets MineOnly, so the Manage tab lists only the player's uploads,
			// hides Browse and opens ManageModUi on a pick.
			SelectionSubjectModEdit selectionSubjectModEdit = new SelectionSubjectModEdit();
			consoleWindow.SetMultipleTabs(new SuperScreen[]
			{
				new ModChoiceTab(consoleWindow, new ModChoiceSubject()),
				new SelectionTab(consoleWindow, selectionSubjectModEdit)
				{
					Name = new Content(RootUiMods._locFile.Get("Section_Manage", "Manage", true), new ToolTip(RootUiMods._locFile.Get("Section_Manage_Tip", "Manage the mods you've already uploaded to the Steam workshop", true), 200f))
				}
			});
			return consoleWindow;
		}
	}
}
