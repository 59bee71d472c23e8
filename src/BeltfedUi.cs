/*
 * Console window for a belt-fed autoloader. It offers a slider for its TimeBeforeReload setting
 * and a row of three buttons. The buttons push that setting to matching loaders, copy the loader's
 * data, or paste copied data back into it.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

public class BeltfedUi : ConsoleUi<AdvCannonBeltFeedAutoloader>
{
	public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("APS_BeltFeedAutoloaderUI");

	public BeltfedUi(AdvCannonBeltFeedAutoloader focus) : base(focus)
	{
	}

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{

		var consoleWindow = NewWindow(0, _locFile.Get("WindowTitle", "Belt fed autoloader"), new CentralRectangle(0.4f, 0.2f));
		consoleWindow.DisplayTextPrompt = false;
		var standardSegment = consoleWindow.Screen.CreateStandardSegment(0);
		// The slider is bound by the property name "TimeBeforeReload", so renaming that property
		// on BeltfedData would break this binding.
		standardSegment.AddInterpretter(Quick.SliderNub<BeltfedData>(_focus.BeltFedData, data => "TimeBeforeReload"));

		consoleWindow.Screen.CreateSpace();

		var tableSegment = consoleWindow.Screen.CreateTableSegment(3, 1);
		tableSegment.SqueezeTable = false;
		tableSegment.UseEmptyPlaceholders = true;
		// Empty placeholders keep the three buttons in their fixed cells even when the paste
		// button is hidden.
		tableSegment.AddInterpretter(Button.Quick(_locFile.Get("Button_ApplyToAll", "Apply to all"), new ToolTip(_locFile.Get("Button_ApplyToAll_Tip", "Apply current settings to all beltfed loaders in the assembly")),
			delegate
			{
				GUISoundManager.GetSingleton().PlayBeep();
				// The search walks only blocks with the same runtime component id as the focus.
				// Only those that are autoloaders on the same Node are updated, so loaders on
				// another node keep their own setting. The focus itself also matches, and its
				// value is simply written back unchanged.
				foreach (var block in _focus.MainConstruct.iBlockTypeStorage.EntireBlockCatalogue.GetBlockListingByRuntimeIdIfWeKnowIt(_focus.item.ComponentId.RuntimeId))
				{
					if (block is AdvCannonBeltFeedAutoloader autoloader && _focus.Node == autoloader.Node)
					{
						autoloader.BeltFedData.TimeBeforeReload.Us = _focus.BeltFedData.TimeBeforeReload.Us;
					}
				}
			}
		), 0, 0);
		tableSegment.AddInterpretter(Button.Quick(_locFile.Get("Button_Copy", "Copy"), new ToolTip(""),
			delegate
			{
				CopyPaster.Copy(_focus.BeltFedData);
				GUISoundManager.GetSingleton().PlayBeep();
			}
		), 0, 1);
		tableSegment.AddInterpretter(
			Button.Quick(_locFile.Get("Button_Paste", "Paste"), new ToolTip(""),
			delegate
			{
				CopyPaster.Paste(_focus.BeltFedData);
				GUISoundManager.GetSingleton().PlayBeep();
			}),
		0, 2).SetConditionalDisplayFunction(() => CopyPaster.ReadyToPaste(_focus.BeltFedData));
		return consoleWindow;
	}
}
