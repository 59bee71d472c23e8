/*
 * Opens a console window holding one DecorationTab for a single decoration and closes the GUI when
 * the tab reports that the decoration was deleted.
 */
namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
	using SeltaVel.Localisation;
	using SeltaVel.Localisation.Runtime.FileManagers.Files;
	using SeltaVel.Ui.Consoles;
	using SeltaVel.Ui.Displayer;
	
	public class DecorationUi : ConsoleUi<Decoration>, IDecorationUi
	{
		public static ILocFile _locFile;
		
		static DecorationUi()
		{
			_locFile = Loc.GetFile("Decor_Decorations_DecorationUI");
		}
		
		public DecorationUi(Decoration focus) : base(focus)
		{
		}
		
		public override void OnGui()
		{
			base.OnGui();
		}
		
		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			// QGui is set after the base settings, so it overrides whatever the base chose.
			base.GuiSettings.QGui = true;
		}
		
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, _locFile.Get("WindowTitle", "Mimic configuration", true), new ScaledRectangle(10f, 10f, 600f, 780f));
			consoleWindow.DisplayTextPrompt = false;
			consoleWindow.SetMultipleTabs(new SuperScreen[]
			{
				new DecorationTab(consoleWindow, this._focus, -1)
			});
			return consoleWindow;
		}
		
		public void DecorationDeleted(DecorationTab tab)
		{
			// The tab argument is ignored: any deletion closes the whole GUI.
			base.DeactivateGui(GuiDeactivateType.Default);
		}
	}
}
