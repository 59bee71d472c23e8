/*
 * Builds the upload console window with three tabs: NewTab, ManageTab and BlueprintCloudTab. Each
 * tab gets its own fresh model object, so a tab keeps no state from an earlier build of the
 * window.
 */
using SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Cloud;
using SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Manage;
using SeltaVel.Ftd.Steam.UIs.Vehicles.Create.New;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create;

public class BlueprintCreateUi : ConsoleUi<BlueprintCreateAndManage>
{
	public static ILocFile _locFile;

	static BlueprintCreateUi()
	{
		_locFile = Loc.GetFile("Modding_Vehicles_BlueprintCreateUI");
	}

	public BlueprintCreateUi(BlueprintCreateAndManage focus)
		: base(focus)
	{
	}

	protected override void OnRisenOutOfStack()
	{
		base.OnRisenOutOfStack();
	}

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{
		ConsoleWindow consoleWindow = NewWindow(0, _locFile.Get("WindowTitle", "Upload"), WindowSizing.GetLhs());
		consoleWindow.DisplayTextPrompt = false;
		consoleWindow.DisplayStoreForLaterButton = false;
		// A new SteamCloudFileInfo is made here, and its constructor refreshes, so the cloud quota
		// and file list are read from Steam each time the interface is built.
		consoleWindow.SetMultipleTabs(new NewTab(consoleWindow, new BlueprintCreate()), new ManageTab(consoleWindow, new BlueprintManage()), new BlueprintCloudTab(consoleWindow, new SteamCloudFileInfo()));
		return consoleWindow;
	}
}
