/*
 * Builds the planet uploading and management window with New and Manage tabs, in that order. New
 * browses local planets to upload. Manage is a SelectionTab over SelectionSubjectPlanetEdit, which
 * lists only the player's own uploads. The RootSubjectPlanets focus is not read.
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
	public class RootUiPlanets : ConsoleUi<RootSubjectPlanets>
	{
		public static ILocFile _locFile = Loc.GetFile("Modding_Create_RootUIPlanets");

		public RootUiPlanets(RootSubjectPlanets focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, RootUiPlanets._locFile.Get("WindowTitle", "Planet uploading and management", true), WindowSizing.GetLhs());
			consoleWindow.DisplayTextPrompt = false;
			consoleWindow.DisplayStoreForLaterButton = false;
			// Each tab builds its own fresh subject, so the two tabs share no state. The Name
			// initializer gives the SelectionTab its Manage caption.
			consoleWindow.SetMultipleTabs(new SuperScreen[]
			{
				new PlanetChoiceTab(consoleWindow, new PlanetChoiceSubject()),
				new SelectionTab(consoleWindow, new SelectionSubjectPlanetEdit())
				{
					Name = new Content(RootUiPlanets._locFile.Get("Section_Manage", "Manage", true), new ToolTip(RootUiPlanets._locFile.Get("Section_Manage_Tip", "Manage the planets you've already uploaded to the Steam workshop", true), 200f))
				}
			});
			return consoleWindow;
		}
	}
}
