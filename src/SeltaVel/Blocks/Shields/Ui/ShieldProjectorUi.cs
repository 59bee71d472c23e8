/*
 * Builds the console window for a shield projector: a 550 by 780 scaled rectangle at (10, 10),
 * with the text prompt turned off. The window holds three tabs over the same projector: general
 * shield settings, shield colour, and a controller tab bound to the projector's Control object.
 */
namespace SeltaVel.Blocks.Shields.Ui
{
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;

	public class ShieldProjectorUi : ConsoleUi<ShieldProjector>
	{
		public static ILocFile _locFile = Loc.GetFile("Shields_ProjectorUI");


		public ShieldProjectorUi(ShieldProjector focus) : base(focus)
		{
		}


		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, _locFile.Get("WindowTitle", "Shield Projector"), new ScaledRectangle(10f, 10f, 550f, 780f));
			consoleWindow.DisplayTextPrompt = false;
			// The tabs are passed in this order. The controller tab is titled from this file's own
			// localisation entry, not from the projector.
			consoleWindow.SetMultipleTabs(new SuperScreen[]
			{
				new ShieldTab(consoleWindow, this._focus),
				new ShieldColorTab(consoleWindow, this._focus),
				new SeltaVel.Common.Controls.AdvStimulii.ControlUiTab(consoleWindow, this._focus.Control, _locFile.Get("Tab_ShieldDriveComplexControllerSettings", "Shield drive complex controller settings"), null)
			});
			return consoleWindow;
		}
	}
}
