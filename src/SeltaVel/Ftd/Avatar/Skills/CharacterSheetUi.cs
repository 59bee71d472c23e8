using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;

namespace SeltaVel.Ftd.Avatar.Skills
{
	/// <summary>
	/// Console window of the character sheet, with the inventory, fleet colour and personalisation
	/// tabs.
	/// </summary>
	public class CharacterSheetUi : ConsoleUi<CharacterSheet>
	{
		public static ILocFile _locFile;

		static CharacterSheetUi()
		{
			_locFile = Loc.GetFile("Avatar_Skills_CharacterSheetGUI");
		}

		public CharacterSheetUi(CharacterSheet focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = NewWindow(0, _locFile.Get("WindowTitle", "Character sheet"), WindowSizing.GetRhs());
			consoleWindow.DisplayTextPrompt = false;
			consoleWindow.SetMultipleTabs(new ItemTab(consoleWindow, _focus), new ColorTab(consoleWindow, _focus), new PersonalisationTab(consoleWindow, _focus));
			return consoleWindow;
		}
	}
}
