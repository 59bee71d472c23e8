/*
 * Builds the screenshot picker as one large centred window with a localised title. The text prompt
 * and the store-for-later button are hidden. The window holds a single ScreenshotSelectorTab that
 * shares this UI's selector.
 */
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Screenshots;

public class ScreenshotSelectorUi : ConsoleUi<ScreenshotSelector>
{
	public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

	static ScreenshotSelectorUi()
	{
		_locFile = SeltaVel.Localisation.Loc.GetFile("Modding_Vehicles_ScreenshotSelectorUI");
	}

	public ScreenshotSelectorUi(ScreenshotSelector focus)
		: base(focus)
	{
	}

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{
		ConsoleWindow consoleWindow = NewWindow(0, _locFile.Get("WindowTitle", "Screenshot selector"), WindowSizing.GetCentralLarge());
		consoleWindow.DisplayTextPrompt = false;
		consoleWindow.DisplayStoreForLaterButton = false;
		consoleWindow.SetMultipleTabs(new ScreenshotSelectorTab(consoleWindow, _focus));
		return consoleWindow;
	}
}
