/*
 * Builds the world-editor menu tab. The static constructor loads its localisation file once, the
 * constructor sets the localised title, and Build lays out a description, two ways back into play,
 * a save and load pair, vehicle clearing, options and a return to the main menu, ending with
 * Done(true). All actions except Walk around are forwarded to the MainMenu focus.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class WorldEditorTab : MainMenuAbstractTab
	{
		public static ILocFile _locFile;

		static WorldEditorTab()
		{
			_locFile = Loc.GetFile("Menu_GameMenu_WorldEditor");
		}

		public WorldEditorTab(ConsoleWindow window, MainMenu focus) : base(window, focus)
		{
			this.Name = new Content(_locFile.Get("WindowTitle", "World editor", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Core options are here", true), 200f));
		}

		public override void Build()
		{
			base.ModeDescription(_locFile.Get("ModeDescription", "Build a a unique world and campaign using the map editor (press M to open it).", true));
			// Resume here reopens the map editor through OpenMap on the focus instead of closing
			// the window. Closing the window is what Walk around does below.
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Resume", "Resume editing", true), _locFile.Get("Button_Resume_Tip", "Open up the editor again", true), R_Icons.MenuResume.Get(), delegate(MainMenu I)
			{
				I.OpenMap();
			}));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_WalkAround", "Walk around", true), _locFile.Get("Button_WalkAround_Tip", "Close the menu", true), R_Icons.MenuResume.Get(), delegate(MainMenu I)
			{
				this.Window.CloseWindow();
			}));
			// Save and load are added with ButtonHorizontal as a pair, while the entries before
			// and after them use Button.
			base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_SaveVehicle", "Save vehicle", true), _locFile.Get("Button_SaveVehicle_Tip", "Save vehicle to blueprint file", true), R_Icons.MenuSaveVehicle.Get(), delegate(MainMenu I)
			{
				I.SaveVehicle();
			}));
			base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_LoadVehicle", "Load vehicle", true), _locFile.Get("Button_LoadVehicle_Tip", "Load vehicle from blueprint file", true), R_Icons.MenuLoadVehicle.Get(), delegate(MainMenu I)
			{
				I.LoadVehicle();
			}));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_DestroyAll", "Destroy all vehicles", true), _locFile.Get("Button_DestroyAll_Tip", "Destroy all spawned vehicles", true), R_Icons.MenuDestroyAllVehicles.Get(), delegate(MainMenu I)
			{
				I.DestroyAllVehicles();
			}));
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_Options", "Options", true), _locFile.Get("Button_Options_Tip", "Open the options panel", true), R_Icons.MenuOptions.Get(), delegate(MainMenu I)
			{
				I.OpenOptions();
			}));
			// Returning calls ReturnToMainMenu(true), the same call that the custom battle, story
			// and tutorial tabs make for their main menu button.
			base.Button<SubjectiveButtonWithSeparateIcon<MainMenu>>(this.B(_locFile.Get("Button_MainMenu", "Return to main menu", true), _locFile.Get("Button_MainMenu_Tip", "Return to the main menu. Unsaved changes will persist for this play session and you can return to the map editor later to save them.", true), R_Icons.MenuReturnToMainMenu.Get(), delegate(MainMenu I)
			{
				I.ReturnToMainMenu(true);
			}));
			base.Done(true);
		}
	}
}
